using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Imap;
using Aspose.Email.Mapi;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Google.Apis.Gmail.v1;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Services;
using System.Threading;

namespace PSTConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        #region"IMAP to MDaemon"
        #region"ProcessIMAPContent method"



        private void ProcessIMAPContent()
        {
            try
            {
                int intLengthOfsourcedir = strSourceDirectory.Length;
                Chilkat.Imap nimap = null;
                ImapClient client = null;
                bool success = true;

                bool bl = false;
                if (this.batchModeCheckBox.Checked)
                {
                    if (!this.batchModeCheckBox.Visible)
                    bl = true;
                }
                else
                    bl = true;

                if (bl == true)
                {
                    bool isConnected = false;
                    if (((this.installMode == "imap4migration") || (this.installMode == "gmailmigration")) && this.chk_Gmail.Checked)
                    {

                    }
                    else
                    {
                        if (this.useImapCheckBox.Checked)
                        {
                            try
                            {
                                nimap = new Chilkat.Imap();
                                bool isUnlocked = nimap.UnlockComponent("CHILKAT_UNLOCK_CODE_PLACEHOLDER");
                            }
                            catch(Exception ex1)
                            {
                                MessageBoxButtons MessageBoxButton1 = MessageBoxButtons.OK;
                                DialogResult dialogresult2 = MessageBox.Show("Error In Registring chilkat Library. Please Contact Support", this.messageBoxCaption, MessageBoxButton1, MessageBoxIcon.Hand);
                                return;
                            }

                            nimap.Ssl = true;
                            nimap.Port = this.imapPort;
                            success = isConnected = nimap.Connect(this.imapHostName);
                            if (isConnected)
                            {
                                success = nimap.Login(strUsername, strPassword);
                                if (success == true)
                                {
                                    try
                                    {
                                        if (this.chkFlatMigration.Checked)
                                        {
                                            bool blind = nimap.DeleteMailbox(this.destinationTextBox.Text.ToString());
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                        else
                        {
                            client = new ImapClient(this.imapHostName, this.imapPort, strUsername, strPassword);
                            client.Timeout = 400000;
                            try
                            {
                                if (this.chkFlatMigration.Checked)
                                {
                                    client.DeleteFolder(this.destinationTextBox.Text.ToString());
                                }
                            }
                            catch { }
                        }




                    }
                }

                string gmailDetails = string.Empty;
                string strSaveLogMsg = string.Empty;
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    if (this.batchModeCheckBox.Checked && this.batchModeCheckBox.Visible)
                    {
                        UpdateStatusLabel(-1);
                        if (this.hasUserSubfolders)
                        {
                            try
                            {
                                string strAccount = string.Empty;
                                string strFolder = srcMboxFiles[i].ToString();
                                strFolder = strFolder.Substring(strSourceDirectory.Length + 1);
                                int intSlash = strFolder.IndexOf('\\');
                                if (intSlash != -1)
                                {
                                    strFolder = strFolder.Substring(0, intSlash);
                                }
                                if (strFolder == "")
                                    continue;
                                for (int intFolder = 0; intFolder < this.contactNames.Count; intFolder++)
                                {
                                    try
                                    {
                                        string strMappedFolder = this.contactNames[intFolder];
                                        if (strFolder.ToLower().Equals(strMappedFolder.ToLower()))
                                        {
                                            strAccount = this.accountEntries[intFolder];
                                            break;
                                        }
                                    }
                                    catch { }
                                }
                                if (strAccount == string.Empty)
                                    continue;
                                try
                                {
                                    bool blAccountFound = false;
                                    for (int intAccount = 0; intAccount < this.failedFileNames.Count; intAccount++)
                                    {
                                        if (strAccount == this.failedFileNames[intAccount])
                                        {
                                            blAccountFound = true;
                                            strUsername = this.failedFileNames[intAccount];
                                            strPassword = this.warningMessages[intAccount];
                                            break;
                                        }
                                    }
                                    if (!blAccountFound)
                                        continue;
                                    string strAccountName = strAccount;
                                    if (strAccountName != gmailDetails)
                                    {
                                        if (strAccountName.Length > 0)
                                        {
                                            try
                                            {
                                                string strLog = string.Empty;
                                                strLog = "Source Folder" + " : " + strFolder;
                                                AppendLogLine(strLog);
                                                strLog = "Destination Account" + " : " + strAccountName;
                                                AppendLogLine(strLog);
                                            }
                                            catch { }
                                        }
                                        gmailDetails = strAccountName;
                                        if (this.useImapCheckBox.Checked)
                                        {
                                            try
                                            {
                                                bool d2 = nimap.Disconnect();
                                            }
                                            catch { }
                                        }
                                        else
                                        {
                                            try
                                            {
                                                client.Dispose();
                                            }
                                            catch { }
                                        }
                                        if (this.useImapCheckBox.Checked)
                                        {
                                            bool isReconnected = false;
                                            try
                                            {
                                                nimap = new Chilkat.Imap();
                                                bool isUnlocked = nimap.UnlockComponent("CHILKAT_UNLOCK_CODE_PLACEHOLDER");
                                            }
                                            catch
                                            {
                                                MessageBoxButtons MessageBoxButton2 = MessageBoxButtons.OK;
                                                DialogResult dialogresult3 = MessageBox.Show("Error In Registring chilkat Library. Please Contact Support", this.messageBoxCaption, MessageBoxButton2, MessageBoxIcon.Hand);
                                                return;
                                            }
                                            nimap.Ssl = true;
                                            nimap.Port = this.imapPort;
                                            success = isReconnected = nimap.Connect(this.imapHostName);
                                            if (isReconnected)
                                            {
                                                success = nimap.Login(strUsername, strPassword);
                                                if (success == true)
                                                {
                                                    try
                                                    {
                                                        if (this.chkFlatMigration.Checked)
                                                        {
                                                            bool blDeleted = nimap.DeleteMailbox(this.destinationTextBox.Text.ToString());
                                                        }
                                                    }
                                                    catch { }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            client = new ImapClient(this.imapHostName, this.imapPort, strUsername, strPassword);
                                            client.Timeout = 400000;
                                            try
                                            {
                                                if (this.chkFlatMigration.Checked)
                                                {
                                                    client.DeleteFolder(this.destinationTextBox.Text.ToString());
                                                }
                                            }
                                            catch { }
                                        }
                                    }
                                }
                                catch { }
                            }
                            catch { }
                        }
                    }
                    try
                    {
                        string foldersdirectory = string.Empty;
                        int intcheckesc = -1;
                        if (this.chkFlatMigration.Checked)
                        {
                            foldersdirectory = string.Empty;
                        }
                        else
                        {
                            string currentDirec = string.Empty;
                            intcheckesc = strSourceDirectory.ToString().LastIndexOfAny(new[] { '\\', '/' });
                            if (intcheckesc != -1)
                            {
                                currentDirec = strSourceDirectory.ToString().Substring(intcheckesc + 1);
                                foldersdirectory = currentDirec;
                                try
                                {
                                    foldersdirectory = destinationTextBox.Text + @"\" + foldersdirectory;
                                    if (foldersdirectory.Length > 5)
                                    {
                                        string strverify = foldersdirectory.Substring(foldersdirectory.Length - 5, 5);
                                        if (strverify == "(DIR)")
                                            foldersdirectory = foldersdirectory.Replace("(DIR)", "");
                                    }
                                }
                                catch { }
                            }
                            else
                            {
                                foldersdirectory = destinationTextBox.Text;
                            }
                        }
                        string getnamessss = string.Empty;
                        bool bldoc = false;
                        bool blind = false;
                        try
                        {
                            getnamessss = srcMboxFiles[i].ToString().Substring(intLengthOfsourcedir + 1);
                            if (this.chkFlatMigration.Checked)
                            {
                                intcheckesc = getnamessss.IndexOfAny(new[] { '\\', '/' });
                                if (intcheckesc != -1)
                                {
                                    getnamessss = getnamessss.Substring(intcheckesc + 1);
                                }
                            }
                            if (File.Exists(srcMboxFiles[i] + "\\" + "documents.dat") == true && new FileInfo(srcMboxFiles[i] + "\\" + "documents.dat").Length > 200)
                            {
                                bldoc = true;
                            }
                            if (File.Exists(srcMboxFiles[i] + "\\" + "index.idx") == true && new FileInfo(srcMboxFiles[i] + "\\" + "index.idx").Length > 200)
                            {
                                blind = true;
                            }
                            if (getnamessss.Length > 5)
                            {
                                string strrverify = getnamessss.Substring(getnamessss.Length - 5, 5);
                                if (strrverify == "(DIR)")
                                    getnamessss = getnamessss.Replace("(DIR)", "");
                            }
                        }
                        catch { getnamessss = string.Empty; }
                        bool blfound = false;
                        intcheckesc = strSourceDirectory.ToString().LastIndexOfAny(new[] { '\\', '/' });
                        if (intcheckesc != -1)
                        {
                            while (intcheckesc != -1)
                            {
                                intcheckesc = getnamessss.IndexOfAny(new[] { '\\', '/' });
                                if (intcheckesc != -1)
                                {
                                    string strorg = getnamessss.Substring(0, intcheckesc);
                                    foldersdirectory = foldersdirectory + @"\" + strorg;
                                    getnamessss = getnamessss.Remove(0, intcheckesc + 1);
                                }
                                else
                                {
                                    if ((getnamessss.ToLower().EndsWith(".msf")) || (getnamessss.ToLower().EndsWith(".log")) || (getnamessss.ToLower().EndsWith(".db")) || (getnamessss.ToLower().EndsWith(".db-journal")) || (getnamessss.ToLower().EndsWith(".idx")) || (getnamessss.ToLower().EndsWith(".dcu")) || (getnamessss.ToLower().EndsWith(".dct")) || (getnamessss.ToLower().EndsWith(".ddl")) || (getnamessss.ToLower().EndsWith(".dln")) || (getnamessss.ToLower().EndsWith(".dmo")) || (getnamessss.ToLower().EndsWith(".dsk")) || (getnamessss.ToLower().EndsWith(".fls")) || blfound || bldoc || blind)
                                    {
                                        string strdocs = getnamessss;
                                        foldersdirectory = foldersdirectory + @"\" + strdocs;
                                        blfound = true;
                                    }
                                    break;
                                }
                            }
                        }
                        if (this.isCancelled) { break; }
                        if (((this.installMode == "imap4migration") || (this.installMode == "gmailmigration")) && this.chk_Gmail.Checked)
                        {
                            foldersdirectory = foldersdirectory.Replace("(DIR)", "");
                            ReadFolderStructure(i, 21, null, null, null, foldersdirectory, srcMboxFiles[i].ToString(), "", null, null, nimap, null);
                        }
                        else if (this.useImapCheckBox.Checked)
                        {
                            if (success)
                            {
                                if (this.isCancelled) { break; }
                                if (success == true)
                                {
                                    this.chilkatImap = nimap;

                                    foldersdirectory = foldersdirectory.Replace("(DIR)", "");
                                    ReadFolderStructure(i, 21, null, null, null, foldersdirectory, srcMboxFiles[i].ToString(), "", null, null, nimap, null);
                                }
                            }
                        }
                        else
                        {
                            if (this.isCancelled) { break; }
                            try
                            {
                                {
                                    if (!this.chkFlatMigration.Checked)
                                    {
                                        
                                        {
                                            if (!client.ExistFolder(this.destinationTextBox.Text.ToString()))
                                            { client.CreateFolder(this.destinationTextBox.Text.ToString()); }

                                        }
                                    }
                                }
                            }
                            catch { }
                            this.asposeImapClient = client; this.currentFilePath = srcMboxFiles[i].ToString();

                            foldersdirectory = foldersdirectory.Replace("(DIR)", "");
                            ReadFolderStructure(i, 21, null, null, null, foldersdirectory, srcMboxFiles[i].ToString(), "", this.imapFolderItem, client, null, null);

                        }
                    }
                    catch (Exception ex)
                    {
                        DialogResult diares = MessageBox.Show(ex.Message);
                        ResetControls();
                        return;
                    }
                }
                if (this.useImapCheckBox.Checked)
                {
                    try
                    {
                        bool d3 = nimap.Disconnect();
                    }
                    catch { }

                }
                else {
                    try
                    {
                        client.Dispose();
                    }
                    catch { }

                }

                if (this.isCancelled)
                {
                    strSaveLogMsg = "The Conversion was cancelled early. \n\nNumber of Mails Converted: ";
                }
                else
                {
                    strSaveLogMsg = "The Conversion was successful. \n\nNumber of Mails Converted: ";
                }
                string strDestPath = this.destinationTextBox.Text.Trim();
                if (this.chkFlatMigration.Checked)
                {
                    strDestPath = "Source Account folders";
                    if (this.installMode == "imap4migration")
                        strSaveLogMsg = strSaveLogMsg + "\n\nDestinaiton IMAP server:" + strDestPath;
                    else if (this.installMode == "gmailmigration")
                        strSaveLogMsg = strSaveLogMsg + "\n\nDestinaiton Gmail Account::" + strDestPath;
                    else if (this.installMode == "officemigration")
                        strSaveLogMsg = strSaveLogMsg + "\n\nDestinaiton Office365 Account:" + strDestPath;
                    else if (this.installMode == "mailboxmigration"|| this.installMode == "imaptoimap")
                        strSaveLogMsg = strSaveLogMsg + "\n\nDestinaiton Mailbox:" + strDestPath;
                }
                else
                {
                    if (this.installMode == "imap4migration")
                        strSaveLogMsg = strSaveLogMsg + "\n\nDestinaiton IMAP folder/server:" + strDestPath;
                    else if (this.installMode == "gmailmigration")
                        strSaveLogMsg = strSaveLogMsg + "\n\nDestinaiton Gmail Lable:" + strDestPath;
                    else if (this.installMode == "officemigration")
                        strSaveLogMsg = strSaveLogMsg + "\n\nDestinaiton Office365 folder:" + strDestPath;
                    else if (this.installMode == "mailboxmigration"|| this.installMode == "imaptoimap")
                        strSaveLogMsg = strSaveLogMsg + "\n\nDestinaiton Mailbox:" + strDestPath;
                }
                try
                {
                    string strFinalMsg = string.Empty;
                    if (this.installMode == "imap4migration")
                        strFinalMsg = "Thank you for purchasing Mail Processing IMAP NORROLOR Software." + "\n Name: " + strDestPath;
                    else if (this.installMode == "gmailmigration")
                        strFinalMsg = "Thank you for purchasing Mail Processing Gmail NORROLOR Software." + "\n Name: " + strDestPath;
                    else if (this.installMode == "officemigration")
                        strFinalMsg = "Thank you for purchasing Mail Processing Office365 NORROLOR Software." + "\n Name: " + strDestPath;
                    else if (this.installMode == "mailboxmigration" || this.installMode == "imaptoimap")
                        strFinalMsg = "Thank you for purchasing Mail Processing Mailbox NORROLOR Software." + "\n Name: " + strDestPath;
                    AppendLogLine(strFinalMsg);
                    if (this.isCancelled)
                        AppendLogLine("Cancelled");
                    else
                        AppendLogLine("Conversion Completed");
                }
                catch { }
                ResetControls();
                DialogResult t1 = TopMostMessageBox.Show(strSaveLogMsg, this.messageBoxCaption);
                if (this.hasSourceFolder)
                {
                    if (this.blFullTrialSaving)
                        strSaveLogMsg = "NORROLOR.IMAP Trial products can be upgraded to full versions , The conversion process will start on Full mode of Products." + "\n" + "Please visit www.SydeTor.com , Purchase and download full versions";
                    else
                        strSaveLogMsg = "NORROLOR.IMAP Trial Edition products can limit to to other products, Please uninstall Trial and donwload and install full versions by purchaing or continue with Trial producsts";
                    DialogResult t2 = TopMostMessageBox.Show(strSaveLogMsg, this.messageBoxCaption);
                }
                string batFilePath = strInstallationPath + @"\OpenLog.bat";
                if (System.IO.File.Exists(batFilePath))
                {
                    Process p = System.Diagnostics.Process.Start("cmd.exe", batFilePath);
                }
            }
            catch (Exception ex)
            {
                DialogResult dialogresult1 = MessageBox.Show(ex.Message);
                ResetControls();
            }
        }
        #endregion

       
        #endregion




    }
}
