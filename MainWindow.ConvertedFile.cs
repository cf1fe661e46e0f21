/*
 * Writes the selected source entries into PST storage through Aspose.Email. Either one PST is
 * created up front at the destination path, or, with saveToFolderCheckBox checked, one PST per
 * source subfolder name is created inside the destination directory, with currentStorage replaced
 * whenever that name changes. For each entry of srcMboxFiles, the path below the source directory
 * is split into folder names. Each name maps to a PST folder whose type or container class depends
 * on its extension and on companion .rdn files, and ReadFolderStructure then fills the last
 * folder. Failures are counted and logged per entry; afterwards the storage is disposed, the
 * outcome is logged and shown, and Explorer opens the output.
 */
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
            // Reset at the start of each run. It counts entries that threw, and a nonzero count
            // adds the FilesNotConverted note to the final message.
            errorCount = 0;
            try
            {
                int iInputPathLength = -1;
                string strFileName = string.Empty;
                string strPreviousFolderName = string.Empty;

                // Single-file mode creates the PST before the loop, at the trimmed destination
                // text, in Unicode format, with saveFileDialog.FileName as its display name. Every
                // entry goes into it. iInputPathLength is the source directory length, so each
                // entry's sub-path starts just after it.
                if (saveToFolderCheckBox.Checked == false)
                {
                    pstOutputPath = destinationTextBox.Text;
                    c2e13333fa9fa51b188b639829b9cc420 = pstOutputPath;
                    pstDisplayName = saveFileDialog.FileName;
                    currentStorage = Aspose.Email.Storage.Pst.PersonalStorage.Create(destinationTextBox.Text.Trim(), Aspose.Email.Storage.Pst.FileFormatVersion.Unicode);
                    currentStorage.Store.ChangeDisplayName(pstDisplayName);
                    iInputPathLength = strSourceDirectory.Length;
                }
                else
                {
                    // Folder mode only makes sure the destination directory exists. PST files are
                    // created inside the loop as folder names are found.
                    Directory.CreateDirectory(destinationTextBox.Text.Trim());
                }

                // Once this is cleared by the fallback below, the naming block is skipped for all
                // remaining entries. Those entries then go into the single PST created by that
                // fallback.
                bool fNameContainsSubfolder = true;
                bool fromSubFolder = false;

                for (int iFileIndex = 0; iFileIndex < srcMboxFiles.Count; iFileIndex++)
                {
                    try
                    {
                        // Checked before each entry. Entries already written stay in the PST,
                        // which is disposed after the loop.
                        if (isCancelled)
                        {
                            break;
                        }
                        fromSubFolder = false;
                        string strFilePath = string.Empty;

                        // Derives two values from the entry path: strFileName, the name of the PST
                        // this entry belongs to, and iInputPathLength, the index after which the
                        // folder sub-path starts.
                        if (saveToFolderCheckBox.Checked && fNameContainsSubfolder)
                        {
                            iInputPathLength = strSourceDirectory.Length;
                            bool fromSystemFolder = false;
                            int tempSubIndx = -1;

                            if (hasUserSubfolders)
                            {
                                // Example: source "D:\src" and entry "D:\src\Work\Inbox.mbx". The
                                // first backslash after the source is at 6 and the next at 11, so
                                // iInputPathLength becomes 11 and tempSubIndx moves to 7.
                                // strFileName then becomes "Work", and the sub-path becomes
                                // "Inbox.mbx".
                                tempSubIndx = srcMboxFiles[iFileIndex].ToString().IndexOf("\\", strSourceDirectory.Length, StringComparison.CurrentCultureIgnoreCase);
                                int iSubfolderEnd = srcMboxFiles[iFileIndex].ToString().IndexOf("\\", tempSubIndx + 1, StringComparison.CurrentCultureIgnoreCase);
                                if (iSubfolderEnd != -1)
                                {
                                    fromSubFolder = true;
                                    iInputPathLength = iSubfolderEnd;
                                }
                                else
                                {
                                    // With no backslash after the subfolder name, the full path
                                    // length is used. The sub-path below then falls back to
                                    // "Folder".
                                    fromSubFolder = true;
                                    iInputPathLength = srcMboxFiles[iFileIndex].ToString().Length;
                                }
                                if (tempSubIndx != -1) tempSubIndx += 1;
                            }
                            else
                            {
                                
                                // Without user subfolders, the path is searched case-insensitively
                                // for "System". A backslash after it selects the system-folder
                                // layout handled further down.
                                tempSubIndx = srcMboxFiles[iFileIndex].ToString().IndexOf("System", 0, StringComparison.CurrentCultureIgnoreCase);
                                if (tempSubIndx != -1)
                                {

                                    tempSubIndx = srcMboxFiles[iFileIndex].ToString().IndexOf("\\", tempSubIndx, StringComparison.CurrentCultureIgnoreCase);

                                }
                                if (tempSubIndx == -1)
                                {
                                    // Failing that, "IndexStore" is tried the same way. If it is
                                    // also absent, the first backslash after the source directory
                                    // is used.
                                    tempSubIndx = srcMboxFiles[iFileIndex].ToString().IndexOf("IndexStore", 0, StringComparison.CurrentCultureIgnoreCase);
                                    if (tempSubIndx == -1)
                                        tempSubIndx = srcMboxFiles[iFileIndex].ToString().IndexOf("\\", strSourceDirectory.Length, StringComparison.CurrentCultureIgnoreCase);
                                    else
                                    {
                                        tempSubIndx = srcMboxFiles[iFileIndex].ToString().IndexOf("\\", tempSubIndx, StringComparison.CurrentCultureIgnoreCase);
                                        if (tempSubIndx != -1)
                                        {
                                            // When a further backslash follows the name, the
                                            // sub-path starts there and the entry is treated as
                                            // coming from a subfolder.
                                            int iSubfolderEnd = srcMboxFiles[iFileIndex].ToString().IndexOf("\\", tempSubIndx + 1, StringComparison.CurrentCultureIgnoreCase);
                                            if (iSubfolderEnd != -1)
                                            {
                                                fromSubFolder = true;
                                                iInputPathLength = iSubfolderEnd;
                                            }
                                        }
                                    }

                                    if (tempSubIndx != -1) tempSubIndx += 1;
                                    else
                                    {
                                        // No name was found, so the rest of the run switches to
                                        // one PST named after saveFileDialog.FileName inside the
                                        // destination folder. The sub-path then starts after the
                                        // source directory.
                                        fNameContainsSubfolder = false;

                                        currentStorage = Aspose.Email.Storage.Pst.PersonalStorage.Create(destinationTextBox.Text.Trim() + "\\" + saveFileDialog.FileName + ".pst", Aspose.Email.Storage.Pst.FileFormatVersion.Unicode);
                                        currentStorage.Store.ChangeDisplayName(saveFileDialog.FileName);
                                        iInputPathLength = strSourceDirectory.Length;
                                    }
                                }
                                else fromSystemFolder = true;

                            }
                            if (tempSubIndx != -1)
                            {
                                if (!fromSystemFolder)
                                {
                                    // The PST name is the text from tempSubIndx up to the next
                                    // backslash, or up to the end of the path.
                                    int iNameEnd = srcMboxFiles[iFileIndex].ToString().IndexOf("\\", tempSubIndx);
                                    if (iNameEnd != -1)
                                    {
                                        strFileName = srcMboxFiles[iFileIndex].ToString().Substring(tempSubIndx, iNameEnd - tempSubIndx);
                                    }
                                    else
                                    {
                                        strFileName = srcMboxFiles[iFileIndex].ToString().Substring(tempSubIndx, srcMboxFiles[iFileIndex].ToString().Length - tempSubIndx);
                                    }
                                }
                                else
                                {
                                    // System-folder layout: the search resumes 8 characters past
                                    // the backslash. The name is the segment that follows the next
                                    // backslash found.
                                    tempSubIndx += 8;
                                    int iNameStart = srcMboxFiles[iFileIndex].ToString().IndexOf("\\", tempSubIndx);
                                    if (iNameStart != -1)
                                    {
                                        iNameStart += 1;
                                        int iNameEnd = srcMboxFiles[iFileIndex].ToString().IndexOf("\\", iNameStart);
                                        if(iNameEnd != -1)
                                        {
                                            fromSubFolder = true;
                                            strFileName = srcMboxFiles[iFileIndex].ToString().Substring(iNameStart, iNameEnd - iNameStart);
                                            // The sum reduces to iNameEnd, so the sub-path begins
                                            // just after the backslash that closes the name.
                                            iInputPathLength = iNameStart +  iNameEnd - iNameStart;

                                        }
                                        else
                                        {
                                            strFileName = srcMboxFiles[iFileIndex].ToString().Substring(iNameStart, srcMboxFiles[iFileIndex].ToString().Length - iNameStart);

                                        }
                                    }
                                }
                            }
                            // A new PST is opened only when the name is non-empty and differs from
                            // the previous entry's, so consecutive entries with the same name
                            // share one PST. The previous storage is disposed first, and the new
                            // file is "<destination>\<name>.pst".
                            if (strPreviousFolderName != strFileName && strFileName.Length > 0)
                            {
                                if (currentStorage != null) currentStorage.Dispose();
                                string strPstPath = destinationTextBox.Text.Substring(0, destinationTextBox.Text.Length);

                                strPstPath = strPstPath + "\\" + strFileName + ".pst";
                                pstOutputPath = strPstPath;
                                c2e13333fa9fa51b188b639829b9cc420 = pstOutputPath;
                                pstDisplayName = strFilePath;
                                currentStorage = Aspose.Email.Storage.Pst.PersonalStorage.Create(strPstPath.Trim(), Aspose.Email.Storage.Pst.FileFormatVersion.Unicode);
                                // The display name joins saveFileDialog.FileName and the folder
                                // name, for example "export\Work".
                                strFilePath = saveFileDialog.FileName + "\\" + strFileName;

                                currentStorage.Store.ChangeDisplayName(strFilePath);
                                strPreviousFolderName = strFileName;
                            }

                        }

                      
                        //Create ipm folder
                        Aspose.Email.Storage.Pst.FolderInfo pstSubFolder = null;

                        string PST_Folder = string.Empty;
                        c5c4e1417cef7a68f8f0ce227bd65b3ae = string.Empty;

                        // Entries from a subfolder build their folder chain from the PST root.
                        // Other entries get a top-level folder named after the source directory.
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
                                // The last segment of the source directory names the folder, with
                                // "-File" removed when the name ends in it: "Mail-File" becomes
                                // "Mail".
                                PST_Folder = strSourceDirectory.Substring(folIndx + 1);
                                try
                                {
                                    if (PST_Folder.Length > 5)
                                    {
                                        if (PST_Folder.Substring(PST_Folder.Length - 5, 5) == "-File")
                                            PST_Folder = PST_Folder.Replace("-File", "");
                                    }
                                    string sFolderName1 = string.Empty;
                                    // When c0ab1dc77c44769d8c0d757d7ed7ab632 is checked, a
                                    // non-empty result from isContainDate replaces the folder
                                    // name. The extension tests below still use the name from
                                    // before that replacement.
                                    if (c0ab1dc77c44769d8c0d757d7ed7ab632.Checked)
                                    {
                                        sFolderName1 = isContainDate(ref PST_Folder);
                                    }
                                    string PST_Folder_old = PST_Folder;
                                    if (sFolderName1.Length > 0) PST_Folder = sFolderName1;
                                    
                                    // The extension selects the predefined folder type: .sbd gives
                                    // Contacts, .fcc and .lcl give Notes, .dat gives SentItems,
                                    // .mcd gives Unspecified, the mail extensions give Inbox and
                                    // anything else gives Appointments. If creating the .sbd
                                    // folder fails, the existing Contacts folder is used instead.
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
                                        // Reached for the listed mail extensions. The .ibx case
                                        // also requires c790e5e4b9571c719cc028ea5ea58dcbe to equal
                                        // 1, while the other extensions in the list need no such
                                        // value.
                                        pstSubFolder = currentStorage.CreatePredefinedFolder(PST_Folder, Aspose.Email.Storage.Pst.StandardIpmFolder.Inbox);
                                    }
                                    else
                                    {

                                        pstSubFolder = currentStorage.CreatePredefinedFolder(PST_Folder, Aspose.Email.Storage.Pst.StandardIpmFolder.Appointments);
                                         

                                    }


                                }
                                catch
                                {
                                   
                                    // Any failure in the mapping above falls back to the existing
                                    // Appointments predefined folder.
                                    pstSubFolder = currentStorage.GetPredefinedFolder(Aspose.Email.Storage.Pst.StandardIpmFolder.Appointments);
                                    
                                }
                            }
                            else
                            {                                    
                                // A source directory path with no backslash gets a folder with a
                                // fixed name.
                                pstSubFolder = currentStorage.CreatePredefinedFolder("PST_Folders", Aspose.Email.Storage.Pst.StandardIpmFolder.Appointments);
                               
                            }
                        }


                        //Prepare Spli Folder string
                        string sSubFolders = string.Empty;

                        bool isProFile = false;
                        bool isToFile = false;
                        bool isCCFile = false;
                        bool isMirFile = false;
                        // CheckFileRawLevel sets the four flags by reference first. The .rdn
                        // checks below can only turn flags on, never off.
                        CheckFileRawLevel(srcMboxFiles[iFileIndex].ToString(), ref isProFile, ref isToFile, ref isMirFile, ref isCCFile);

                        try
                        {
                            // The sub-path is everything after iInputPathLength and its separator.
                            // When nothing is left, it becomes "Folder".
                            if (iInputPathLength + 1 > srcMboxFiles[iFileIndex].ToString().Length)
                            {
                                sSubFolders = "Folder";
                            }
                            else
                            {
                                sSubFolders = srcMboxFiles[iFileIndex].ToString().Substring(iInputPathLength + 1);
                            }
                            
					
                            // A flag is also set when the entry, taken as a directory, holds the
                            // matching .rdn file and that file is larger than 200 bytes.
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
                            // Any failure while reading the sub-path or the .rdn files leaves the
                            // sub-path empty.
                            sSubFolders = string.Empty;
                        }
                        // getFolderNewOrMbox receives the sub-path by reference and may rewrite it
                        // before it is split.
                        getFolderNewOrMbox(ref sSubFolders);

                        
                        // The loop is entered only when the source directory contains a backslash.
                        // intSlashPosition is then reused as the position of the first backslash
                        // in the remaining sub-path.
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
                                // Each pass takes off the first segment: "A\B\c.mbx" yields "A",
                                // then "B", then the leaf "c.mbx". The leaf is handled in the else
                                // branch, which ends the loop.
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

                                    // With no folder chosen yet, the first segment becomes a
                                    // predefined folder: .dat gives SentItems, .mcd gives
                                    // Unspecified, and anything else gives Appointments.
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
                                        // An existing subfolder with the same name is reused, so
                                        // entries that share a path merge into one PST folder.
                                        Aspose.Email.Storage.Pst.FolderInfo exists = pstSubFolder.GetSubFolder(fName, true);
                                        
                                        if (exists == null)
                                        {
                                            // New folders directly under the root are created as
                                            // predefined folders chosen by extension. Deeper
                                            // folders are added with the container class from the
                                            // resource string for that extension. Names with none
                                            // of the listed extensions get a plain subfolder.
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
                                    // Leaf segment: it gets the same optional date rename. Its
                                    // extension or the .rdn flags then pick the container class of
                                    // the folder that receives the messages; the tests run in
                                    // order, and the first match wins.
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
                                    // The loop always ends after the leaf. When no rule matched,
                                    // the messages go into the folder reached so far.
                                    break;
                                }
                            }
                        }
                        // Fills the folder chosen above from this source entry. Any exception it
                        // raises is caught by the per-entry handler below.
                        ReadFolderStructure(iFileIndex, 0, null, null, pstSubFolder, "", srcMboxFiles[iFileIndex].ToString(), "", null, null, null, null);
                    }
                    catch (Exception ex)
                    {
                        // A failing entry is counted and logged as "path : message", and the loop
                        // goes on to the next entry.
                        errorCount++;
                        AppendLogLine(srcMboxFiles[iFileIndex] + " : " + ex.Message);
                    }
                }

                // Disposes the last open PST; earlier ones were disposed when the PST name
                // changed.
                if (currentStorage != null) currentStorage.Dispose();

                //Completed
                string strMessage = string.Empty;
                if (isCancelled)
                {
                    strMessage = "Save operation cancelled. Not all data was saved.";
                }
                else
                {
                    strMessage = "Your data has been successfully converted.";
                }

                string strDestinationPath = destinationTextBox.Text.Trim();
                // In folder mode, a resource string is appended to the destination shown in the
                // message and the log.
                if (saveToFolderCheckBox.Checked)
                {
                    strDestinationPath = strDestinationPath.Substring(0, strDestinationPath.Length);
                    strDestinationPath += MailAuth.ResourceStrings.GetString(31336);
                }
                strMessage = strMessage + MailAuth.ResourceStrings.GetString(26314) + strDestinationPath;
                // For example, 3 failed entries produce a blank line followed by
                // Strings.FilesNotConverted formatted with 3.
                if (errorCount > 0) strMessage += "\n\n" + string.Format(Strings.FilesNotConverted, errorCount);
                // Log writing is best effort; a failure here does not block the completion
                // message.
                try
                {
                    string strLog = MailAuth.ResourceStrings.GetString(26381) + strDestinationPath;
                    WriteToLogFile(strLog);
                    if (isCancelled)
                        WriteToLogFile(MailAuth.ResourceStrings.GetString(26420));
                    else
                        WriteToLogFile(MailAuth.ResourceStrings.GetString(26475));
                }
                catch
                {
                }

                // Picks the folder to open afterwards. In folder mode it is the destination
                // itself; in single-file mode it is the part up to and including the last
                // backslash, so "D:\out\export.pst" gives "D:\out\". With no backslash it stays
                // empty and nothing is opened.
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

                // cbDialog runs before the completion message box appears.
                cbDialog();

                MainWindow.TopMostMessageBox.Show(strMessage, messageBoxCaption);
                // When hasSourceFolder is set, a second message follows, with text chosen by
                // blFullTrialSaving.
                if (hasSourceFolder)
                {
                    if (blFullTrialSaving)
                    {
                        strMessage = "The Trial version saved all available Emails in the DEMO folder.";
                    }
                    else
                    {
                        strMessage = "The Trial version saved only 10 percent of the Emails and Attachments.";
                    }
                    MainWindow.TopMostMessageBox.Show(strMessage, messageBoxCaption);
                }

                //Show PST Location
                string outLookMapiPath = strInstallationPath + Path.DirectorySeparatorChar + "Outlookmapi.exe";
                // Outlookmapi.exe in the installation folder is started through explorer.exe only
                // if the file exists.
                if (File.Exists(outLookMapiPath))
                {
                    
                    Process.Start("explorer.exe", outLookMapiPath);
                }
                // Opens the output folder in explorer.exe when it exists.
                if (Directory.Exists(strExportDir))
                {
                    Process.Start("explorer.exe", strExportDir);
                }
            }
            catch (Exception ex)
            {
                // Errors outside the per-entry handler, such as failing to create the first PST,
                // end the run with only the exception text. cbDialog still runs.
                MessageBox.Show(ex.Message);
                cbDialog();
            }
        }
    }
}
