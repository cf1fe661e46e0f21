using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
// API usage
using Google.Apis.Auth.OAuth2;
using Google.Apis.Services;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Util.Store;
using Microsoft.Identity.Client;
using Aspose.Email.Zip;
using Aspose.Email.Mapi;
using Aspose.Email.Outlook;
using Aspose.Email;
using System.Collections.Generic;
using Aspose.Email.Outlook.Pst;
using Chilkat;
using SautinSoft;
using Interop.Domino;
using UseOffice;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        private void ProcessEmlExportFiles()
        {
            try
            {
                int nSourceLength = strSourceDirectory.Length;
                string strMessage, strOutputFolder, strReportFile;

                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        if (ca17ee2bbf07161446f20cab9339a630d == true)
                            break; // exit the loop

                        // Get the current filename and convert it to readable format
                        string strSrcPath = string.Empty;
                        int p = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (p != -1)
                        {
                            strSrcPath = srcMboxFiles[i].ToString().Substring(p + 1);
                            p = strSrcPath.ToString().LastIndexOf('.');
                            if (p != -1)
                            {
                                strSrcPath = strSrcPath.ToString().Substring(0, p);

                            }
                        }
                        // Get Last Folder Name
                        string strDestPath = string.Empty;
                        string strLastFolderName = string.Empty;
                        p = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (p != -1)
                        {
                            strLastFolderName = strSourceDirectory.ToString().Substring(p + 1);
                            strDestPath = strLastFolderName;

                            try
                            {
                                // Create the destination folder 
                                strDestPath = this.c656f09304f33742be92604987ceaf0d8.Text + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(4151) + strDestPath;
                                if (strDestPath.Length > 5)
                                {
                                    string last5 = strDestPath.Substring(strDestPath.Length - 5, 5);
                                    if (last5 == A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(8607))
                                        strDestPath = strDestPath.Replace(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(8607), "");
                                }
                                if (!Directory.Exists(strDestPath))
                                {
                                    DirectoryInfo di1 = Directory.CreateDirectory(strDestPath);
                                }
                            }
                            catch { }

                        }
                        else
                        {
                            strDestPath = this.c656f09304f33742be92604987ceaf0d8.Text;
                        }


                        // Get the Destination File Content Name
                        string strDestFilePath = string.Empty;
                        bool ab_flag = false;
                        bool ac_flag = false;
                        bool ad_flag = false;
                        bool ae_flag = false;
                        try
                        {
                            string strCheckFile1 = srcMboxFiles[i] + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(4151) + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(9053);
                            if (System.IO.File.Exists(strCheckFile1) && new FileInfo(strCheckFile1).Length > 200)
                            {
                                ab_flag = true;
                            }
                            string strCheckFile2 = srcMboxFiles[i] + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(4151) + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(9078);
                            if (System.IO.File.Exists(strCheckFile2) && new FileInfo(strCheckFile2).Length > 200)
                            {
                                ac_flag = true;
                            }
                            string strCheckFile3 = srcMboxFiles[i] + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(4151) + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(9103);
                            if (System.IO.File.Exists(strCheckFile3) && new FileInfo(strCheckFile3).Length > 200)
                            {
                                ad_flag = true;
                            }
                            string strCheckFile4 = srcMboxFiles[i] + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(4151) + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(9128);
                            if (System.IO.File.Exists(strCheckFile4) && new FileInfo(strCheckFile4).Length > 200)
                            {
                                ae_flag = true;
                            }

                        }
                        catch { }
                        try
                        {
                            strDestFilePath = srcMboxFiles[i].ToString().Substring(nSourceLength + 1);
                            if (strDestFilePath.Length > 5)
                            {
                                string last5 = strDestFilePath.Substring(strDestFilePath.Length - 5, 5);
                                if (last5 == A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(8607))
                                    strDestFilePath = strDestFilePath.Replace(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(8607), "");
                            }
                        }
                        catch { strDestFilePath = string.Empty; }


                        p = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (p != -1)
                        {
                            while (p != -1)
                            {
                                p = strDestFilePath.IndexOf('\\');
                                if (p != -1)
                                {
                                    string stitem = strDestFilePath.Substring(0, p);
                                    if (!Directory.Exists(strDestPath + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(4151) + stitem))
                                    {
                                        strDestPath = strDestPath + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(4151) + stitem;
                                        DirectoryInfo di1 = Directory.CreateDirectory(strDestPath);
                                    }
                                    else
                                        strDestPath = strDestPath + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(4151) + stitem;
                                    strDestFilePath = strDestFilePath.Remove(0, p + 1);
                                }
                                else
                                {
                                    if (strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(25954)) ||
                                        strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(25971)) ||
                                        strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(25990)) ||
                                        strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26029)) ||
                                        strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26070)) ||
                                        strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26089)) ||
                                        strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26108)) ||
                                        strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26125)) ||
                                        strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26146)) ||
                                        strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26167)) ||
                                        strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26184)) ||
                                        strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26195)) || ab_flag || ac_flag || ad_flag)
                                    {
                                        string stitem = strDestFilePath;
                                        if (!Directory.Exists(strDestPath + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(4151) + stitem))
                                        {
                                            strDestPath = strDestPath + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(4151) + stitem;
                                            DirectoryInfo di1 = Directory.CreateDirectory(strDestPath);
                                        }
                                        else
                                            strDestPath = strDestPath + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(4151) + stitem;
                                    }
                                    break;
                                }
                            }
                        }

                        ReadFolderStructure(i, 16, null, null, null, strDestPath, srcMboxFiles[i].ToString(), string.Empty, null, null, null, null);

                    }
                    catch { }
                }


                if (ca17ee2bbf07161446f20cab9339a630d)
                    strMessage = A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26206);
                else
                    strMessage = A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26245);

                strMessage += A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26314) + c656f09304f33742be92604987ceaf0d8.Text.Trim();

                try
                {
                    string fileName = A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26381) + c656f09304f33742be92604987ceaf0d8.Text.Trim();
                    c4d7c43b42590a31d146a90b4c46b1f90(fileName);
                    if (ca17ee2bbf07161446f20cab9339a630d)
                        c4d7c43b42590a31d146a90b4c46b1f90(string.Concat(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26420)));
                    else
                        c4d7c43b42590a31d146a90b4c46b1f90(string.Concat(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26475)));
                }
                catch { }

                strOutputFolder = c656f09304f33742be92604987ceaf0d8.Text;

                cb921c309202f6ff57c9b20df74cdc26b();

                DialogResult drResult = MainWindow.TopMostMessageBox.Show(strMessage, c5263172faefa848d2e40fe1c8477d952);

                if (cf0d9866a0b04ed4b0d7f08062ba0f582)
                {
                    if (blFullTrialSaving)
                        strMessage = A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26560);
                    else
                        strMessage = A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26820);


                    DialogResult drNotice = MainWindow.TopMostMessageBox.Show(strMessage, c5263172faefa848d2e40fe1c8477d952);

                }

                strReportFile = strInstallationPath + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(5250);

                if (System.IO.File.Exists(strReportFile))
                {
                    Process procReport = System.Diagnostics.Process.Start(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(27126), strReportFile);

                }

                if (Directory.Exists(strOutputFolder))
                    System.Diagnostics.Process.Start(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(27126), strOutputFolder);

                try
                {

                    Process proc3 = System.Diagnostics.Process.Start(c036e5adacbf1fc2510dca58c59ebf07f(c656f09304f33742be92604987ceaf0d8.Text.Trim()));
                }
                catch { }

            }
            catch (Exception exc)
            {
                DialogResult drError = System.Windows.Forms.MessageBox.Show(exc.Message);
            }
        }

        private void ProcessEmlExportFilesRawLevel()
        {
            try
            {
                int nSourceLength = strSourceDirectory.Length;
                string strMessage, strOutputFolder, strReportFile;

                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        if (ca17ee2bbf07161446f20cab9339a630d == true)
                            break; // exit the loop

                        // Get the current filename and convert it to readable format
                        string strSrcPath = string.Empty;
                        int p = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (p != -1)
                        {
                            strSrcPath = srcMboxFiles[i].ToString().Substring(p + 1);
                            p = strSrcPath.ToString().LastIndexOf('.');
                            if (p != -1)
                            {
                                strSrcPath = strSrcPath.ToString().Substring(0, p);

                            }
                        }
                        // Get Last Folder Name
                        string strDestPath = string.Empty;
                        string strLastFolderName = string.Empty;
                        p = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (p != -1)
                        {
                            strLastFolderName = strSourceDirectory.ToString().Substring(p + 1);
                            strDestPath = strLastFolderName;

                            try
                            {
                                // Create the destination folder 
                                strDestPath = this.c656f09304f33742be92604987ceaf0d8.Text + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(4151) + strDestPath;
                                if (strDestPath.Length > 5)
                                {
                                    string last5 = strDestPath.Substring(strDestPath.Length - 5, 5);
                                    if (last5 == A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(8607))
                                        strDestPath = strDestPath.Replace(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(8607), "");
                                }
                                if (!Directory.Exists(strDestPath))
                                {
                                    DirectoryInfo di1 = Directory.CreateDirectory(strDestPath);
                                }
                            }
                            catch { }

                        }
                        else
                        {
                            strDestPath = this.c656f09304f33742be92604987ceaf0d8.Text;
                        }


                        // Get the Destination File Content Name
                        string strDestFilePath = string.Empty;
                        bool ab_flag = false;
                        bool ac_flag = false;
                        bool ad_flag = false;
                        bool ae_flag = false;
                        CheckFileRawLevel(srcMboxFiles[i].ToString(), ref ab_flag, ref ac_flag, ref ae_flag, ref ad_flag);
                        try
                        {
                            string strCheckFile1 = srcMboxFiles[i] + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(4151) + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(9053);
                            if (System.IO.File.Exists(strCheckFile1) && new FileInfo(strCheckFile1).Length > 200)
                            {
                                ab_flag = true;
                            }
                            string strCheckFile2 = srcMboxFiles[i] + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(4151) + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(9078);
                            if (System.IO.File.Exists(strCheckFile2) && new FileInfo(strCheckFile2).Length > 200)
                            {
                                ac_flag = true;
                            }
                            string strCheckFile3 = srcMboxFiles[i] + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(4151) + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(9103);
                            if (System.IO.File.Exists(strCheckFile3) && new FileInfo(strCheckFile3).Length > 200)
                            {
                                ad_flag = true;
                            }
                            string strCheckFile4 = srcMboxFiles[i] + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(4151) + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(9128);
                            if (System.IO.File.Exists(strCheckFile4) && new FileInfo(strCheckFile4).Length > 200)
                            {
                                ae_flag = true;
                            }

                        }
                        catch { }
                        try
                        {
                            strDestFilePath = srcMboxFiles[i].ToString().Substring(nSourceLength + 1);
                            if (strDestFilePath.Length > 5)
                            {
                                string last5 = strDestFilePath.Substring(strDestFilePath.Length - 5, 5);
                                if (last5 == A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(8607))
                                    strDestFilePath = strDestFilePath.Replace(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(8607), "");
                            }
                        }
                        catch { strDestFilePath = string.Empty; }


                        p = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (p != -1)
                        {
                            while (p != -1)
                            {
                                p = strDestFilePath.IndexOf('\\');
                                if (p != -1)
                                {
                                    string stitem = strDestFilePath.Substring(0, p);
                                    if (!Directory.Exists(strDestPath + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(4151) + stitem))
                                    {
                                        strDestPath = strDestPath + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(4151) + stitem;
                                        DirectoryInfo di1 = Directory.CreateDirectory(strDestPath);
                                    }
                                    else
                                        strDestPath = strDestPath + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(4151) + stitem;
                                    strDestFilePath = strDestFilePath.Remove(0, p + 1);
                                }
                                else
                                {
                                    if (strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(25954)) ||
                                        strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(25971)) ||
                                        strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(25990)) ||
                                        strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26029)) ||
                                        strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26070)) ||
                                        strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26089)) ||
                                        strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26108)) ||
                                        strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26125)) ||
                                        strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26146)) ||
                                        strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26167)) ||
                                        strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26184)) ||
                                        strDestFilePath.ToLower().EndsWith(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26195)) || ab_flag || ac_flag || ad_flag)
                                    {
                                        string stitem = strDestFilePath;
                                        if (!Directory.Exists(strDestPath + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(4151) + stitem))
                                        {
                                            strDestPath = strDestPath + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(4151) + stitem;
                                            DirectoryInfo di1 = Directory.CreateDirectory(strDestPath);
                                        }
                                        else
                                            strDestPath = strDestPath + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(4151) + stitem;
                                    }
                                    break;
                                }
                            }
                        }

                        ReadFolderStructure(i, 17, null, null, null, strDestPath, srcMboxFiles[i].ToString(), string.Empty, null, null, null, null);

                    }
                    catch { }
                }


                if (ca17ee2bbf07161446f20cab9339a630d)
                    strMessage = A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26206);
                else
                    strMessage = A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26245);

                strMessage += A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26314) + c656f09304f33742be92604987ceaf0d8.Text.Trim();

                try
                {
                    string fileName = A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26381) + c656f09304f33742be92604987ceaf0d8.Text.Trim();
                    c4d7c43b42590a31d146a90b4c46b1f90(fileName);
                    if (ca17ee2bbf07161446f20cab9339a630d)
                        c4d7c43b42590a31d146a90b4c46b1f90(string.Concat(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26420)));
                    else
                        c4d7c43b42590a31d146a90b4c46b1f90(string.Concat(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26475)));
                }
                catch { }

                strOutputFolder = c656f09304f33742be92604987ceaf0d8.Text;

                cb921c309202f6ff57c9b20df74cdc26b();


                DialogResult drResult = MainWindow.TopMostMessageBox.Show(strMessage, c5263172faefa848d2e40fe1c8477d952);


                if (cf0d9866a0b04ed4b0d7f08062ba0f582)
                {
                    if (blFullTrialSaving)
                        strMessage = A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26560);
                    else
                        strMessage = A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(26820);


                    DialogResult drNotice = MainWindow.TopMostMessageBox.Show(strMessage, c5263172faefa848d2e40fe1c8477d952);

                }

                strReportFile = strInstallationPath + A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(5250);

                if (System.IO.File.Exists(strReportFile))
                {
                    Process procReport = System.Diagnostics.Process.Start(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(27126), strReportFile);
                }

                if (Directory.Exists(strOutputFolder))
                {
                    Process procFolder = System.Diagnostics.Process.Start(A.c822020dd33dae7dcc8db4100c4625382.c6941774c2f727eb2d177e640deeff61e(27126), strOutputFolder);
                }

                try
                {

                    Process proc3 = System.Diagnostics.Process.Start(c036e5adacbf1fc2510dca58c59ebf07f(c656f09304f33742be92604987ceaf0d8.Text.Trim()));
                }
                catch { }


            }
            catch (Exception exc)
            {
                DialogResult drError = System.Windows.Forms.MessageBox.Show(exc.Message);
            }
        }
    }
}
