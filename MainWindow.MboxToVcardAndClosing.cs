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
            errorCount = 0;
            try {
                int i2 = strSourceDirectory.Length;
                for (int i = 0; i < srcMboxFiles.Count; i++) {
                    try {
                        if (isCancelled == true) {
                            break;
                        }
                        string strDestDirectory = string.Empty;
                        string strDirectoryName = string.Empty;
                        int icnt = strSourceDirectory.LastIndexOf('\\');
                        if (icnt != -1) {
                            strDirectoryName = strSourceDirectory.Substring(icnt + 1);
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
                        string DestDirectory = string.Empty;
                        bool bValidFile = false;
                        bool bValidFile1 = false;
                        bool bValidFile2 = false;
                        try {
                            string MboxFilePath = srcMboxFiles[i] + "\\" + "C";
                            if (System.IO.File.Exists(MboxFilePath) == true && new System.IO.FileInfo(MboxFilePath).Length > (200)) {
                                bValidFile = true;
                            }
                            string MboxFilePath1 = srcMboxFiles[i] + "\\" + "D";
                            if (System.IO.File.Exists(MboxFilePath1) == true && new System.IO.FileInfo(MboxFilePath1).Length > (200)) {
                                bValidFile1 = true;
                            }
                            string MboxFilePath2 = srcMboxFiles[i] + "\\" + "E";
                            if (System.IO.File.Exists(MboxFilePath2) == true && new System.IO.FileInfo(MboxFilePath2).Length > (200)) {
                                bValidFile2 = true;
                            }
                        }
                        catch { }
                        try {
                            DestDirectory = srcMboxFiles[i].ToString().Substring(i2 + 1);
                            if (DestDirectory.Length > 5) {
                                string DestDirectory1 = DestDirectory.Substring(DestDirectory.Length - 5, 5);
                                if (DestDirectory1 == ".Mbox") DestDirectory = DestDirectory.Replace(".Mbox", "");
                            }
                        }
                        catch {
                            DestDirectory = string.Empty;
                        }
                        icnt = strSourceDirectory.LastIndexOf('\\');
                        if (icnt != -1) {
                            while (icnt != -1) {
                                icnt = DestDirectory.IndexOf('\\');
                                if (icnt != -1) {
                                    string Test = DestDirectory.Substring(0, icnt);
                                    if (System.IO.Directory.Exists(strDestDirectory + "\\" + Test) == false) {
                                        strDestDirectory = strDestDirectory + "\\" + Test;
                                        System.IO.Directory.CreateDirectory(strDestDirectory);
                                    }
                                    else {
                                        strDestDirectory = strDestDirectory + "\\" + Test;
                                    }
                                    DestDirectory = DestDirectory.Remove(0, icnt + 1);
                                }
                                else {
                                    if (DestDirectory.ToLower().EndsWith(".mbox") || DestDirectory.ToLower().EndsWith(".pst") || DestDirectory.ToLower().EndsWith(".ost") || DestDirectory.ToLower().EndsWith(".nsf") || DestDirectory.ToLower().EndsWith(".eml") || DestDirectory.ToLower().EndsWith(".msg") || DestDirectory.ToLower().EndsWith(".emlx") || DestDirectory.ToLower().EndsWith(".wab") || DestDirectory.ToLower().EndsWith(".dbx") || DestDirectory.ToLower().EndsWith(".vcf") || DestDirectory.ToLower().EndsWith(".ics") || DestDirectory.ToLower().EndsWith(".vcard") || bValidFile == true || bValidFile1 == true || bValidFile2 == true) {
                                        string Test1 = DestDirectory;
                                        if (System.IO.Directory.Exists(strDestDirectory + "\\" + Test1) == false) {
                                            strDestDirectory = strDestDirectory + "\\" + Test1;
                                            System.IO.Directory.CreateDirectory(strDestDirectory);
                                        }
                                        else {
                                            strDestDirectory = strDestDirectory + "\\" + Test1;
                                        }
                                    }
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
                if (errorCount > 0) str += "\n\n" + string.Format(Strings.FilesNotConverted, errorCount);
                try {
                    createFile("Output location: " + destinationTextBox.Text.Trim());
                    if (isCancelled == true) createFile("Conversion cancelled by the user.");
                    else createFile("Conversion completed.");
                }
                catch {
                }
                string hyplnkOne = destinationTextBox.Text;
                ResetControls();
                TopMostMessageBox.Show(str, messageBoxCaption);
                if (hasSourceFolder == true) {
                    if (blFullTrialSaving == true) str = "The trial version converts a limited number of items. Please purchase the full version to convert all items.";
                    else str = "Please purchase the full version to use all features.";
                    TopMostMessageBox.Show(str , messageBoxCaption);
                }
                string strConvertedFile = strInstallationPath + "\\BlkInstall.txt";
                if (System.IO.File.Exists(strConvertedFile)) System.Diagnostics.Process.Start("explorer.exe", strConvertedFile);
                if (System.IO.Directory.Exists(hyplnkOne)) {
                    Process.Start("explorer.exe", hyplnkOne);
                }
                try {
                    Process.Start(removeFileName(destinationTextBox.Text.Trim()));
                }
                catch {
                }
            }
            catch (Exception my) {
                MessageBox.Show(my.Message);
            }
        }

        private void PerformMboxToMbox() {
            errorCount = 0;
            try {
                int i2 = strSourceDirectory.Length;
                for (int i = 0; i < srcMboxFiles.Count; i++) {
                    try {
                        if (isCancelled == true) {
                            break;
                        }
                        string strDestDirectory = string.Empty;
                        string strDirectoryName = string.Empty;
                        int icnt = strSourceDirectory.LastIndexOf('\\');
                        if (icnt != -1) {
                            strDirectoryName = strSourceDirectory.Substring(icnt + 1);
                            strDestDirectory = strDirectoryName;
                            try {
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
                        string DestDirectory = string.Empty;
                        bool bValidFile = false;
                        bool bValidFile1 = false;
                        bool bValidFile2 = false;
                        try {
                            string MboxFilePath = srcMboxFiles[i] + "\\" + "C";
                            if (System.IO.File.Exists(MboxFilePath) == true && new System.IO.FileInfo(MboxFilePath).Length > (200)) {
                                bValidFile = true;
                            }
                            string MboxFilePath1 = srcMboxFiles[i] + "\\" + "D";
                            if (System.IO.File.Exists(MboxFilePath1) == true && new System.IO.FileInfo(MboxFilePath1).Length > (200)) {
                                bValidFile1 = true;
                            }
                            string MboxFilePath2 = srcMboxFiles[i] + "\\" + "E";
                            if (System.IO.File.Exists(MboxFilePath2) == true && new System.IO.FileInfo(MboxFilePath2).Length > (200)) {
                                bValidFile2 = true;
                            }
                        }
                        catch { }
                        try {
                            DestDirectory = srcMboxFiles[i].ToString().Substring(i2 + 1);
                            if (DestDirectory.Length > 5) {
                                string DestDirectory1 = DestDirectory.Substring(DestDirectory.Length - 5, 5);
                                if (DestDirectory1 == ".Mbox") DestDirectory = DestDirectory.Replace(".Mbox", "");
                            }
                        }
                        catch {
                            DestDirectory = string.Empty;
                        }
                        icnt = strSourceDirectory.LastIndexOf('\\');
                        if (icnt != -1) {
                            while (icnt != -1) {
                                icnt = DestDirectory.IndexOf('\\');
                                if (icnt != -1) {
                                    string Test = DestDirectory.Substring(0, icnt);
                                    if (System.IO.Directory.Exists(strDestDirectory + "\\" + Test) == false) {
                                        string strMboxPath = strDestDirectory + "\\" + Test;
                                        strDestDirectory = strDestDirectory + "\\" + Test + ".sbd";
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
                                        strDestDirectory = strDestDirectory + "\\" + Test;
                                    }
                                    DestDirectory = DestDirectory.Remove(0, icnt + 1);
                                }
                                else {
                                    if (DestDirectory.ToLower().EndsWith(".mbox") || DestDirectory.ToLower().EndsWith(".pst") || DestDirectory.ToLower().EndsWith(".ost") || DestDirectory.ToLower().EndsWith(".nsf") || DestDirectory.ToLower().EndsWith(".eml") || DestDirectory.ToLower().EndsWith(".msg") || DestDirectory.ToLower().EndsWith(".emlx") || DestDirectory.ToLower().EndsWith(".wab") || DestDirectory.ToLower().EndsWith(".dbx") || DestDirectory.ToLower().EndsWith(".vcf") || DestDirectory.ToLower().EndsWith(".ics") || DestDirectory.ToLower().EndsWith(".vcard") || bValidFile == true || bValidFile1 == true || bValidFile2 == true) {
                                        string Test1 = DestDirectory;
                                        if (System.IO.Directory.Exists(strDestDirectory + "\\" + Test1) == false) {
                                            string strMboxPath = strDestDirectory + "\\" + Test1;
                                            strDestDirectory = strDestDirectory + "\\" + Test1 + ".sbd";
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
                                            strDestDirectory = strDestDirectory + "\\" + Test1;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                        ReadFolderStructure(i, 12, null, null, null, strDestDirectory, srcMboxFiles[i].ToString(), "", null, null, null, null);
                    }
                    catch (Exception ex) {
                        errorCount++;
                        AppendLogLine(srcMboxFiles[i] + " : " + ex.Message);
                    }
                }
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
                string hyplnkOne = destinationTextBox.Text;
                ResetControls();
                TopMostMessageBox.Show(str, messageBoxCaption);
                if (hasSourceFolder == true) {
                    if (blFullTrialSaving == true) str = "The trial version converts a limited number of items. Please purchase the full version to convert all items.";
                    else str = "Please purchase the full version to use all features.";
                    TopMostMessageBox.Show(str , messageBoxCaption);
                }
                string strConvertedFile = strInstallationPath + "\\BlkInstall.txt";
                if (System.IO.File.Exists(strConvertedFile)) System.Diagnostics.Process.Start("explorer.exe", strConvertedFile);
                if (System.IO.Directory.Exists(hyplnkOne)) {
                    Process.Start("explorer.exe", hyplnkOne);
                }
                try {
                    Process.Start(removeFileName(destinationTextBox.Text.Trim()));
                }
                catch {
                }
            }
            catch (Exception my) {
                MessageBox.Show(my.Message);
            }
        }

        private string removeFileName(string strPath) {
            string strResult;
            int icnt = strPath.LastIndexOf("\\");
            strResult = icnt != -1 ? strPath.Substring(0, icnt) : strPath;
            return strResult;
        }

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

        private void remotefileURLcheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if (saveBesideSourceCheckBox.Visible) {
                if (saveBesideSourceCheckBox.Checked) {
                    int icnt = strSourceDirectory.LastIndexOf('\\');
                    if (icnt != -1) {
                        destinationTextBox.Text = strSourceDirectory.Substring(0, icnt);
                    } else destinationTextBox.Text = strSourceDirectory;
                    outputSuffix = "Default";
                    browseOutputButton.Enabled = false;
                } else {
                    DateTime dt;
                    dt = DateTime.Now;
                    string dstFile;
                    dstFile = dt.ToString("yyyyMMdd HHmm");
                    string sysDir;
                    sysDir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    sysDir = sysDir + "\\Converted Mailbox " + dstFile;
                    destinationTextBox.Text = sysDir;
                    outputSuffix = "Default";
                    browseOutputButton.Enabled = true;
                }
            }
        }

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

        private void converterHelpBoxClicked(object sender, EventArgs e)
        {
            if (useDefaultBrowser) {
                Process.Start("https://www.product.example/help.html");
            } else Process.Start(new ProcessStartInfo("https://www.product.example/support.html"));
        }
    }
}
