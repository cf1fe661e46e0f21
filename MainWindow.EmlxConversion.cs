/*
 * Converts each entry of srcMboxFiles into output under the folder in destinationTextBox, in two
 * variants that differ only in the mode number passed to ReadFolderStructure (8 or 20). Each run
 * creates an office converter and starts Word through it. For every entry it then rebuilds, under
 * the destination, the folder path that leads to the entry below strSourceDirectory, checks the
 * entry for marker files, and hands the entry and its target folder to ReadFolderStructure. Shared
 * fields carry state across the run: errorCount counts failed entries, and isCancelled stops the
 * loop between entries. After the loop Word is closed, a summary is logged and shown,
 * ResetControls runs, and the report file and output folder are opened.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Runs the conversion with mode 8. strSourceDirectory and srcMboxFiles must be set before
        /// the call. A null in either throws before the loop and lands in the outer catch, which
        /// shows only the exception text and skips ResetControls and the summary.
        /// </summary>
        private void convertBtn_ClickEMLX()
        {
            // Reset here so the failure count in the closing summary covers only this run.
            errorCount = 0;
            try
            {
                try
                {
                    // A failure while creating the converter or setting its serial is swallowed.
                    // The InitWord call below is also guarded, so the loop still runs even if this
                    // step fails.
                    officeConverter = new SautinSoft.UseOffice();
                    officeConverter.Serial = MailAuth.ResourceStrings.GetString(51732);
                }
                catch { }
                try
                {
                    // A result of 4 aborts the run before any entry is touched: resource 51755 is
                    // shown, and the method returns without CloseWord, ResetControls or the
                    // summary. Any other result, or an exception, lets conversion go on.
                    int intWordInitRes = officeConverter.InitWord();
                    if (intWordInitRes == 4)
                    {
                        string strWrdMsg = MailAuth.ResourceStrings.GetString(51755);
                        MainWindow.TopMostMessageBox.Show(strWrdMsg, messageBoxCaption);
                        return;
                    }
                }
                catch
                {
                }
                // Length of the source root, used below to cut each entry path down to the part
                // under that root.
                int intSourceLength = this.strSourceDirectory.Length;
                for (int i = 0; i < this.srcMboxFiles.Count; i++)
                {
                    try
                    {

                        // Checked once per entry, so a cancel takes effect only between entries.
                        // An entry already inside ReadFolderStructure is not interrupted here, and
                        // the summary afterwards uses the cancelled wording.
                        if (this.isCancelled)
                        {
                            break;
                        }
                        // Takes the text after the last backslash and then drops everything from
                        // the last dot, so C:\Mail\Inbox\box.mbx gives box. A path with no
                        // backslash leaves it empty.
                        string strSrcFileName = string.Empty;
                        int intPos = this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (intPos != -1)
                        {
                            strSrcFileName = this.srcMboxFiles[i].ToString().Substring(intPos + 1);
                            intPos = strSrcFileName.LastIndexOf('.');
                            if (intPos != -1)
                                strSrcFileName = strSrcFileName.Substring(0, intPos);
                        }
                        string strDestFolder = string.Empty;
                        string strLastFolderName = string.Empty;
                        // The destination root is the text box value joined through resource 4151
                        // with the last segment of the source root, so a root of C:\Mail\Inbox
                        // maps to the destination text + resource 4151 + Inbox. If the source root
                        // has no backslash, the text box value is used as it is and no folder is
                        // created.
                        intPos = this.strSourceDirectory.LastIndexOf('\\');
                        if (intPos != -1)
                        {
                            strLastFolderName = this.strSourceDirectory.Substring(intPos + 1);
                            strDestFolder = strLastFolderName;
                            try
                            {
                                strDestFolder = this.destinationTextBox.Text + MailAuth.ResourceStrings.GetString(4151) + strDestFolder;
                                // The string is stripped only when the last five characters equal
                                // resource 8607 exactly. Replace then removes every occurrence of
                                // that string in the path, not just the trailing one. Errors while
                                // creating the folder are swallowed, so the entry still proceeds
                                // with the computed path.
                                if (strDestFolder.Length > 5)
                                {
                                    string strLastFive = strDestFolder.Substring((strDestFolder.Length - 5), 5);
                                    if (strLastFive == MailAuth.ResourceStrings.GetString(8607))
                                        strDestFolder = strDestFolder.Replace(MailAuth.ResourceStrings.GetString(8607), "");
                                }
                                if (!Directory.Exists(strDestFolder))
                                {
                                    Directory.CreateDirectory(strDestFolder);
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            strDestFolder = this.destinationTextBox.Text;
                        }
                        // Filled below with the part of the entry path under the source root, then
                        // used up one segment at a time while the destination tree is built.
                        string strRelativePath = string.Empty;
                        bool blMarkerFile1Found = false;
                        bool blMarkerFile2Found = false;
                        bool blMarkerFile3Found = false;
                        bool blMarkerFile4Found = false;
                        try
                        {
                            // Each marker path is the entry path joined through resource 4151 with
                            // a fixed resource name, so the entry is treated as a directory here.
                            // A flag becomes true only when that file exists and is larger than
                            // 200 bytes. A smaller or absent file, or any I/O exception, leaves
                            // the remaining flags false.
                            string strMarkerFile1 = this.srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9053);
                            if (System.IO.File.Exists(strMarkerFile1))
                            {
                                FileInfo fileinfo = new FileInfo(strMarkerFile1);
                                if (fileinfo.Length > 200)
                                {
                                    blMarkerFile1Found = true;
                                }
                            }
                            string strMarkerFile2 = this.srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9078);
                            if (System.IO.File.Exists(strMarkerFile2))
                            {
                                FileInfo fileinfo = new FileInfo(strMarkerFile2);
                                if (fileinfo.Length > 200)
                                {
                                    blMarkerFile2Found = true;
                                }
                            }
                            string strMarkerFile3 = this.srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9103);
                            if (System.IO.File.Exists(strMarkerFile3))
                            {
                                FileInfo fileinfo = new FileInfo(strMarkerFile3);
                                if (fileinfo.Length > 200)
                                {
                                    blMarkerFile3Found = true;
                                }
                            }
                            string strMarkerFile4 = this.srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9128);
                            if (System.IO.File.Exists(strMarkerFile4))
                            {
                                FileInfo fileinfo = new FileInfo(strMarkerFile4);
                                if (fileinfo.Length > 200)
                                {
                                    blMarkerFile4Found = true;
                                }
                            }
                        }
                        catch { }
                        try
                        {
                            // Cuts the source root plus one separator character off the entry
                            // path. With root C:\Mail\Inbox (13 characters) and entry
                            // C:\Mail\Inbox\Work\Projects\box, Substring(14) yields
                            // Work\Projects\box. An entry shorter than the root plus one character
                            // throws, and the catch falls back to an empty relative path.
                            strRelativePath = this.srcMboxFiles[i].ToString().Substring(intSourceLength + 1);
                            // Same trailing five-character check against resource 8607 as the one
                            // for the destination root.
                            if (strRelativePath.Length > 5)
                            {
                                string strLastFive = strRelativePath.Substring((strRelativePath.Length - 5), 5);
                                if (strLastFive == MailAuth.ResourceStrings.GetString(8607))
                                    strRelativePath = strRelativePath.Replace(MailAuth.ResourceStrings.GetString(8607), "");
                            }
                        }
                        catch
                        {
                            strRelativePath = string.Empty;
                        }
                        // Skipped entirely when the source root has no backslash, so the entry
                        // goes straight into strDestFolder. Otherwise the loop runs until the
                        // relative path has no backslash left, and leaves only through the break
                        // or an exception.
                        intPos = this.strSourceDirectory.LastIndexOf('\\');
                        if (intPos != -1)
                        {
                            while (intPos != -1)
                            {
                                // Each pass removes one leading segment and appends it to
                                // strDestFolder, creating that folder if it is absent.
                                // Work\Projects\box first adds Work and leaves Projects\box, then
                                // adds Projects and leaves box.
                                intPos = strRelativePath.IndexOf('\\');
                                if (intPos != -1)
                                {
                                    string strNewFolder = strRelativePath.Substring(0, intPos);
                                    if (!System.IO.Directory.Exists(strDestFolder + MailAuth.ResourceStrings.GetString(4151) + strNewFolder))
                                    {
                                        strDestFolder = strDestFolder + MailAuth.ResourceStrings.GetString(4151) + strNewFolder;
                                        Directory.CreateDirectory(strDestFolder);
                                    }
                                    else
                                        strDestFolder = strDestFolder + MailAuth.ResourceStrings.GetString(4151) + strNewFolder;
                                    strRelativePath = strRelativePath.Remove(0, intPos + 1);
                                }
                                else
                                {
                                    // The final segment becomes its own folder only if its
                                    // lowercase form ends with one of the twelve resource
                                    // suffixes, or if marker flag 1, 2 or 3 is set. Otherwise the
                                    // entry's output goes into the parent folder built so far. An
                                    // empty relative path with a flag set appends an empty
                                    // segment.
                                    if (strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(25954)) ||
                                        strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(25971)) ||
                                        strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(25990)) ||
                                        strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26029)) ||
                                        strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26070)) ||
                                        strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26089)) ||
                                        strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26108)) ||
                                        strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26125)) ||
                                        strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26146)) ||
                                        strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26167)) ||
                                        strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26184)) ||
                                        strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26195)) ||
                                        blMarkerFile1Found ||
                                        blMarkerFile2Found ||
                                        blMarkerFile3Found)
                                    {
                                        string strNewFolder = strRelativePath;
                                        if (!System.IO.Directory.Exists(strDestFolder + MailAuth.ResourceStrings.GetString(4151) + strNewFolder))
                                        {
                                            strDestFolder = strDestFolder + MailAuth.ResourceStrings.GetString(4151) + strNewFolder;
                                            Directory.CreateDirectory(strDestFolder);
                                        }
                                        else
                                            strDestFolder = strDestFolder + MailAuth.ResourceStrings.GetString(4151) + strNewFolder;
                                    }
                                    break;
                                }
                            }
                        }
                        // Passes the entry index, mode 8, the computed folder and the entry path.
                        // Any exception thrown here or earlier in this iteration is handled by the
                        // catch below, and the loop moves on to the next entry.
                        ReadFolderStructure(i, 8, null, null, null, strDestFolder, this.srcMboxFiles[i].ToString(), string.Empty, null, null, null, null);
                    }
                    catch (Exception ex)
                    {
                        // A failure does not stop the run. Each one adds to errorCount and logs
                        // the entry path with the exception message.
                        errorCount++;
                        AppendLogLine(srcMboxFiles[i] + " : " + ex.Message);
                    }
                }
                try
                {
                    // Runs whether the loop finished or was cancelled. Errors while closing Word
                    // are ignored so the summary still appears.
                    officeConverter.CloseWord();
                }
                catch { }
                // Builds the summary: the cancelled or completed wording, then resource 26314 and
                // the trimmed destination. When any entry failed, a blank line and
                // Strings.FilesNotConverted filled with the count follow; three failures, for
                // example, put 3 into that format.
                string strMsg = string.Empty;
                if (this.isCancelled)
                    strMsg = MailAuth.ResourceStrings.GetString(26206);
                else
                    strMsg = MailAuth.ResourceStrings.GetString(26245);
                strMsg = strMsg + MailAuth.ResourceStrings.GetString(26314) + this.destinationTextBox.Text.Trim();
                if (errorCount > 0) strMsg += "\n\n" + string.Format(Strings.FilesNotConverted, errorCount);

                try
                {
                    // These log lines mirror the summary; a failure while logging is ignored.
                    this.AppendLogLine(MailAuth.ResourceStrings.GetString(26381) + this.destinationTextBox.Text.Trim());
                    if (this.isCancelled)
                        this.AppendLogLine(MailAuth.ResourceStrings.GetString(26420));
                    else
                        this.AppendLogLine(MailAuth.ResourceStrings.GetString(26475));
                }
                catch
                {
                }
                // Read before ResetControls runs. The last Process.Start call reads the text box
                // again, after the reset.
                string strOutputFolder = this.destinationTextBox.Text;
                ResetControls();

                // The summary box comes first. When hasSourceFolder is set, a second box follows,
                // and blFullTrialSaving picks its text.
                MainWindow.TopMostMessageBox.Show(strMsg, messageBoxCaption);
                if (hasSourceFolder)
                {
                    if (this.blFullTrialSaving)
                        strMsg = MailAuth.ResourceStrings.GetString(26560);
                    else
                        strMsg = MailAuth.ResourceStrings.GetString(26820);
                    DialogResult dio = MainWindow.TopMostMessageBox.Show(strMsg, messageBoxCaption);
                }
                // The report file under the installation path and the output folder are each
                // opened through the program named by resource 27126, and only if they exist.
                // These calls have no local guard, so a failure here jumps to the outer catch and
                // skips the final Process.Start.
                string strReportFile = strInstallationPath + MailAuth.ResourceStrings.GetString(5250);
                if (File.Exists(strReportFile))
                    System.Diagnostics.Process.Start(MailAuth.ResourceStrings.GetString(27126), strReportFile);
                if (Directory.Exists(strOutputFolder))
                    System.Diagnostics.Process.Start(MailAuth.ResourceStrings.GetString(27126), strOutputFolder);

                try
                {
                    // Starts whatever removeFileName returns for the trimmed destination text; any
                    // failure is ignored.
                    System.Diagnostics.Process.Start(this.removeFileName(this.destinationTextBox.Text.Trim()));
                }
                catch
                {
                }
            }
            catch (Exception exm)
            {
                // Catches anything that escapes the inner guards, such as a null source list, and
                // shows only its message.
                System.Windows.Forms.MessageBox.Show(exm.Message);
            }
        }

        /// <summary>
        /// Same steps as convertBtn_ClickEMLX, except that mode 20 is passed to ReadFolderStructure
        /// instead of 8.
        /// </summary>
        private void convertBtn_Click()
        {
            // Cleared at the start of each run; each entry failure caught in the loop increments
            // it.
            errorCount = 0;
            try
            {

                try
                {
                    officeConverter = new SautinSoft.UseOffice();
                    officeConverter.Serial = MailAuth.ResourceStrings.GetString(51732);
                }
                catch { }

                try
                {
                    // A result of 4 ends the run at once after showing resource 51755, before
                    // CloseWord, ResetControls and the summary.
                    int intWordInitRes = officeConverter.InitWord();
                    if (intWordInitRes == 4)
                    {
                        string strWrdMsg = MailAuth.ResourceStrings.GetString(51755);
                        MainWindow.TopMostMessageBox.Show(strWrdMsg, messageBoxCaption);
                        return;
                    }
                }
                catch
                {
                }
                // The entry paths in srcMboxFiles are expected to start with this root, because
                // the relative path below is cut at this length plus one.
                int intSourceLength = this.strSourceDirectory.Length;
                for (int i = 0; i < this.srcMboxFiles.Count; i++)
                {
                    try
                    {
                        // The break leaves the loop but still reaches CloseWord and the summary
                        // with the cancelled wording.
                        if (this.isCancelled)
                        {
                            break;
                        }
                        string strSrcFileName = string.Empty;
                        int intPos = this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (intPos != -1)
                        {
                            strSrcFileName = this.srcMboxFiles[i].ToString().Substring(intPos + 1);
                            intPos = strSrcFileName.LastIndexOf('.');
                            if (intPos != -1)
                                strSrcFileName = strSrcFileName.Substring(0, intPos);
                        }
                        string strDestFolder = string.Empty;
                        string strLastFolderName = string.Empty;
                        // Example: a source root of D:\Archive gives the destination text +
                        // resource 4151 + Archive, which is created if absent. A root with no
                        // backslash uses the text box value directly.
                        intPos = this.strSourceDirectory.LastIndexOf('\\');
                        if (intPos != -1)
                        {
                            strLastFolderName = this.strSourceDirectory.Substring(intPos + 1);
                            strDestFolder = strLastFolderName;
                            try
                            {
                                strDestFolder = this.destinationTextBox.Text + MailAuth.ResourceStrings.GetString(4151) + strDestFolder;
                                if (strDestFolder.Length > 5)
                                {
                                    string strLastFive = strDestFolder.Substring((strDestFolder.Length - 5), 5);
                                    if (strLastFive == MailAuth.ResourceStrings.GetString(8607))
                                        strDestFolder = strDestFolder.Replace(MailAuth.ResourceStrings.GetString(8607), "");
                                }
                                if (!Directory.Exists(strDestFolder))
                                {
                                    Directory.CreateDirectory(strDestFolder);
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            strDestFolder = this.destinationTextBox.Text;
                        }
                        string strRelativePath = string.Empty;
                        bool blMarkerFile1Found = false;
                        bool blMarkerFile2Found = false;
                        bool blMarkerFile3Found = false;
                        bool blMarkerFile4Found = false;
                        try
                        {
                            // The four marker probes work as in the mode 8 variant: the file must
                            // exist inside the entry path and be over 200 bytes, and any exception
                            // leaves the remaining flags false.
                            string strMarkerFile1 = this.srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9053);
                            if (System.IO.File.Exists(strMarkerFile1))
                            {
                                FileInfo fileinfo = new FileInfo(strMarkerFile1);
                                if (fileinfo.Length > 200)
                                {
                                    blMarkerFile1Found = true;
                                }
                            }
                            string strMarkerFile2 = this.srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9078);
                            if (System.IO.File.Exists(strMarkerFile2))
                            {
                                FileInfo fileinfo = new FileInfo(strMarkerFile2);
                                if (fileinfo.Length > 200)
                                {
                                    blMarkerFile2Found = true;
                                }
                            }
                            string strMarkerFile3 = this.srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9103);
                            if (System.IO.File.Exists(strMarkerFile3))
                            {
                                FileInfo fileinfo = new FileInfo(strMarkerFile3);
                                if (fileinfo.Length > 200)
                                {
                                    blMarkerFile3Found = true;
                                }
                            }
                            string strMarkerFile4 = this.srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9128);
                            if (System.IO.File.Exists(strMarkerFile4))
                            {
                                FileInfo fileinfo = new FileInfo(strMarkerFile4);
                                if (fileinfo.Length > 200)
                                {
                                    blMarkerFile4Found = true;
                                }
                            }
                        }
                        catch { }
                        try
                        {
                            // Example: root D:\Archive (10 characters) and entry
                            // D:\Archive\Team\mail give Substring(11) = Team\mail. An exception
                            // here leaves an empty relative path.
                            strRelativePath = this.srcMboxFiles[i].ToString().Substring(intSourceLength + 1);
                            if (strRelativePath.Length > 5)
                            {
                                string strLastFive = strRelativePath.Substring((strRelativePath.Length - 5), 5);
                                if (strLastFive == MailAuth.ResourceStrings.GetString(8607))
                                    strRelativePath = strRelativePath.Replace(MailAuth.ResourceStrings.GetString(8607), "");
                            }
                        }
                        catch
                        {
                            strRelativePath = string.Empty;
                        }
                        intPos = this.strSourceDirectory.LastIndexOf('\\');
                        if (intPos != -1)
                        {
                            // With Team\mail, the first pass appends Team and leaves mail. The
                            // second pass finds no backslash, decides whether mail gets its own
                            // folder, and breaks.
                            while (intPos != -1)
                            {
                                intPos = strRelativePath.IndexOf('\\');
                                if (intPos != -1)
                                {
                                    string strNewFolder = strRelativePath.Substring(0, intPos);
                                    if (!System.IO.Directory.Exists(strDestFolder + MailAuth.ResourceStrings.GetString(4151) + strNewFolder))
                                    {
                                        strDestFolder = strDestFolder + MailAuth.ResourceStrings.GetString(4151) + strNewFolder;
                                        Directory.CreateDirectory(strDestFolder);
                                    }
                                    else
                                        strDestFolder = strDestFolder + MailAuth.ResourceStrings.GetString(4151) + strNewFolder;
                                    strRelativePath = strRelativePath.Remove(0, intPos + 1);
                                }
                                else
                                {
                                    // The suffix list and marker flags 1 to 3 decide whether the
                                    // last segment becomes a subfolder or the entry is written
                                    // into its parent folder.
                                    if (strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(25954)) ||
                                        strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(25971)) ||
                                        strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(25990)) ||
                                        strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26029)) ||
                                        strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26070)) ||
                                        strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26089)) ||
                                        strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26108)) ||
                                        strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26125)) ||
                                        strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26146)) ||
                                        strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26167)) ||
                                        strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26184)) ||
                                        strRelativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26195)) ||
                                        blMarkerFile1Found ||
                                        blMarkerFile2Found ||
                                        blMarkerFile3Found)
                                    {
                                        string strNewFolder = strRelativePath;
                                        if (!System.IO.Directory.Exists(strDestFolder + MailAuth.ResourceStrings.GetString(4151) + strNewFolder))
                                        {
                                            strDestFolder = strDestFolder + MailAuth.ResourceStrings.GetString(4151) + strNewFolder;
                                            Directory.CreateDirectory(strDestFolder);
                                        }
                                        else
                                            strDestFolder = strDestFolder + MailAuth.ResourceStrings.GetString(4151) + strNewFolder;
                                    }
                                    break;
                                }
                            }
                        }
                        // Mode 20 is the only argument that differs from the other variant. Any
                        // exception here is counted and logged, and the next entry follows.
                        ReadFolderStructure(i, 20, null, null, null, strDestFolder, this.srcMboxFiles[i].ToString(), string.Empty, null, null, null, null);
                    }
                    catch (Exception ex)
                    {
                        // Counts the failure and logs the entry path with the message; the loop
                        // continues.
                        errorCount++;
                        AppendLogLine(srcMboxFiles[i] + " : " + ex.Message);
                    }
                }
                try
                {
                    // Reached after normal completion and after a cancel; any error is ignored.
                    officeConverter.CloseWord();
                }
                catch { }
                string strMsg = string.Empty;
                if (this.isCancelled)
                    strMsg = MailAuth.ResourceStrings.GetString(26206);
                else
                    strMsg = MailAuth.ResourceStrings.GetString(26245);
                // The summary is completed with resource 26314 and the trimmed destination, plus
                // the failure count when it is above zero.
                strMsg = strMsg + MailAuth.ResourceStrings.GetString(26314) + this.destinationTextBox.Text.Trim();
                if (errorCount > 0) strMsg += "\n\n" + string.Format(Strings.FilesNotConverted, errorCount);

                try
                {
                    this.AppendLogLine(MailAuth.ResourceStrings.GetString(26381) + this.destinationTextBox.Text.Trim());
                    if (this.isCancelled)
                        this.AppendLogLine(MailAuth.ResourceStrings.GetString(26420));
                    else
                        this.AppendLogLine(MailAuth.ResourceStrings.GetString(26475));
                }
                catch
                {
                }
                // Captured before the reset, and used to decide whether the output folder is
                // opened.
                string strOutputFolder = this.destinationTextBox.Text;
                ResetControls();

                MainWindow.TopMostMessageBox.Show(strMsg, messageBoxCaption);
                if (hasSourceFolder)
                {
                    if (this.blFullTrialSaving)
                        strMsg = MailAuth.ResourceStrings.GetString(26560);
                    else
                        strMsg = MailAuth.ResourceStrings.GetString(26820);
                    DialogResult dio = MainWindow.TopMostMessageBox.Show(strMsg, messageBoxCaption);
                }
                // Each existing target is opened through resource 27126. An exception here is not
                // caught locally, so it goes to the outer catch.
                string strReportFile = strInstallationPath + MailAuth.ResourceStrings.GetString(5250);
                if (File.Exists(strReportFile))
                {
                    System.Diagnostics.Process.Start(MailAuth.ResourceStrings.GetString(27126), strReportFile);
                }
                if (Directory.Exists(strOutputFolder))
                {
                    System.Diagnostics.Process.Start(MailAuth.ResourceStrings.GetString(27126), strOutputFolder);
                }
                try
                {
                    // Starts the result of removeFileName on the trimmed destination, ignoring any
                    // failure.
                    System.Diagnostics.Process.Start(this.removeFileName(this.destinationTextBox.Text.Trim()));
                }
                catch
                {
                }
            }
            catch (Exception exm)
            {
                // Shows the message of anything not handled by the inner guards; the controls are
                // not reset on this path.
                System.Windows.Forms.MessageBox.Show(exm.Message);
            }
        }
    }
}
