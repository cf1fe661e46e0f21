/*
 * Turns every entry of srcMboxFiles into a matching folder chain under the destination path, then
 * hands each entry to ReadFolderStructure with its target folder. Both methods run the same steps
 * and differ only in the second number they pass to ReadFolderStructure. For each entry they build
 * the destination root from the last segment of strSourceDirectory and read flags from
 * CheckFileRawLevel and four fixed file sizes. They then create one folder per segment of the
 * entry's path relative to strSourceDirectory. Afterwards they log the outcome, reset the
 * controls, show summary dialogs and open the destination in Explorer. They read and write the
 * shared fields errorCount and isCancelled.
 */
using System;
using System.Windows.Forms;
using System.IO;
namespace PSTConverterWizard
{
    /// <summary>
    /// Main Window Form.
    /// </summary>
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Processes srcMboxFiles in order. A failure on one entry is counted in errorCount and
        /// logged, and the loop goes on to the next entry, so one bad entry does not stop the run.
        /// Only an exception outside the per-entry block reaches the outer catch, which shows its
        /// message.
        /// </summary>
        private void ReductFolderTreeRecursive()
        {
            // errorCount is a form field, so it is reset here so that the summary counts only this
            // run's failures.
            errorCount = 0;
            try
            {
                // Each entry is assumed to start with strSourceDirectory followed by a separator,
                // so this length plus one marks where the relative part begins. Example:
                // "C:\Data\Mail.mbox" has length 17, so relative paths start at index 18.
                int rootIndexOfSourceDirectory = this.strSourceDirectory.Length;
                string ResultantMessage;
                int i;
                // i is declared outside the loop, but it is used only inside it, to index the
                // entry and log it.
                for (i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        // Cancellation is checked once per entry, so an entry already passed to
                        // ReadFolderStructure finishes before the loop stops.
                        if (isCancelled)
                        {
                            break;
                        }
                        string strBaseName = string.Empty;
                        int separatorIndex = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (separatorIndex != -1)
                        {
                            strBaseName = srcMboxFiles[i].ToString().Substring(separatorIndex + 1);
                            separatorIndex = strBaseName.LastIndexOf('.');
                            if (separatorIndex != -1)
                                strBaseName = strBaseName.Substring(0, separatorIndex);
                        }
                        string strSourceDirectoryMod = string.Empty;
                        string strRootSource = string.Empty;
                        // The destination root is named after the last segment of
                        // strSourceDirectory. Example: "C:\Data\Mail.mbox" gives "Mail.mbox",
                        // which becomes "D:\Out\Mail" once the suffix is removed below.
                        separatorIndex = this.strSourceDirectory.LastIndexOf('\\');
                        if (separatorIndex != -1)
                        {
                            strRootSource = this.strSourceDirectory.Substring(separatorIndex + 1);
                            strSourceDirectoryMod = 
                            strRootSource;
                            try
                            {
                                // A failure while creating the root folder is swallowed here. The
                                // later CreateDirectory calls or ReadFolderStructure still work
                                // with the computed path.
                                strSourceDirectoryMod = destinationTextBox.Text + "\\" + strSourceDirectoryMod;
                                if (strSourceDirectoryMod.Length > 5)
                                {
                                    // Replace removes every ".mbox" in the combined path, not only
                                    // the trailing one that this test checks.
                                    if (strSourceDirectoryMod.Substring(strSourceDirectoryMod.Length - 5, 5) == ".mbox")
                                        strSourceDirectoryMod = strSourceDirectoryMod.Replace(".mbox", "");
                                }
                                if (!Directory.Exists(strSourceDirectoryMod))
                                {
                                    Directory.CreateDirectory(strSourceDirectoryMod);
                                }
                            }
                            catch
                            {

                            }
                        }
                        else
                        {
                            // Without a separator in strSourceDirectory, entries go straight into
                            // the destination folder, and the subfolder loop further down is
                            // skipped.
                            strSourceDirectoryMod = destinationTextBox.Text;
                        }
                        string strRelativePath = string.Empty;
                        bool hasInbox = false;
                        bool hasDeleted = false;
                        bool HasSent = false;
                        bool HasOutbox = false;
                        // The flags start as false and are first filled by CheckFileRawLevel. The
                        // size checks below can only set them to true, never back to false.
                        CheckFileRawLevel(srcMboxFiles[i].ToString(), ref hasInbox, ref hasDeleted, ref HasOutbox, ref HasSent);
                        try
                        {

                            #region   level 1 is checked here

                            string _inbox = (srcMboxFiles[i] + "\\Sub") + "mbx";

                            // Each of the four probes builds a fixed file name under the entry's
                            // path. A flag is set only when that file exists and is larger than
                            // 200 bytes, so smaller or missing files leave the flag as
                            // CheckFileRawLevel left it.
                            if (System.IO.File.Exists(_inbox))
                            {
                                FileInfo _fInbox = new FileInfo(_inbox);

                                if ((_fInbox.Length > 200))
                                    hasInbox = true;
                            }

                            string _binbox = (srcMboxFiles[i] + "\\Tra") + "s";

                            if (System.IO.File.Exists(_binbox))
                            {
                                FileInfo _fbInbox = new FileInfo(_binbox);
                                if ((_fbInbox.Length > 200))
                                    hasDeleted = true;
                            }

                            string _sent = (srcMboxFiles[i] + "\\Inb") + "x";

                            if (System.IO.File.Exists(_sent))
                            {
                                FileInfo _fsent = new FileInfo(_sent);

                                if ((_fsent.Length > 200))
                                    HasSent = true;
                            }

                            string _outbox = (srcMboxFiles[i] + "\\Ma") + "il";

                            if (System.IO.File.Exists(_outbox))
                            {
                                FileInfo _fbox = new FileInfo(_outbox);
                                if ((_fbox.Length > 200))
                                    HasOutbox = true;
                            }

                            #endregion
                        }
                        catch
                        {
                        }
                        try
                        {
                            // Example: the entry "C:\Data\Mail.mbox\Work\Projects.mbox" with the
                            // root length 17 gives "Work\Projects.mbox", which becomes
                            // "Work\Projects".
                            strRelativePath = srcMboxFiles[i].ToString().Substring(rootIndexOfSourceDirectory + 1);
                            //If last 5 characters contains .mbox remove it
                            if (strRelativePath.Length > 5)
                            {
                                if (strRelativePath.Substring(strRelativePath.Length - 5, 5) == ".mbox")
                                    strRelativePath = strRelativePath.Replace(".mbox", "");
                            }
                        }
                        catch
                        {
                            // When the entry is not longer than the root, Substring throws and the
                            // relative path becomes empty. Only the flags can then add a folder.
                            strRelativePath = string.Empty;
                        }
                        
                        // This test repeats the one for the root folder, so the subfolders are
                        // built only when a root folder under the destination was built too.
                        separatorIndex = this.strSourceDirectory.LastIndexOf('\\');
                        if (separatorIndex != -1)
                        {
                            // Each pass either consumes one leading segment or reaches the last
                            // segment and breaks. For that reason the loop always ends, even
                            // though its condition first holds the index from strSourceDirectory.
                            while (separatorIndex != -1)
                            {
                                // The index is now searched in the relative path and no longer in
                                // the source directory. This value decides whether a middle
                                // segment or the last one is handled.
                                separatorIndex = strRelativePath.IndexOf('\\');

                                if (separatorIndex != -1)
                                {
                                    string folderName = strRelativePath.Substring(0, separatorIndex);

                                   
                                        // Both branches append the segment. The test only skips
                                        // creating a folder that already exists, so entries with a
                                        // shared parent reuse one folder.
                                        if (!Directory.Exists(strSourceDirectoryMod + "\\" + folderName))
                                        {
                                            strSourceDirectoryMod = strSourceDirectoryMod + "\\" + folderName;
                                            Directory.CreateDirectory(strSourceDirectoryMod);
                                        }
                                        else
                                            strSourceDirectoryMod = strSourceDirectoryMod + "\\" + folderName;
                                        // Example: "Work\Projects" with the separator at 4 leaves
                                        // "Projects" after the current directory has become
                                        // "D:\Out\Mail\Work".
                                        strRelativePath = strRelativePath.Remove(0, separatorIndex + 1);

                                }
                                else
                                {
                                    // The last segment becomes a folder only when it ends with one
                                    // of the listed extensions, compared after ToLower so case
                                    // does not matter, or when hasInbox, hasDeleted or HasSent is
                                    // set. Otherwise the entry's files go into its parent folder.
                                    if (strRelativePath.ToLower().EndsWith(".ctb") || strRelativePath.ToLower().EndsWith(".doc") || strRelativePath.ToLower().EndsWith(".fbk") ||
                                        strRelativePath.ToLower().EndsWith(".ms") || strRelativePath.ToLower().EndsWith(".mp3") || strRelativePath.ToLower().EndsWith(".mzt") || strRelativePath.ToLower().EndsWith(".netfolder") ||
                                        strRelativePath.ToLower().EndsWith(".tel") || strRelativePath.ToLower().EndsWith(".tpi") || strRelativePath.ToLower().EndsWith(".wav") || strRelativePath.ToLower().EndsWith(".xml") ||
                                        strRelativePath.ToLower().EndsWith(".xsf") || strRelativePath.ToLower().EndsWith(".zip") ||
                                        hasInbox || hasDeleted || HasSent)
                                    {
                                        string folderName = strRelativePath;


                                        // Same create-or-reuse rule as for the middle segments.
                                        // Example: "Projects" with a flag set gives
                                        // "D:\Out\Mail\Work\Projects".
                                        if (!Directory.Exists(strSourceDirectoryMod + "\\" + folderName))
                                        {
                                            strSourceDirectoryMod = strSourceDirectoryMod + "\\" + folderName;
                                            Directory.CreateDirectory(strSourceDirectoryMod);
                                        }
                                        else
                                            strSourceDirectoryMod = strSourceDirectoryMod + "\\" + folderName;
                                    }
                                    // The break ends the loop whether or not a folder was added
                                    // for the last segment.
                                    break;
                                }
                            }
                        }
                       
                        // Everything before this call only prepares the target folder. Reading the
                        // entry's contents happens inside ReadFolderStructure, and its exceptions
                        // land in the catch below.
                        ReadFolderStructure(i, 18, null, null, null, strSourceDirectoryMod, srcMboxFiles[i].ToString(), string.Empty, null, null, null, null);

                      }
                    catch (Exception ex)
                    {
                        // The count feeds the FilesNotConverted line of the summary, and the log
                        // line pairs the entry path with the error text.
                        errorCount++;
                        AppendLogLine(srcMboxFiles[i] + " : " + ex.Message);
                    }
                }
                // The headline depends only on isCancelled, so a run where every entry failed
                // still reports ConversionSuccess, with the failure count added below.
                if (isCancelled)
                    ResultantMessage = Strings.ProcessCanceled;
                else
                    ResultantMessage = Strings.ConversionSuccess;
                ResultantMessage = ResultantMessage + "\n" + Strings.FoldersCreatedin + destinationTextBox.Text.Trim();
                // The failure count line is added only when at least one entry failed.
                if (errorCount > 0) ResultantMessage += "\n\n" + string.Format(Strings.FilesNotConverted, errorCount);
                // Logging failures are swallowed, so they cannot stop the dialogs and Explorer
                // windows that follow.
                try
                {
                    AppendLogLine(Strings.FoldersCreatedin + destinationTextBox.Text.Trim());
                      if (isCancelled)
                        AppendLogLine(Strings.ProcessCanceled);
                    else
                    AppendLogLine(Strings.ConversionSuccess);
                }
                catch
                { }
                // The untrimmed text is kept for the Directory.Exists check further down, while
                // the messages above use the trimmed text.
                string strdestinationpath = destinationTextBox.Text;

                #region Adding Status File Remarks

                // Controls are reset before the modal message boxes, so the form is back in its
                // idle state while the user reads them.
                ResetControls();

                #endregion

                // The summary is shown even after a cancel.
                TopMostMessageBox.Show(ResultantMessage, messageBoxCaption);

                // The second dialog shows one of two texts chosen by blFullTrialSaving. Its result
                // is stored but not read.
                if (hasSourceFolder)
                {
                    if (blFullTrialSaving)
                        ResultantMessage = Strings.ReaminingEmails0;
                    else
                        ResultantMessage = "The demo version saves only a limited number of items from each folder.";
                    DialogResult dlgResult = TopMostMessageBox.Show(ResultantMessage, messageBoxCaption);
                }
                // An icon file in the installation folder is opened with Explorer only if it
                // exists, so a missing file is skipped silently.
                string statusfile = strInstallationPath + "\\Paper_red_arrow.ico";
                if (File.Exists(statusfile))
                {
                    System.Diagnostics.Process.Start("explorer.exe", statusfile);
                }
                // The destination folder is opened only if it exists, so a cancelled run that
                // created nothing opens no window.
                if (Directory.Exists(strdestinationpath))
                {
                    System.Diagnostics.Process.Start("explorer.exe", strdestinationpath);
                }
                try
                {
                    // removeFileName's result is passed straight to Process.Start. Any failure
                    // here is swallowed, so the method still returns normally.
                    System.Diagnostics.Process.Start(removeFileName(destinationTextBox.Text.Trim()));
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                // Exceptions that escape the per-entry handling end the run here. The summary, the
                // controls reset and the Explorer steps are then skipped.
                MessageBox.Show(ex.Message);
                return;
            }
        }

        /// <summary>
        /// Runs the same per-entry folder building, summary and Explorer steps as
        /// ReductFolderTreeRecursive. It differs only in passing 19 instead of 18 to
        /// ReadFolderStructure.
        /// </summary>
        private void ReadFolderTreeRecursive()
        {
            // The shared counter is reset so that a run after a ReductFolderTreeRecursive run does
            // not inherit its failures.
            errorCount = 0;
            try
            {
                int rootIndexOfSourceDirectory = this.strSourceDirectory.Length;
                string ResultantMessage;
                int i;
                // Entries are handled in list order, and a break on isCancelled leaves the
                // remaining entries untouched.
                for (i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        if (isCancelled)
                        {
                            break;
                        }
                        string strBaseName = string.Empty;
                        int separatorIndex = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (separatorIndex != -1)
                        {
                            strBaseName = srcMboxFiles[i].ToString().Substring(separatorIndex + 1);
                            separatorIndex = strBaseName.LastIndexOf('.');
                            if (separatorIndex != -1)
                                strBaseName = strBaseName.Substring(0, separatorIndex);
                        }
                        string strSourceDirectoryMod = string.Empty;
                        string strRootSource = string.Empty;
                        separatorIndex = this.strSourceDirectory.LastIndexOf('\\');
                        if (separatorIndex != -1)
                        {
                            strRootSource = this.strSourceDirectory.Substring(separatorIndex + 1);
                            strSourceDirectoryMod = strRootSource;
                            try
                            {
                                strSourceDirectoryMod = destinationTextBox.Text + "\\" + strSourceDirectoryMod;
                                if (strSourceDirectoryMod.Length > 5)
                                {
                                    if (strSourceDirectoryMod.Substring(strSourceDirectoryMod.Length - 5, 5) == ".mbox")
                                        strSourceDirectoryMod = strSourceDirectoryMod.Replace(".mbox", "");
                                }
                                if (!Directory.Exists(strSourceDirectoryMod))
                                {
                                    Directory.CreateDirectory(strSourceDirectoryMod);
                                }
                            }
                            catch
                            {

                            }
                        }
                        else
                        {
                            strSourceDirectoryMod = destinationTextBox.Text;
                        }
                        string strRelativePath = string.Empty;
                        bool hasInbox = false;
                        bool hasDeleted = false;
                        bool HasSent = false;
                        bool HasOutbox = false;
                        // Flags are per entry: they are declared inside the loop, so one entry's
                        // flags never carry over to the next.
                        CheckFileRawLevel(srcMboxFiles[i].ToString(), ref hasInbox, ref hasDeleted, ref HasOutbox, ref HasSent);
                        try
                        {

                            #region   level 1 is checked here

                            // The same four probes with the same 200-byte rule. Any exception in
                            // them is swallowed, keeping the flags set so far.
                            string _inbox = (srcMboxFiles[i] + "\\Sub") + "mbx";

                            if (System.IO.File.Exists(_inbox))
                            {
                                FileInfo _fInbox = new FileInfo(_inbox);

                                if ((_fInbox.Length > 200))
                                    hasInbox = true;
                            }

                            string _binbox = (srcMboxFiles[i] + "\\Tra") + "s";

                            if (System.IO.File.Exists(_binbox))
                            {
                                FileInfo _fbInbox = new FileInfo(_binbox);
                                if ((_fbInbox.Length > 200))
                                    hasDeleted = true;
                            }

                            string _sent = (srcMboxFiles[i] + "\\Inb") + "x";

                            if (System.IO.File.Exists(_sent))
                            {
                                FileInfo _fsent = new FileInfo(_sent);

                                if ((_fsent.Length > 200))
                                    HasSent = true;
                            }

                            string _outbox = (srcMboxFiles[i] + "\\Ma") + "il";

                            if (System.IO.File.Exists(_outbox))
                            {
                                FileInfo _fbox = new FileInfo(_outbox);
                                if ((_fbox.Length > 200))
                                    HasOutbox = true;
                            }

                            #endregion
                        }
                        catch
                        {
                        }
                        try
                        {
                            // Relies on the same prefix rule as the root length above. An entry
                            // outside strSourceDirectory falls to the empty relative path.
                            strRelativePath = srcMboxFiles[i].ToString().Substring(rootIndexOfSourceDirectory + 1);
                            //If last 5 characters contains .mbox remove it
                            if (strRelativePath.Length > 5)
                            {
                                if (strRelativePath.Substring(strRelativePath.Length - 5, 5) == ".mbox")
                                    strRelativePath = strRelativePath.Replace(".mbox", "");
                            }
                        }
                        catch
                        {
                            strRelativePath = string.Empty;
                        }

                        separatorIndex = this.strSourceDirectory.LastIndexOf('\\');
                        if (separatorIndex != -1)
                        {
                            // Builds the folder chain one segment at a time, as in the loop of
                            // ReductFolderTreeRecursive. Each pass appends to
                            // strSourceDirectoryMod, so its value at the end is the deepest folder
                            // reached.
                            while (separatorIndex != -1)
                            {
                                separatorIndex = strRelativePath.IndexOf('\\');

                                if (separatorIndex != -1)
                                {
                                    string folderName = strRelativePath.Substring(0, separatorIndex);

                                    if (!Directory.Exists(strSourceDirectoryMod + "\\" + folderName))
                                    {
                                        strSourceDirectoryMod = strSourceDirectoryMod + "\\" + folderName;
                                        Directory.CreateDirectory(strSourceDirectoryMod);
                                    }
                                    else
                                        strSourceDirectoryMod = strSourceDirectoryMod + "\\" + folderName;
                                    strRelativePath = strRelativePath.Remove(0, separatorIndex + 1);
                                }
                                else
                                {
                                    // The same extension-or-flag rule decides whether the last
                                    // segment gets its own folder. HasOutbox plays no part in this
                                    // test.
                                    if (strRelativePath.ToLower().EndsWith(".ctb") || strRelativePath.ToLower().EndsWith(".doc") || strRelativePath.ToLower().EndsWith(".fbk") ||
                                        strRelativePath.ToLower().EndsWith(".ms") || strRelativePath.ToLower().EndsWith(".mp3") || strRelativePath.ToLower().EndsWith(".mzt") || strRelativePath.ToLower().EndsWith(".netfolder") ||
                                        strRelativePath.ToLower().EndsWith(".tel") || strRelativePath.ToLower().EndsWith(".tpi") || strRelativePath.ToLower().EndsWith(".wav") || strRelativePath.ToLower().EndsWith(".xml") ||
                                        strRelativePath.ToLower().EndsWith(".xsf") || strRelativePath.ToLower().EndsWith(".zip") ||
                                        hasInbox || hasDeleted || HasSent)
                                    {
                                        string folderName = strRelativePath;

                                        if (!Directory.Exists(strSourceDirectoryMod + "\\" + folderName))
                                        {
                                            strSourceDirectoryMod = strSourceDirectoryMod + "\\" + folderName;
                                            Directory.CreateDirectory(strSourceDirectoryMod);
                                        }
                                        else
                                            strSourceDirectoryMod = strSourceDirectoryMod + "\\" + folderName;
                                    }
                                    break;
                                }
                            }
                        }

                        // The folder computed above is passed as the target path, with the entry's
                        // full path next to it.
                        ReadFolderStructure(i, 19, null, null, null, strSourceDirectoryMod, srcMboxFiles[i].ToString(), string.Empty, null, null, null, null);
                    }
                    catch (Exception ex)
                    {
                        // The per-entry catch keeps the loop going. The count appears in the
                        // summary only when it is above zero.
                        errorCount++;
                        AppendLogLine(srcMboxFiles[i] + " : " + ex.Message);
                    }
                }
                if (isCancelled)
                    ResultantMessage = Strings.ProcessCanceled;
                else
                    ResultantMessage = Strings.ConversionSuccess;
                ResultantMessage = ResultantMessage + "\n" + Strings.FoldersCreatedin + destinationTextBox.Text.Trim();
                if (errorCount > 0) ResultantMessage += "\n\n" + string.Format(Strings.FilesNotConverted, errorCount);
                try
                {
                    AppendLogLine(Strings.FoldersCreatedin + destinationTextBox.Text.Trim());
                    if (isCancelled)
                        AppendLogLine(Strings.ProcessCanceled);
                    else
                        AppendLogLine(Strings.ConversionSuccess);
                }
                catch
                { }
                string strdestinationpath = destinationTextBox.Text;

                #region Adding Status File Remarks

                ResetControls();

                #endregion

                TopMostMessageBox.Show(ResultantMessage, messageBoxCaption);

                // hasSourceFolder decides whether the second dialog appears at all, and
                // blFullTrialSaving picks its text.
                if (hasSourceFolder)
                {
                    if (blFullTrialSaving)
                        ResultantMessage = Strings.ReaminingEmails0;
                    else
                        ResultantMessage = "The demo version saves only a limited number of items from each folder.";
                    DialogResult dlgResult = TopMostMessageBox.Show(ResultantMessage, messageBoxCaption);
                }
                // Each Process.Start here runs outside an inner try, so an exception goes to the
                // outer catch and skips the remaining steps.
                string statusfile = strInstallationPath + "\\Paper_red_arrow.ico";
                if (File.Exists(statusfile))
                {
                    System.Diagnostics.Process.Start("explorer.exe", statusfile);
                }
                if (Directory.Exists(strdestinationpath))
                {
                    System.Diagnostics.Process.Start("explorer.exe", strdestinationpath);
                }
                try
                {
                    // Same last step as in ReductFolderTreeRecursive, with its failures ignored.
                    System.Diagnostics.Process.Start(removeFileName(destinationTextBox.Text.Trim()));
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                // The message box shows only the exception text, and the method then returns with
                // the controls in whatever state they had reached.
                MessageBox.Show(ex.Message);
                return;
            }
        }
    }
}
