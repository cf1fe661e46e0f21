using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        private void convertBtn_ClickEMLX()
        {
            try
            {
                try
                {
                    cef9375b43884b5bcb817728b49c9b85c = new SautinSoft.UseOffice();
                    cef9375b43884b5bcb817728b49c9b85c.Serial = StringDecryptor.Get(51732);
                }
                catch { }
                try
                {
                    int intWordInitRes = cef9375b43884b5bcb817728b49c9b85c.InitWord();
                    if (intWordInitRes == 4)
                    {
                        string strWrdMsg = StringDecryptor.Get(51755);
                        MainWindow.TopMostMessageBox.Show(strWrdMsg, c5263172faefa848d2e40fe1c8477d952);
                        return;
                    }
                }
                catch
                {
                }
                int dirstr = this.strSourceDirectory.Length;
                for (int i = 0; i < this.srcMboxFiles.Count; i++)
                {
                    try
                    {

                        if (this.ca17ee2bbf07161446f20cab9339a630d)
                        {
                            break;
                        }
                        string strLocalName = string.Empty;
                        int tmpindex = this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (tmpindex != -1)
                        {
                            strLocalName = this.srcMboxFiles[i].ToString().Substring(tmpindex + 1);
                            tmpindex = strLocalName.ToString().LastIndexOf('.');
                            if (tmpindex != -1)
                                strLocalName = strLocalName.ToString().Substring(0, tmpindex);
                        }
                        string strgirdir = string.Empty;
                        string strgirdir1 = string.Empty;
                        tmpindex = this.strSourceDirectory.ToString().LastIndexOf('\\');
                        if (tmpindex != -1)
                        {
                            strgirdir1 = this.strSourceDirectory.ToString().Substring(tmpindex + 1);
                            strgirdir = strgirdir1;
                            try
                            {
                                strgirdir = this.c656f09304f33742be92604987ceaf0d8.Text + StringDecryptor.Get(4151) + strgirdir;
                                if (strgirdir.Length > 5)
                                {
                                    string strFldr = strgirdir.Substring((strgirdir.Length - 5), 5);
                                    if (strFldr == StringDecryptor.Get(8607))
                                        strgirdir = strgirdir.Replace(StringDecryptor.Get(8607), "");
                                }
                                if (!Directory.Exists(strgirdir))
                                {
                                    DirectoryInfo dirmain = Directory.CreateDirectory(strgirdir);
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            strgirdir = this.c656f09304f33742be92604987ceaf0d8.Text;
                        }
                        string strNewstr = string.Empty;
                        bool blMbox = false;
                        bool blTia = false;
                        bool blImap = false;
                        bool blHash = false;
                        try
                        {
                            string strFileMbox = this.srcMboxFiles[i] + StringDecryptor.Get(4151) + StringDecryptor.Get(9053);
                            if (System.IO.File.Exists(strFileMbox))
                            {
                                FileInfo fileinfo = new FileInfo(strFileMbox);
                                if (fileinfo.Length > 200)
                                {
                                    blMbox = true;
                                }
                            }
                            string strFileTia = this.srcMboxFiles[i] + StringDecryptor.Get(4151) + StringDecryptor.Get(9078);
                            if (System.IO.File.Exists(strFileTia))
                            {
                                FileInfo fileinfo = new FileInfo(strFileTia);
                                if (fileinfo.Length > 200)
                                {
                                    blTia = true;
                                }
                            }
                            string strFileImap = this.srcMboxFiles[i] + StringDecryptor.Get(4151) + StringDecryptor.Get(9103);
                            if (System.IO.File.Exists(strFileImap))
                            {
                                FileInfo fileinfo = new FileInfo(strFileImap);
                                if (fileinfo.Length > 200)
                                {
                                    blImap = true;
                                }
                            }
                            string strFileHash = this.srcMboxFiles[i] + StringDecryptor.Get(4151) + StringDecryptor.Get(9128);
                            if (System.IO.File.Exists(strFileHash))
                            {
                                FileInfo fileinfo = new FileInfo(strFileHash);
                                if (fileinfo.Length > 200)
                                {
                                    blHash = true;
                                }
                            }
                        }
                        catch { }
                        try
                        {
                            strNewstr = this.srcMboxFiles[i].ToString().Substring(dirstr + 1);
                            if (strNewstr.Length > 5)
                            {
                                string strFldr = strNewstr.Substring((strNewstr.Length - 5), 5);
                                if (strFldr == StringDecryptor.Get(8607))
                                    strNewstr = strNewstr.Replace(StringDecryptor.Get(8607), "");
                            }
                        }
                        catch
                        {
                            strNewstr = string.Empty;
                        }
                        tmpindex = this.strSourceDirectory.ToString().LastIndexOf('\\');
                        if (tmpindex != -1)
                        {
                            while (tmpindex != -1)
                            {
                                tmpindex = strNewstr.IndexOf('\\');
                                if (tmpindex != -1)
                                {
                                    string strNewFolder = strNewstr.Substring(0, tmpindex);
                                    if (!System.IO.Directory.Exists(strgirdir + StringDecryptor.Get(4151) + strNewFolder))
                                    {
                                        strgirdir = strgirdir + StringDecryptor.Get(4151) + strNewFolder;
                                        DirectoryInfo dir = Directory.CreateDirectory(strgirdir);
                                    }
                                    else
                                        strgirdir = strgirdir + StringDecryptor.Get(4151) + strNewFolder;
                                    strNewstr = strNewstr.Remove(0, tmpindex + 1);
                                }
                                else
                                {
                                    if (strNewstr.ToLower().EndsWith(StringDecryptor.Get(25954)) ||
                                        strNewstr.ToLower().EndsWith(StringDecryptor.Get(25971)) ||
                                        strNewstr.ToLower().EndsWith(StringDecryptor.Get(25990)) ||
                                        strNewstr.ToLower().EndsWith(StringDecryptor.Get(26029)) ||
                                        strNewstr.ToLower().EndsWith(StringDecryptor.Get(26070)) ||
                                        strNewstr.ToLower().EndsWith(StringDecryptor.Get(26089)) ||
                                        strNewstr.ToLower().EndsWith(StringDecryptor.Get(26108)) ||
                                        strNewstr.ToLower().EndsWith(StringDecryptor.Get(26125)) ||
                                        strNewstr.ToLower().EndsWith(StringDecryptor.Get(26146)) ||
                                        strNewstr.ToLower().EndsWith(StringDecryptor.Get(26167)) ||
                                        strNewstr.ToLower().EndsWith(StringDecryptor.Get(26184)) ||
                                        strNewstr.ToLower().EndsWith(StringDecryptor.Get(26195)) ||
                                        blMbox ||
                                        blTia ||
                                        blImap)
                                    {
                                        string strNewFolder = strNewstr;
                                        if (!System.IO.Directory.Exists(strgirdir + StringDecryptor.Get(4151) + strNewFolder))
                                        {
                                            strgirdir = strgirdir + StringDecryptor.Get(4151) + strNewFolder;
                                            DirectoryInfo dir = Directory.CreateDirectory(strgirdir);
                                        }
                                        else
                                            strgirdir = strgirdir + StringDecryptor.Get(4151) + strNewFolder;
                                    }
                                    break;
                                }
                            }
                        }
                        ReadFolderStructure(i, 8, null, null, null, strgirdir, this.srcMboxFiles[i].ToString(), string.Empty, null, null, null, null);
                    }
                    catch
                    {
                    }
                }
                try
                {
                    cef9375b43884b5bcb817728b49c9b85c.CloseWord();
                }
                catch { }
                string strMsg = string.Empty;
                if (this.ca17ee2bbf07161446f20cab9339a630d)
                    strMsg = StringDecryptor.Get(26206);
                else
                    strMsg = StringDecryptor.Get(26245);
                strMsg = strMsg + StringDecryptor.Get(26314) + this.c656f09304f33742be92604987ceaf0d8.Text.Trim();

                try
                {
                    string myPath = StringDecryptor.Get(26381) + this.c656f09304f33742be92604987ceaf0d8.Text.Trim();
                    this.WriteLog(myPath);
                    if (this.ca17ee2bbf07161446f20cab9339a630d)
                        this.WriteLog(StringDecryptor.Get(26420));
                    else
                        this.WriteLog(StringDecryptor.Get(26475));
                }
                catch
                {
                }
                string tmpstr = this.c656f09304f33742be92604987ceaf0d8.Text;
                ResetOptions();

                MainWindow.TopMostMessageBox.Show(strMsg, c5263172faefa848d2e40fe1c8477d952);
                if (cf0d9866a0b04ed4b0d7f08062ba0f582)
                {
                    if (this.blFullTrialSaving)
                        strMsg = StringDecryptor.Get(26560);
                    else
                        strMsg = StringDecryptor.Get(26820);
                    DialogResult dio = MainWindow.TopMostMessageBox.Show(strMsg, c5263172faefa848d2e40fe1c8477d952);
                }
                string strapplock = strInstallationPath + StringDecryptor.Get(5250);
                if (File.Exists(strapplock))
                    System.Diagnostics.Process.Start(StringDecryptor.Get(27126), strapplock);
                if (Directory.Exists(tmpstr))
                    System.Diagnostics.Process.Start(StringDecryptor.Get(27126), tmpstr);

                try
                {
                    System.Diagnostics.Process p = System.Diagnostics.Process.Start(this.ProfileLocPSTLogFile(this.c656f09304f33742be92604987ceaf0d8.Text.Trim()));
                }
                catch
                {
                }
            }
            catch (Exception exm)
            {
                DialogResult inrdio = System.Windows.Forms.MessageBox.Show(exm.Message);
            }
        }

        private void convertBtn_Click()
        {
            try
            {

                try
                {
                    cef9375b43884b5bcb817728b49c9b85c = new SautinSoft.UseOffice();
                    cef9375b43884b5bcb817728b49c9b85c.Serial = StringDecryptor.Get(51732);
                }
                catch { }

                try
                {
                    int intWordInitRes = cef9375b43884b5bcb817728b49c9b85c.InitWord();
                    if (intWordInitRes == 4)
                    {
                        string strWrdMsg = StringDecryptor.Get(51755);
                        MainWindow.TopMostMessageBox.Show(strWrdMsg, c5263172faefa848d2e40fe1c8477d952);
                        return;
                    }
                }
                catch
                {
                }
                int dirstr = this.strSourceDirectory.Length;
                for (int i = 0; i < this.srcMboxFiles.Count; i++)
                {
                    try
                    {
                        if (this.ca17ee2bbf07161446f20cab9339a630d)
                        {
                            break;
                        }
                        string strLocalName = string.Empty;
                        int tmpindex = this.srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (tmpindex != -1)
                        {
                            strLocalName = this.srcMboxFiles[i].ToString().Substring(tmpindex + 1);
                            tmpindex = strLocalName.ToString().LastIndexOf('.');
                            if (tmpindex != -1)
                                strLocalName = strLocalName.ToString().Substring(0, tmpindex);
                        }
                        string strgirdir = string.Empty;
                        string strgirdir1 = string.Empty;
                        tmpindex = this.strSourceDirectory.ToString().LastIndexOf('\\');
                        if (tmpindex != -1)
                        {
                            strgirdir1 = this.strSourceDirectory.ToString().Substring(tmpindex + 1);
                            strgirdir = strgirdir1;
                            try
                            {
                                strgirdir = this.c656f09304f33742be92604987ceaf0d8.Text + StringDecryptor.Get(4151) + strgirdir;
                                if (strgirdir.Length > 5)
                                {
                                    string strFldr = strgirdir.Substring((strgirdir.Length - 5), 5);
                                    if (strFldr == StringDecryptor.Get(8607))
                                        strgirdir = strgirdir.Replace(StringDecryptor.Get(8607), "");
                                }
                                if (!Directory.Exists(strgirdir))
                                {
                                    DirectoryInfo dirmain = Directory.CreateDirectory(strgirdir);
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            strgirdir = this.c656f09304f33742be92604987ceaf0d8.Text;
                        }
                        string strNewstr = string.Empty;
                        bool blMbox = false;
                        bool blTia = false;
                        bool blImap = false;
                        bool blHash = false;
                        try
                        {
                            string strFileMbox = this.srcMboxFiles[i] + StringDecryptor.Get(4151) + StringDecryptor.Get(9053);
                            if (System.IO.File.Exists(strFileMbox))
                            {
                                FileInfo fileinfo = new FileInfo(strFileMbox);
                                if (fileinfo.Length > 200)
                                {
                                    blMbox = true;
                                }
                            }
                            string strFileTia = this.srcMboxFiles[i] + StringDecryptor.Get(4151) + StringDecryptor.Get(9078);
                            if (System.IO.File.Exists(strFileTia))
                            {
                                FileInfo fileinfo = new FileInfo(strFileTia);
                                if (fileinfo.Length > 200)
                                {
                                    blTia = true;
                                }
                            }
                            string strFileImap = this.srcMboxFiles[i] + StringDecryptor.Get(4151) + StringDecryptor.Get(9103);
                            if (System.IO.File.Exists(strFileImap))
                            {
                                FileInfo fileinfo = new FileInfo(strFileImap);
                                if (fileinfo.Length > 200)
                                {
                                    blImap = true;
                                }
                            }
                            string strFileHash = this.srcMboxFiles[i] + StringDecryptor.Get(4151) + StringDecryptor.Get(9128);
                            if (System.IO.File.Exists(strFileHash))
                            {
                                FileInfo fileinfo = new FileInfo(strFileHash);
                                if (fileinfo.Length > 200)
                                {
                                    blHash = true;
                                }
                            }
                        }
                        catch { }
                        try
                        {
                            strNewstr = this.srcMboxFiles[i].ToString().Substring(dirstr + 1);
                            if (strNewstr.Length > 5)
                            {
                                string strFldr = strNewstr.Substring((strNewstr.Length - 5), 5);
                                if (strFldr == StringDecryptor.Get(8607))
                                    strNewstr = strNewstr.Replace(StringDecryptor.Get(8607), "");
                            }
                        }
                        catch
                        {
                            strNewstr = string.Empty;
                        }
                        tmpindex = this.strSourceDirectory.ToString().LastIndexOf('\\');
                        if (tmpindex != -1)
                        {
                            while (tmpindex != -1)
                            {
                                tmpindex = strNewstr.IndexOf('\\');
                                if (tmpindex != -1)
                                {
                                    string strNewFolder = strNewstr.Substring(0, tmpindex);
                                    if (!System.IO.Directory.Exists(strgirdir + StringDecryptor.Get(4151) + strNewFolder))
                                    {
                                        strgirdir = strgirdir + StringDecryptor.Get(4151) + strNewFolder;
                                        DirectoryInfo dir = Directory.CreateDirectory(strgirdir);
                                    }
                                    else
                                        strgirdir = strgirdir + StringDecryptor.Get(4151) + strNewFolder;
                                    strNewstr = strNewstr.Remove(0, tmpindex + 1);
                                }
                                else
                                {
                                    if (strNewstr.ToLower().EndsWith(StringDecryptor.Get(25954)) ||
                                        strNewstr.ToLower().EndsWith(StringDecryptor.Get(25971)) ||
                                        strNewstr.ToLower().EndsWith(StringDecryptor.Get(25990)) ||
                                        strNewstr.ToLower().EndsWith(StringDecryptor.Get(26029)) ||
                                        strNewstr.ToLower().EndsWith(StringDecryptor.Get(26070)) ||
                                        strNewstr.ToLower().EndsWith(StringDecryptor.Get(26089)) ||
                                        strNewstr.ToLower().EndsWith(StringDecryptor.Get(26108)) ||
                                        strNewstr.ToLower().EndsWith(StringDecryptor.Get(26125)) ||
                                        strNewstr.ToLower().EndsWith(StringDecryptor.Get(26146)) ||
                                        strNewstr.ToLower().EndsWith(StringDecryptor.Get(26167)) ||
                                        strNewstr.ToLower().EndsWith(StringDecryptor.Get(26184)) ||
                                        strNewstr.ToLower().EndsWith(StringDecryptor.Get(26195)) ||
                                        blMbox ||
                                        blTia ||
                                        blImap)
                                    {
                                        string strNewFolder = strNewstr;
                                        if (!System.IO.Directory.Exists(strgirdir + StringDecryptor.Get(4151) + strNewFolder))
                                        {
                                            strgirdir = strgirdir + StringDecryptor.Get(4151) + strNewFolder;
                                            DirectoryInfo dir = Directory.CreateDirectory(strgirdir);
                                        }
                                        else
                                            strgirdir = strgirdir + StringDecryptor.Get(4151) + strNewFolder;
                                    }
                                    break;
                                }
                            }
                        }
                        ReadFolderStructure(i, 20, null, null, null, strgirdir, this.srcMboxFiles[i].ToString(), string.Empty, null, null, null, null);
                    }
                    catch
                    {

                    }
                }
                try
                {
                    cef9375b43884b5bcb817728b49c9b85c.CloseWord();
                }
                catch { }
                string strMsg = string.Empty;
                if (this.ca17ee2bbf07161446f20cab9339a630d)
                    strMsg = StringDecryptor.Get(26206);
                else
                    strMsg = StringDecryptor.Get(26245);
                strMsg = strMsg + StringDecryptor.Get(26314) + this.c656f09304f33742be92604987ceaf0d8.Text.Trim();

                try
                {
                    string myPath = StringDecryptor.Get(26381) + this.c656f09304f33742be92604987ceaf0d8.Text.Trim();
                    this.WriteLog(myPath);
                    if (this.ca17ee2bbf07161446f20cab9339a630d)
                        this.WriteLog(StringDecryptor.Get(26420));
                    else
                        this.WriteLog(StringDecryptor.Get(26475));
                }
                catch
                {
                }
                string tmpstr = this.c656f09304f33742be92604987ceaf0d8.Text;
                ResetOptions();

                MainWindow.TopMostMessageBox.Show(strMsg, c5263172faefa848d2e40fe1c8477d952);
                if (cf0d9866a0b04ed4b0d7f08062ba0f582)
                {
                    if (this.blFullTrialSaving)
                        strMsg = StringDecryptor.Get(26560);
                    else
                        strMsg = StringDecryptor.Get(26820);
                    DialogResult dio = MainWindow.TopMostMessageBox.Show(strMsg, c5263172faefa848d2e40fe1c8477d952);
                }
                string strapplock = strInstallationPath + StringDecryptor.Get(5250);
                if (File.Exists(strapplock))
                {
                    System.Diagnostics.Process p = System.Diagnostics.Process.Start(StringDecryptor.Get(27126), strapplock);
                }
                if (Directory.Exists(tmpstr))
                {
                    System.Diagnostics.Process p = System.Diagnostics.Process.Start(StringDecryptor.Get(27126), tmpstr);
                }
                try
                {
                    System.Diagnostics.Process p = System.Diagnostics.Process.Start(this.ProfileLocPSTLogFile(this.c656f09304f33742be92604987ceaf0d8.Text.Trim()));
                }
                catch
                {
                }
            }
            catch (Exception exm)
            {
                System.Windows.Forms.MessageBox.Show(exm.Message);
            }
        }
    }
}
