using System;
using System.IO;
using System.Windows.Forms;

using Chilkat;
using SautinSoft;

using System.Diagnostics;

#region PAGE_USINGS
using System.Collections.Generic;
#endregion

namespace PSTConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {

        private void CheckIfAllMboxFilesAreEmpty_AndPerformSaving()
        {
            try
            {
                string strCommonValue = String.Empty;

                int counterDirectoryCount = strSourceDirectory.Length;

                for (int iCounter = 0; iCounter < srcMboxFiles.Count; iCounter++)
                {
                    try
                    {
                        if (isCancelled == true)
                        {
                            break;
                        }

                        String strImapUserFileName = String.Empty;

                        int counterFilePathLength = srcMboxFiles[iCounter].ToString().LastIndexOf('\\');
                        if (counterFilePathLength != -1)
                        {
                            strImapUserFileName = srcMboxFiles[iCounter].ToString().Substring(counterFilePathLength + 1);
                            counterFilePathLength = strImapUserFileName.ToString().LastIndexOf('.');
                            if (counterFilePathLength != -1)
                            {
                                strImapUserFileName = strImapUserFileName.ToString().Substring(0, counterFilePathLength);
                            }
                        }
                        
                        string strFolderForCurrentUser = String.Empty;
                        string strImapUserName = String.Empty;

                        counterFilePathLength = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (counterFilePathLength != -1)
                        {
                            strImapUserName = (strSourceDirectory.ToString()).Substring((counterFilePathLength + 1));
                            strFolderForCurrentUser = strImapUserName;


                            try
                            {

                                strFolderForCurrentUser = destinationTextBox.Text + "\\" + strFolderForCurrentUser;

                                if ((strFolderForCurrentUser.Length > 5))
                                {
                                    String strLastFiveChars = strFolderForCurrentUser.Substring(strFolderForCurrentUser.Length - 6, 6);

                                    if (strLastFiveChars == "-GMAIL")
                                    {
                                        strFolderForCurrentUser = strFolderForCurrentUser.Replace("-GMAIL", "");
                                    }
                                }

                                // Create A Folder AAAAA\\BBBBB
                                if (!System.IO.Directory.Exists(strFolderForCurrentUser))
                                {
                                    System.IO.DirectoryInfo objDirectoryInfomail = System.IO.Directory.CreateDirectory(strFolderForCurrentUser);
                                }

                            }
                            catch { }
                        }
                        else
                        {
                            strFolderForCurrentUser = destinationTextBox.Text;
                        }


                        String strRelativeFileNameForBackList = String.Empty;
                        bool bFoundFiles = false;
                        bool bFoundFiles_inbox = false;
                        bool bFoundFiles_drafts = false;
                        bool bFoundFiles_outbox = false;


                        try
                        {
                            string strPathForInbox = srcMboxFiles[iCounter] + "\\inbox.pst";
                            if (System.IO.File.Exists(strPathForInbox))
                            {
                                System.IO.FileInfo myFileForTemp = new System.IO.FileInfo(strPathForInbox);
                                long iFileSizeForTemp = myFileForTemp.Length;
                                if (iFileSizeForTemp > 200)
                                {
                                    bFoundFiles = true;
                                }
                            }

                            strPathForInbox = srcMboxFiles[iCounter] + "\\drafts.pst";
                            if (System.IO.File.Exists(strPathForInbox))
                            {
                                System.IO.FileInfo myFileForTemp = new System.IO.FileInfo(strPathForInbox);
                                long iFileSizeForTemp = myFileForTemp.Length;
                                if (iFileSizeForTemp > 200)
                                {
                                    bFoundFiles_drafts = true;
                                }
                            }

                            strPathForInbox = srcMboxFiles[iCounter] + "\\outbox.pst";
                            if (System.IO.File.Exists(strPathForInbox))
                            {
                                System.IO.FileInfo myFileForTemp = new System.IO.FileInfo(strPathForInbox);
                                long iFileSizeForTemp = myFileForTemp.Length;
                                if (iFileSizeForTemp > 200)
                                {
                                    bFoundFiles_outbox = true;
                                }
                            }


                            strPathForInbox = srcMboxFiles[iCounter] + "\\sentitems.pst";
                            if (System.IO.File.Exists(strPathForInbox))
                            {
                                System.IO.FileInfo myFileForTemp = new System.IO.FileInfo(strPathForInbox);
                                long iFileSizeForTemp = myFileForTemp.Length;
                                if (iFileSizeForTemp > 200)
                                {
                                    bFoundFiles_inbox = true;
                                }
                            }
                        }
                        catch { }

                        try
                        {
                            strRelativeFileNameForBackList = srcMboxFiles[iCounter].ToString().Substring(counterDirectoryCount + 1);
                            if (strRelativeFileNameForBackList.Length > 5)
                            {
                                String strLastFiveChars = (strRelativeFileNameForBackList.Substring((strRelativeFileNameForBackList.Length - 6), 6));

                                if (strLastFiveChars == "-GMAIL")
                                {
                                    strRelativeFileNameForBackList = strRelativeFileNameForBackList.Replace("-GMAIL", "");
                                }
                            }
                        }
                        catch
                        {
                            strRelativeFileNameForBackList = String.Empty;
                        }

                        counterFilePathLength = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (counterFilePathLength != -1)
                        {
                            while (counterFilePathLength != -1)
                            {
                                counterFilePathLength = strRelativeFileNameForBackList.IndexOf('\\');
                                if (counterFilePathLength != -1)
                                {
                                    string strTemp = strRelativeFileNameForBackList.Substring(0, counterFilePathLength);

                                    if (System.IO.Directory.Exists(strFolderForCurrentUser + "\\" + strTemp) == false)
                                    {
                                        // Create A Folder AAAAA\\BBBBB
                                        strFolderForCurrentUser = strFolderForCurrentUser + "\\" + strTemp;
                                        System.IO.DirectoryInfo objDirectoryInfo = System.IO.Directory.CreateDirectory(strFolderForCurrentUser);
                                    }
                                    else
                                    {
                                        strFolderForCurrentUser = strFolderForCurrentUser + "\\" + strTemp;
                                    }

                                    strRelativeFileNameForBackList = strRelativeFileNameForBackList.Remove(0, counterFilePathLength + 1);
                                    continue;
                                }
                                else
                                {

                                    if ((strRelativeFileNameForBackList.ToLower().EndsWith(".mbx") == true) ||
                                        (strRelativeFileNameForBackList.ToLower().EndsWith(".txt") == true) ||
                                        (strRelativeFileNameForBackList.ToLower().EndsWith(".dat") == true) ||
                                        (strRelativeFileNameForBackList.ToLower().EndsWith(".mbk") == true) ||
                                        (strRelativeFileNameForBackList.ToLower().EndsWith(".mbc") == true) ||
                                        (strRelativeFileNameForBackList.ToLower().EndsWith(".iml") == true) ||
                                        (strRelativeFileNameForBackList.ToLower().EndsWith(".pst") == true) ||
                                        (strRelativeFileNameForBackList.ToLower().EndsWith(".msg") == true) ||
                                        (strRelativeFileNameForBackList.ToLower().EndsWith(".nsf") == true) ||
                                        (strRelativeFileNameForBackList.ToLower().EndsWith(".zip") == true) ||
                                        (strRelativeFileNameForBackList.ToLower().EndsWith(".olm") == true) ||
                                        (strRelativeFileNameForBackList.ToLower().EndsWith(".mbox") == true) ||
                                        (bFoundFiles) ||
                                        (bFoundFiles_drafts) ||
                                        (bFoundFiles_outbox)
                                        )
                                    {
                                        // Lets create a folder to save more than 1 file
                                        string strTemp = strRelativeFileNameForBackList;

                                        if (System.IO.Directory.Exists(strFolderForCurrentUser + "\\" + strTemp) == false)
                                        {
                                            // Create A Folder AAAAA\\BBBBB
                                            strFolderForCurrentUser = strFolderForCurrentUser + "\\" + strTemp;
                                            System.IO.DirectoryInfo objDirectoryInfo = System.IO.Directory.CreateDirectory(strFolderForCurrentUser);
                                        }
                                        else
                                        {
                                            strFolderForCurrentUser = strFolderForCurrentUser + "\\" + strTemp;
                                        }
                                    }
                                    break;
                                }
                            }
                        }

                        this.ReadFolderStructure(iCounter, 6, null, null, null, strFolderForCurrentUser, (String)srcMboxFiles[iCounter], "", null, null, null, null);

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

                
                strFinalMessageForMboxImport = strFinalMessageForMboxImport + "\n\nMailbox exported to " + destinationTextBox.Text.Trim();

                try
                {
                    string strExportLog = "Export Location: " + destinationTextBox.Text.Trim();
                    AppendLogLine(strExportLog);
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


                string m_strLastDirectoryUsedForDataExport = destinationTextBox.Text;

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

                if (hasSourceFolder == true)
                {
                    DialogResult iResult = MainWindow.TopMostMessageBox.Show(strCommonValue, messageBoxCaption);
                }


                String strToolkitPath = strInstallationPath + "\\bin\\TallefenMigratorsToolkit.exe";
                if (File.Exists(strToolkitPath) == true)
                {
                    Process oProcess = System.Diagnostics.Process.Start("explorer", strToolkitPath);
                }

                if (System.IO.Directory.Exists(m_strLastDirectoryUsedForDataExport))
                    System.Diagnostics.Process.Start("explorer", m_strLastDirectoryUsedForDataExport);

                try
                {
                    Process oProcess = System.Diagnostics.Process.Start(removeFileName(destinationTextBox.Text.Trim()));
                }
                catch { }
            }
            catch (Exception err)
            {
                DialogResult iResult = MessageBox.Show(err.Message);
            }
        }


        private void CheckIfAllMboxFilesAreEmpty_AndPerformSaving_MSW_RTF()
        {


            try
            {
                try
                {
                    officeConverter = new UseOffice();

                    officeConverter.Serial = @"YOUR-USEOFFICE-SERIAL";
                }
                catch
                {
                }

                // Initializes MS Word for further operations.
                try
                {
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

                int counterDirectoryCount = strSourceDirectory.Length;

                for (int iCounter = 0; iCounter < srcMboxFiles.Count; iCounter++)
                {
                    try
                    {
                        if (isCancelled == true)
                        {
                            break;
                        }

                        String strImapUserFileName = String.Empty;

                        int counterFilePathLength = srcMboxFiles[iCounter].ToString().LastIndexOf('\\');
                        if (counterFilePathLength != -1)
                        {
                            strImapUserFileName = srcMboxFiles[iCounter].ToString().Substring(counterFilePathLength + 1);
                            counterFilePathLength = strImapUserFileName.ToString().LastIndexOf('.');
                            if (counterFilePathLength != -1)
                            {
                                strImapUserFileName = strImapUserFileName.ToString().Substring(0, counterFilePathLength);
                            }
                        }

                        string strFolderForCurrentUser = String.Empty;
                        string strImapUserName = String.Empty;

                        counterFilePathLength = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (counterFilePathLength != -1)
                        {
                            strImapUserName = (strSourceDirectory.ToString()).Substring((counterFilePathLength + 1));
                            strFolderForCurrentUser = strImapUserName;


                            try
                            {

                                strFolderForCurrentUser = destinationTextBox.Text + "\\" + strFolderForCurrentUser;

                                if ((strFolderForCurrentUser.Length > 5))
                                {
                                    String strLastFiveChars = strFolderForCurrentUser.Substring(strFolderForCurrentUser.Length - 6, 6);

                                    if (strLastFiveChars == "-GMAIL")
                                    {
                                        strFolderForCurrentUser = strFolderForCurrentUser.Replace("-GMAIL", "");
                                    }
                                }

                                // Create A Folder AAAAA\\BBBBB
                                if (!System.IO.Directory.Exists(strFolderForCurrentUser))
                                {
                                    System.IO.DirectoryInfo objDirectoryInfo = System.IO.Directory.CreateDirectory(strFolderForCurrentUser);
                                }

                            }
                            catch { }
                        }
                        else
                        {
                            strFolderForCurrentUser = destinationTextBox.Text;
                        }


                        String strRelativeFileNameForBackList = String.Empty;
                        bool bFoundFiles = false;
                        bool bFoundFiles_inbox = false;
                        bool bFoundFiles_drafts = false;
                        bool bFoundFiles_outbox = false;

                        
                        try
                        {
                            string strPathForInbox = srcMboxFiles[iCounter] + "\\inbox.pst";
                            if (File.Exists(strPathForInbox))
                            {
                                System.IO.FileInfo myFileForTemp = new System.IO.FileInfo(strPathForInbox);
                                long iFileSizeForTemp = myFileForTemp.Length;
                                if (iFileSizeForTemp > 200)
                                {
                                    bFoundFiles = true;
                                }
                            }


                            strPathForInbox = srcMboxFiles[iCounter] + "\\drafts.pst";
                            if (File.Exists(strPathForInbox))
                            {
                                System.IO.FileInfo myFileForTemp = new System.IO.FileInfo(strPathForInbox);
                                long iFileSizeForTemp = myFileForTemp.Length;
                                if (iFileSizeForTemp > 200)
                                {
                                    bFoundFiles_drafts = true;
                                }
                            }

                            strPathForInbox = srcMboxFiles[iCounter] + "\\outbox.pst";
                            if (File.Exists(strPathForInbox))
                            {
                                System.IO.FileInfo myFileForTemp = new System.IO.FileInfo(strPathForInbox);
                                long iFileSizeForTemp = myFileForTemp.Length;
                                if (iFileSizeForTemp > 200)
                                {
                                    bFoundFiles_outbox = true;
                                }
                            }


                            strPathForInbox = srcMboxFiles[iCounter] + "\\sentitems.pst";
                            if (File.Exists(strPathForInbox))
                            {
                                System.IO.FileInfo myFileForTemp = new System.IO.FileInfo(strPathForInbox);
                                long iFileSizeForTemp = myFileForTemp.Length;
                                if (iFileSizeForTemp > 200)
                                {
                                    bFoundFiles_inbox = true;
                                }
                            }
                        }
                        catch { }

                        try
                        {
                            strRelativeFileNameForBackList = srcMboxFiles[iCounter].ToString().Substring(counterDirectoryCount + 1);
                            if (strRelativeFileNameForBackList.Length > 5)
                            {
                                String strLastFiveChars = (strRelativeFileNameForBackList.Substring((strRelativeFileNameForBackList.Length - 6), 6));

                                if (strLastFiveChars == "-GMAIL")
                                {
                                    strRelativeFileNameForBackList = strRelativeFileNameForBackList.Replace("-GMAIL", "");
                                }
                            }
                        }
                        catch
                        {
                            strRelativeFileNameForBackList = String.Empty;
                        }

                        counterFilePathLength = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (counterFilePathLength != -1)
                        {
                            while (counterFilePathLength != -1)
                            {
                                counterFilePathLength = strRelativeFileNameForBackList.IndexOf('\\');
                                if (counterFilePathLength != -1)
                                {
                                    string strTemp = strRelativeFileNameForBackList.Substring(0, counterFilePathLength);

                                    if (System.IO.Directory.Exists(strFolderForCurrentUser + "\\" + strTemp) == false)
                                    {
                                        // Create A Folder AAAAA\\BBBBB
                                        strFolderForCurrentUser = strFolderForCurrentUser + "\\" + strTemp;
                                        System.IO.DirectoryInfo objDirectoryInfo = System.IO.Directory.CreateDirectory(strFolderForCurrentUser);
                                    }
                                    else
                                    {
                                        strFolderForCurrentUser = strFolderForCurrentUser + "\\" + strTemp;
                                    }

                                    strRelativeFileNameForBackList = strRelativeFileNameForBackList.Remove(0, counterFilePathLength + 1);
                                    continue;
                                }
                                else
                                {

                                    if ((strRelativeFileNameForBackList.ToLower().EndsWith(".mbx") == true) ||
                                        (strRelativeFileNameForBackList.ToLower().EndsWith(".txt") == true) ||
                                        (strRelativeFileNameForBackList.ToLower().EndsWith(".dat") == true) ||
                                        (strRelativeFileNameForBackList.ToLower().EndsWith(".mbk") == true) ||
                                        (strRelativeFileNameForBackList.ToLower().EndsWith(".mbc") == true) ||
                                        (strRelativeFileNameForBackList.ToLower().EndsWith(".iml") == true) ||
                                        (strRelativeFileNameForBackList.ToLower().EndsWith(".pst") == true) ||
                                        (strRelativeFileNameForBackList.ToLower().EndsWith(".msg") == true) ||
                                        (strRelativeFileNameForBackList.ToLower().EndsWith(".nsf") == true) ||
                                        (strRelativeFileNameForBackList.ToLower().EndsWith(".zip") == true) ||
                                        (strRelativeFileNameForBackList.ToLower().EndsWith(".olm") == true) ||
                                        (strRelativeFileNameForBackList.ToLower().EndsWith(".mbox") == true) ||
                                        (bFoundFiles) ||
                                        (bFoundFiles_drafts) ||
                                        (bFoundFiles_outbox)
                                        )
                                    {
                                        // Lets create a folder to save more than 1 file
                                        string strTemp = strRelativeFileNameForBackList;

                                        if (System.IO.Directory.Exists(strFolderForCurrentUser + "\\" + strTemp) == false)
                                        {
                                            // Create A Folder AAAAA\\BBBBB
                                            strFolderForCurrentUser = strFolderForCurrentUser + "\\" + strTemp;
                                            System.IO.DirectoryInfo objDirectoryInfo = System.IO.Directory.CreateDirectory(strFolderForCurrentUser);
                                        }
                                        else
                                        {
                                            strFolderForCurrentUser = strFolderForCurrentUser + "\\" + strTemp;
                                        }
                                    }
                                    break;
                                }
                            }
                        }

                        this.ReadFolderStructure(iCounter, 7, null, null, null, strFolderForCurrentUser, (String)srcMboxFiles[iCounter], "", null, null, null, null);
                    }
                    catch
                    {
                    }
                }


                try
                {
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

                try
                {
                    string strExportLog = "Export Location: " + destinationTextBox.Text.Trim();
                    AppendLogLine(strExportLog);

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

                string m_strLastDirectoryUsedForDataExport = destinationTextBox.Text;

                ResetControls();

                DialogResult iFinalResult = MainWindow.TopMostMessageBox.Show(strFinalMessageForMboxImport, messageBoxCaption);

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

                if (hasSourceFolder == true)
                {
                    DialogResult iResult = MainWindow.TopMostMessageBox.Show(strCommonValue, messageBoxCaption);
                }


                String strToolkitPath = strInstallationPath + "\\bin\\TallefenMigratorsToolkit.exe";
                if (File.Exists(strToolkitPath) == true)
                {
                    Process oProcess = System.Diagnostics.Process.Start("explorer", strToolkitPath);
                }

                if (System.IO.Directory.Exists(m_strLastDirectoryUsedForDataExport))
                {
                    Process oFolderProcess = System.Diagnostics.Process.Start("explorer", m_strLastDirectoryUsedForDataExport);
                }

                try
                {
                    Process oProcess = System.Diagnostics.Process.Start(removeFileName(destinationTextBox.Text.Trim()));
                }
                catch
                {
                }

            }
            catch (Exception err)
            {
                DialogResult iResult = MessageBox.Show(err.Message);
            }

        }
    }
}
