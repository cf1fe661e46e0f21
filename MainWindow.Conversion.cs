/*
 * Sets up the wizard's conversion from the window. BrowseOutputButtonClick picks and prepares the
 * output location by installMode and sets outputSuffix. MainWindow_Load resets the controls and
 * the mode list to their defaults. SetupConversion dispatches to a connection routine by
 * installMode, and DoConversion locks the inputs and starts ConvertThread on a new thread.
 * GetExportFileName turns a message's subject, sender and date into an output file name by
 * namingPattern. The fields installMode, namingPattern, outputSuffix and destinationTextBox.Text
 * carry the choices made here into the later conversion steps.
 */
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
		/// <summary>
		/// Controls are changed only on the UI thread. When called from another thread,
		/// formatPanel.InvokeRequired is true and the method re-enters itself through Invoke, so
		/// the control changes and the thread start run on the UI thread. Any exception on either
		/// path is reported through showError.
		/// </summary>
		private void DoConversion()
		{
			try
			{
				if (formatPanel.InvokeRequired == false)
				{
					// The next button stays enabled because it is relabelled as the Stop control
					// for the duration of ConvertThread.
					this.nextButton.Enabled = true;
					this.workerThread = new Thread(new ThreadStart(ConvertThread));
					if (this.workerThread != null)
					{
						nextButton.Text = "Stop";
						// The output and server credential fields are disabled so they cannot be
						// edited during the run.
						this.browseOutputButton.Enabled = false;

						this.userNameTextBox.Enabled = false;
						this.passwordTextBox.Enabled = false;
						this.hostTextBox.Enabled = false;
                        this.portTextBox.Enabled = false;
						
						// Started last, after every control change above has been made.
						this.workerThread.Start();
                    }
				}
				else
				{
					SetupConversionCb d = new SetupConversionCb(this.DoConversion);
					this.Invoke(d);
				}
			}
			catch
			{
				showError();
			}
		}


        /// <summary>
        /// Dispatches by installMode, and has the DoWork handler signature. Five modes named by
        /// resource ids go to GmailOption, or to IMAPOption when useImapCheckBox is checked. The
        /// live and hosted EML modes call ConnectToServer(false), and the server and EWS EML modes
        /// call ExchangeServerOption. Any other installMode does nothing here.
        /// </summary>
        private void SetupConversion(object sender, DoWorkEventArgs e)
        {
            try
            {
                if ((installMode == MailAuth.ResourceStrings.GetString(7754)) || (installMode == MailAuth.ResourceStrings.GetString(7804)) || (installMode == MailAuth.ResourceStrings.GetString(7862)) || (installMode == MailAuth.ResourceStrings.GetString(3710)) || (installMode == MailAuth.ResourceStrings.GetString(7949)))
                {
                    if (!useImapCheckBox.Checked)
                        GmailOption();
                    else
                        IMAPOption();
                }
                else if ((installMode == "EML_To_Live_Exchange") || (installMode == "EML_To_Hosted_Exchange"))
                {
                    ConnectToServer(false);
                }
                else if ((installMode == "EML_To_Exchange_Server") || (installMode == "EML_To_EWS_Exchange"))
                {
                    ExchangeServerOption();
                }
            }
            catch (Exception ex)
            {
                // A failure shows only the exception text, and ResetControls then returns the
                // window to its idle state.
                MessageBox.Show(ex.Message);
                ResetControls();
            }
        }



		/// <summary>
		/// Chooses the destination by installMode. Modes other than those named by resource ids
		/// 6417 and 7197 pick a folder and get a timestamped subfolder created under it. Mode 6417
		/// picks either a folder or a save path, and mode 7197 picks a save path using the filter
		/// from fileType("ilegtypes_PDF"). Cancelling a dialog leaves destinationTextBox and
		/// outputSuffix as they were.
		/// </summary>
		private void BrowseOutputButtonClick(object sender, EventArgs e)
		{
            DateTime startTime;
            string timeStamp;
            string exportPath;

            if ((installMode != MailAuth.ResourceStrings.GetString(6417)) && (installMode != MailAuth.ResourceStrings.GetString(7197)))
            {
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    startTime = System.DateTime.Now;
                    // The yyyyMMdd_HHmmss stamp is 15 characters long, digits plus one underscore.
                    // Each browse therefore yields a new, sortable name down to the second.
                    timeStamp = startTime.ToString("yyyyMMdd_HHmmss");
                    exportPath = folderBrowserDialog.SelectedPath;
                    exportPath = exportPath + fileType("slash") + timeStamp;

                    // In IMAP mode an empty file is created at the stamped path, and a directory
                    // at the stamped path plus fileType("allattachslash"). That directory becomes
                    // the destination and is also copied into imapExportPath.
                    if (installMode == "IMAP")
                    {
                        mboxFolderPath = exportPath;
                        File.Create(mboxFolderPath).Close();
                        mboxFolderPath = exportPath + fileType("allattachslash");
                        Directory.CreateDirectory(mboxFolderPath);
                        destinationTextBox.Text = mboxFolderPath;
                    }
                    else
                    {
                        // Other folder modes create the stamped directory right away, so it exists
                        // even if no conversion is run afterwards.
                        Directory.CreateDirectory(exportPath);
                        destinationTextBox.Text = exportPath;
                        outputSuffix = MailAuth.ResourceStrings.GetString(8029);
                    }

                    if (installMode == "IMAP")
                    {
                        imapExportPath = destinationTextBox.Text;
                    }

                }
            }
            else if (installMode == MailAuth.ResourceStrings.GetString(6417))
            {
                startTime = System.DateTime.Now;
                string exportStamp = startTime.ToString("yyyyMMdd_HHmmss");
                // The default file name reuses the same stamp, so the name and any folder chosen
                // below share it.
                string exportName = fileType("pst_export_") + exportStamp;
                saveFileDialog.FileName = exportName;
                if (saveToFolderCheckBox.Checked)
                {
                    // With saveToFolderCheckBox checked, only the stamped folder path is recorded;
                    // no directory is created at this point.
                    if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                    {
                        string folderPath = folderBrowserDialog.SelectedPath;
                        folderPath = folderPath + fileType("slash") + exportStamp;
                        destinationTextBox.Text = folderPath;
                        saveFileDialog.FileName = exportName;
                        outputSuffix = MailAuth.ResourceStrings.GetString(8119);
                    }
                }
                else if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The save dialog supplies a full file path. The default name is assigned
                    // again afterwards so that the next browse starts from it.
                    destinationTextBox.Text = saveFileDialog.FileName;
                    outputSuffix = MailAuth.ResourceStrings.GetString(8119);
                    saveFileDialog.FileName = exportName;
                }
            }
            else if (installMode == MailAuth.ResourceStrings.GetString(7197))
            {
                startTime = System.DateTime.Now;
                string pdfStamp = startTime.ToString("yyyyMMdd_HHmmss");
                string pdfName = fileType("pst_export_") + pdfStamp;
                saveFileDialog.FileName = pdfName;
                saveFileDialog.Filter = fileType("ilegtypes_PDF");
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    destinationTextBox.Text = saveFileDialog.FileName;
                    outputSuffix = MailAuth.ResourceStrings.GetString(8119);
                }
            }
        }



        /// <summary>
        /// Returns true in every case. Exceptions in the reset are swallowed, and hierarchyComboBox
        /// is reset after the try block, so that step runs even when an earlier one throws.
        /// </summary>
        private bool MainWindow_Load()
		{
			try
			{
				namingComboBox.SelectedIndex = 0;
				namingPattern = 0;
				formatComboBox.SelectedIndex = 0;
				modeComboBox.SelectedIndex = 0;
                modeIndex = 0;

                formatComboBox.Enabled = false;
                formatComboBox.Visible = false;
				formatLabel.Visible = false;

                // The destination starts at the user's Desktop. When saving to a single file, two
                // resource strings and the stamped default name are appended to that path.
                destinationTextBox.Text = System.Environment.GetFolderPath(
				   System.Environment.SpecialFolder.Desktop);

                saveFileDialog.InitialDirectory = destinationTextBox.Text;

                outputSuffix = MailAuth.ResourceStrings.GetString(8119);

                string now;
                now = System.DateTime.Now.ToString("yyyyMMdd_HHmmss");
                string fileName = fileType("pst_export_") + now;

                saveFileDialog.FileName = fileName;

                if (saveToFolderCheckBox.Checked == false)
                {
                    destinationTextBox.Text += MailAuth.ResourceStrings.GetString(4151) + fileName + MailAuth.ResourceStrings.GetString(17697);
                }
                allMailboxesCheckBox.Enabled = true;
                saveToFolderCheckBox.Enabled = true;
                folderHierarchyCheckBox.Enabled = false;
                hierarchyComboBox.Enabled = false;
                
                // Unless keepModeList is set, the mode list is rebuilt with 21 entries. The
                // selection is set to 0 again after AddRange because Clear leaves the combo box
                // with no selection.
                if (false == keepModeList)
                {
                    modeComboBox.Items.Clear();
                    modeComboBox.Items.AddRange(new object[]
                    {
                        MailAuth.ResourceStrings.GetString(6417),
                        MailAuth.ResourceStrings.GetString(6533),
                        MailAuth.ResourceStrings.GetString(6491),
                        MailAuth.ResourceStrings.GetString(6575),
                        MailAuth.ResourceStrings.GetString(6621),
                        MailAuth.ResourceStrings.GetString(7155),
                        MailAuth.ResourceStrings.GetString(6663),
                        MailAuth.ResourceStrings.GetString(6709),
                        MailAuth.ResourceStrings.GetString(6755),
                        MailAuth.ResourceStrings.GetString(6797),
                        MailAuth.ResourceStrings.GetString(6839),
                        MailAuth.ResourceStrings.GetString(6881),
                        MailAuth.ResourceStrings.GetString(6923),
                        "IMAP",
                        MailAuth.ResourceStrings.GetString(7063),
                        MailAuth.ResourceStrings.GetString(7113),
                        MailAuth.ResourceStrings.GetString(7021),
                        MailAuth.ResourceStrings.GetString(7754),
                        MailAuth.ResourceStrings.GetString(7862),
                        "EML_To_Live_Exchange",
                        "EML_To_Hosted_Exchange"
                    });
                    modeComboBox.SelectedIndex = 0;
                }
            }
			catch
			{
			}

            hierarchyComboBox.SelectedIndex = 0;
			return true;
		}


        /// <summary>
        /// Builds one file name for a message from namingPattern 0 to 10; any other value returns
        /// an empty string. Subject, sender and date are read in separate try blocks, so a missing
        /// part stays empty without blocking the others.
        /// </summary>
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
            // Only these characters are replaced by '_' in the subject and the sender; all other
            // characters pass through unchanged.
            char[] invalidChars = { ':', '*', '?', '>', '<', '|', '"', '\\', '/', '\t', '\n' };

            try
            {
                if (message.Subject.Length > 0)
                {
                    subject = message.Subject.Trim();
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
                // Date parts are not zero-padded: 5 March at 09:07:03 gives day "5", month "3",
                // hour "9", minute "7" and second "3".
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

            string separator = MailAuth.ResourceStrings.GetString(8026);
            string dateSeparator = MailAuth.ResourceStrings.GetString(15145);

            switch (namingPattern)
            {
                // Pattern 0 ignores the message and uses the source file name without its last
                // extension: "dir\Inbox.mbx" gives "Inbox". A path with no backslash gives an
                // empty name.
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
                    fileName = year + dateSeparator + month + dateSeparator + day + MailAuth.ResourceStrings.GetString(4190) + hour + separator + minute + separator + second + separator + sender + separator + subject;
                    break;
                // Patterns 6 and 7 join hour and minute with nothing between them, so 14:30 gives
                // "1430".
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
                    // Pattern 10 is only the message index, so names are distinct only as far as
                    // the indexes passed in are.
                    fileName = messageIndex.ToString();
                    break;
            }

            return fileName;
        }
    }
}
