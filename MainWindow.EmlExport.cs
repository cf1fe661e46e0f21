/*
 * Exports every path in srcMboxFiles through ReadFolderStructure, after rebuilding that path's
 * folder layout under the destination chosen in destinationTextBox. For each source, both methods
 * build a root folder named after the last segment of strSourceDirectory, recreate the source's
 * relative subfolders under it, and may add one more folder for the final name before passing the
 * result on. A failure on one source increments errorCount, is logged with AppendLogLine, and does
 * not stop the loop. The shared isCancelled flag is checked before each source. When the loop
 * ends, both methods report the outcome, show a second notice if DetectInstallation left
 * hasSourceFolder true, and start processes for the report file and the output folder.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Runs the export with mode argument 16. Everything after the loop depends on
        /// messageBoxCaption, hasSourceFolder and strInstallationPath, which DetectInstallation
        /// sets, so that method must have run first.
        /// </summary>
        private void ProcessEmlExportFiles()
        {
            // errorCount is shared state, so it is cleared here to keep counts from an earlier run
            // out of this run's summary.
            errorCount = 0;
            try
            {
                // The source directory length is taken once, before the loop, and used later to
                // cut each source path down to its part below strSourceDirectory.
                int nSourceLength = strSourceDirectory.Length;
                string strMessage, strOutputFolder, strReportFile;

                // Inside the loop, each source has its own try; the catch increments errorCount
                // and logs the path with the exception message, and then the loop goes on to the
                // next source.
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        // isCancelled is read only between sources, so a source that is already
                        // being processed runs to the end before the loop stops.
                        if (isCancelled == true)
                            break; // exit the loop

                        // Get the current filename and convert it to readable format
                        string strSrcFileName = string.Empty;
                        int intPos = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (intPos != -1)
                        {
                            strSrcFileName = srcMboxFiles[i].ToString().Substring(intPos + 1);
                            intPos = strSrcFileName.LastIndexOf('.');
                            if (intPos != -1)
                            {
                                strSrcFileName = strSrcFileName.Substring(0, intPos);

                            }
                        }
                        // Get Last Folder Name
                        string strDestPath = string.Empty;
                        string strLastFolderName = string.Empty;
                        // Example: if strSourceDirectory is C:\in\Mail, the last segment Mail
                        // becomes the root under the destination text, joined with separator
                        // string 4151. If strSourceDirectory contains no backslash, the
                        // destination text is used as it stands, and the subfolder loop further
                        // down is skipped.
                        intPos = strSourceDirectory.LastIndexOf('\\');
                        if (intPos != -1)
                        {
                            strLastFolderName = strSourceDirectory.Substring(intPos + 1);
                            strDestPath = strLastFolderName;

                            try
                            {
                                // Create the destination folder 
                                strDestPath = this.destinationTextBox.Text + MailAuth.ResourceStrings.GetString(4151) + strDestPath;
                                // When the built path's last five characters equal string 8607,
                                // Replace removes every occurrence of that string from the path,
                                // not just the final one. A string 8607 that is not five
                                // characters long never matches.
                                if (strDestPath.Length > 5)
                                {
                                    string last5 = strDestPath.Substring(strDestPath.Length - 5, 5);
                                    if (last5 == MailAuth.ResourceStrings.GetString(8607))
                                        strDestPath = strDestPath.Replace(MailAuth.ResourceStrings.GetString(8607), "");
                                }
                                // Creation errors are swallowed here. In that case strDestPath
                                // still holds the built path, and later folder creation or
                                // ReadFolderStructure meets the problem instead.
                                if (!Directory.Exists(strDestPath))
                                {
                                    Directory.CreateDirectory(strDestPath);
                                }
                            }
                            catch { }

                        }
                        else
                        {
                            strDestPath = this.destinationTextBox.Text;
                        }


                        // Get the Destination File Content Name
                        string strDestFilePath = string.Empty;
                        bool blContactsFolder = false;
                        bool blCalendarFolder = false;
                        bool blTaskFolder = false;
                        bool blNotesFolder = false;
                        // Each flag is set only when a file named by the source path, string 4151
                        // and one of four resource strings exists and is over 200 bytes long. A
                        // 200-byte file does not count, but a 201-byte file does. An exception
                        // stops the remaining checks, and flags already set stay set.
                        try
                        {
                            string strCheckFile1 = srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9053);
                            if (System.IO.File.Exists(strCheckFile1) && new FileInfo(strCheckFile1).Length > 200)
                            {
                                blContactsFolder = true;
                            }
                            string strCheckFile2 = srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9078);
                            if (System.IO.File.Exists(strCheckFile2) && new FileInfo(strCheckFile2).Length > 200)
                            {
                                blCalendarFolder = true;
                            }
                            string strCheckFile3 = srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9103);
                            if (System.IO.File.Exists(strCheckFile3) && new FileInfo(strCheckFile3).Length > 200)
                            {
                                blTaskFolder = true;
                            }
                            string strCheckFile4 = srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9128);
                            if (System.IO.File.Exists(strCheckFile4) && new FileInfo(strCheckFile4).Length > 200)
                            {
                                blNotesFolder = true;
                            }

                        }
                        catch { }
                        try
                        {
                            // Removes the source directory and the character after it. Example: a
                            // source C:\in\Mail\a\b\x with strSourceDirectory C:\in\Mail gives
                            // a\b\x. A path shorter than that makes Substring throw, and the
                            // relative path becomes empty.
                            strDestFilePath = srcMboxFiles[i].ToString().Substring(nSourceLength + 1);
                            if (strDestFilePath.Length > 5)
                            {
                                string last5 = strDestFilePath.Substring(strDestFilePath.Length - 5, 5);
                                if (last5 == MailAuth.ResourceStrings.GetString(8607))
                                    strDestFilePath = strDestFilePath.Replace(MailAuth.ResourceStrings.GetString(8607), "");
                            }
                        }
                        catch { strDestFilePath = string.Empty; }


                        // The loop runs only when strSourceDirectory has a backslash. After that,
                        // intPos holds the position of the first backslash in the remaining
                        // relative path, so the loop ends when no backslash is left.
                        intPos = strSourceDirectory.LastIndexOf('\\');
                        if (intPos != -1)
                        {
                            while (intPos != -1)
                            {
                                // Each pass takes the segment before the first backslash, adds it
                                // to strDestPath and creates the folder if it is missing. It then
                                // cuts the segment off. For example, a\b\x adds a, then b, and
                                // leaves x.
                                intPos = strDestFilePath.IndexOf('\\');
                                if (intPos != -1)
                                {
                                    string strSubFolder = strDestFilePath.Substring(0, intPos);
                                    if (!Directory.Exists(strDestPath + MailAuth.ResourceStrings.GetString(4151) + strSubFolder))
                                    {
                                        strDestPath = strDestPath + MailAuth.ResourceStrings.GetString(4151) + strSubFolder;
                                        Directory.CreateDirectory(strDestPath);
                                    }
                                    else
                                        strDestPath = strDestPath + MailAuth.ResourceStrings.GetString(4151) + strSubFolder;
                                    strDestFilePath = strDestFilePath.Remove(0, intPos + 1);
                                }
                                else
                                {
                                    // When only the final name is left, it becomes one more folder
                                    // level if its lower-cased form ends with any of twelve
                                    // resource strings, or if the contacts, calendar or task flag
                                    // is set. Only the path is lower-cased, so a resource string
                                    // with capital letters cannot match. In either case the loop
                                    // then breaks.
                                    if (strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(25954)) ||
                                        strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(25971)) ||
                                        strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(25990)) ||
                                        strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26029)) ||
                                        strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26070)) ||
                                        strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26089)) ||
                                        strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26108)) ||
                                        strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26125)) ||
                                        strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26146)) ||
                                        strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26167)) ||
                                        strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26184)) ||
                                        strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26195)) || blContactsFolder || blCalendarFolder || blTaskFolder)
                                    {
                                        string strSubFolder = strDestFilePath;
                                        if (!Directory.Exists(strDestPath + MailAuth.ResourceStrings.GetString(4151) + strSubFolder))
                                        {
                                            strDestPath = strDestPath + MailAuth.ResourceStrings.GetString(4151) + strSubFolder;
                                            Directory.CreateDirectory(strDestPath);
                                        }
                                        else
                                            strDestPath = strDestPath + MailAuth.ResourceStrings.GetString(4151) + strSubFolder;
                                    }
                                    break;
                                }
                            }
                        }

                        // Argument 16 is the only difference from the raw-level call, apart from
                        // the flag handling. The folder path built above is passed as the
                        // destination.
                        ReadFolderStructure(i, 16, null, null, null, strDestPath, srcMboxFiles[i].ToString(), string.Empty, null, null, null, null);

                    }
                    catch (Exception ex) { errorCount++; AppendLogLine(srcMboxFiles[i] + " : " + ex.Message); }
                }


                // The summary opens with string 26206 if the run was cancelled and with 26245
                // otherwise. It then adds the trimmed destination and, if any source failed,
                // FilesNotConverted formatted with the failure count after a blank line.
                if (isCancelled)
                    strMessage = MailAuth.ResourceStrings.GetString(26206);
                else
                    strMessage = MailAuth.ResourceStrings.GetString(26245);

                // For example, with errorCount 3 the count 3 fills the placeholder in
                // Strings.FilesNotConverted. With errorCount 0 that part is left out.
                strMessage += MailAuth.ResourceStrings.GetString(26314) + destinationTextBox.Text.Trim();
                if (errorCount > 0) strMessage += "\n\n" + string.Format(Strings.FilesNotConverted, errorCount);

                try
                {
                    AppendLogLine(MailAuth.ResourceStrings.GetString(26381) + destinationTextBox.Text.Trim());
                    if (isCancelled)
                        AppendLogLine(MailAuth.ResourceStrings.GetString(26420));
                    else
                        AppendLogLine(MailAuth.ResourceStrings.GetString(26475));
                }
                catch { }

                // The output folder is taken from the untrimmed destination text before
                // ResetControls runs. The Directory.Exists check further down therefore uses the
                // text as typed, while the messages use the trimmed text.
                strOutputFolder = destinationTextBox.Text;

                ResetControls();

                // This message box is shown before the optional notice and before any process is
                // started, so those steps run only after it is closed.
                MainWindow.TopMostMessageBox.Show(strMessage, messageBoxCaption);

                // hasSourceFolder is true when DetectInstallation found no non-empty value under
                // name 4106, or when its external check reset the flags. In that case a second
                // notice follows, and blFullTrialSaving picks string 26560 or 26820.
                if (hasSourceFolder)
                {
                    if (blFullTrialSaving)
                        strMessage = MailAuth.ResourceStrings.GetString(26560);
                    else
                        strMessage = MailAuth.ResourceStrings.GetString(26820);


                    DialogResult drNotice = MainWindow.TopMostMessageBox.Show(strMessage, messageBoxCaption);

                }

                // This is the same path that DetectInstallation deletes at 10485760 bytes or more.
                // It is opened here only if it exists.
                strReportFile = strInstallationPath + MailAuth.ResourceStrings.GetString(5250);

                if (System.IO.File.Exists(strReportFile))
                {
                    // Program string 27126 is started with the report path as its argument. An
                    // exception here drops to the outer catch, and the output folder is then not
                    // opened.
                    System.Diagnostics.Process.Start(MailAuth.ResourceStrings.GetString(27126), strReportFile);

                }

                // The output folder is opened through the same program, but only if it exists.
                if (Directory.Exists(strOutputFolder))
                    System.Diagnostics.Process.Start(MailAuth.ResourceStrings.GetString(27126), strOutputFolder);

                try
                {

                    // The path that removeFileName derives from the trimmed destination is started
                    // directly. Any failure, such as a path that does not exist, is swallowed.
                    System.Diagnostics.Process.Start(removeFileName(destinationTextBox.Text.Trim()));
                }
                catch { }

            }
            catch (Exception exc)
            {
                // Errors outside the per-source try, such as a null strSourceDirectory or errors
                // in the summary steps, are shown as a bare message with no caption or owner
                // window.
                System.Windows.Forms.MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Follows the same steps as ProcessEmlExportFiles but calls CheckFileRawLevel for each
        /// source and passes mode argument 17. A change to the shared steps must be made in both
        /// methods.
        /// </summary>
        private void ProcessEmlExportFilesRawLevel()
        {
            // This errorCount reset does the same job as in ProcessEmlExportFiles, so each run's
            // summary counts only its own failures.
            errorCount = 0;
            try
            {
                int nSourceLength = strSourceDirectory.Length;
                string strMessage, strOutputFolder, strReportFile;

                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        // Cancellation is checked only at the start of each source, just as in the
                        // other method.
                        if (isCancelled == true)
                            break; // exit the loop

                        // Get the current filename and convert it to readable format
                        string strSrcFileName = string.Empty;
                        int intPos = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (intPos != -1)
                        {
                            strSrcFileName = srcMboxFiles[i].ToString().Substring(intPos + 1);
                            intPos = strSrcFileName.LastIndexOf('.');
                            if (intPos != -1)
                            {
                                strSrcFileName = strSrcFileName.Substring(0, intPos);

                            }
                        }
                        // Get Last Folder Name
                        string strDestPath = string.Empty;
                        string strLastFolderName = string.Empty;
                        // The root folder is built in the same way: the last segment of
                        // strSourceDirectory goes under the destination text, or the destination
                        // text alone is used when the directory has no backslash.
                        intPos = strSourceDirectory.LastIndexOf('\\');
                        if (intPos != -1)
                        {
                            strLastFolderName = strSourceDirectory.Substring(intPos + 1);
                            strDestPath = strLastFolderName;

                            try
                            {
                                // Create the destination folder 
                                strDestPath = this.destinationTextBox.Text + MailAuth.ResourceStrings.GetString(4151) + strDestPath;
                                if (strDestPath.Length > 5)
                                {
                                    string last5 = strDestPath.Substring(strDestPath.Length - 5, 5);
                                    if (last5 == MailAuth.ResourceStrings.GetString(8607))
                                        strDestPath = strDestPath.Replace(MailAuth.ResourceStrings.GetString(8607), "");
                                }
                                if (!Directory.Exists(strDestPath))
                                {
                                    Directory.CreateDirectory(strDestPath);
                                }
                            }
                            catch { }

                        }
                        else
                        {
                            strDestPath = this.destinationTextBox.Text;
                        }


                        // Get the Destination File Content Name
                        string strDestFilePath = string.Empty;
                        bool blContactsFolder = false;
                        bool blCalendarFolder = false;
                        bool blTaskFolder = false;
                        bool blNotesFolder = false;
                        // CheckFileRawLevel fills the flags by reference first. Its third argument
                        // is the notes flag and its fourth the task flag, the reverse of the
                        // declaration order. The size checks below can only set flags to true, so
                        // they never clear a flag that CheckFileRawLevel set.
                        CheckFileRawLevel(srcMboxFiles[i].ToString(), ref blContactsFolder, ref blCalendarFolder, ref blNotesFolder, ref blTaskFolder);
                        try
                        {
                            string strCheckFile1 = srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9053);
                            if (System.IO.File.Exists(strCheckFile1) && new FileInfo(strCheckFile1).Length > 200)
                            {
                                blContactsFolder = true;
                            }
                            string strCheckFile2 = srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9078);
                            if (System.IO.File.Exists(strCheckFile2) && new FileInfo(strCheckFile2).Length > 200)
                            {
                                blCalendarFolder = true;
                            }
                            string strCheckFile3 = srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9103);
                            if (System.IO.File.Exists(strCheckFile3) && new FileInfo(strCheckFile3).Length > 200)
                            {
                                blTaskFolder = true;
                            }
                            string strCheckFile4 = srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9128);
                            if (System.IO.File.Exists(strCheckFile4) && new FileInfo(strCheckFile4).Length > 200)
                            {
                                blNotesFolder = true;
                            }

                        }
                        catch { }
                        try
                        {
                            // Cuts the source path down to its part below strSourceDirectory, as
                            // in the other method. If Substring throws, the path becomes empty.
                            strDestFilePath = srcMboxFiles[i].ToString().Substring(nSourceLength + 1);
                            if (strDestFilePath.Length > 5)
                            {
                                string last5 = strDestFilePath.Substring(strDestFilePath.Length - 5, 5);
                                if (last5 == MailAuth.ResourceStrings.GetString(8607))
                                    strDestFilePath = strDestFilePath.Replace(MailAuth.ResourceStrings.GetString(8607), "");
                            }
                        }
                        catch { strDestFilePath = string.Empty; }


                        intPos = strSourceDirectory.LastIndexOf('\\');
                        if (intPos != -1)
                        {
                            // Splits the remaining path at each backslash, creating one folder per
                            // segment, then checks the final name against the same twelve strings
                            // and the three flags.
                            while (intPos != -1)
                            {
                                intPos = strDestFilePath.IndexOf('\\');
                                if (intPos != -1)
                                {
                                    string strSubFolder = strDestFilePath.Substring(0, intPos);
                                    if (!Directory.Exists(strDestPath + MailAuth.ResourceStrings.GetString(4151) + strSubFolder))
                                    {
                                        strDestPath = strDestPath + MailAuth.ResourceStrings.GetString(4151) + strSubFolder;
                                        Directory.CreateDirectory(strDestPath);
                                    }
                                    else
                                        strDestPath = strDestPath + MailAuth.ResourceStrings.GetString(4151) + strSubFolder;
                                    strDestFilePath = strDestFilePath.Remove(0, intPos + 1);
                                }
                                else
                                {
                                    if (strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(25954)) ||
                                        strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(25971)) ||
                                        strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(25990)) ||
                                        strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26029)) ||
                                        strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26070)) ||
                                        strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26089)) ||
                                        strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26108)) ||
                                        strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26125)) ||
                                        strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26146)) ||
                                        strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26167)) ||
                                        strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26184)) ||
                                        strDestFilePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26195)) || blContactsFolder || blCalendarFolder || blTaskFolder)
                                    {
                                        string strSubFolder = strDestFilePath;
                                        if (!Directory.Exists(strDestPath + MailAuth.ResourceStrings.GetString(4151) + strSubFolder))
                                        {
                                            strDestPath = strDestPath + MailAuth.ResourceStrings.GetString(4151) + strSubFolder;
                                            Directory.CreateDirectory(strDestPath);
                                        }
                                        else
                                            strDestPath = strDestPath + MailAuth.ResourceStrings.GetString(4151) + strSubFolder;
                                    }
                                    break;
                                }
                            }
                        }

                        // Argument 17 selects the raw-level processing in ReadFolderStructure. The
                        // other arguments match the call in ProcessEmlExportFiles.
                        ReadFolderStructure(i, 17, null, null, null, strDestPath, srcMboxFiles[i].ToString(), string.Empty, null, null, null, null);

                    }
                    catch (Exception ex) { errorCount++; AppendLogLine(srcMboxFiles[i] + " : " + ex.Message); }
                }


                // The summary is built the same way as in ProcessEmlExportFiles: the cancelled or
                // finished string, then the trimmed destination, then the failure count when above
                // zero.
                if (isCancelled)
                    strMessage = MailAuth.ResourceStrings.GetString(26206);
                else
                    strMessage = MailAuth.ResourceStrings.GetString(26245);

                strMessage += MailAuth.ResourceStrings.GetString(26314) + destinationTextBox.Text.Trim();
                if (errorCount > 0) strMessage += "\n\n" + string.Format(Strings.FilesNotConverted, errorCount);

                try
                {
                    AppendLogLine(MailAuth.ResourceStrings.GetString(26381) + destinationTextBox.Text.Trim());
                    if (isCancelled)
                        AppendLogLine(MailAuth.ResourceStrings.GetString(26420));
                    else
                        AppendLogLine(MailAuth.ResourceStrings.GetString(26475));
                }
                catch { }

                // Read before ResetControls, untrimmed, for the Directory.Exists check below.
                strOutputFolder = destinationTextBox.Text;

                ResetControls();


                MainWindow.TopMostMessageBox.Show(strMessage, messageBoxCaption);


                // This notice depends on hasSourceFolder from DetectInstallation, as in the other
                // method.
                if (hasSourceFolder)
                {
                    if (blFullTrialSaving)
                        strMessage = MailAuth.ResourceStrings.GetString(26560);
                    else
                        strMessage = MailAuth.ResourceStrings.GetString(26820);


                    DialogResult drNotice = MainWindow.TopMostMessageBox.Show(strMessage, messageBoxCaption);

                }

                // This is the file under the install path that DetectInstallation deletes once it
                // reaches 10 MB. It is opened through program 27126 when present.
                strReportFile = strInstallationPath + MailAuth.ResourceStrings.GetString(5250);

                if (System.IO.File.Exists(strReportFile))
                {
                    System.Diagnostics.Process.Start(MailAuth.ResourceStrings.GetString(27126), strReportFile);
                }

                if (Directory.Exists(strOutputFolder))
                {
                    System.Diagnostics.Process.Start(MailAuth.ResourceStrings.GetString(27126), strOutputFolder);
                }

                try
                {

                    // A failure to start this process is swallowed, so the method still returns
                    // normally.
                    System.Diagnostics.Process.Start(removeFileName(destinationTextBox.Text.Trim()));
                }
                catch { }


            }
            catch (Exception exc)
            {
                // Shows the message of an exception from outside the per-source loop body, with no
                // caption.
                System.Windows.Forms.MessageBox.Show(exc.Message);
            }
        }
    }
}
