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
                int dirstr = this.strSourceDirectory.Length;
                for (int i = 0; i < this.srcMboxFiles.Count; i++)
                {
                    try
                    {

                        if (this.isCancelled)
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
                                strgirdir = this.destinationTextBox.Text + MailAuth.ResourceStrings.GetString(4151) + strgirdir;
                                if (strgirdir.Length > 5)
                                {
                                    string strFldr = strgirdir.Substring((strgirdir.Length - 5), 5);
                                    if (strFldr == MailAuth.ResourceStrings.GetString(8607))
                                        strgirdir = strgirdir.Replace(MailAuth.ResourceStrings.GetString(8607), "");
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
                            strgirdir = this.destinationTextBox.Text;
                        }
                        string strNewstr = string.Empty;
                        bool blMbox = false;
                        bool blTia = false;
                        bool blImap = false;
                        bool blHash = false;
                        try
                        {
                            string strFileMbox = this.srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9053);
                            if (System.IO.File.Exists(strFileMbox))
                            {
                                FileInfo fileinfo = new FileInfo(strFileMbox);
                                if (fileinfo.Length > 200)
                                {
                                    blMbox = true;
                                }
                            }
                            string strFileTia = this.srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9078);
                            if (System.IO.File.Exists(strFileTia))
                            {
                                FileInfo fileinfo = new FileInfo(strFileTia);
                                if (fileinfo.Length > 200)
                                {
                                    blTia = true;
                                }
                            }
                            string strFileImap = this.srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9103);
                            if (System.IO.File.Exists(strFileImap))
                            {
                                FileInfo fileinfo = new FileInfo(strFileImap);
                                if (fileinfo.Length > 200)
                                {
                                    blImap = true;
                                }
                            }
                            string strFileHash = this.srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9128);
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
                                if (strFldr == MailAuth.ResourceStrings.GetString(8607))
                                    strNewstr = strNewstr.Replace(MailAuth.ResourceStrings.GetString(8607), "");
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
                                    if (!System.IO.Directory.Exists(strgirdir + MailAuth.ResourceStrings.GetString(4151) + strNewFolder))
                                    {
                                        strgirdir = strgirdir + MailAuth.ResourceStrings.GetString(4151) + strNewFolder;
                                        DirectoryInfo dir = Directory.CreateDirectory(strgirdir);
                                    }
                                    else
                                        strgirdir = strgirdir + MailAuth.ResourceStrings.GetString(4151) + strNewFolder;
                                    strNewstr = strNewstr.Remove(0, tmpindex + 1);
                                }
                                else
                                {
                                    if (strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(25954)) ||
                                        strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(25971)) ||
                                        strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(25990)) ||
                                        strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26029)) ||
                                        strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26070)) ||
                                        strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26089)) ||
                                        strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26108)) ||
                                        strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26125)) ||
                                        strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26146)) ||
                                        strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26167)) ||
                                        strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26184)) ||
                                        strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26195)) ||
                                        blMbox ||
                                        blTia ||
                                        blImap)
                                    {
                                        string strNewFolder = strNewstr;
                                        if (!System.IO.Directory.Exists(strgirdir + MailAuth.ResourceStrings.GetString(4151) + strNewFolder))
                                        {
                                            strgirdir = strgirdir + MailAuth.ResourceStrings.GetString(4151) + strNewFolder;
                                            DirectoryInfo dir = Directory.CreateDirectory(strgirdir);
                                        }
                                        else
                                            strgirdir = strgirdir + MailAuth.ResourceStrings.GetString(4151) + strNewFolder;
                                    }
                                    break;
                                }
                            }
                        }
                        ReadFolderStructure(i, 8, null, null, null, strgirdir, this.srcMboxFiles[i].ToString(), string.Empty, null, null, null, null);
                    }
                    catch (Exception ex)
                    {
                        errorCount++;
                        AppendLogLine(srcMboxFiles[i] + " : " + ex.Message);
                    }
                }
                try
                {
                    officeConverter.CloseWord();
                }
                catch { }
                string strMsg = string.Empty;
                if (this.isCancelled)
                    strMsg = MailAuth.ResourceStrings.GetString(26206);
                else
                    strMsg = MailAuth.ResourceStrings.GetString(26245);
                strMsg = strMsg + MailAuth.ResourceStrings.GetString(26314) + this.destinationTextBox.Text.Trim();
                if (errorCount > 0) strMsg += "\n\n" + string.Format(Strings.FilesNotConverted, errorCount);

                try
                {
                    string myPath = MailAuth.ResourceStrings.GetString(26381) + this.destinationTextBox.Text.Trim();
                    this.AppendLogLine(myPath);
                    if (this.isCancelled)
                        this.AppendLogLine(MailAuth.ResourceStrings.GetString(26420));
                    else
                        this.AppendLogLine(MailAuth.ResourceStrings.GetString(26475));
                }
                catch
                {
                }
                string tmpstr = this.destinationTextBox.Text;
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
                string strapplock = strInstallationPath + MailAuth.ResourceStrings.GetString(5250);
                if (File.Exists(strapplock))
                    System.Diagnostics.Process.Start(MailAuth.ResourceStrings.GetString(27126), strapplock);
                if (Directory.Exists(tmpstr))
                    System.Diagnostics.Process.Start(MailAuth.ResourceStrings.GetString(27126), tmpstr);

                try
                {
                    System.Diagnostics.Process p = System.Diagnostics.Process.Start(this.removeFileName(this.destinationTextBox.Text.Trim()));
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
                int dirstr = this.strSourceDirectory.Length;
                for (int i = 0; i < this.srcMboxFiles.Count; i++)
                {
                    try
                    {
                        if (this.isCancelled)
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
                                strgirdir = this.destinationTextBox.Text + MailAuth.ResourceStrings.GetString(4151) + strgirdir;
                                if (strgirdir.Length > 5)
                                {
                                    string strFldr = strgirdir.Substring((strgirdir.Length - 5), 5);
                                    if (strFldr == MailAuth.ResourceStrings.GetString(8607))
                                        strgirdir = strgirdir.Replace(MailAuth.ResourceStrings.GetString(8607), "");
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
                            strgirdir = this.destinationTextBox.Text;
                        }
                        string strNewstr = string.Empty;
                        bool blMbox = false;
                        bool blTia = false;
                        bool blImap = false;
                        bool blHash = false;
                        try
                        {
                            string strFileMbox = this.srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9053);
                            if (System.IO.File.Exists(strFileMbox))
                            {
                                FileInfo fileinfo = new FileInfo(strFileMbox);
                                if (fileinfo.Length > 200)
                                {
                                    blMbox = true;
                                }
                            }
                            string strFileTia = this.srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9078);
                            if (System.IO.File.Exists(strFileTia))
                            {
                                FileInfo fileinfo = new FileInfo(strFileTia);
                                if (fileinfo.Length > 200)
                                {
                                    blTia = true;
                                }
                            }
                            string strFileImap = this.srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9103);
                            if (System.IO.File.Exists(strFileImap))
                            {
                                FileInfo fileinfo = new FileInfo(strFileImap);
                                if (fileinfo.Length > 200)
                                {
                                    blImap = true;
                                }
                            }
                            string strFileHash = this.srcMboxFiles[i] + MailAuth.ResourceStrings.GetString(4151) + MailAuth.ResourceStrings.GetString(9128);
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
                                if (strFldr == MailAuth.ResourceStrings.GetString(8607))
                                    strNewstr = strNewstr.Replace(MailAuth.ResourceStrings.GetString(8607), "");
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
                                    if (!System.IO.Directory.Exists(strgirdir + MailAuth.ResourceStrings.GetString(4151) + strNewFolder))
                                    {
                                        strgirdir = strgirdir + MailAuth.ResourceStrings.GetString(4151) + strNewFolder;
                                        DirectoryInfo dir = Directory.CreateDirectory(strgirdir);
                                    }
                                    else
                                        strgirdir = strgirdir + MailAuth.ResourceStrings.GetString(4151) + strNewFolder;
                                    strNewstr = strNewstr.Remove(0, tmpindex + 1);
                                }
                                else
                                {
                                    if (strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(25954)) ||
                                        strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(25971)) ||
                                        strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(25990)) ||
                                        strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26029)) ||
                                        strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26070)) ||
                                        strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26089)) ||
                                        strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26108)) ||
                                        strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26125)) ||
                                        strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26146)) ||
                                        strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26167)) ||
                                        strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26184)) ||
                                        strNewstr.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26195)) ||
                                        blMbox ||
                                        blTia ||
                                        blImap)
                                    {
                                        string strNewFolder = strNewstr;
                                        if (!System.IO.Directory.Exists(strgirdir + MailAuth.ResourceStrings.GetString(4151) + strNewFolder))
                                        {
                                            strgirdir = strgirdir + MailAuth.ResourceStrings.GetString(4151) + strNewFolder;
                                            DirectoryInfo dir = Directory.CreateDirectory(strgirdir);
                                        }
                                        else
                                            strgirdir = strgirdir + MailAuth.ResourceStrings.GetString(4151) + strNewFolder;
                                    }
                                    break;
                                }
                            }
                        }
                        ReadFolderStructure(i, 20, null, null, null, strgirdir, this.srcMboxFiles[i].ToString(), string.Empty, null, null, null, null);
                    }
                    catch (Exception ex)
                    {
                        errorCount++;
                        AppendLogLine(srcMboxFiles[i] + " : " + ex.Message);
                    }
                }
                try
                {
                    officeConverter.CloseWord();
                }
                catch { }
                string strMsg = string.Empty;
                if (this.isCancelled)
                    strMsg = MailAuth.ResourceStrings.GetString(26206);
                else
                    strMsg = MailAuth.ResourceStrings.GetString(26245);
                strMsg = strMsg + MailAuth.ResourceStrings.GetString(26314) + this.destinationTextBox.Text.Trim();
                if (errorCount > 0) strMsg += "\n\n" + string.Format(Strings.FilesNotConverted, errorCount);

                try
                {
                    string myPath = MailAuth.ResourceStrings.GetString(26381) + this.destinationTextBox.Text.Trim();
                    this.AppendLogLine(myPath);
                    if (this.isCancelled)
                        this.AppendLogLine(MailAuth.ResourceStrings.GetString(26420));
                    else
                        this.AppendLogLine(MailAuth.ResourceStrings.GetString(26475));
                }
                catch
                {
                }
                string tmpstr = this.destinationTextBox.Text;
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
                string strapplock = strInstallationPath + MailAuth.ResourceStrings.GetString(5250);
                if (File.Exists(strapplock))
                {
                    System.Diagnostics.Process p = System.Diagnostics.Process.Start(MailAuth.ResourceStrings.GetString(27126), strapplock);
                }
                if (Directory.Exists(tmpstr))
                {
                    System.Diagnostics.Process p = System.Diagnostics.Process.Start(MailAuth.ResourceStrings.GetString(27126), tmpstr);
                }
                try
                {
                    System.Diagnostics.Process p = System.Diagnostics.Process.Start(this.removeFileName(this.destinationTextBox.Text.Trim()));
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
