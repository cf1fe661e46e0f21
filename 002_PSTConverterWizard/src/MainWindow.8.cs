using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email;


namespace PSTConverterWizard
{
	public partial class MainWindow : Form
	{
		private void DoConversion()
		{
			try
			{
				if (c9fec84df0ca718a2def6f782fa30ba36.InvokeRequired == false)
				{
					this.cf8fb4afd01cc39f23fde9ada50a77bed.Enabled = true;
					this.cb55ac5677c4d4b3584f5bd22b55b9f78 = new Thread(new ThreadStart(Convert));
					if (this.cb55ac5677c4d4b3584f5bd22b55b9f78 != null)
					{
						cf8fb4afd01cc39f23fde9ada50a77bed.Text = "Stop";
						this.cc195b4d66c071bca16d9750b84fd138c.Enabled = false;

						this.c7fb17a63fb1dc7618fbb5429bf817b25.Enabled = false;
						this.c105b7683658a3b81eaa3b31e805ea2dd.Enabled = false;
						this.cef112fc3a955b9d4b65bd342f6dafa5f.Enabled = false;
                        this.c9ee25626a9c9bb65ee11fea05ba56e99.Enabled = false;
						
						this.cb55ac5677c4d4b3584f5bd22b55b9f78.Start();
                    }
				}
				else
				{
					SetupConversionCb d = new SetupConversionCb(this.DoConversion);
					object ret = this.Invoke(d);
				}
			}
			catch
			{
				showError();
			}
		}


        private void SetupConversion(object sender, DoWorkEventArgs e)
        {
            try
            {
                if ((c501abb9f2c824b1b887a30e83f60fe36 == StringTable.Get(7754)) || (c501abb9f2c824b1b887a30e83f60fe36 == StringTable.Get(7804)) || (c501abb9f2c824b1b887a30e83f60fe36 == StringTable.Get(7862)) || (c501abb9f2c824b1b887a30e83f60fe36 == StringTable.Get(3710)) || (c501abb9f2c824b1b887a30e83f60fe36 == StringTable.Get(7949)))
                {
                    if (!cdc9cd1e7d944dab6941ab8e56da9b80b.Checked)
                        GmailOption();
                    else
                        IMAPOption();
                }
                else if ((c501abb9f2c824b1b887a30e83f60fe36 == "EML_To_Live_Exchange") || (c501abb9f2c824b1b887a30e83f60fe36 == "EML_To_Hosted_Exchange"))
                {
                    Office365Option(false);
                }
                else if ((c501abb9f2c824b1b887a30e83f60fe36 == "EML_To_Exchange_Server") || (c501abb9f2c824b1b887a30e83f60fe36 == "EML_To_EWS_Exchange"))
                {
                    ExchangeServerOption();
                }
            }
            catch
            {
            }
        }



		private void DoAction(object sender, EventArgs e)
		{
            DateTime startTime;
            string timeStamp;
            string exportPath;

            if ((c501abb9f2c824b1b887a30e83f60fe36 != StringTable.Get(6417)) && (c501abb9f2c824b1b887a30e83f60fe36 != StringTable.Get(7197)))
            {
                if (c97fd53f568c95303658fa478bdbd2350.ShowDialog() == DialogResult.OK)
                {
                    startTime = System.DateTime.Now;
                    timeStamp = startTime.ToString("yyyyMMdd_HHmmss");
                    exportPath = c97fd53f568c95303658fa478bdbd2350.SelectedPath;
                    exportPath = exportPath + fileType("slash") + timeStamp;

                    if (c501abb9f2c824b1b887a30e83f60fe36 == "IMAP")
                    {
                        c64348b498ff5f3c675351760566e5bf4 = exportPath;
                        File.Create(c64348b498ff5f3c675351760566e5bf4);
                        c64348b498ff5f3c675351760566e5bf4 = exportPath + fileType("allattachslash");
                        Directory.CreateDirectory(c64348b498ff5f3c675351760566e5bf4);
                        c656f09304f33742be92604987ceaf0d8.Text = c64348b498ff5f3c675351760566e5bf4;
                    }
                    else
                    {
                        var dir = Directory.CreateDirectory(exportPath);
                        c656f09304f33742be92604987ceaf0d8.Text = exportPath;
                        c73fe6e9f640bc52e8dc08e97b3d36411 = StringTable.Get(8029);
                    }

                    if (c501abb9f2c824b1b887a30e83f60fe36 == "IMAP")
                    {
                        c48cf037970f3e17dafd2dfd9ae69fec1 = c656f09304f33742be92604987ceaf0d8.Text;
                    }

                }
            }
            else if (c501abb9f2c824b1b887a30e83f60fe36 == StringTable.Get(6417))
            {
                startTime = System.DateTime.Now;
                string exportStamp = startTime.ToString("yyyyMMdd_HHmmss");
                string exportName = fileType("pst_export_") + exportStamp;
                ce4a90648f77de024b1f4cb2091bc4ed1.FileName = exportName;
                if (c349098397d6e3e2936c68a080246d7e8.Checked)
                {
                    if (c97fd53f568c95303658fa478bdbd2350.ShowDialog() == DialogResult.OK)
                    {
                        string folderPath = c97fd53f568c95303658fa478bdbd2350.SelectedPath;
                        folderPath = folderPath + fileType("slash") + exportStamp;
                        c656f09304f33742be92604987ceaf0d8.Text = folderPath;
                        ce4a90648f77de024b1f4cb2091bc4ed1.FileName = exportName;
                        c73fe6e9f640bc52e8dc08e97b3d36411 = StringTable.Get(8119);
                    }
                }
                else if (ce4a90648f77de024b1f4cb2091bc4ed1.ShowDialog() == DialogResult.OK)
                {
                    c656f09304f33742be92604987ceaf0d8.Text = ce4a90648f77de024b1f4cb2091bc4ed1.FileName;
                    c73fe6e9f640bc52e8dc08e97b3d36411 = StringTable.Get(8119);
                    ce4a90648f77de024b1f4cb2091bc4ed1.FileName = exportName;
                }
            }
            else if (c501abb9f2c824b1b887a30e83f60fe36 == StringTable.Get(7197))
            {
                startTime = System.DateTime.Now;
                string pdfStamp = startTime.ToString("yyyyMMdd_HHmmss");
                string pdfName = fileType("pst_export_") + pdfStamp;
                ce4a90648f77de024b1f4cb2091bc4ed1.FileName = pdfName;
                ce4a90648f77de024b1f4cb2091bc4ed1.Filter = fileType("ilegtypes_PDF");
                if (ce4a90648f77de024b1f4cb2091bc4ed1.ShowDialog() == DialogResult.OK)
                {
                    c656f09304f33742be92604987ceaf0d8.Text = ce4a90648f77de024b1f4cb2091bc4ed1.FileName;
                    c73fe6e9f640bc52e8dc08e97b3d36411 = StringTable.Get(8119);
                }
            }
        }



        private bool MainWindow_Load()
		{
			try
			{
				c16e36e8ca71babf9f41f948fcc192482.SelectedIndex = 0;
				c621ee973b15d227fda31b562e179b545 = 0;
				c85b0f098433d16c3274830853f9e3753.SelectedIndex = 0;
				caf62175a4ad3d670d8842f949702bc83.SelectedIndex = 0;
                cb7bb6e287526b61a2de9da0f170b55aa = 0;

                c85b0f098433d16c3274830853f9e3753.Enabled = false;
                c85b0f098433d16c3274830853f9e3753.Visible = false;
				c6e8e753b348a6b7b009e7451bfbebc2a.Visible = false;

                c656f09304f33742be92604987ceaf0d8.Text = System.Environment.GetFolderPath(
				   System.Environment.SpecialFolder.Desktop);

                ce4a90648f77de024b1f4cb2091bc4ed1.InitialDirectory = c656f09304f33742be92604987ceaf0d8.Text;

                c73fe6e9f640bc52e8dc08e97b3d36411 = StringTable.Get(8119);

                string now;
                now = System.DateTime.Now.ToString("yyyyMMdd_HHmmss");
                string fileName = fileType("pst_export_") + now;

                ce4a90648f77de024b1f4cb2091bc4ed1.FileName = fileName;

                if (c349098397d6e3e2936c68a080246d7e8.Checked == false)
                {
                    c656f09304f33742be92604987ceaf0d8.Text += StringTable.Get(4151) + fileName + StringTable.Get(17697);
                }
                cea79ec64c5b18cda7e00ecfaf805266a.Enabled = true;
                c349098397d6e3e2936c68a080246d7e8.Enabled = true;
                cc8246fea099248a0127ef044e94f4c71.Enabled = false;
                ccf1f6786f4f787ab05619717ef72c8ee.Enabled = false;
                
                if (false == cd2c3d62a6e84d34763ddaf18008b4e43)
                {
                    caf62175a4ad3d670d8842f949702bc83.Items.Clear();
                    caf62175a4ad3d670d8842f949702bc83.Items.AddRange(new object[]
                    {
                        StringTable.Get(6417),
                        StringTable.Get(6533),
                        StringTable.Get(6491),
                        StringTable.Get(6575),
                        StringTable.Get(6621),
                        StringTable.Get(7155),
                        StringTable.Get(6663),
                        StringTable.Get(6709),
                        StringTable.Get(6755),
                        StringTable.Get(6797),
                        StringTable.Get(6839),
                        StringTable.Get(6881),
                        StringTable.Get(6923),
                        "IMAP",
                        StringTable.Get(7063),
                        StringTable.Get(7113),
                        StringTable.Get(7021),
                        StringTable.Get(7754),
                        StringTable.Get(7862),
                        "EML_To_Live_Exchange",
                        "EML_To_Hosted_Exchange"
                    });
                    caf62175a4ad3d670d8842f949702bc83.SelectedIndex = 0;
                }
            }
			catch
			{
			}

            ccf1f6786f4f787ab05619717ef72c8ee.SelectedIndex = 0;
			return true;
		}


        private string GetExportFileName(MailMessage message, int messageIndex, string sourcePath)
        {
            string fileName = string.Empty;
            string subject = string.Empty;
            string sender = string.Empty;
            string day = string.Empty;
            string month = string.Empty;
            string year = string.Empty;
            string hour = string.Empty;
            string minute = string.Empty;
            string second = string.Empty;
            char[] invalidChars = { ':', '*', '?', '>', '<', '|', '"', '\\', '/', '\t', '\n' };

            try
            {
                if (message.Subject.ToString().Length > 0)
                {
                    subject = message.Subject.ToString().Trim();
                    foreach (char invalidChar in invalidChars)
                        subject = subject.Replace(invalidChar, '_');
                }
            }
            catch
            {
            }

            try
            {
                if (message.From.ToString().Length > 0)
                {
                    sender = message.From.ToString().Trim();
                    foreach (char invalidChar in invalidChars)
                        sender = sender.Replace(invalidChar, '_');
                }
            }
            catch
            {
            }

            try
            {
                DateTime date = message.Date;
                day = date.Day.ToString();
                month = date.Month.ToString();
                year = date.Year.ToString();
                hour = date.Hour.ToString();
                minute = date.Minute.ToString();
                second = date.Second.ToString();
            }
            catch
            {
            }

            string separator = StringTable.Get(8026);
            string dateSeparator = StringTable.Get(15145);

            switch (c621ee973b15d227fda31b562e179b545)
            {
                case 0:
                    {
                        string baseName = string.Empty;
                        int position = sourcePath.LastIndexOf('\\');
                        if (position != -1)
                        {
                            baseName = sourcePath.Substring(position + 1);
                            position = baseName.LastIndexOf('.');
                            if (position != -1)
                                baseName = baseName.Substring(0, position);
                        }
                        fileName = baseName;
                        break;
                    }
                case 1:
                    fileName = subject + separator + day + dateSeparator + month + dateSeparator + year;
                    break;
                case 2:
                    fileName = sender + separator + subject + separator + year + dateSeparator + month + dateSeparator + day;
                    break;
                case 3:
                    fileName = sender + separator + subject + separator + day + dateSeparator + month + dateSeparator + year;
                    break;
                case 4:
                    fileName = day + dateSeparator + month + dateSeparator + year + separator + sender + separator + subject;
                    break;
                case 5:
                    fileName = year + dateSeparator + month + dateSeparator + day + StringTable.Get(4190) + hour + separator + minute + separator + second + separator + sender + separator + subject;
                    break;
                case 6:
                    fileName = year + dateSeparator + month + dateSeparator + day + dateSeparator + hour + minute;
                    break;
                case 7:
                    fileName = sender + separator + year + dateSeparator + month + dateSeparator + day + dateSeparator + hour + minute;
                    break;
                case 8:
                    fileName = month + dateSeparator + day + dateSeparator + year + separator + subject + separator + sender;
                    break;
                case 9:
                    fileName = year + dateSeparator + month + dateSeparator + day + separator + sender + separator + subject;
                    break;
                case 10:
                    fileName = messageIndex.ToString();
                    break;
            }

            return fileName;
        }
    }
}
