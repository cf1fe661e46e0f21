/*
 * Rewrites a string in place by running it through long, fixed chains of substring replacements.
 * Every search string and every replacement is fetched by number from MailAuth.ResourceStrings. A
 * marker test picks at most one of two chains: a case-insensitive test for either of two markers,
 * narrowed by a third marker, selects the first chain, and otherwise a test for a different marker
 * selects the second. Each chain applies its steps strictly in order, so later steps see what
 * earlier ones produced. Text that passes neither test comes back unchanged, and any exception
 * leaves the text as far as the chain had got.
 */
using System;

namespace PSTConverterWizard
{
	public partial class MainWindow : System.Windows.Forms.Form
	{

		/// <summary>
		/// Takes the string by ref and assigns each intermediate result back to it, so the caller
		/// sees every completed step even if a later step fails. The method keeps no state of its
		/// own. Its only inputs are the caller's string and the resource lookups, and those lookups
		/// run again on every call.
		/// </summary>
		private void FixEncodedText(ref string text)
		{
			// The empty catch below swallows every exception from the lookups, the searches and
			// the replacements. A null text throws on the first IndexOf and comes back null. A
			// failure part-way through a chain leaves text holding the replacements already made,
			// and the caller gets no signal that the chain stopped early.
			try
			{
				// Both markers are searched with OrdinalIgnoreCase from index 0, so a match
				// anywhere in the text counts whatever its letter case. If either marker is found,
				// this branch is taken and the else-if test is never evaluated, even when the
				// inner check then fails and nothing is rewritten.
				if (text.IndexOf(MailAuth.ResourceStrings.GetString(41251), 0, StringComparison.OrdinalIgnoreCase) >= 0 || text.IndexOf(MailAuth.ResourceStrings.GetString(41272), 0, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					// This inner test uses the IndexOf(string, int) overload, which compares with
					// the current culture and is case-sensitive, unlike the outer test. Text that
					// has an outer marker but lacks this one leaves the method untouched, because
					// the else-if branch is already ruled out.
					if (text.IndexOf(MailAuth.ResourceStrings.GetString(41283), 0) >= 0)
					{
						// The chain begins by deleting every occurrence of this string, which is
						// passed to Replace with an empty new value. Once it is gone, none of the
						// later patterns in this chain can match text that included it. The other
						// deletions in this chain work the same way.
						text = text.Replace(MailAuth.ResourceStrings.GetString(41286), "");
						// From here each step maps one search string to a replacement.
						// String.Replace compares ordinally and replaces all non-overlapping
						// occurrences from left to right. Each step reads the previous result, so
						// moving a step can change the output whenever an earlier replacement
						// value contains, or forms together with its neighbours, a later search
						// string.
						text = text.Replace(MailAuth.ResourceStrings.GetString(41299), MailAuth.ResourceStrings.GetString(41312));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41315), MailAuth.ResourceStrings.GetString(41328));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41331), MailAuth.ResourceStrings.GetString(41344));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41347), MailAuth.ResourceStrings.GetString(41360));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41363), MailAuth.ResourceStrings.GetString(41376));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41379), MailAuth.ResourceStrings.GetString(41392));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41395), MailAuth.ResourceStrings.GetString(41408));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41411), MailAuth.ResourceStrings.GetString(41424));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41427), MailAuth.ResourceStrings.GetString(41440));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41443), MailAuth.ResourceStrings.GetString(41456));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41459), MailAuth.ResourceStrings.GetString(41472));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41475), MailAuth.ResourceStrings.GetString(41488));
						// This deletion sits mid-chain. It removes only the occurrences that
						// survive the mappings above it. It also removes any matching text those
						// mappings inserted. The mappings below it never see the removed string.
						// When it is removed, the text on either side becomes adjacent.
						text = text.Replace(MailAuth.ResourceStrings.GetString(41491), "");
						text = text.Replace(MailAuth.ResourceStrings.GetString(41504), MailAuth.ResourceStrings.GetString(41517));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41520), MailAuth.ResourceStrings.GetString(41533));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41536), MailAuth.ResourceStrings.GetString(41549));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41552), MailAuth.ResourceStrings.GetString(41565));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41568), MailAuth.ResourceStrings.GetString(41581));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41584), MailAuth.ResourceStrings.GetString(41597));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41600), MailAuth.ResourceStrings.GetString(41613));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41616), MailAuth.ResourceStrings.GetString(41629));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41632), MailAuth.ResourceStrings.GetString(41645));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41648), MailAuth.ResourceStrings.GetString(41661));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41664), MailAuth.ResourceStrings.GetString(41677));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41680), MailAuth.ResourceStrings.GetString(41693));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41696), MailAuth.ResourceStrings.GetString(41709));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41712), MailAuth.ResourceStrings.GetString(41725));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41728), MailAuth.ResourceStrings.GetString(41741));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41744), MailAuth.ResourceStrings.GetString(41757));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41760), MailAuth.ResourceStrings.GetString(41773));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41776), MailAuth.ResourceStrings.GetString(41789));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41792), MailAuth.ResourceStrings.GetString(41805));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41808), MailAuth.ResourceStrings.GetString(41821));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41824), MailAuth.ResourceStrings.GetString(41837));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41840), MailAuth.ResourceStrings.GetString(41853));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41856), MailAuth.ResourceStrings.GetString(41869));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41872), MailAuth.ResourceStrings.GetString(41885));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41888), MailAuth.ResourceStrings.GetString(41901));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41904), MailAuth.ResourceStrings.GetString(41917));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41920), MailAuth.ResourceStrings.GetString(41933));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41936), MailAuth.ResourceStrings.GetString(41949));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41952), MailAuth.ResourceStrings.GetString(41965));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41968), MailAuth.ResourceStrings.GetString(41981));
						text = text.Replace(MailAuth.ResourceStrings.GetString(41984), MailAuth.ResourceStrings.GetString(41997));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42000), MailAuth.ResourceStrings.GetString(42013));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42016), MailAuth.ResourceStrings.GetString(42029));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42032), MailAuth.ResourceStrings.GetString(42045));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42048), MailAuth.ResourceStrings.GetString(42061));
						// This replacement value, and many of those in the following steps, is
						// also used as a replacement by the second chain. The two chains therefore
						// turn different search strings into a shared set of outputs, and editing
						// one of these resource entries changes the results of both branches.
						text = text.Replace(MailAuth.ResourceStrings.GetString(42064), MailAuth.ResourceStrings.GetString(42077));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42080), MailAuth.ResourceStrings.GetString(42093));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42096), MailAuth.ResourceStrings.GetString(42109));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42112), MailAuth.ResourceStrings.GetString(42125));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42128), MailAuth.ResourceStrings.GetString(42141));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42144), MailAuth.ResourceStrings.GetString(42157));
						// This is another deletion inside the mapping run. Pieces that were
						// separated by the removed string become adjacent, so they can match later
						// patterns in the chain that they could not match before.
						text = text.Replace(MailAuth.ResourceStrings.GetString(42160), "");
						text = text.Replace(MailAuth.ResourceStrings.GetString(42173), MailAuth.ResourceStrings.GetString(42186));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42189), MailAuth.ResourceStrings.GetString(42202));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42205), MailAuth.ResourceStrings.GetString(42218));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42221), MailAuth.ResourceStrings.GetString(42234));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42237), MailAuth.ResourceStrings.GetString(42250));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42253), MailAuth.ResourceStrings.GetString(42266));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42269), MailAuth.ResourceStrings.GetString(42282));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42285), MailAuth.ResourceStrings.GetString(42298));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42301), MailAuth.ResourceStrings.GetString(42314));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42317), MailAuth.ResourceStrings.GetString(42330));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42333), MailAuth.ResourceStrings.GetString(42346));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42349), MailAuth.ResourceStrings.GetString(42362));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42365), MailAuth.ResourceStrings.GetString(42378));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42381), MailAuth.ResourceStrings.GetString(42394));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42397), MailAuth.ResourceStrings.GetString(42410));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42413), MailAuth.ResourceStrings.GetString(42426));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42429), MailAuth.ResourceStrings.GetString(42442));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42445), MailAuth.ResourceStrings.GetString(42458));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42461), MailAuth.ResourceStrings.GetString(42474));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42477), MailAuth.ResourceStrings.GetString(42490));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42493), MailAuth.ResourceStrings.GetString(42506));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42509), MailAuth.ResourceStrings.GetString(42522));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42525), MailAuth.ResourceStrings.GetString(42538));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42541), MailAuth.ResourceStrings.GetString(42554));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42557), MailAuth.ResourceStrings.GetString(42570));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42573), MailAuth.ResourceStrings.GetString(42586));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42589), MailAuth.ResourceStrings.GetString(42602));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42605), MailAuth.ResourceStrings.GetString(42618));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42621), MailAuth.ResourceStrings.GetString(42634));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42637), MailAuth.ResourceStrings.GetString(42650));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42653), MailAuth.ResourceStrings.GetString(42666));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42669), MailAuth.ResourceStrings.GetString(42682));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42685), MailAuth.ResourceStrings.GetString(42698));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42701), MailAuth.ResourceStrings.GetString(42714));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42717), MailAuth.ResourceStrings.GetString(42730));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42733), MailAuth.ResourceStrings.GetString(42746));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42749), MailAuth.ResourceStrings.GetString(42762));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42765), MailAuth.ResourceStrings.GetString(42778));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42781), MailAuth.ResourceStrings.GetString(42794));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42797), MailAuth.ResourceStrings.GetString(42810));
						text = text.Replace(MailAuth.ResourceStrings.GetString(42813), MailAuth.ResourceStrings.GetString(42832));
						// The last three steps run after all the mappings. Two of them delete
						// strings, so only the final step can reintroduce text that these
						// deletions remove.
						text = text.Replace(MailAuth.ResourceStrings.GetString(42835), "");
						// The string deleted here is the same one the second chain writes as a
						// replacement value in two of its steps. In this chain it is stripped
						// after every mapping, so none of the mapping steps can leave it behind.
						text = text.Replace(MailAuth.ResourceStrings.GetString(42854), "");
						// The search string in this final step is one the second chain writes as
						// output. Because this step runs last, it also catches every occurrence
						// created by the earlier steps of this chain.
						text = text.Replace(MailAuth.ResourceStrings.GetString(8026), MailAuth.ResourceStrings.GetString(4190));
					}
				}
				else if (text.IndexOf(MailAuth.ResourceStrings.GetString(36760), 0) > 0)
				{
					// This chain is reached only when neither outer marker was found. Its test
					// needs the marker at an index greater than 0, so text that lacks the marker,
					// or begins with it, skips this chain and is returned unchanged. That search
					// is culture-sensitive and case-sensitive. This first step writes the string
					// that the first chain deletes at its end.
					text = text.Replace(MailAuth.ResourceStrings.GetString(42857), MailAuth.ResourceStrings.GetString(42854));
					// Many of the following replacement values are the same ones the first chain
					// produces. Different search strings from the two chains therefore end up as
					// identical output.
					text = text.Replace(MailAuth.ResourceStrings.GetString(42868), MailAuth.ResourceStrings.GetString(42077));
					text = text.Replace(MailAuth.ResourceStrings.GetString(42879), MailAuth.ResourceStrings.GetString(42093));
					text = text.Replace(MailAuth.ResourceStrings.GetString(42890), MailAuth.ResourceStrings.GetString(42109));
					text = text.Replace(MailAuth.ResourceStrings.GetString(42901), MailAuth.ResourceStrings.GetString(42125));
					text = text.Replace(MailAuth.ResourceStrings.GetString(42912), MailAuth.ResourceStrings.GetString(42141));
					text = text.Replace(MailAuth.ResourceStrings.GetString(42923), MailAuth.ResourceStrings.GetString(42157));
					text = text.Replace(MailAuth.ResourceStrings.GetString(42934), MailAuth.ResourceStrings.GetString(42186));
					text = text.Replace(MailAuth.ResourceStrings.GetString(42945), MailAuth.ResourceStrings.GetString(42202));
					text = text.Replace(MailAuth.ResourceStrings.GetString(42956), MailAuth.ResourceStrings.GetString(42218));
					text = text.Replace(MailAuth.ResourceStrings.GetString(42967), MailAuth.ResourceStrings.GetString(42234));
					text = text.Replace(MailAuth.ResourceStrings.GetString(42978), MailAuth.ResourceStrings.GetString(42250));
					// Deletions are interleaved with the mappings here. Each one shortens the
					// text, and later patterns are then matched against the joined remainder.
					text = text.Replace(MailAuth.ResourceStrings.GetString(42989), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43000), MailAuth.ResourceStrings.GetString(42314));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43011), MailAuth.ResourceStrings.GetString(42330));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43022), MailAuth.ResourceStrings.GetString(42346));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43033), MailAuth.ResourceStrings.GetString(42362));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43044), MailAuth.ResourceStrings.GetString(42378));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43055), MailAuth.ResourceStrings.GetString(42394));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43066), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43077), MailAuth.ResourceStrings.GetString(42426));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43088), MailAuth.ResourceStrings.GetString(42442));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43099), MailAuth.ResourceStrings.GetString(41949));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43110), MailAuth.ResourceStrings.GetString(42458));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43121), MailAuth.ResourceStrings.GetString(42474));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43132), MailAuth.ResourceStrings.GetString(42490));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43143), MailAuth.ResourceStrings.GetString(42506));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43154), MailAuth.ResourceStrings.GetString(42522));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43165), MailAuth.ResourceStrings.GetString(42538));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43176), MailAuth.ResourceStrings.GetString(42554));
					// Like the first step of this chain, this step writes that same output string.
					// Two distinct inputs therefore converge on one result, and the text no longer
					// shows which input it came from.
					text = text.Replace(MailAuth.ResourceStrings.GetString(43187), MailAuth.ResourceStrings.GetString(42854));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43198), MailAuth.ResourceStrings.GetString(42586));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43209), MailAuth.ResourceStrings.GetString(42602));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43220), MailAuth.ResourceStrings.GetString(42618));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43231), MailAuth.ResourceStrings.GetString(42634));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43242), MailAuth.ResourceStrings.GetString(42650));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43253), MailAuth.ResourceStrings.GetString(42666));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43264), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43275), MailAuth.ResourceStrings.GetString(42698));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43286), MailAuth.ResourceStrings.GetString(42714));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43297), MailAuth.ResourceStrings.GetString(42730));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43308), MailAuth.ResourceStrings.GetString(42746));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43319), MailAuth.ResourceStrings.GetString(42762));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43330), MailAuth.ResourceStrings.GetString(42810));
					// A long run of deletions, broken by a few mappings, strips strings from the
					// text. Each removal only shortens the text, so it can still create new
					// matches for later steps by joining the text on either side.
					text = text.Replace(MailAuth.ResourceStrings.GetString(43341), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43352), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43363), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43374), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43385), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43396), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43407), "");
					// This mapping within the deletion run uses a replacement value that also
					// appears in the first chain. The run is therefore not purely subtractive:
					// text can grow here, and later deletions in the run can act on what this step
					// produced.
					text = text.Replace(MailAuth.ResourceStrings.GetString(43418), MailAuth.ResourceStrings.GetString(41456));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43429), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43440), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43451), MailAuth.ResourceStrings.GetString(15145));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43462), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43473), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43484), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43495), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43506), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43517), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43528), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43539), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43550), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43561), MailAuth.ResourceStrings.GetString(41709));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43572), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43583), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43594), "");
					// From here on, several outputs are strings that this method itself looks for
					// or maps. One of these steps writes the else-if marker, another writes the
					// first chain's inner marker, and another writes the search string of the
					// first chain's last step. Text rewritten here can therefore meet a different
					// test if the method is called on it again.
					text = text.Replace(MailAuth.ResourceStrings.GetString(43605), MailAuth.ResourceStrings.GetString(43616));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43619), MailAuth.ResourceStrings.GetString(4151));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43630), MailAuth.ResourceStrings.GetString(43641));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43644), MailAuth.ResourceStrings.GetString(43655));
					// This step writes the search string of the first chain's final step. Within
					// this call that string is left in place, because the first chain does not run
					// after the second.
					text = text.Replace(MailAuth.ResourceStrings.GetString(43658), MailAuth.ResourceStrings.GetString(8026));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43669), MailAuth.ResourceStrings.GetString(43680));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43685), MailAuth.ResourceStrings.GetString(43696));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43699), MailAuth.ResourceStrings.GetString(31618));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43710), MailAuth.ResourceStrings.GetString(4193));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43721), MailAuth.ResourceStrings.GetString(43732));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43735), MailAuth.ResourceStrings.GetString(43746));
					// This step writes the very marker the branch was selected on, so the text can
					// gain more occurrences of it. The branch test is not re-evaluated within the
					// same call, so this has no effect until a later call.
					text = text.Replace(MailAuth.ResourceStrings.GetString(43749), MailAuth.ResourceStrings.GetString(36760));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43760), MailAuth.ResourceStrings.GetString(3383));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43771), MailAuth.ResourceStrings.GetString(31624));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43782), MailAuth.ResourceStrings.GetString(36860));
					// This step produces the first chain's inner marker. A later call on the
					// result still needs one of the two outer markers before the first chain can
					// run.
					text = text.Replace(MailAuth.ResourceStrings.GetString(43793), MailAuth.ResourceStrings.GetString(41283));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43804), MailAuth.ResourceStrings.GetString(36577));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43815), MailAuth.ResourceStrings.GetString(43826));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43829), MailAuth.ResourceStrings.GetString(43840));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43843), MailAuth.ResourceStrings.GetString(43854));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43857), "");
					text = text.Replace(MailAuth.ResourceStrings.GetString(43868), MailAuth.ResourceStrings.GetString(43879));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43882), MailAuth.ResourceStrings.GetString(43893));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43896), MailAuth.ResourceStrings.GetString(41821));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43907), MailAuth.ResourceStrings.GetString(43918));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43921), MailAuth.ResourceStrings.GetString(43932));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43935), MailAuth.ResourceStrings.GetString(43946));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43949), MailAuth.ResourceStrings.GetString(43960));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43963), MailAuth.ResourceStrings.GetString(43974));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43977), MailAuth.ResourceStrings.GetString(42013));
					// This step repeats an earlier pair from this chain. It changes the text only
					// if the steps run since then created new occurrences of its search string.
					text = text.Replace(MailAuth.ResourceStrings.GetString(43154), MailAuth.ResourceStrings.GetString(42522));
					text = text.Replace(MailAuth.ResourceStrings.GetString(43988), MailAuth.ResourceStrings.GetString(43999));
					text = text.Replace(MailAuth.ResourceStrings.GetString(44002), MailAuth.ResourceStrings.GetString(44013));
					text = text.Replace(MailAuth.ResourceStrings.GetString(44016), MailAuth.ResourceStrings.GetString(44027));
					text = text.Replace(MailAuth.ResourceStrings.GetString(44030), MailAuth.ResourceStrings.GetString(44041));
					text = text.Replace(MailAuth.ResourceStrings.GetString(44044), MailAuth.ResourceStrings.GetString(44055));
					text = text.Replace(MailAuth.ResourceStrings.GetString(44058), MailAuth.ResourceStrings.GetString(44069));
					text = text.Replace(MailAuth.ResourceStrings.GetString(44072), MailAuth.ResourceStrings.GetString(44083));
					text = text.Replace(MailAuth.ResourceStrings.GetString(44086), MailAuth.ResourceStrings.GetString(44097));
					text = text.Replace(MailAuth.ResourceStrings.GetString(44100), MailAuth.ResourceStrings.GetString(44111));
					text = text.Replace(MailAuth.ResourceStrings.GetString(44114), MailAuth.ResourceStrings.GetString(44125));
					text = text.Replace(MailAuth.ResourceStrings.GetString(44128), MailAuth.ResourceStrings.GetString(42266));
					text = text.Replace(MailAuth.ResourceStrings.GetString(44139), MailAuth.ResourceStrings.GetString(44150));
					// This step repeats an earlier pair of this chain at the very end, so it
					// catches occurrences produced by the steps in between. After it, the text
					// leaves through the try block with no further check.
					text = text.Replace(MailAuth.ResourceStrings.GetString(43868), MailAuth.ResourceStrings.GetString(43879));
				}
			}
			catch
			{
			}
		}
	}
}
