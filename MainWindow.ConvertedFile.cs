using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        private void WriteToConvertedFile()
        {
            errorCount = 0;
            try
            {
                int f_Index = -1;
                string strFileName = string.Empty;
                string strPreviousFolderName = string.Empty;

                if (saveToFolderCheckBox.Checked == false)
                {
                    pstOutputPath = destinationTextBox.Text;
                    c2e13333fa9fa51b188b639829b9cc420 = pstOutputPath;
                    pstDisplayName = saveFileDialog.FileName;
                    currentStorage = Aspose.Email.Storage.Pst.PersonalStorage.Create(destinationTextBox.Text.Trim(), Aspose.Email.Storage.Pst.FileFormatVersion.Unicode);
                    currentStorage.Store.ChangeDisplayName(pstDisplayName);
                    f_Index = strSourceDirectory.Length;
                }
                else
                {
                    Directory.CreateDirectory(destinationTextBox.Text.Trim());
                }

                bool fNameContainsSubfolder = true;
                bool fromSubFolder = false;

                for (int iFileIndex = 0; iFileIndex < srcMboxFiles.Count; iFileIndex++)
                {
                    try
                    {
                        if (isCancelled)
                        {
                            break;
                        }
                        fromSubFolder = false;
                        string strFilePath = string.Empty;

                        if (saveToFolderCheckBox.Checked && fNameContainsSubfolder)
                        {
                            f_Index = strSourceDirectory.Length;
                            bool fromSystemFolder = false;
                            int tempSubIndx = -1;

                            if (hasUserSubfolders)
                            {
                                tempSubIndx = srcMboxFiles[iFileIndex].ToString().IndexOf("\\", strSourceDirectory.Length, StringComparison.CurrentCultureIgnoreCase);
                                int tL = srcMboxFiles[iFileIndex].ToString().IndexOf("\\", tempSubIndx + 1, StringComparison.CurrentCultureIgnoreCase);
                                if (tL != -1)
                                {
                                    fromSubFolder = true;
                                    f_Index = tL;
                                }
                                else
                                {
                                    fromSubFolder = true;
                                    f_Index = srcMboxFiles[iFileIndex].ToString().Length;
                                }
                                if (tempSubIndx != -1) tempSubIndx += 1;
                            }
                            else
                            {
                                
                                tempSubIndx = srcMboxFiles[iFileIndex].ToString().IndexOf("System", 0, StringComparison.CurrentCultureIgnoreCase);
                                if (tempSubIndx != -1)
                                {

                                    tempSubIndx = srcMboxFiles[iFileIndex].ToString().IndexOf("\\", tempSubIndx, StringComparison.CurrentCultureIgnoreCase);

                                }
                                if (tempSubIndx == -1)
                                {
                                    tempSubIndx = srcMboxFiles[iFileIndex].ToString().IndexOf("IndexStore", 0, StringComparison.CurrentCultureIgnoreCase);
                                    if (tempSubIndx == -1)
                                        tempSubIndx = srcMboxFiles[iFileIndex].ToString().IndexOf("\\", strSourceDirectory.Length, StringComparison.CurrentCultureIgnoreCase);
                                    else
                                    {
                                        tempSubIndx = srcMboxFiles[iFileIndex].ToString().IndexOf("\\", tempSubIndx, StringComparison.CurrentCultureIgnoreCase);
                                        if (tempSubIndx != -1)
                                        {
                                            int tempSubIndx1 = srcMboxFiles[iFileIndex].ToString().IndexOf("\\", tempSubIndx + 1, StringComparison.CurrentCultureIgnoreCase);
                                            if (tempSubIndx1 != -1)
                                            {
                                                fromSubFolder = true;
                                                f_Index = tempSubIndx1;
                                            }
                                        }
                                    }

                                    if (tempSubIndx != -1) tempSubIndx += 1;
                                    else
                                    {
                                        fNameContainsSubfolder = false;

                                        currentStorage = Aspose.Email.Storage.Pst.PersonalStorage.Create(destinationTextBox.Text.Trim() + "\\" + saveFileDialog.FileName + ".pst", Aspose.Email.Storage.Pst.FileFormatVersion.Unicode);
                                        currentStorage.Store.ChangeDisplayName(saveFileDialog.FileName);
                                        f_Index = strSourceDirectory.Length;
                                    }
                                }
                                else fromSystemFolder = true;

                            }
                            if (tempSubIndx != -1)
                            {
                                if (!fromSystemFolder)
                                {
                                    int L = srcMboxFiles[iFileIndex].ToString().IndexOf("\\", tempSubIndx);
                                    if (L != -1)
                                    {
                                        strFileName = srcMboxFiles[iFileIndex].ToString().Substring(tempSubIndx, L - tempSubIndx);
                                    }
                                    else
                                    {
                                        strFileName = srcMboxFiles[iFileIndex].ToString().Substring(tempSubIndx, srcMboxFiles[iFileIndex].ToString().Length - tempSubIndx);
                                    }
                                }
                                else
                                {
                                    tempSubIndx += 8;
                                    int L = srcMboxFiles[iFileIndex].ToString().IndexOf("\\", tempSubIndx);
                                    if (L != -1)
                                    {
                                        L += 1;
                                        int L1 = srcMboxFiles[iFileIndex].ToString().IndexOf("\\", L);
                                        if(L1 != -1)
                                        {
                                            fromSubFolder = true;
                                            strFileName = srcMboxFiles[iFileIndex].ToString().Substring(L, L1 - L);
                                            f_Index = L +  L1 - L;

                                        }
                                        else
                                        {
                                            strFileName = srcMboxFiles[iFileIndex].ToString().Substring(L, srcMboxFiles[iFileIndex].ToString().Length - L);

                                        }
                                    }
                                }
                            }
                            if (strPreviousFolderName != strFileName && strFileName.Length > 0)
                            {
                                if (currentStorage != null) currentStorage.Dispose();
                                string temp1 = destinationTextBox.Text.Substring(0, destinationTextBox.Text.Length);

                                temp1 = temp1 + "\\" + strFileName + ".pst";
                                pstOutputPath = temp1;
                                c2e13333fa9fa51b188b639829b9cc420 = pstOutputPath;
                                pstDisplayName = strFilePath;
                                currentStorage = Aspose.Email.Storage.Pst.PersonalStorage.Create(temp1.Trim(), Aspose.Email.Storage.Pst.FileFormatVersion.Unicode);
                                strFilePath = saveFileDialog.FileName + "\\" + strFileName;

                                currentStorage.Store.ChangeDisplayName(strFilePath);
                                strPreviousFolderName = strFileName;
                            }

                        }

                      
                        //Create ipm folder
                        Aspose.Email.Storage.Pst.FolderInfo pstSubFolder = null;

                        string PST_Folder = string.Empty;
                        c5c4e1417cef7a68f8f0ce227bd65b3ae = string.Empty;

                        if (fromSubFolder == true)
                        {

                            try
                            {
                                pstSubFolder = currentStorage.RootFolder;
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            int folIndx = strSourceDirectory.LastIndexOf('\\');
                            if (folIndx != -1)
                            {
                                PST_Folder = strSourceDirectory.Substring(folIndx + 1);
                                try
                                {
                                    if (PST_Folder.Length > 5)
                                    {
                                        if (PST_Folder.Substring(PST_Folder.Length - 5, 5) == "-File")
                                            PST_Folder = PST_Folder.Replace("-File", "");
                                    }
                                    string sFolderName1 = string.Empty;
                                    if (c0ab1dc77c44769d8c0d757d7ed7ab632.Checked)
                                    {
                                        sFolderName1 = isContainDate(ref PST_Folder);
                                    }
                                    string PST_Folder_old = PST_Folder;
                                    if (sFolderName1.Length > 0) PST_Folder = sFolderName1;
                                    
                                    if (PST_Folder_old.ToLower().EndsWith(".sbd"))
                                    {
                                        try
                                        {
                                            pstSubFolder = currentStorage.CreatePredefinedFolder(PST_Folder, Aspose.Email.Storage.Pst.StandardIpmFolder.Contacts);
                                        }
                                        catch
                                        {
                                           
                                            pstSubFolder = currentStorage.GetPredefinedFolder(Aspose.Email.Storage.Pst.StandardIpmFolder.Contacts);
                                        }
                                    }
                                   
                                    else if (PST_Folder_old.ToLower().EndsWith(".fcc") || PST_Folder_old.ToLower().EndsWith(".lcl"))
                                    {
                                        pstSubFolder = currentStorage.CreatePredefinedFolder(PST_Folder, Aspose.Email.Storage.Pst.StandardIpmFolder.Notes);
                                    }
                                     
                                    else if (PST_Folder_old.ToLower().EndsWith(".dat"))
                                    {
                                        pstSubFolder = currentStorage.CreatePredefinedFolder(PST_Folder, Aspose.Email.Storage.Pst.StandardIpmFolder.SentItems);
                                    }
                                    else if (PST_Folder_old.ToLower().EndsWith(".mcd"))
                                    {
                                        pstSubFolder = currentStorage.CreatePredefinedFolder(PST_Folder, Aspose.Email.Storage.Pst.StandardIpmFolder.Unspecified);
                                    }
                                    
                                    else if (PST_Folder_old.ToLower().EndsWith(".nws") || PST_Folder_old.ToLower().EndsWith(".msg") || PST_Folder_old.ToLower().EndsWith(".nch") || PST_Folder_old.ToLower().EndsWith(".nfo") || PST_Folder_old.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26070)) || PST_Folder_old.ToLower().EndsWith(".ibx") && c790e5e4b9571c719cc028ea5ea58dcbe == 1)
                                    {
                                        pstSubFolder = currentStorage.CreatePredefinedFolder(PST_Folder, Aspose.Email.Storage.Pst.StandardIpmFolder.Inbox);
                                    }
                                    else
                                    {

                                        pstSubFolder = currentStorage.CreatePredefinedFolder(PST_Folder, Aspose.Email.Storage.Pst.StandardIpmFolder.Appointments);
                                         

                                    }


                                }
                                catch
                                {
                                   
                                    pstSubFolder = currentStorage.GetPredefinedFolder(Aspose.Email.Storage.Pst.StandardIpmFolder.Appointments);
                                    
                                }
                            }
                            else
                            {                                    
                                pstSubFolder = currentStorage.CreatePredefinedFolder("PST_Folders", Aspose.Email.Storage.Pst.StandardIpmFolder.Appointments);
                               
                            }
                        }


                        //Prepare Spli Folder string
                        string sSubFolders = string.Empty;

                        bool isProFile = false;
                        bool isToFile = false;
                        bool isCCFile = false;
                        bool isMirFile = false;
                        CheckFileRawLevel(srcMboxFiles[iFileIndex].ToString(), ref isProFile, ref isToFile, ref isMirFile, ref isCCFile);

                        try
                        {
                            if (f_Index + 1 > srcMboxFiles[iFileIndex].ToString().Length)
                            {
                                sSubFolders = "Folder";
                            }
                            else
                            {
                                sSubFolders = srcMboxFiles[iFileIndex].ToString().Substring(f_Index + 1);
                            }
                            
					
                            string compareFile = srcMboxFiles[iFileIndex] + "\\" + "Pro" +  ".rdn";
                            if (File.Exists(compareFile) && ((new FileInfo(compareFile)).Length > 200))
                            {
                                isProFile = true;
                            }

                            compareFile = srcMboxFiles[iFileIndex] + "\\" + "To" + ".rdn";
                            if (File.Exists(compareFile) && ((new FileInfo(compareFile)).Length > 200))
                            {
                                isToFile = true;
                            }
                            compareFile = srcMboxFiles[iFileIndex] + "\\" + "CC" + ".rdn";
                            if (File.Exists(compareFile) && ((new FileInfo(compareFile)).Length > 200))
                            {
                                isCCFile = true;
                            }

                            compareFile = srcMboxFiles[iFileIndex] + "\\" + "Mirror" + ".rdn";
                            if (File.Exists(compareFile) && ((new FileInfo(compareFile)).Length > 200))
                            {
                                isMirFile = true;
                            }

                            if (sSubFolders.Length > 5)
                            {
                                if (sSubFolders.Substring(sSubFolders.Length - 5, 5) == "-File")
                                    sSubFolders = sSubFolders.Replace("-File", "");
                            }
                        }
                        catch
                        {
                            sSubFolders = string.Empty;
                        }
                        getFolderNewOrMbox(ref sSubFolders);

                        
                        int intSlashPosition = strSourceDirectory.LastIndexOf('\\');
                        if (intSlashPosition != -1)
                        {
                            int f_Start = srcMboxFiles[iFileIndex].ToString().LastIndexOf('\\');
                            if (f_Start != -1)
                            {
                                string tempSourceMbox = srcMboxFiles[iFileIndex].ToString().Substring(f_Start + 1);
                            }

                            while (intSlashPosition != -1)
                            {
                                intSlashPosition = sSubFolders.IndexOf('\\');

                                if (intSlashPosition != -1)
                                {
                                    string fName = sSubFolders.Substring(0, intSlashPosition);
                                    if (fName.Length > 5)
                                    {
                                        if (fName.Substring(fName.Length - 5, 5) == "-File")
                                            fName = fName.Replace("-File", "");
                                    }
                                    string sFolderName1 = string.Empty;
                                    if (c0ab1dc77c44769d8c0d757d7ed7ab632.Checked)
                                    {
                                        sFolderName1 = isContainDate(ref fName);
                                    }
                                    string fName_old = fName;
                                    if (sFolderName1.Length > 0) fName = sFolderName1;

                                    if (pstSubFolder == null)
                                    {
                                        if (fName_old.ToLower().EndsWith(".dat"))
                                            pstSubFolder = currentStorage.CreatePredefinedFolder(fName, Aspose.Email.Storage.Pst.StandardIpmFolder.SentItems);
                                        else if (fName_old.ToLower().EndsWith(".mcd"))
                                        {
                                            pstSubFolder = currentStorage.CreatePredefinedFolder(fName, Aspose.Email.Storage.Pst.StandardIpmFolder.Unspecified);
                                        }
                                        else
                                        pstSubFolder = currentStorage.CreatePredefinedFolder(fName, Aspose.Email.Storage.Pst.StandardIpmFolder.Appointments);
                                    }
                                    else
                                    {
                                        Aspose.Email.Storage.Pst.FolderInfo exists = pstSubFolder.GetSubFolder(fName, true);
                                        
                                        if (exists == null)
                                        {
                                            if (fName_old.ToLower().EndsWith(".dat"))
                                            {
                                                if (pstSubFolder == currentStorage.RootFolder) pstSubFolder = currentStorage.CreatePredefinedFolder(fName, Aspose.Email.Storage.Pst.StandardIpmFolder.SentItems);
                                                else pstSubFolder = pstSubFolder.AddSubFolder(fName, MailAuth.ResourceStrings.GetString(31217));
                                            }
                                            else if (fName_old.ToLower().EndsWith(".mcd"))
                                            {
                                                if (pstSubFolder == currentStorage.RootFolder) pstSubFolder = currentStorage.CreatePredefinedFolder(fName, Aspose.Email.Storage.Pst.StandardIpmFolder.Unspecified);
                                                else pstSubFolder = pstSubFolder.AddSubFolder(fName, MailAuth.ResourceStrings.GetString(31246));
                                            }
                                            else if (fName_old.ToLower().EndsWith(".cnt"))
                                            {
                                                if (pstSubFolder == currentStorage.RootFolder) pstSubFolder = currentStorage.CreatePredefinedFolder(fName, Aspose.Email.Storage.Pst.StandardIpmFolder.Appointments);
                                                else pstSubFolder = pstSubFolder.AddSubFolder(fName, MailAuth.ResourceStrings.GetString(31263));
                                            }
                                            else if (fName_old.ToLower().EndsWith(".sbd"))
                                            {
                                                if (pstSubFolder == currentStorage.RootFolder)
                                                {
                                                    try
                                                    {
                                                        pstSubFolder = currentStorage.CreatePredefinedFolder(fName, Aspose.Email.Storage.Pst.StandardIpmFolder.Contacts);
                                                    }
                                                    catch
                                                    {
                                                       

                                                        pstSubFolder = currentStorage.GetPredefinedFolder(Aspose.Email.Storage.Pst.StandardIpmFolder.Contacts);
                                                    }


                                                }
                                                else pstSubFolder = pstSubFolder.AddSubFolder(fName, MailAuth.ResourceStrings.GetString(31263));

                                            }
                                            else if (fName_old.ToLower().EndsWith(".out"))
                                            {
                                                if (pstSubFolder == currentStorage.RootFolder) pstSubFolder = currentStorage.CreatePredefinedFolder(fName, Aspose.Email.Storage.Pst.StandardIpmFolder.DeletedItems);
                                                else pstSubFolder = pstSubFolder.AddSubFolder(fName, MailAuth.ResourceStrings.GetString(31263));
                                            }
                                            else if ((fName_old.ToLower().EndsWith(".lcl")) || (fName_old.ToLower().EndsWith(".fcc")))
                                            {
                                                if (pstSubFolder == currentStorage.RootFolder) pstSubFolder = currentStorage.CreatePredefinedFolder(fName, Aspose.Email.Storage.Pst.StandardIpmFolder.Notes);
                                                else pstSubFolder = pstSubFolder.AddSubFolder(fName, MailAuth.ResourceStrings.GetString(31263));

                                            }
                                            else if (fName_old.ToLower().EndsWith(".nvw"))
                                            {
                                                if (pstSubFolder == currentStorage.RootFolder) pstSubFolder = currentStorage.CreatePredefinedFolder(fName, Aspose.Email.Storage.Pst.StandardIpmFolder.Journal);
                                                else pstSubFolder = pstSubFolder.AddSubFolder(fName, MailAuth.ResourceStrings.GetString(31263));
                                            }
                                            else
                                            {                                               
                                                pstSubFolder = pstSubFolder.AddSubFolder(fName);
                                            }
                                          
                                        }
                                        else
                                        {
                                            pstSubFolder = exists;
                                        }
                                    }

                                    sSubFolders = sSubFolders.Remove(0, intSlashPosition + 1);
                                    
                                }
                                else
                                {
                                    string sName = string.Empty;
                                    if (c0ab1dc77c44769d8c0d757d7ed7ab632.Checked)
                                    {
                                        sName = isContainDate(ref sSubFolders);
                                    }
                                    string name_old = sSubFolders;
                                    if (sName.Length > 0) sSubFolders = sName;

                                    bool blMailFolder = name_old.ToLower().EndsWith(".nws") || name_old.ToLower().EndsWith(".msg") || name_old.ToLower().EndsWith(".nch")
                                        || name_old.ToLower().EndsWith(".nfo") || name_old.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26070)) || name_old.ToLower().EndsWith(".ibx");

                                    if (blMailFolder || isProFile)
                                    {
                                        Aspose.Email.Storage.Pst.FolderInfo exists = pstSubFolder.GetSubFolder(sSubFolders, true);
                                        if (exists == null)
                                            pstSubFolder = pstSubFolder.AddSubFolder(sSubFolders, MailAuth.ResourceStrings.GetString(31282));
                                        else
                                            pstSubFolder = exists;

                                    }
                                    else if (name_old.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26108)) || name_old.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26125))
                                        || name_old.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26146)) || name_old.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(26167)) || isToFile)
                                    {
                                        Aspose.Email.Storage.Pst.FolderInfo exists = pstSubFolder.GetSubFolder(sSubFolders, true);
                                        if (exists == null)
                                            pstSubFolder = pstSubFolder.AddSubFolder(sSubFolders, MailAuth.ResourceStrings.GetString(31305));
                                        else
                                            pstSubFolder = exists;
                                    }
                                    else if (name_old.ToLower().EndsWith(".mcd") || isCCFile)
                                    {
                                        Aspose.Email.Storage.Pst.FolderInfo exists = pstSubFolder.GetSubFolder(sSubFolders, true);
                                        if (exists == null)
                                            pstSubFolder = pstSubFolder.AddSubFolder(sSubFolders, MailAuth.ResourceStrings.GetString(31246));
                                        else
                                            pstSubFolder = exists;
                                    }
                                    else if (name_old.ToLower().EndsWith(".dat") || isMirFile)
                                    {
                                        Aspose.Email.Storage.Pst.FolderInfo exists = pstSubFolder.GetSubFolder(sSubFolders, true);
                                        if (exists == null)
                                            pstSubFolder = pstSubFolder.AddSubFolder(sSubFolders, MailAuth.ResourceStrings.GetString(31217));
                                        else
                                            pstSubFolder = exists;
                                    }
                                    break;
                                }
                            }
                        }
                        ReadFolderStructure(iFileIndex, 0, null, null, pstSubFolder, "", srcMboxFiles[iFileIndex].ToString(), "", null, null, null, null);
                    }
                    catch (Exception ex)
                    {
                        errorCount++;
                        AppendLogLine(srcMboxFiles[iFileIndex] + " : " + ex.Message);
                    }
                }

                if (currentStorage != null) currentStorage.Dispose();

                //Completed
                string temp2 = string.Empty;
                if (isCancelled)
                {
                    temp2 = "Save operation cancelled. Not all data was saved.";
                }
                else
                {
                    temp2 = "Your data has been successfully converted.";
                }

                string strPath1 = destinationTextBox.Text.Trim();
                if (saveToFolderCheckBox.Checked)
                {
                    strPath1 = strPath1.Substring(0, strPath1.Length);
                    strPath1 += MailAuth.ResourceStrings.GetString(31336);
                }
                temp2 = temp2 + MailAuth.ResourceStrings.GetString(26314) + strPath1;
                if (errorCount > 0) temp2 += "\n\n" + string.Format(Strings.FilesNotConverted, errorCount);
                try
                {
                    string strLog = MailAuth.ResourceStrings.GetString(26381) + strPath1;
                    WriteToLogFile(strLog);
                    if (isCancelled)
                        WriteToLogFile(MailAuth.ResourceStrings.GetString(26420));
                    else
                        WriteToLogFile(MailAuth.ResourceStrings.GetString(26475));
                }
                catch
                {
                }

                string strExportDir = string.Empty;
                int intPathPosition = destinationTextBox.Text.LastIndexOf('\\');
                if (intPathPosition != -1)
                {

                    if (saveToFolderCheckBox.Checked)
                    {
                        strExportDir = destinationTextBox.Text.Substring(0);
                    }
                    else
                    {
                        strExportDir = destinationTextBox.Text.Substring(0);
                        strExportDir = strExportDir.Remove(intPathPosition + 1);
                    }
                }

                cbDialog();

                MainWindow.TopMostMessageBox.Show(temp2, messageBoxCaption);
                if (hasSourceFolder)
                {
                    if (blFullTrialSaving)
                    {
                        temp2 = "The Trial version saved all available Emails in the DEMO folder.";
                    }
                    else
                    {
                        temp2 = "The Trial version saved only 10 percent of the Emails and Attachments.";
                    }
                    MainWindow.TopMostMessageBox.Show(temp2, messageBoxCaption);
                }

                //Show PST Location
                string outLookMapiPath = strInstallationPath + Path.DirectorySeparatorChar + "Outlookmapi.exe";
                if (File.Exists(outLookMapiPath))
                {
                    
                    Process.Start("explorer.exe", outLookMapiPath);
                }
                if (Directory.Exists(strExportDir))
                {
                    Process.Start("explorer.exe", strExportDir);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                cbDialog();
            }
        }
    }
}
