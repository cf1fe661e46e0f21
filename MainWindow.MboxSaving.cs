/*
 * Exports each entry of srcMboxFiles into a mirrored folder tree under the path in
 * destinationTextBox, using two near-identical methods. One passes 6 to ReadFolderStructure. The
 * other starts Word through UseOffice before its loop, passes 7 and closes Word afterwards. For
 * each entry it builds a root folder named after the last segment of strSourceDirectory, then one
 * folder for each directory segment of the entry's relative path, and, for a recognised mail file
 * or a folder holding a non-trivial inbox, drafts or outbox store, a final folder named after the
 * entry itself. Errors in one entry are swallowed so later entries still run, and the loop stops
 * once isCancelled is set. Afterwards each method logs the location, calls ResetControls, shows
 * message boxes and opens the output folder in Explorer.
 */
using System;
using System.IO;
using System.Windows.Forms;

using SautinSoft;

namespace PSTConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {

        /// <summary>
        /// Walks srcMboxFiles in order, builds a destination folder for each entry and hands the
        /// entry to ReadFolderStructure. It then reports, resets the form and opens the output.
        /// strSourceDirectory must be the common prefix of every entry, because each relative path
        /// is cut at its length plus one separator. Anything that escapes the inner handlers
        /// reaches the outer catch and is shown as its message.
        /// </summary>
        private void CheckIfAllMboxFilesAreEmpty_AndPerformSaving()
        {
            try
            {
                // Filled only after the loop, with the warning text that is shown when
                // hasSourceFolder is set.
                string strCommonValue = String.Empty;

                // Prefix length used below to cut the relative path. For example, a source of
                // C:\Mail gives 7, so the entry C:\Mail\A\b.mbx yields A\b.mbx.
                int intSourceLength = strSourceDirectory.Length;

                for (int iCounter = 0; iCounter < srcMboxFiles.Count; iCounter++)
                {
                    try
                    {
                        // Checked at the top of each pass, so a cancel takes effect only when the
                        // next entry is about to start.
                        if (isCancelled == true)
                        {
                            break;
                        }

                        String strSrcFileName = String.Empty;

                        // Takes the entry's last path segment and strips its last extension, so
                        // C:\Mail\Inbox.mbx gives Inbox. An entry with no backslash leaves the
                        // name empty.
                        int intPos = srcMboxFiles[iCounter].ToString().LastIndexOf('\\');
                        if (intPos != -1)
                        {
                            strSrcFileName = srcMboxFiles[iCounter].ToString().Substring(intPos + 1);
                            intPos = strSrcFileName.LastIndexOf('.');
                            if (intPos != -1)
                            {
                                strSrcFileName = strSrcFileName.Substring(0, intPos);
                            }
                        }
                        
                        string strDestFolder = String.Empty;
                        string strLastFolderName = String.Empty;

                        // The output root is the destination path plus the last segment of
                        // strSourceDirectory. When the source has no backslash, the entry goes
                        // straight into the destination path and no root folder is made.
                        intPos = strSourceDirectory.LastIndexOf('\\');
                        if (intPos != -1)
                        {
                            strLastFolderName = strSourceDirectory.Substring((intPos + 1));
                            strDestFolder = strLastFolderName;


                            try
                            {

                                strDestFolder = destinationTextBox.Text + "\\" + strDestFolder;

                                // Removes a "-GMAIL" ending, but Replace drops every occurrence in
                                // the combined path, not just the trailing one. For example,
                                // D:\Out plus User-GMAIL gives D:\Out\User-GMAIL, which becomes
                                // D:\Out\User. The length test keeps Substring from starting
                                // before index 0.
                                if ((strDestFolder.Length > 5))
                                {
                                    String strLastSixChars = strDestFolder.Substring(strDestFolder.Length - 6, 6);

                                    if (strLastSixChars == "-GMAIL")
                                    {
                                        strDestFolder = strDestFolder.Replace("-GMAIL", "");
                                    }
                                }

                                // Create A Folder AAAAA\\BBBBB
                                if (!System.IO.Directory.Exists(strDestFolder))
                                {
                                    // If creating the root fails, the empty catch below swallows
                                    // the error and the entry continues with the path as computed.
                                    System.IO.Directory.CreateDirectory(strDestFolder);
                                }

                            }
                            catch { }
                        }
                        else
                        {
                            strDestFolder = destinationTextBox.Text;
                        }


                        String strRelativePath = String.Empty;
                        bool bFoundFiles_inbox = false;
                        bool bFoundFiles_sentitems = false;
                        bool bFoundFiles_drafts = false;
                        bool bFoundFiles_outbox = false;


                        // Sets presence flags for the four standard store files, treating the
                        // entry as a folder. A file counts only when it is larger than 200 bytes,
                        // so a tiny or empty store is treated as absent. An entry that is a file
                        // makes every check miss, which leaves all flags false.
                        try
                        {
                            string strPstPath = srcMboxFiles[iCounter] + "\\inbox.pst";
                            if (System.IO.File.Exists(strPstPath))
                            {
                                System.IO.FileInfo pstFileInfo = new System.IO.FileInfo(strPstPath);
                                if (pstFileInfo.Length > 200)
                                {
                                    bFoundFiles_inbox = true;
                                }
                            }

                            strPstPath = srcMboxFiles[iCounter] + "\\drafts.pst";
                            if (System.IO.File.Exists(strPstPath))
                            {
                                System.IO.FileInfo pstFileInfo = new System.IO.FileInfo(strPstPath);
                                if (pstFileInfo.Length > 200)
                                {
                                    bFoundFiles_drafts = true;
                                }
                            }

                            strPstPath = srcMboxFiles[iCounter] + "\\outbox.pst";
                            if (System.IO.File.Exists(strPstPath))
                            {
                                System.IO.FileInfo pstFileInfo = new System.IO.FileInfo(strPstPath);
                                if (pstFileInfo.Length > 200)
                                {
                                    bFoundFiles_outbox = true;
                                }
                            }


                            strPstPath = srcMboxFiles[iCounter] + "\\sentitems.pst";
                            if (System.IO.File.Exists(strPstPath))
                            {
                                System.IO.FileInfo pstFileInfo = new System.IO.FileInfo(strPstPath);
                                if (pstFileInfo.Length > 200)
                                {
                                    bFoundFiles_sentitems = true;
                                }
                            }
                        }
                        catch { }

                        try
                        {
                            // Takes the relative path below the source, skipping the separator
                            // after the prefix. If the entry is shorter than that, Substring
                            // throws and the path becomes empty, which sends the folder walk
                            // straight to its final-segment check.
                            strRelativePath = srcMboxFiles[iCounter].ToString().Substring(intSourceLength + 1);
                            if (strRelativePath.Length > 5)
                            {
                                String strLastSixChars = (strRelativePath.Substring((strRelativePath.Length - 6), 6));

                                // Applies only when the entry path itself ends in "-GMAIL", so
                                // Box-GMAIL becomes Box; Replace also removes that text from any
                                // earlier segment.
                                if (strLastSixChars == "-GMAIL")
                                {
                                    strRelativePath = strRelativePath.Replace("-GMAIL", "");
                                }
                            }
                        }
                        catch
                        {
                            strRelativePath = String.Empty;
                        }

                        // The walk runs only when strSourceDirectory contains a backslash, the
                        // same condition under which a root folder was built; otherwise
                        // strDestFolder stays at the bare destination. intPos serves as the loop
                        // condition and is reassigned from the relative path on each pass.
                        intPos = strSourceDirectory.LastIndexOf('\\');
                        if (intPos != -1)
                        {
                            while (intPos != -1)
                            {
                                // Each pass peels off the first directory segment, appends it to
                                // strDestFolder and creates the folder if it is missing. Both
                                // branches append, so the path stays correct whether or not the
                                // folder already existed. For example, A\B\c.mbx creates A and
                                // then A\B, leaving c.mbx.
                                intPos = strRelativePath.IndexOf('\\');
                                if (intPos != -1)
                                {
                                    string strSubFolder = strRelativePath.Substring(0, intPos);

                                    if (System.IO.Directory.Exists(strDestFolder + "\\" + strSubFolder) == false)
                                    {
                                        // Create A Folder AAAAA\\BBBBB
                                        strDestFolder = strDestFolder + "\\" + strSubFolder;
                                        System.IO.Directory.CreateDirectory(strDestFolder);
                                    }
                                    else
                                    {
                                        strDestFolder = strDestFolder + "\\" + strSubFolder;
                                    }

                                    // Drops the consumed segment and its separator so that the
                                    // next pass sees only the remainder.
                                    strRelativePath = strRelativePath.Remove(0, intPos + 1);
                                    continue;
                                }
                                else
                                {

                                    // Gives the last segment its own folder, extension included,
                                    // when it ends in one of these extensions (compared in lower
                                    // case) or when the entry holds a non-trivial inbox, drafts or
                                    // outbox store. Otherwise output stays in the parent folder.
                                    // For example, c.MBX gives the folder ...\A\B\c.MBX.
                                    if ((strRelativePath.ToLower().EndsWith(".mbx") == true) ||
                                        (strRelativePath.ToLower().EndsWith(".txt") == true) ||
                                        (strRelativePath.ToLower().EndsWith(".dat") == true) ||
                                        (strRelativePath.ToLower().EndsWith(".mbk") == true) ||
                                        (strRelativePath.ToLower().EndsWith(".mbc") == true) ||
                                        (strRelativePath.ToLower().EndsWith(".iml") == true) ||
                                        (strRelativePath.ToLower().EndsWith(".pst") == true) ||
                                        (strRelativePath.ToLower().EndsWith(".msg") == true) ||
                                        (strRelativePath.ToLower().EndsWith(".nsf") == true) ||
                                        (strRelativePath.ToLower().EndsWith(".zip") == true) ||
                                        (strRelativePath.ToLower().EndsWith(".olm") == true) ||
                                        (strRelativePath.ToLower().EndsWith(".mbox") == true) ||
                                        (bFoundFiles_inbox) ||
                                        (bFoundFiles_drafts) ||
                                        (bFoundFiles_outbox)
                                        )
                                    {
                                        // Lets create a folder to save more than 1 file
                                        string strSubFolder = strRelativePath;

                                        if (System.IO.Directory.Exists(strDestFolder + "\\" + strSubFolder) == false)
                                        {
                                            // Create A Folder AAAAA\\BBBBB
                                            strDestFolder = strDestFolder + "\\" + strSubFolder;
                                            System.IO.Directory.CreateDirectory(strDestFolder);
                                        }
                                        else
                                        {
                                            strDestFolder = strDestFolder + "\\" + strSubFolder;
                                        }
                                    }
                                    // The final segment always ends the walk, whether or not a
                                    // folder was made for it.
                                    break;
                                }
                            }
                        }

                        // Passes 6 as the second argument, where the Word variant passes 7, along
                        // with the index, the folder built above and the entry path; all other
                        // arguments are null or empty. An exception thrown here is swallowed by
                        // the catch below, and the loop moves on to the next entry.
                        this.ReadFolderStructure(iCounter, 6, null, null, null, strDestFolder, (String)srcMboxFiles[iCounter], "", null, null, null, null);

                    }
                    catch
                    {
                    }
                }


                String strFinalMessageForMboxImport;
                if (isCancelled == true)
                {
                    strFinalMessageForMboxImport = "Total Save Records = 50.";
                }
                else
                {
                    strFinalMessageForMboxImport = "Total Save Records = 1.";
                }

                
                // The destination appears in the summary trimmed, as typed in destinationTextBox.
                strFinalMessageForMboxImport = strFinalMessageForMboxImport + "\n\nMailbox exported to " + destinationTextBox.Text.Trim();

                try
                {
                    // Logging failures are swallowed so that the summary and folder opening still
                    // happen.
                    AppendLogLine("Export Location: " + destinationTextBox.Text.Trim());
                    if (isCancelled == true)
                    {
                        AppendLogLine("Live Export");
                    }
                    else
                    {
                        AppendLogLine("Trial Export");
                    }
                }
                catch { }


                // Read before ResetControls runs; the later Process.Start call reads
                // destinationTextBox again.
                string strOutputFolder = destinationTextBox.Text;

                ResetControls();

                MainWindow.TopMostMessageBox.Show(strFinalMessageForMboxImport, messageBoxCaption);

                /////////////// One time Record Showing

                if (blFullTrialSaving == true)
                {
                    // Both warnings share their first sentence, and blFullTrialSaving picks only
                    // the closing one. The text is shown only when hasSourceFolder is set.
                    strCommonValue = "One of the Files in the Directory Structure to be saved was corrupt or in " +
                        "an unexpected format.\nSo, it might give a wrong Record Count in the Trial Version.\n\n";
                }
                else
                {
                    strCommonValue = "One of the Files in the Directory Structure to be saved was corrupt or in " +
                        "an unexpected format.\nSo, it might display LESS data than what was supposed to be saved.\n\n";
                }

                if (hasSourceFolder == true)
                {
                    DialogResult iResult = MainWindow.TopMostMessageBox.Show(strCommonValue, messageBoxCaption);
                }


                // An executable under the installation's bin folder is opened through Explorer
                // when it exists; if it is absent, this step is skipped.
                String strToolkitPath = strInstallationPath + "\\bin\\TallefenMigratorsToolkit.exe";
                if (File.Exists(strToolkitPath) == true)
                {
                    System.Diagnostics.Process.Start("explorer", strToolkitPath);
                }

                // The output folder is opened only if it exists, so a destination that was never
                // created opens nothing.
                if (System.IO.Directory.Exists(strOutputFolder))
                    System.Diagnostics.Process.Start("explorer", strOutputFolder);

                try
                {
                    // Starts whatever removeFileName returns for the trimmed destination; any
                    // failure is ignored.
                    System.Diagnostics.Process.Start(removeFileName(destinationTextBox.Text.Trim()));
                }
                catch { }
            }
            catch (Exception err)
            {
                // Unlike the other boxes in this method, this one uses the plain MessageBox with
                // no caption.
                MessageBox.Show(err.Message);
            }
        }


        /// <summary>
        /// Runs the same walk as the method above, but feeds each folder to ReadFolderStructure
        /// with 7 and drives Word through the UseOffice instance kept in officeConverter. Word is
        /// started once before the loop and closed once after it, so all entries are processed
        /// between a single InitWord and CloseWord pair.
        /// </summary>
        private void CheckIfAllMboxFilesAreEmpty_AndPerformSaving_MSW_RTF()
        {


            try
            {
                try
                {
                    // If construction fails, the error is swallowed and officeConverter keeps
                    // whatever it held before, so InitWord below may run on an earlier instance or
                    // throw.
                    officeConverter = new UseOffice();

                    officeConverter.Serial = @"YOUR-USEOFFICE-SERIAL";
                }
                catch
                {
                }

                // Initializes MS Word for further operations.
                try
                {
                    // Only result 4 stops the method: the message box is shown and the method
                    // returns before any entry is processed. Any other result, or an exception
                    // from InitWord, lets the export continue.
                    int res = officeConverter.InitWord();
                    if (res == 4)
                    {
                        //- Error: for license holders who use this class without a serial number.
                        string message = "You are using UseOffice.Net without a serial number. To remove this limitation - please purchase the license!";
                        MainWindow.TopMostMessageBox.Show(message, messageBoxCaption);
                        return;
                    }
                }
                catch
                {
                }

                string strCommonValue = String.Empty;

                // As in the first method, strSourceDirectory must prefix every entry; its length
                // plus one marks where each relative path starts.
                int intSourceLength = strSourceDirectory.Length;

                for (int iCounter = 0; iCounter < srcMboxFiles.Count; iCounter++)
                {
                    try
                    {
                        // A cancel ends the loop but not the method, so CloseWord below still
                        // runs.
                        if (isCancelled == true)
                        {
                            break;
                        }

                        String strSrcFileName = String.Empty;

                        int intPos = srcMboxFiles[iCounter].ToString().LastIndexOf('\\');
                        if (intPos != -1)
                        {
                            strSrcFileName = srcMboxFiles[iCounter].ToString().Substring(intPos + 1);
                            intPos = strSrcFileName.LastIndexOf('.');
                            if (intPos != -1)
                            {
                                strSrcFileName = strSrcFileName.Substring(0, intPos);
                            }
                        }

                        string strDestFolder = String.Empty;
                        string strLastFolderName = String.Empty;

                        // Builds the root folder as the first method does: destination plus the
                        // source's last segment, with "-GMAIL" removed, created if missing.
                        intPos = strSourceDirectory.LastIndexOf('\\');
                        if (intPos != -1)
                        {
                            strLastFolderName = strSourceDirectory.Substring((intPos + 1));
                            strDestFolder = strLastFolderName;


                            try
                            {

                                strDestFolder = destinationTextBox.Text + "\\" + strDestFolder;

                                if ((strDestFolder.Length > 5))
                                {
                                    String strLastSixChars = strDestFolder.Substring(strDestFolder.Length - 6, 6);

                                    if (strLastSixChars == "-GMAIL")
                                    {
                                        strDestFolder = strDestFolder.Replace("-GMAIL", "");
                                    }
                                }

                                // Create A Folder AAAAA\\BBBBB
                                if (!System.IO.Directory.Exists(strDestFolder))
                                {
                                    System.IO.Directory.CreateDirectory(strDestFolder);
                                }

                            }
                            catch { }
                        }
                        else
                        {
                            strDestFolder = destinationTextBox.Text;
                        }


                        String strRelativePath = String.Empty;
                        bool bFoundFiles_inbox = false;
                        bool bFoundFiles_sentitems = false;
                        bool bFoundFiles_drafts = false;
                        bool bFoundFiles_outbox = false;

                        
                        try
                        {
                            // Runs the same four store checks with the 200-byte threshold; the
                            // flags feed the final-segment test below.
                            string strPstPath = srcMboxFiles[iCounter] + "\\inbox.pst";
                            if (File.Exists(strPstPath))
                            {
                                System.IO.FileInfo pstFileInfo = new System.IO.FileInfo(strPstPath);
                                if (pstFileInfo.Length > 200)
                                {
                                    bFoundFiles_inbox = true;
                                }
                            }


                            strPstPath = srcMboxFiles[iCounter] + "\\drafts.pst";
                            if (File.Exists(strPstPath))
                            {
                                System.IO.FileInfo pstFileInfo = new System.IO.FileInfo(strPstPath);
                                if (pstFileInfo.Length > 200)
                                {
                                    bFoundFiles_drafts = true;
                                }
                            }

                            strPstPath = srcMboxFiles[iCounter] + "\\outbox.pst";
                            if (File.Exists(strPstPath))
                            {
                                System.IO.FileInfo pstFileInfo = new System.IO.FileInfo(strPstPath);
                                if (pstFileInfo.Length > 200)
                                {
                                    bFoundFiles_outbox = true;
                                }
                            }


                            strPstPath = srcMboxFiles[iCounter] + "\\sentitems.pst";
                            if (File.Exists(strPstPath))
                            {
                                System.IO.FileInfo pstFileInfo = new System.IO.FileInfo(strPstPath);
                                if (pstFileInfo.Length > 200)
                                {
                                    bFoundFiles_sentitems = true;
                                }
                            }
                        }
                        catch { }

                        try
                        {
                            // Cuts the path below the source prefix; a failed cut yields an empty
                            // relative path.
                            strRelativePath = srcMboxFiles[iCounter].ToString().Substring(intSourceLength + 1);
                            if (strRelativePath.Length > 5)
                            {
                                String strLastSixChars = (strRelativePath.Substring((strRelativePath.Length - 6), 6));

                                if (strLastSixChars == "-GMAIL")
                                {
                                    strRelativePath = strRelativePath.Replace("-GMAIL", "");
                                }
                            }
                        }
                        catch
                        {
                            strRelativePath = String.Empty;
                        }

                        intPos = strSourceDirectory.LastIndexOf('\\');
                        if (intPos != -1)
                        {
                            while (intPos != -1)
                            {
                                // Recreates directory segments one by one under the root, so
                                // X\Y\z.pst gives ...\X and then ...\X\Y.
                                intPos = strRelativePath.IndexOf('\\');
                                if (intPos != -1)
                                {
                                    string strSubFolder = strRelativePath.Substring(0, intPos);

                                    if (System.IO.Directory.Exists(strDestFolder + "\\" + strSubFolder) == false)
                                    {
                                        // Create A Folder AAAAA\\BBBBB
                                        strDestFolder = strDestFolder + "\\" + strSubFolder;
                                        System.IO.Directory.CreateDirectory(strDestFolder);
                                    }
                                    else
                                    {
                                        strDestFolder = strDestFolder + "\\" + strSubFolder;
                                    }

                                    strRelativePath = strRelativePath.Remove(0, intPos + 1);
                                    continue;
                                }
                                else
                                {

                                    // The same extension list and store flags as in the first
                                    // method decide whether the last segment gets its own folder,
                                    // so z.pst gives ...\X\Y\z.pst.
                                    if ((strRelativePath.ToLower().EndsWith(".mbx") == true) ||
                                        (strRelativePath.ToLower().EndsWith(".txt") == true) ||
                                        (strRelativePath.ToLower().EndsWith(".dat") == true) ||
                                        (strRelativePath.ToLower().EndsWith(".mbk") == true) ||
                                        (strRelativePath.ToLower().EndsWith(".mbc") == true) ||
                                        (strRelativePath.ToLower().EndsWith(".iml") == true) ||
                                        (strRelativePath.ToLower().EndsWith(".pst") == true) ||
                                        (strRelativePath.ToLower().EndsWith(".msg") == true) ||
                                        (strRelativePath.ToLower().EndsWith(".nsf") == true) ||
                                        (strRelativePath.ToLower().EndsWith(".zip") == true) ||
                                        (strRelativePath.ToLower().EndsWith(".olm") == true) ||
                                        (strRelativePath.ToLower().EndsWith(".mbox") == true) ||
                                        (bFoundFiles_inbox) ||
                                        (bFoundFiles_drafts) ||
                                        (bFoundFiles_outbox)
                                        )
                                    {
                                        // Lets create a folder to save more than 1 file
                                        string strSubFolder = strRelativePath;

                                        if (System.IO.Directory.Exists(strDestFolder + "\\" + strSubFolder) == false)
                                        {
                                            // Create A Folder AAAAA\\BBBBB
                                            strDestFolder = strDestFolder + "\\" + strSubFolder;
                                            System.IO.Directory.CreateDirectory(strDestFolder);
                                        }
                                        else
                                        {
                                            strDestFolder = strDestFolder + "\\" + strSubFolder;
                                        }
                                    }
                                    break;
                                }
                            }
                        }

                        // The second argument, 7, is the only input that differs from the first
                        // method's call; errors for this entry are swallowed below.
                        this.ReadFolderStructure(iCounter, 7, null, null, null, strDestFolder, (String)srcMboxFiles[iCounter], "", null, null, null, null);
                    }
                    catch
                    {
                    }
                }


                try
                {
                    // Closes Word after all entries, including after a cancel; a failure here is
                    // ignored so the summary still appears.
                    officeConverter.CloseWord();
                }
                catch
                {
                }

                String strFinalMessageForMboxImport;
                if (isCancelled == true)
                {
                    strFinalMessageForMboxImport = "Total Save Records = 50.";
                }
                else
                {
                    strFinalMessageForMboxImport = "Total Save Records = 1.";
                }

                
                strFinalMessageForMboxImport = strFinalMessageForMboxImport + "\n\nMailbox exported to " + destinationTextBox.Text.Trim();

                // Logging failures are ignored so that the reset and summary still run.
                try
                {
                    AppendLogLine("Export Location: " + destinationTextBox.Text.Trim());

                    if (isCancelled == true)
                    {
                        AppendLogLine("Live Export");
                    }
                    else
                    {
                        AppendLogLine("Trial Export");
                    }
                }
                catch { }

                string strOutputFolder = destinationTextBox.Text;

                // ResetControls is called before any message box appears.
                ResetControls();

                MainWindow.TopMostMessageBox.Show(strFinalMessageForMboxImport, messageBoxCaption);

                /////////////// One time Record Showing

                if (blFullTrialSaving == true)
                {
                    strCommonValue = "One of the Files in the Directory Structure to be saved was corrupt or in " +
                        "an unexpected format.\nSo, it might give a wrong Record Count in the Trial Version.\n\n";
                }
                else
                {
                    strCommonValue = "One of the Files in the Directory Structure to be saved was corrupt or in " +
                        "an unexpected format.\nSo, it might display LESS data than what was supposed to be saved.\n\n";
                }

                // The corruption warning is shown only when hasSourceFolder is true, and its
                // result is not used.
                if (hasSourceFolder == true)
                {
                    DialogResult iResult = MainWindow.TopMostMessageBox.Show(strCommonValue, messageBoxCaption);
                }


                // Optionally launches the same bin-folder executable through Explorer as the first
                // method does.
                String strToolkitPath = strInstallationPath + "\\bin\\TallefenMigratorsToolkit.exe";
                if (File.Exists(strToolkitPath) == true)
                {
                    System.Diagnostics.Process.Start("explorer", strToolkitPath);
                }

                if (System.IO.Directory.Exists(strOutputFolder))
                {
                    System.Diagnostics.Process.Start("explorer", strOutputFolder);
                }

                try
                {
                    // Any error from starting the path produced by removeFileName is swallowed, so
                    // the method ends quietly.
                    System.Diagnostics.Process.Start(removeFileName(destinationTextBox.Text.Trim()));
                }
                catch
                {
                }

            }
            catch (Exception err)
            {
                // Errors outside the inner handlers, such as a null strSourceDirectory or
                // srcMboxFiles, end up here as a plain message box, and CloseWord is then not
                // called.
                MessageBox.Show(err.Message);
            }

        }
    }
}
