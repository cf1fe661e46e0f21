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
            try {
                int i2 = strSourceDirectory.Length;
                for (int i = 0; i < srcMboxFiles.Count; i++) {
                    try {
                        if (ca17ee2bbf07161446f20cab9339a630d == true) {
                            break;
                        }
                        string strDestDirectory = string.Empty;
                        string strDirectoryName = string.Empty;
                        int icnt = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (icnt != -1) {
                            strDirectoryName = strSourceDirectory.ToString().Substring(icnt + 1);
                            strDestDirectory = strDirectoryName;
                            try {
                                strDestDirectory = c656f09304f33742be92604987ceaf0d8.Text + "\\" + strDestDirectory;
                                if (System.IO.Directory.Exists(strDestDirectory) == false) {
                                    System.IO.DirectoryInfo dirInfo = System.IO.Directory.CreateDirectory(strDestDirectory);
                                }
                            }
                            catch { }
                        }
                        else {
                            strDestDirectory = c656f09304f33742be92604987ceaf0d8.Text;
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
                        icnt = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (icnt != -1) {
                            while (icnt != -1) {
                                icnt = DestDirectory.IndexOf('\\');
                                if (icnt != -1) {
                                    string Test = DestDirectory.Substring(0, icnt);
                                    if (System.IO.Directory.Exists(strDestDirectory + "\\" + Test) == false) {
                                        strDestDirectory = strDestDirectory + "\\" + Test;
                                        System.IO.DirectoryInfo dirInfo = System.IO.Directory.CreateDirectory(strDestDirectory);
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
                                            System.IO.DirectoryInfo dirInfo = System.IO.Directory.CreateDirectory(strDestDirectory);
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
                    catch {
                    }
                }
                string str;
                if (ca17ee2bbf07161446f20cab9339a630d == true) str = "Conversion has been cancelled.";
                else str = "Conversion has been completed successfully.";
                str = str  + "\r\n\r\n\r\n" + c656f09304f33742be92604987ceaf0d8.Text.Trim();
                try {
                    string output = "Output location: " + c656f09304f33742be92604987ceaf0d8.Text.Trim();
                    createFile(output);
                    if (ca17ee2bbf07161446f20cab9339a630d == true) createFile("Conversion cancelled by the user.");
                    else createFile("Conversion completed.");
                }
                catch {
                }
                string hyplnkOne = c656f09304f33742be92604987ceaf0d8.Text;
                doClear();
                DialogResult res = TopMostMessageBox.Show(str, c5263172faefa848d2e40fe1c8477d952);
                if (cf0d9866a0b04ed4b0d7f08062ba0f582 == true) {
                    if (blFullTrialSaving == true) str = "The trial version converts a limited number of items. Please purchase the full version to convert all items.";
                    else str = "Please purchase the full version to use all features.";
                    TopMostMessageBox.Show(str , c5263172faefa848d2e40fe1c8477d952);
                }
                string strConvertedFile = strInstallationPath + "\\BlkInstall.txt";
                if (System.IO.File.Exists(strConvertedFile)) System.Diagnostics.Process.Start("explorer.exe", strConvertedFile);
                if (System.IO.Directory.Exists(hyplnkOne)) {
                    Process pNotepad = Process.Start("explorer.exe", hyplnkOne);
                }
                try {
                    Process pNotepad = Process.Start(removeFileName(c656f09304f33742be92604987ceaf0d8.Text.Trim()));
                }
                catch {
                }
            }
            catch (Exception my) {
                MessageBox.Show(my.Message);
            }
        }

        private void PerformMboxToMbox() {
            try {
                int i2 = strSourceDirectory.Length;
                for (int i = 0; i < srcMboxFiles.Count; i++) {
                    try {
                        if (ca17ee2bbf07161446f20cab9339a630d == true) {
                            break;
                        }
                        string strDestDirectory = string.Empty;
                        string strDirectoryName = string.Empty;
                        int icnt = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (icnt != -1) {
                            strDirectoryName = strSourceDirectory.ToString().Substring(icnt + 1);
                            strDestDirectory = strDirectoryName;
                            try {
                                strDestDirectory = c656f09304f33742be92604987ceaf0d8.Text + "\\" + strDestDirectory + ".sbd";
                                if (System.IO.Directory.Exists(strDestDirectory) == false) {
                                    System.IO.DirectoryInfo dirInfo = System.IO.Directory.CreateDirectory(strDestDirectory);
                                    c64348b498ff5f3c675351760566e5bf4 = c656f09304f33742be92604987ceaf0d8.Text + "\\" + strDirectoryName;
                                    System.IO.FileStream mboxFile = System.IO.File.Create(c64348b498ff5f3c675351760566e5bf4);
                                }
                            }
                            catch { }
                        }
                        else {
                            strDestDirectory = c656f09304f33742be92604987ceaf0d8.Text;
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
                        icnt = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (icnt != -1) {
                            while (icnt != -1) {
                                icnt = DestDirectory.IndexOf('\\');
                                if (icnt != -1) {
                                    string Test = DestDirectory.Substring(0, icnt);
                                    if (System.IO.Directory.Exists(strDestDirectory + "\\" + Test) == false) {
                                        string strMboxPath = strDestDirectory + "\\" + Test;
                                        strDestDirectory = strDestDirectory + "\\" + Test + ".sbd";
                                        System.IO.DirectoryInfo dirInfo = System.IO.Directory.CreateDirectory(strDestDirectory);
                                        c64348b498ff5f3c675351760566e5bf4 = strMboxPath;
                                        if (System.IO.File.Exists(c64348b498ff5f3c675351760566e5bf4) == false) {
                                            if (cdca27a362e2470ec81e348854a0f7b7e != null) {
                                                cdca27a362e2470ec81e348854a0f7b7e.Dispose();
                                                cdca27a362e2470ec81e348854a0f7b7e = null;
                                            }
                                            cdca27a362e2470ec81e348854a0f7b7e = new MboxrdStorageWriter(c64348b498ff5f3c675351760566e5bf4, false);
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
                                            System.IO.DirectoryInfo dirInfo = System.IO.Directory.CreateDirectory(strDestDirectory);
                                            c64348b498ff5f3c675351760566e5bf4 = strMboxPath;
                                            if (System.IO.File.Exists(c64348b498ff5f3c675351760566e5bf4) == false) {
                                                if (cdca27a362e2470ec81e348854a0f7b7e != null) {
                                                    cdca27a362e2470ec81e348854a0f7b7e.Dispose();
                                                    cdca27a362e2470ec81e348854a0f7b7e = null;
                                                }
                                                cdca27a362e2470ec81e348854a0f7b7e = new MboxrdStorageWriter(c64348b498ff5f3c675351760566e5bf4, false);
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
                    catch {
                    }
                }
                if (cdca27a362e2470ec81e348854a0f7b7e != null) {
                    cdca27a362e2470ec81e348854a0f7b7e.Dispose();
                    cdca27a362e2470ec81e348854a0f7b7e = null;
                }
                string str;
                if (ca17ee2bbf07161446f20cab9339a630d == true) str = "Conversion has been cancelled.";
                else str = "Conversion has been completed successfully.";
                str = str  + "\r\n\r\n\r\n" + c656f09304f33742be92604987ceaf0d8.Text.Trim();
                try {
                    string output = "Output location: " + c656f09304f33742be92604987ceaf0d8.Text.Trim();
                    createFile(output);
                    if (ca17ee2bbf07161446f20cab9339a630d == true) createFile("Conversion cancelled by the user.");
                    else createFile("Conversion completed.");
                }
                catch {
                }
                string hyplnkOne = c656f09304f33742be92604987ceaf0d8.Text;
                doClear();
                DialogResult res = TopMostMessageBox.Show(str, c5263172faefa848d2e40fe1c8477d952);
                if (cf0d9866a0b04ed4b0d7f08062ba0f582 == true) {
                    if (blFullTrialSaving == true) str = "The trial version converts a limited number of items. Please purchase the full version to convert all items.";
                    else str = "Please purchase the full version to use all features.";
                    TopMostMessageBox.Show(str , c5263172faefa848d2e40fe1c8477d952);
                }
                string strConvertedFile = strInstallationPath + "\\BlkInstall.txt";
                if (System.IO.File.Exists(strConvertedFile)) System.Diagnostics.Process.Start("explorer.exe", strConvertedFile);
                if (System.IO.Directory.Exists(hyplnkOne)) {
                    Process pNotepad = Process.Start("explorer.exe", hyplnkOne);
                }
                try {
                    Process pNotepad = Process.Start(removeFileName(c656f09304f33742be92604987ceaf0d8.Text.Trim()));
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
                if (cb55ac5677c4d4b3584f5bd22b55b9f78 != null) {
                    if (cb55ac5677c4d4b3584f5bd22b55b9f78 != null) cb55ac5677c4d4b3584f5bd22b55b9f78.Suspend();
                    string strMessage = "Migration is progress,Please complete migration.";
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    MessageBox.Show(strMessage, c5263172faefa848d2e40fe1c8477d952, buttons, MessageBoxIcon.Warning);
                    if (cb55ac5677c4d4b3584f5bd22b55b9f78 != null) cb55ac5677c4d4b3584f5bd22b55b9f78.Resume();
                    e.Cancel = true;
                } else {
                    string message = "Do you want to exit the application?";
                    MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                    DialogResult result = MessageBox.Show(message, c5263172faefa848d2e40fe1c8477d952, buttons, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes) {
                        try {
                            System.IO.Directory.Delete(c74fe8621353d45e07942565687f8c42e, true);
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
            if (ce566e95833e0e42bc14da75a2cac8926.Visible) {
                if (ce566e95833e0e42bc14da75a2cac8926.Checked) {
                    int icnt = strSourceDirectory.ToString().LastIndexOf('\\');
                    if (icnt != -1) {
                        c656f09304f33742be92604987ceaf0d8.Text = strSourceDirectory.Substring(0, icnt);
                    } else c656f09304f33742be92604987ceaf0d8.Text = strSourceDirectory;
                    c73fe6e9f640bc52e8dc08e97b3d36411 = "Default";
                    cc195b4d66c071bca16d9750b84fd138c.Enabled = false;
                } else {
                    DateTime dt;
                    dt = DateTime.Now;
                    string dstFile;
                    dstFile = dt.ToString("yyyyMMdd HHmm");
                    string sysDir;
                    sysDir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    sysDir = sysDir + "\\Converted Mailbox " + dstFile;
                    c656f09304f33742be92604987ceaf0d8.Text = sysDir;
                    c73fe6e9f640bc52e8dc08e97b3d36411 = "Default";
                    cc195b4d66c071bca16d9750b84fd138c.Enabled = true;
                }
            }
        }

        private void mappedfoldersButtonClick(object sender, EventArgs e)
        {
            try {
                string AppPath = strInstallationPath + "\\" + "md3.exe";
                if (System.IO.File.Exists("md3.exe")) {
                    c3a04fbc381df98e20a89e625e87298a0 = true;
                    Process _process = Process.Start("md3.exe", c8759dfa69bbcd64265a2632dcd9da793);
                    _process.WaitForExit();
                    UpdateAccountsList();
                    verifyPermission();
                } else if (System.IO.File.Exists(AppPath)) {
                    c3a04fbc381df98e20a89e625e87298a0 = true;
                    Process _process = Process.Start(AppPath, c8759dfa69bbcd64265a2632dcd9da793);
                    _process.WaitForExit();
                    UpdateAccountsList();
                    bool blCheckValidPath = verifyPermission();
                }
            }
            catch {
            }
        }

        private void converterHelpBoxClicked(object sender, EventArgs e)
        {
            if (c1ba5cef4b8b04369733b320b64fea047) {
                Process pNotepad = Process.Start("https://www.product.example/help.html");
            } else Process.Start(new ProcessStartInfo("https://www.product.example/support.html"));
        }
    }
}
