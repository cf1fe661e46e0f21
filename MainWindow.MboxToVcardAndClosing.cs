/*
 * Two more conversions use the same per-file folder walk: they rebuild each source's relative path
 * under the destination and call ReadFolderStructure with mode 3 (PerformMboxToVcard) or 12
 * (PerformMboxToMbox). The mbox variant names folders with ".sbd" and keeps one
 * MboxrdStorageWriter open in the shared mboxWriter field for the folder most recently created,
 * disposing it before opening the next. Per-file failures are counted in errorCount and logged,
 * and the run closes with a summary message, report lines and Explorer windows. The form's closing
 * handler, the output-location checkbox and the helper-tool button are also handled here.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Aspose.Email.Storage.Mbox;

namespace PSTConverterWizard
{
    public partial class MainWindow
    :System.Windows.Forms.Form
    {
        private void PerformMboxToVcard() {
            // errorCount is reset so that the summary counts only this run's failures.
            errorCount = 0;
            try {
                int iSourceLength = strSourceDirectory.Length;
                for (int i = 0; i < srcMboxFiles.Count; i++) {
                    try {
                        // Cancellation is only checked between files.
                        if (isCancelled == true) {
                            break;
                        }
                        string strDestDirectory = string.Empty;
                        string strDirectoryName = string.Empty;
                        // The target root is the destination plus the last segment of the source
                        // folder. If the source has no backslash, the destination is used and the
                        // walk below is skipped.
                        int iPos = strSourceDirectory.LastIndexOf('\\');
                        if (iPos != -1) {
                            strDirectoryName = strSourceDirectory.Substring(iPos + 1);
                            strDestDirectory = strDirectoryName;
                            try {
                                strDestDirectory = destinationTextBox.Text + "\\" + strDestDirectory;
                                if (System.IO.Directory.Exists(strDestDirectory) == false) {
                                    System.IO.Directory.CreateDirectory(strDestDirectory);
                                }
                            }
                            catch { }
                        }
                        else {
                            strDestDirectory = destinationTextBox.Text;
                        }
                        string strRelativePath = string.Empty;
                        bool blHasFileC = false;
                        bool blHasFileD = false;
                        bool blHasFileE = false;
                        try {
                            // Files named C, D or E inside the source path count only if larger
                            // than 200 bytes. Any of them lets the last segment become a folder
                            // even without a listed extension.
                            string strFileCPath = srcMboxFiles[i] + "\\" + "C";
                            if (System.IO.File.Exists(strFileCPath) == true && new System.IO.FileInfo(strFileCPath).Length > (200)) {
                                blHasFileC = true;
                            }
                            string strFileDPath = srcMboxFiles[i] + "\\" + "D";
                            if (System.IO.File.Exists(strFileDPath) == true && new System.IO.FileInfo(strFileDPath).Length > (200)) {
                                blHasFileD = true;
                            }
                            string strFileEPath = srcMboxFiles[i] + "\\" + "E";
                            if (System.IO.File.Exists(strFileEPath) == true && new System.IO.FileInfo(strFileEPath).Length > (200)) {
                                blHasFileE = true;
                            }
                        }
                        catch { }
                        try {
                            // The relative path is the source path minus the source folder and its
                            // separator. If that cut is out of range, the exception is caught and
                            // the path becomes empty.
                            strRelativePath = srcMboxFiles[i].ToString().Substring(iSourceLength + 1);
                            if (strRelativePath.Length > 5) {
                                string strLastFive = strRelativePath.Substring(strRelativePath.Length - 5, 5);
                                // The comparison is case-sensitive, so only ".Mbox" with that
                                // exact casing is dropped. Example: "Acc\Inbox.Mbox" becomes
                                // "Acc\Inbox". Replace removes every occurrence of ".Mbox", not
                                // only the last one.
                                if (strLastFive == ".Mbox") strRelativePath = strRelativePath.Replace(".Mbox", "");
                            }
                        }
                        catch {
                            strRelativePath = string.Empty;
                        }
                        iPos = strSourceDirectory.LastIndexOf('\\');
                        if (iPos != -1) {
                            while (iPos != -1) {
                                iPos = strRelativePath.IndexOf('\\');
                                if (iPos != -1) {
                                    // Each leading segment adds one folder level, and
                                    // strDestDirectory moves into it whether the folder was
                                    // created or already existed.
                                    string strFolderName = strRelativePath.Substring(0, iPos);
                                    if (System.IO.Directory.Exists(strDestDirectory + "\\" + strFolderName) == false) {
                                        strDestDirectory = strDestDirectory + "\\" + strFolderName;
                                        System.IO.Directory.CreateDirectory(strDestDirectory);
                                    }
                                    else {
                                        strDestDirectory = strDestDirectory + "\\" + strFolderName;
                                    }
                                    strRelativePath = strRelativePath.Remove(0, iPos + 1);
                                }
                                else {
                                    // The last segment becomes a folder only for these extensions
                                    // or when a C, D or E file was found. Otherwise the target
                                    // stays at its parent folder.
                                    if (strRelativePath.ToLower().EndsWith(".mbox") || strRelativePath.ToLower().EndsWith(".pst") || strRelativePath.ToLower().EndsWith(".ost") || strRelativePath.ToLower().EndsWith(".nsf") || strRelativePath.ToLower().EndsWith(".eml") || strRelativePath.ToLower().EndsWith(".msg") || strRelativePath.ToLower().EndsWith(".emlx") || strRelativePath.ToLower().EndsWith(".wab") || strRelativePath.ToLower().EndsWith(".dbx") || strRelativePath.ToLower().EndsWith(".vcf") || strRelativePath.ToLower().EndsWith(".ics") || strRelativePath.ToLower().EndsWith(".vcard") || blHasFileC == true || blHasFileD == true || blHasFileE == true) {
                                        string strLastFolderName = strRelativePath;
                                        if (System.IO.Directory.Exists(strDestDirectory + "\\" + strLastFolderName) == false) {
                                            strDestDirectory = strDestDirectory + "\\" + strLastFolderName;
                                            System.IO.Directory.CreateDirectory(strDestDirectory);
                                        }
                                        else {
                                            strDestDirectory = strDestDirectory + "\\" + strLastFolderName;
                                        }
                                    }
                                    // This break is the loop's only exit. It runs once no
                                    // backslash is left in the relative path.
                                    break;
                                }
                            }
                        }
                        ReadFolderStructure(i, 3, null, null, null, strDestDirectory, srcMboxFiles[i].ToString(), "", null, null, null, null);
                    }
                    catch (Exception ex) {
                        errorCount++;
                        AppendLogLine(srcMboxFiles[i] + " : " + ex.Message);
                    }
                }
                string str;
                if (isCancelled == true) str = "Conversion has been cancelled.";
                else str = "Conversion has been completed successfully.";
                str = str  + "\r\n\r\n\r\n" + destinationTextBox.Text.Trim();
                // The count is added to the summary only when at least one file failed.
                if (errorCount > 0) str += "\n\n" + string.Format(Strings.FilesNotConverted, errorCount);
                try {
                    // The report gets the output location and then the outcome line. Failures
                    // while writing it are ignored.
                    createFile("Output location: " + destinationTextBox.Text.Trim());
                    if (isCancelled == true) createFile("Conversion cancelled by the user.");
                    else createFile("Conversion completed.");
                }
                catch {
                }
                string strOutputFolder = destinationTextBox.Text;
                // strOutputFolder is read before the controls are reset, and it is the folder
                // opened below.
                ResetControls();
                TopMostMessageBox.Show(str, messageBoxCaption);
                // The purchase notice appears only when hasSourceFolder is set. blFullTrialSaving
                // chooses between the two texts.
                if (hasSourceFolder == true) {
                    if (blFullTrialSaving == true) str = "The trial version converts a limited number of items. Please purchase the full version to convert all items.";
                    else str = "Please purchase the full version to use all features.";
                    TopMostMessageBox.Show(str , messageBoxCaption);
                }
                string strReportFile = strInstallationPath + "\\BlkInstall.txt";
                // The install report is opened in Explorer only if it exists.
                if (System.IO.File.Exists(strReportFile)) System.Diagnostics.Process.Start("explorer.exe", strReportFile);
                if (System.IO.Directory.Exists(strOutputFolder)) {
                    Process.Start("explorer.exe", strOutputFolder);
                }
                try {
                    // Starts the parent of the destination path through the shell. Example:
                    // "D:\out\Box" opens "D:\out". Errors are ignored.
                    Process.Start(removeFileName(destinationTextBox.Text.Trim()));
                }
                catch {
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Builds a folder tree in which each level has a directory with a ".sbd" suffix next to an
        /// mbox file of the same name. mboxWriter points to the file of the most recently created
        /// level, which is what ReadFolderStructure with mode 12 receives along with the ".sbd"
        /// path.
        /// </summary>
        private void PerformMboxToMbox() {
            errorCount = 0;
            try {
                int iSourceLength = strSourceDirectory.Length;
                for (int i = 0; i < srcMboxFiles.Count; i++) {
                    try {
                        if (isCancelled == true) {
                            break;
                        }
                        string strDestDirectory = string.Empty;
                        string strDirectoryName = string.Empty;
                        int iPos = strSourceDirectory.LastIndexOf('\\');
                        if (iPos != -1) {
                            strDirectoryName = strSourceDirectory.Substring(iPos + 1);
                            strDestDirectory = strDirectoryName;
                            try {
                                // The top level is <destination>\<source name>.sbd. The empty
                                // sibling file <destination>\<source name> is created only when
                                // that directory is new. Close releases the handle at once so the
                                // file can be opened again later.
                                strDestDirectory = destinationTextBox.Text + "\\" + strDestDirectory + ".sbd";
                                if (System.IO.Directory.Exists(strDestDirectory) == false) {
                                    System.IO.Directory.CreateDirectory(strDestDirectory);
                                    mboxFolderPath = destinationTextBox.Text + "\\" + strDirectoryName;
                                    System.IO.File.Create(mboxFolderPath).Close();
                                }
                            }
                            catch { }
                        }
                        else {
                            strDestDirectory = destinationTextBox.Text;
                        }
                        string strRelativePath = string.Empty;
                        bool blHasFileC = false;
                        bool blHasFileD = false;
                        bool blHasFileE = false;
                        try {
                            // Same C, D and E size check as in the vCard path. Any hit makes the
                            // last segment a folder even without a known extension.
                            string strFileCPath = srcMboxFiles[i] + "\\" + "C";
                            if (System.IO.File.Exists(strFileCPath) == true && new System.IO.FileInfo(strFileCPath).Length > (200)) {
                                blHasFileC = true;
                            }
                            string strFileDPath = srcMboxFiles[i] + "\\" + "D";
                            if (System.IO.File.Exists(strFileDPath) == true && new System.IO.FileInfo(strFileDPath).Length > (200)) {
                                blHasFileD = true;
                            }
                            string strFileEPath = srcMboxFiles[i] + "\\" + "E";
                            if (System.IO.File.Exists(strFileEPath) == true && new System.IO.FileInfo(strFileEPath).Length > (200)) {
                                blHasFileE = true;
                            }
                        }
                        catch { }
                        try {
                            // Same relative-path cut as in the vCard path. Out-of-range input
                            // leaves it empty.
                            strRelativePath = srcMboxFiles[i].ToString().Substring(iSourceLength + 1);
                            if (strRelativePath.Length > 5) {
                                string strLastFive = strRelativePath.Substring(strRelativePath.Length - 5, 5);
                                if (strLastFive == ".Mbox") strRelativePath = strRelativePath.Replace(".Mbox", "");
                            }
                        }
                        catch {
                            strRelativePath = string.Empty;
                        }
                        iPos = strSourceDirectory.LastIndexOf('\\');
                        if (iPos != -1) {
                            while (iPos != -1) {
                                iPos = strRelativePath.IndexOf('\\');
                                if (iPos != -1) {
                                    string strFolderName = strRelativePath.Substring(0, iPos);
                                    // The check looks for the folder name without ".sbd". When no
                                    // such folder exists, a ".sbd" directory is created and its
                                    // sibling mbox path is recorded.
                                    if (System.IO.Directory.Exists(strDestDirectory + "\\" + strFolderName) == false) {
                                        string strMboxPath = strDestDirectory + "\\" + strFolderName;
                                        strDestDirectory = strDestDirectory + "\\" + strFolderName + ".sbd";
                                        System.IO.Directory.CreateDirectory(strDestDirectory);
                                        mboxFolderPath = strMboxPath;
                                        if (System.IO.File.Exists(mboxFolderPath) == false) {
                                            // Only one writer is open at a time. The previous one
                                            // is disposed before a new file is started, and no
                                            // writer is made if the file is already there.
                                            if (mboxWriter != null) {
                                                mboxWriter.Dispose();
                                                mboxWriter = null;
                                            }
                                            mboxWriter = new MboxrdStorageWriter(mboxFolderPath, false);
                                        }
                                    }
                                    else {
                                        // Here the path continues without the ".sbd" suffix, into
                                        // the existing plain folder.
                                        strDestDirectory = strDestDirectory + "\\" + strFolderName;
                                    }
                                    strRelativePath = strRelativePath.Remove(0, iPos + 1);
                                }
                                else {
                                    // Same extension and marker test as in the vCard path. A match
                                    // gives the last segment its own ".sbd" directory and mbox
                                    // file.
                                    if (strRelativePath.ToLower().EndsWith(".mbox") || strRelativePath.ToLower().EndsWith(".pst") || strRelativePath.ToLower().EndsWith(".ost") || strRelativePath.ToLower().EndsWith(".nsf") || strRelativePath.ToLower().EndsWith(".eml") || strRelativePath.ToLower().EndsWith(".msg") || strRelativePath.ToLower().EndsWith(".emlx") || strRelativePath.ToLower().EndsWith(".wab") || strRelativePath.ToLower().EndsWith(".dbx") || strRelativePath.ToLower().EndsWith(".vcf") || strRelativePath.ToLower().EndsWith(".ics") || strRelativePath.ToLower().EndsWith(".vcard") || blHasFileC == true || blHasFileD == true || blHasFileE == true) {
                                        string strLastFolderName = strRelativePath;
                                        if (System.IO.Directory.Exists(strDestDirectory + "\\" + strLastFolderName) == false) {
                                            string strMboxPath = strDestDirectory + "\\" + strLastFolderName;
                                            strDestDirectory = strDestDirectory + "\\" + strLastFolderName + ".sbd";
                                            System.IO.Directory.CreateDirectory(strDestDirectory);
                                            mboxFolderPath = strMboxPath;
                                            if (System.IO.File.Exists(mboxFolderPath) == false) {
                                                if (mboxWriter != null) {
                                                    mboxWriter.Dispose();
                                                    mboxWriter = null;
                                                }
                                                mboxWriter = new MboxrdStorageWriter(mboxFolderPath, false);
                                            }
                                        }
                                        else {
                                            strDestDirectory = strDestDirectory + "\\" + strLastFolderName;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                        // The ".sbd" directory (or the plain folder) is passed as the target. The
                        // file written for this level is whatever mboxWriter holds at this point.
                        ReadFolderStructure(i, 12, null, null, null, strDestDirectory, srcMboxFiles[i].ToString(), "", null, null, null, null);
                    }
                    catch (Exception ex) {
                        errorCount++;
                        AppendLogLine(srcMboxFiles[i] + " : " + ex.Message);
                    }
                }
                // Disposing the last writer after the loop releases the final mbox file before the
                // summary is shown.
                if (mboxWriter != null) {
                    mboxWriter.Dispose();
                    mboxWriter = null;
                }
                string str;
                if (isCancelled == true) str = "Conversion has been cancelled.";
                else str = "Conversion has been completed successfully.";
                str = str  + "\r\n\r\n\r\n" + destinationTextBox.Text.Trim();
                if (errorCount > 0) str += "\n\n" + string.Format(Strings.FilesNotConverted, errorCount);
                try {
                    createFile("Output location: " + destinationTextBox.Text.Trim());
                    if (isCancelled == true) createFile("Conversion cancelled by the user.");
                    else createFile("Conversion completed.");
                }
                catch {
                }
                string strOutputFolder = destinationTextBox.Text;
                ResetControls();
                TopMostMessageBox.Show(str, messageBoxCaption);
                if (hasSourceFolder == true) {
                    if (blFullTrialSaving == true) str = "The trial version converts a limited number of items. Please purchase the full version to convert all items.";
                    else str = "Please purchase the full version to use all features.";
                    TopMostMessageBox.Show(str , messageBoxCaption);
                }
                string strReportFile = strInstallationPath + "\\BlkInstall.txt";
                if (System.IO.File.Exists(strReportFile)) System.Diagnostics.Process.Start("explorer.exe", strReportFile);
                if (System.IO.Directory.Exists(strOutputFolder)) {
                    Process.Start("explorer.exe", strOutputFolder);
                }
                try {
                    Process.Start(removeFileName(destinationTextBox.Text.Trim()));
                }
                catch {
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Returns everything before the last backslash, or the input unchanged when there is none.
        /// Example: "D:\out\Box" gives "D:\out".
        /// </summary>
        private string removeFileName(string strPath) {
            string strResult;
            int iPos = strPath.LastIndexOf("\\");
            strResult = iPos != -1 ? strPath.Substring(0, iPos) : strPath;
            return strResult;
        }

        /// <summary>
        /// While workerThread is set, the thread is paused during the warning, resumed afterwards,
        /// and the close is refused. Otherwise the user is asked to confirm. On Yes, tempDirectory
        /// is deleted (errors ignored) and the process is killed at once, so no further closing
        /// events run.
        /// </summary>
        private void MainPanelClosing(object sender, FormClosingEventArgs e)
        {
            try {
                if (workerThread != null) {
                    if (workerThread != null) workerThread.Suspend();
                    string strMessage = "Migration is progress,Please complete migration.";
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    MessageBox.Show(strMessage, messageBoxCaption, buttons, MessageBoxIcon.Warning);
                    if (workerThread != null) workerThread.Resume();
                    e.Cancel = true;
                } else {
                    string message = "Do you want to exit the application?";
                    MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                    DialogResult result = MessageBox.Show(message, messageBoxCaption, buttons, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes) {
                        try {
                            System.IO.Directory.Delete(tempDirectory, true);
                        }
                        catch {
                        }
                        System.Diagnostics.Process.GetCurrentProcess().Kill();
                    } else {
                        e.Cancel = true;
                    }
                }
            }
            catch {}
        }

        private void MainPanelClosed(object sender, EventArgs e)
        {
        }

        private void lnkLblEmailSupport_LinkClicked(object sender, EventArgs e)
        {
        }

        private void lnkLblHelp_LinkClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Nothing happens while the checkbox is hidden. When checked, the destination becomes the
        /// parent of the source folder and browsing is disabled. When unchecked, it becomes a new
        /// Desktop folder named "Converted Mailbox" plus a year-month-day hour-minute stamp, and
        /// browsing is enabled. Both cases set outputSuffix to "Default".
        /// </summary>
        private void saveBesideSourceCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if (saveBesideSourceCheckBox.Visible) {
                if (saveBesideSourceCheckBox.Checked) {
                    int iPos = strSourceDirectory.LastIndexOf('\\');
                    if (iPos != -1) {
                        destinationTextBox.Text = strSourceDirectory.Substring(0, iPos);
                    } else destinationTextBox.Text = strSourceDirectory;
                    outputSuffix = "Default";
                    browseOutputButton.Enabled = false;
                } else {
                    DateTime dt;
                    dt = DateTime.Now;
                    string strTimeStamp;
                    strTimeStamp = dt.ToString("yyyyMMdd HHmm");
                    string strOutputPath;
                    strOutputPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    strOutputPath = strOutputPath + "\\Converted Mailbox " + strTimeStamp;
                    destinationTextBox.Text = strOutputPath;
                    outputSuffix = "Default";
                    browseOutputButton.Enabled = true;
                }
            }
        }

        /// <summary>
        /// md3.exe is looked for first relative to the current working directory and then in the
        /// installation folder. The call waits for the tool to exit, so the form is blocked until
        /// it closes. Only then are the account list and permissions refreshed. Errors are ignored.
        /// </summary>
        private void mappedfoldersButtonClick(object sender, EventArgs e)
        {
            try {
                string AppPath = strInstallationPath + "\\" + "md3.exe";
                if (System.IO.File.Exists("md3.exe")) {
                    mappedFoldersStarted = true;
                    Process _process = Process.Start("md3.exe", mappedFoldersArguments);
                    _process.WaitForExit();
                    UpdateAccountsList();
                    verifyPermission();
                } else if (System.IO.File.Exists(AppPath)) {
                    mappedFoldersStarted = true;
                    Process _process = Process.Start(AppPath, mappedFoldersArguments);
                    _process.WaitForExit();
                    UpdateAccountsList();
                    verifyPermission();
                }
            }
            catch {
            }
        }

        /// <summary>
        /// useDefaultBrowser only chooses which of the two pages is opened, and both are handed to
        /// the shell.
        /// </summary>
        private void converterHelpBoxClicked(object sender, EventArgs e)
        {
            if (useDefaultBrowser) {
                Process.Start("https://www.product.example/help.html");
            } else Process.Start(new ProcessStartInfo("https://www.product.example/support.html"));
        }
    }
}
