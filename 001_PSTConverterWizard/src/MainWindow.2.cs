using System;

namespace PSTConverterWizard
{
	public partial class MainWindow : System.Windows.Forms.Form
	{

		private void FixEncodedText(ref string text)
		{
			try
			{
				bool i;
				if (text.IndexOf(Strings.Get(41251), 0, System.StringComparison.OrdinalIgnoreCase) < 0)
				{
					i = text.IndexOf(Strings.Get(41272), 0, System.StringComparison.OrdinalIgnoreCase) >= 0;
				}
				else i = true;
				if (i)
				{
					if (!(text.IndexOf(Strings.Get(41283), 0) < 0))
					{
						text = text.Replace(Strings.Get(41286), "");
						text = text.Replace(Strings.Get(41299), Strings.Get(41312));
						text = text.Replace(Strings.Get(41315), Strings.Get(41328));
						text = text.Replace(Strings.Get(41331), Strings.Get(41344));
						text = text.Replace(Strings.Get(41347), Strings.Get(41360));
						text = text.Replace(Strings.Get(41363), Strings.Get(41376));
						text = text.Replace(Strings.Get(41379), Strings.Get(41392));
						text = text.Replace(Strings.Get(41395), Strings.Get(41408));
						text = text.Replace(Strings.Get(41411), Strings.Get(41424));
						text = text.Replace(Strings.Get(41427), Strings.Get(41440));
						text = text.Replace(Strings.Get(41443), Strings.Get(41456));
						text = text.Replace(Strings.Get(41459), Strings.Get(41472));
						text = text.Replace(Strings.Get(41475), Strings.Get(41488));
						text = text.Replace(Strings.Get(41491), "");
						text = text.Replace(Strings.Get(41504), Strings.Get(41517));
						text = text.Replace(Strings.Get(41520), Strings.Get(41533));
						text = text.Replace(Strings.Get(41536), Strings.Get(41549));
						text = text.Replace(Strings.Get(41552), Strings.Get(41565));
						text = text.Replace(Strings.Get(41568), Strings.Get(41581));
						text = text.Replace(Strings.Get(41584), Strings.Get(41597));
						text = text.Replace(Strings.Get(41600), Strings.Get(41613));
						text = text.Replace(Strings.Get(41616), Strings.Get(41629));
						text = text.Replace(Strings.Get(41632), Strings.Get(41645));
						text = text.Replace(Strings.Get(41648), Strings.Get(41661));
						text = text.Replace(Strings.Get(41664), Strings.Get(41677));
						text = text.Replace(Strings.Get(41680), Strings.Get(41693));
						text = text.Replace(Strings.Get(41696), Strings.Get(41709));
						text = text.Replace(Strings.Get(41712), Strings.Get(41725));
						text = text.Replace(Strings.Get(41728), Strings.Get(41741));
						text = text.Replace(Strings.Get(41744), Strings.Get(41757));
						text = text.Replace(Strings.Get(41760), Strings.Get(41773));
						text = text.Replace(Strings.Get(41776), Strings.Get(41789));
						text = text.Replace(Strings.Get(41792), Strings.Get(41805));
						text = text.Replace(Strings.Get(41808), Strings.Get(41821));
						text = text.Replace(Strings.Get(41824), Strings.Get(41837));
						text = text.Replace(Strings.Get(41840), Strings.Get(41853));
						text = text.Replace(Strings.Get(41856), Strings.Get(41869));
						text = text.Replace(Strings.Get(41872), Strings.Get(41885));
						text = text.Replace(Strings.Get(41888), Strings.Get(41901));
						text = text.Replace(Strings.Get(41904), Strings.Get(41917));
						text = text.Replace(Strings.Get(41920), Strings.Get(41933));
						text = text.Replace(Strings.Get(41936), Strings.Get(41949));
						text = text.Replace(Strings.Get(41952), Strings.Get(41965));
						text = text.Replace(Strings.Get(41968), Strings.Get(41981));
						text = text.Replace(Strings.Get(41984), Strings.Get(41997));
						text = text.Replace(Strings.Get(42000), Strings.Get(42013));
						text = text.Replace(Strings.Get(42016), Strings.Get(42029));
						text = text.Replace(Strings.Get(42032), Strings.Get(42045));
						text = text.Replace(Strings.Get(42048), Strings.Get(42061));
						text = text.Replace(Strings.Get(42064), Strings.Get(42077));
						text = text.Replace(Strings.Get(42080), Strings.Get(42093));
						text = text.Replace(Strings.Get(42096), Strings.Get(42109));
						text = text.Replace(Strings.Get(42112), Strings.Get(42125));
						text = text.Replace(Strings.Get(42128), Strings.Get(42141));
						text = text.Replace(Strings.Get(42144), Strings.Get(42157));
						text = text.Replace(Strings.Get(42160), "");
						text = text.Replace(Strings.Get(42173), Strings.Get(42186));
						text = text.Replace(Strings.Get(42189), Strings.Get(42202));
						text = text.Replace(Strings.Get(42205), Strings.Get(42218));
						text = text.Replace(Strings.Get(42221), Strings.Get(42234));
						text = text.Replace(Strings.Get(42237), Strings.Get(42250));
						text = text.Replace(Strings.Get(42253), Strings.Get(42266));
						text = text.Replace(Strings.Get(42269), Strings.Get(42282));
						text = text.Replace(Strings.Get(42285), Strings.Get(42298));
						text = text.Replace(Strings.Get(42301), Strings.Get(42314));
						text = text.Replace(Strings.Get(42317), Strings.Get(42330));
						text = text.Replace(Strings.Get(42333), Strings.Get(42346));
						text = text.Replace(Strings.Get(42349), Strings.Get(42362));
						text = text.Replace(Strings.Get(42365), Strings.Get(42378));
						text = text.Replace(Strings.Get(42381), Strings.Get(42394));
						text = text.Replace(Strings.Get(42397), Strings.Get(42410));
						text = text.Replace(Strings.Get(42413), Strings.Get(42426));
						text = text.Replace(Strings.Get(42429), Strings.Get(42442));
						text = text.Replace(Strings.Get(42445), Strings.Get(42458));
						text = text.Replace(Strings.Get(42461), Strings.Get(42474));
						text = text.Replace(Strings.Get(42477), Strings.Get(42490));
						text = text.Replace(Strings.Get(42493), Strings.Get(42506));
						text = text.Replace(Strings.Get(42509), Strings.Get(42522));
						text = text.Replace(Strings.Get(42525), Strings.Get(42538));
						text = text.Replace(Strings.Get(42541), Strings.Get(42554));
						text = text.Replace(Strings.Get(42557), Strings.Get(42570));
						text = text.Replace(Strings.Get(42573), Strings.Get(42586));
						text = text.Replace(Strings.Get(42589), Strings.Get(42602));
						text = text.Replace(Strings.Get(42605), Strings.Get(42618));
						text = text.Replace(Strings.Get(42621), Strings.Get(42634));
						text = text.Replace(Strings.Get(42637), Strings.Get(42650));
						text = text.Replace(Strings.Get(42653), Strings.Get(42666));
						text = text.Replace(Strings.Get(42669), Strings.Get(42682));
						text = text.Replace(Strings.Get(42685), Strings.Get(42698));
						text = text.Replace(Strings.Get(42701), Strings.Get(42714));
						text = text.Replace(Strings.Get(42717), Strings.Get(42730));
						text = text.Replace(Strings.Get(42733), Strings.Get(42746));
						text = text.Replace(Strings.Get(42749), Strings.Get(42762));
						text = text.Replace(Strings.Get(42765), Strings.Get(42778));
						text = text.Replace(Strings.Get(42781), Strings.Get(42794));
						text = text.Replace(Strings.Get(42797), Strings.Get(42810));
						text = text.Replace(Strings.Get(42813), Strings.Get(42832));
						text = text.Replace(Strings.Get(42835), "");
						text = text.Replace(Strings.Get(42854), "");
						text = text.Replace(Strings.Get(8026), Strings.Get(4190));
					}
				}
				else if (text.IndexOf(Strings.Get(36760), 0) > 0)
				{
					text = text.Replace(Strings.Get(42857), Strings.Get(42854));
					text = text.Replace(Strings.Get(42868), Strings.Get(42077));
					text = text.Replace(Strings.Get(42879), Strings.Get(42093));
					text = text.Replace(Strings.Get(42890), Strings.Get(42109));
					text = text.Replace(Strings.Get(42901), Strings.Get(42125));
					text = text.Replace(Strings.Get(42912), Strings.Get(42141));
					text = text.Replace(Strings.Get(42923), Strings.Get(42157));
					text = text.Replace(Strings.Get(42934), Strings.Get(42186));
					text = text.Replace(Strings.Get(42945), Strings.Get(42202));
					text = text.Replace(Strings.Get(42956), Strings.Get(42218));
					text = text.Replace(Strings.Get(42967), Strings.Get(42234));
					text = text.Replace(Strings.Get(42978), Strings.Get(42250));
					text = text.Replace(Strings.Get(42989), "");
					text = text.Replace(Strings.Get(43000), Strings.Get(42314));
					text = text.Replace(Strings.Get(43011), Strings.Get(42330));
					text = text.Replace(Strings.Get(43022), Strings.Get(42346));
					text = text.Replace(Strings.Get(43033), Strings.Get(42362));
					text = text.Replace(Strings.Get(43044), Strings.Get(42378));
					text = text.Replace(Strings.Get(43055), Strings.Get(42394));
					text = text.Replace(Strings.Get(43066), "");
					text = text.Replace(Strings.Get(43077), Strings.Get(42426));
					text = text.Replace(Strings.Get(43088), Strings.Get(42442));
					text = text.Replace(Strings.Get(43099), Strings.Get(41949));
					text = text.Replace(Strings.Get(43110), Strings.Get(42458));
					text = text.Replace(Strings.Get(43121), Strings.Get(42474));
					text = text.Replace(Strings.Get(43132), Strings.Get(42490));
					text = text.Replace(Strings.Get(43143), Strings.Get(42506));
					text = text.Replace(Strings.Get(43154), Strings.Get(42522));
					text = text.Replace(Strings.Get(43165), Strings.Get(42538));
					text = text.Replace(Strings.Get(43176), Strings.Get(42554));
					text = text.Replace(Strings.Get(43187), Strings.Get(42854));
					text = text.Replace(Strings.Get(43198), Strings.Get(42586));
					text = text.Replace(Strings.Get(43209), Strings.Get(42602));
					text = text.Replace(Strings.Get(43220), Strings.Get(42618));
					text = text.Replace(Strings.Get(43231), Strings.Get(42634));
					text = text.Replace(Strings.Get(43242), Strings.Get(42650));
					text = text.Replace(Strings.Get(43253), Strings.Get(42666));
					text = text.Replace(Strings.Get(43264), "");
					text = text.Replace(Strings.Get(43275), Strings.Get(42698));
					text = text.Replace(Strings.Get(43286), Strings.Get(42714));
					text = text.Replace(Strings.Get(43297), Strings.Get(42730));
					text = text.Replace(Strings.Get(43308), Strings.Get(42746));
					text = text.Replace(Strings.Get(43319), Strings.Get(42762));
					text = text.Replace(Strings.Get(43330), Strings.Get(42810));
					text = text.Replace(Strings.Get(43341), "");
					text = text.Replace(Strings.Get(43352), "");
					text = text.Replace(Strings.Get(43363), "");
					text = text.Replace(Strings.Get(43374), "");
					text = text.Replace(Strings.Get(43385), "");
					text = text.Replace(Strings.Get(43396), "");
					text = text.Replace(Strings.Get(43407), "");
					text = text.Replace(Strings.Get(43418), Strings.Get(41456));
					text = text.Replace(Strings.Get(43429), "");
					text = text.Replace(Strings.Get(43440), "");
					text = text.Replace(Strings.Get(43451), Strings.Get(15145));
					text = text.Replace(Strings.Get(43462), "");
					text = text.Replace(Strings.Get(43473), "");
					text = text.Replace(Strings.Get(43484), "");
					text = text.Replace(Strings.Get(43495), "");
					text = text.Replace(Strings.Get(43506), "");
					text = text.Replace(Strings.Get(43517), "");
					text = text.Replace(Strings.Get(43528), "");
					text = text.Replace(Strings.Get(43539), "");
					text = text.Replace(Strings.Get(43550), "");
					text = text.Replace(Strings.Get(43561), Strings.Get(41709));
					text = text.Replace(Strings.Get(43572), "");
					text = text.Replace(Strings.Get(43583), "");
					text = text.Replace(Strings.Get(43594), "");
					text = text.Replace(Strings.Get(43605), Strings.Get(43616));
					text = text.Replace(Strings.Get(43619), Strings.Get(4151));
					text = text.Replace(Strings.Get(43630), Strings.Get(43641));
					text = text.Replace(Strings.Get(43644), Strings.Get(43655));
					text = text.Replace(Strings.Get(43658), Strings.Get(8026));
					text = text.Replace(Strings.Get(43669), Strings.Get(43680));
					text = text.Replace(Strings.Get(43685), Strings.Get(43696));
					text = text.Replace(Strings.Get(43699), Strings.Get(31618));
					text = text.Replace(Strings.Get(43710), Strings.Get(4193));
					text = text.Replace(Strings.Get(43721), Strings.Get(43732));
					text = text.Replace(Strings.Get(43735), Strings.Get(43746));
					text = text.Replace(Strings.Get(43749), Strings.Get(36760));
					text = text.Replace(Strings.Get(43760), Strings.Get(3383));
					text = text.Replace(Strings.Get(43771), Strings.Get(31624));
					text = text.Replace(Strings.Get(43782), Strings.Get(36860));
					text = text.Replace(Strings.Get(43793), Strings.Get(41283));
					text = text.Replace(Strings.Get(43804), Strings.Get(36577));
					text = text.Replace(Strings.Get(43815), Strings.Get(43826));
					text = text.Replace(Strings.Get(43829), Strings.Get(43840));
					text = text.Replace(Strings.Get(43843), Strings.Get(43854));
					text = text.Replace(Strings.Get(43857), "");
					text = text.Replace(Strings.Get(43868), Strings.Get(43879));
					text = text.Replace(Strings.Get(43882), Strings.Get(43893));
					text = text.Replace(Strings.Get(43896), Strings.Get(41821));
					text = text.Replace(Strings.Get(43907), Strings.Get(43918));
					text = text.Replace(Strings.Get(43921), Strings.Get(43932));
					text = text.Replace(Strings.Get(43935), Strings.Get(43946));
					text = text.Replace(Strings.Get(43949), Strings.Get(43960));
					text = text.Replace(Strings.Get(43963), Strings.Get(43974));
					text = text.Replace(Strings.Get(43977), Strings.Get(42013));
					text = text.Replace(Strings.Get(43154), Strings.Get(42522));
					text = text.Replace(Strings.Get(43988), Strings.Get(43999));
					text = text.Replace(Strings.Get(44002), Strings.Get(44013));
					text = text.Replace(Strings.Get(44016), Strings.Get(44027));
					text = text.Replace(Strings.Get(44030), Strings.Get(44041));
					text = text.Replace(Strings.Get(44044), Strings.Get(44055));
					text = text.Replace(Strings.Get(44058), Strings.Get(44069));
					text = text.Replace(Strings.Get(44072), Strings.Get(44083));
					text = text.Replace(Strings.Get(44086), Strings.Get(44097));
					text = text.Replace(Strings.Get(44100), Strings.Get(44111));
					text = text.Replace(Strings.Get(44114), Strings.Get(44125));
					text = text.Replace(Strings.Get(44128), Strings.Get(42266));
					text = text.Replace(Strings.Get(44139), Strings.Get(44150));
					text = text.Replace(Strings.Get(43868), Strings.Get(43879));
				}
			}
			catch
			{
			}
		}
	}
}
