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
                if (this.c20f346c7bb6224197c031ff8360e6825.Checked)
                {
                    if (!this.c20f346c7bb6224197c031ff8360e6825.Visible)
                    bl = true;
                }
                else
                    bl = true;

                if (bl == true)
                {
                    bool isConnected = false;
                    if (((this.c501abb9f2c824b1b887a30e83f60fe36 == "imap4migration") || (this.c501abb9f2c824b1b887a30e83f60fe36 == "gmailmigration")) && this.c5eb129f5f558e30d7d366085a1d642e0.Checked)
                    {

                    }
                    else
                    {
                        if (this.cdc9cd1e7d944dab6941ab8e56da9b80b.Checked)
                        {
                            try
                            {
                                nimap = new Chilkat.Imap();
                                bool isUnlocked = nimap.UnlockComponent("CHILKAT_UNLOCK_CODE_PLACEHOLDER");
                            }
                            catch(Exception ex1)
                            {
                                MessageBoxButtons MessageBoxButton1 = MessageBoxButtons.OK;
                                DialogResult dialogresult2 = MessageBox.Show("Error In Registring chilkat Library. Please Contact Support", this.c5263172faefa848d2e40fe1c8477d952, MessageBoxButton1, MessageBoxIcon.Hand);
                                return;
                            }

                            nimap.Ssl = true;
                            nimap.Port = this.c62ef0aa7b634b402154a14038bdde9c4;
                            isConnected = nimap.Connect(this.c280e824d27c99ac23a2bcc8d31defd7c);
                            if (isConnected)
                            {
                                success = nimap.Login(c04d60d72cac85de8dac0302cda23dc5c, cc60d00a04257137607bc858bb7aaa27f);
                                if (success == true)
                                {
                                    try
                                    {
                                        if (this.cf2a422de1612a31d9060c58bbf9ee738.Checked)
                                        {
                                            bool blind = nimap.DeleteMailbox(this.c656f09304f33742be92604987ceaf0d8.Text.ToString());
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                        else
                        {
                            client = new ImapClient(this.c280e824d27c99ac23a2bcc8d31defd7c, this.c62ef0aa7b634b402154a14038bdde9c4, c04d60d72cac85de8dac0302cda23dc5c, cc60d00a04257137607bc858bb7aaa27f);
                            client.Timeout = 400000;
                            try
                            {
                                if (this.cf2a422de1612a31d9060c58bbf9ee738.Checked)
                                {
                                    client.DeleteFolder(this.c656f09304f33742be92604987ceaf0d8.Text.ToString());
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
                    if (this.c20f346c7bb6224197c031ff8360e6825.Checked && this.c20f346c7bb6224197c031ff8360e6825.Visible)
                    {
                        RefreshProgress(-1);
                        if (this.c49d8fa672fa4ded71ea3b0c69a43da60)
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
                                for (int intFolder = 0; intFolder < this.c7fa73ff7b7f95c5ae44e3529d059ac63.Count; intFolder++)
                                {
                                    try
                                    {
                                        string strMappedFolder = this.c7fa73ff7b7f95c5ae44e3529d059ac63[intFolder];
                                        if (strFolder.ToLower().Equals(strMappedFolder.ToLower()))
                                        {
                                            strAccount = this.c31174e19b578ebaf9839587a7b16df6d[intFolder];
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
                                    for (int intAccount = 0; intAccount < this.c51f52c3a9589bcd3ee0b62bde7304c52.Count; intAccount++)
                                    {
                                        if (strAccount == this.c51f52c3a9589bcd3ee0b62bde7304c52[intAccount])
                                        {
                                            blAccountFound = true;
                                            c04d60d72cac85de8dac0302cda23dc5c = this.c51f52c3a9589bcd3ee0b62bde7304c52[intAccount];
                                            cc60d00a04257137607bc858bb7aaa27f = this.cb3b3c252c10ad7a6a8b3c68abbd77316[intAccount];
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
                                                CreateFolderTree(strLog);
                                                strLog = "Destination Account" + " : " + strAccountName;
                                                CreateFolderTree(strLog);
                                            }
                                            catch { }
                                        }
                                        gmailDetails = strAccountName;
                                        if (this.cdc9cd1e7d944dab6941ab8e56da9b80b.Checked)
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
                                        if (this.cdc9cd1e7d944dab6941ab8e56da9b80b.Checked)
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
                                                DialogResult dialogresult3 = MessageBox.Show("Error In Registring chilkat Library. Please Contact Support", this.c5263172faefa848d2e40fe1c8477d952, MessageBoxButton2, MessageBoxIcon.Hand);
                                                return;
                                            }
                                            nimap.Ssl = true;
                                            nimap.Port = this.c62ef0aa7b634b402154a14038bdde9c4;
                                            isReconnected = nimap.Connect(this.c280e824d27c99ac23a2bcc8d31defd7c);
                                            if (isReconnected)
                                            {
                                                success = nimap.Login(c04d60d72cac85de8dac0302cda23dc5c, cc60d00a04257137607bc858bb7aaa27f);
                                                if (success == true)
                                                {
                                                    try
                                                    {
                                                        if (this.cf2a422de1612a31d9060c58bbf9ee738.Checked)
                                                        {
                                                            bool blDeleted = nimap.DeleteMailbox(this.c656f09304f33742be92604987ceaf0d8.Text.ToString());
                                                        }
                                                    }
                                                    catch { }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            client = new ImapClient(this.c280e824d27c99ac23a2bcc8d31defd7c, this.c62ef0aa7b634b402154a14038bdde9c4, c04d60d72cac85de8dac0302cda23dc5c, cc60d00a04257137607bc858bb7aaa27f);
                                            client.Timeout = 400000;
                                            try
                                            {
                                                if (this.cf2a422de1612a31d9060c58bbf9ee738.Checked)
                                                {
                                                    client.DeleteFolder(this.c656f09304f33742be92604987ceaf0d8.Text.ToString());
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
                        if (this.cf2a422de1612a31d9060c58bbf9ee738.Checked)
                        {
                            foldersdirectory = string.Empty;
                        }
                        else
                        {
                            string currentDirec = string.Empty;
                            intcheckesc = strSourceDirectory.ToString().LastIndexOf('\\');
                            if (intcheckesc != -1)
                            {
                                currentDirec = strSourceDirectory.ToString().Substring(intcheckesc + 1);
                                foldersdirectory = currentDirec;
                                try
                                {
                                    foldersdirectory = c656f09304f33742be92604987ceaf0d8.Text + @"\" + foldersdirectory;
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
                                foldersdirectory = c656f09304f33742be92604987ceaf0d8.Text;
                            }
                        }
                        string getnamessss = string.Empty;
                        bool bldoc = false;
                        bool blind = false;
                        try
                        {
                            getnamessss = srcMboxFiles[i].ToString().Substring(intLengthOfsourcedir + 1);
                            if (this.cf2a422de1612a31d9060c58bbf9ee738.Checked)
                            {
                                intcheckesc = getnamessss.IndexOf('\\');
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
                        intcheckesc = strSourceDirectory.ToString().LastIndexOf('\\');
                        if (intcheckesc != -1)
                        {
                            while (intcheckesc != -1)
                            {
                                intcheckesc = getnamessss.IndexOf('\\');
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
                        if (this.ca17ee2bbf07161446f20cab9339a630d) { break; }
                        if (((this.c501abb9f2c824b1b887a30e83f60fe36 == "imap4migration") || (this.c501abb9f2c824b1b887a30e83f60fe36 == "gmailmigration")) && this.c5eb129f5f558e30d7d366085a1d642e0.Checked)
                        {
                            foldersdirectory = foldersdirectory.Replace("(DIR)", "");
                            ReadFolderStructure(i, 21, null, null, null, foldersdirectory, srcMboxFiles[i].ToString(), "", null, null, nimap, null);
                        }
                        else if (this.cdc9cd1e7d944dab6941ab8e56da9b80b.Checked)
                        {
                            if (success)
                            {
                                if (this.ca17ee2bbf07161446f20cab9339a630d) { break; }
                                if (success == true)
                                {
                                    this.c407da836379dd3afacdccdc1069e8794 = nimap;

                                    foldersdirectory = foldersdirectory.Replace("(DIR)", "");
                                    ReadFolderStructure(i, 21, null, null, null, foldersdirectory, srcMboxFiles[i].ToString(), "", null, null, nimap, null);
                                }
                            }
                        }
                        else
                        {
                            if (this.ca17ee2bbf07161446f20cab9339a630d) { break; }
                            try
                            {
                                {
                                    if (!this.cf2a422de1612a31d9060c58bbf9ee738.Checked)
                                    {
                                        
                                        {
                                            if (!client.ExistFolder(this.c656f09304f33742be92604987ceaf0d8.Text.ToString()))
                                            { client.CreateFolder(this.c656f09304f33742be92604987ceaf0d8.Text.ToString()); }

                                        }
                                    }
                                }
                            }
                            catch { }
                            this.cafe3d0b0881d15cc1b73d5d8b864262f = client; this.cde7d0ad06008fc62d8a38358da46a522 = srcMboxFiles[i].ToString();

                            foldersdirectory = foldersdirectory.Replace("(DIR)", "");
                            ReadFolderStructure(i, 21, null, null, null, foldersdirectory, srcMboxFiles[i].ToString(), "", this.c1744745246524b217ab93fffe1be7241, client, null, null);

                        }
                    }
                    catch (Exception ex)
                    {
                        DialogResult diares = MessageBox.Show(ex.Message);
                        ConversionStartorStop();
                        return;
                    }
                }
                if (this.cdc9cd1e7d944dab6941ab8e56da9b80b.Checked)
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

                if (this.ca17ee2bbf07161446f20cab9339a630d)
                {
                    strSaveLogMsg = "The Conversion was cancelled early. \n\nNumber of Mails Converted: ";
                }
                else
                {
                    strSaveLogMsg = "The Conversion was successful. \n\nNumber of Mails Converted: ";
                }
                string strDestPath = this.c656f09304f33742be92604987ceaf0d8.Text.Trim();
                if (this.cf2a422de1612a31d9060c58bbf9ee738.Checked)
                {
                    strDestPath = "Source Account folders";
                    if (this.c501abb9f2c824b1b887a30e83f60fe36 == "imap4migration")
                        strSaveLogMsg = strSaveLogMsg + "\n\nDestinaiton IMAP server:" + strDestPath;
                    else if (this.c501abb9f2c824b1b887a30e83f60fe36 == "gmailmigration")
                        strSaveLogMsg = strSaveLogMsg + "\n\nDestinaiton Gmail Account::" + strDestPath;
                    else if (this.c501abb9f2c824b1b887a30e83f60fe36 == "officemigration")
                        strSaveLogMsg = strSaveLogMsg + "\n\nDestinaiton Office365 Account:" + strDestPath;
                    else if (this.c501abb9f2c824b1b887a30e83f60fe36 == "mailboxmigration"|| this.c501abb9f2c824b1b887a30e83f60fe36 == "imaptoimap")
                        strSaveLogMsg = strSaveLogMsg + "\n\nDestinaiton Mailbox:" + strDestPath;
                }
                else
                {
                    if (this.c501abb9f2c824b1b887a30e83f60fe36 == "imap4migration")
                        strSaveLogMsg = strSaveLogMsg + "\n\nDestinaiton IMAP folder/server:" + strDestPath;
                    else if (this.c501abb9f2c824b1b887a30e83f60fe36 == "gmailmigration")
                        strSaveLogMsg = strSaveLogMsg + "\n\nDestinaiton Gmail Lable:" + strDestPath;
                    else if (this.c501abb9f2c824b1b887a30e83f60fe36 == "officemigration")
                        strSaveLogMsg = strSaveLogMsg + "\n\nDestinaiton Office365 folder:" + strDestPath;
                    else if (this.c501abb9f2c824b1b887a30e83f60fe36 == "mailboxmigration"|| this.c501abb9f2c824b1b887a30e83f60fe36 == "imaptoimap")
                        strSaveLogMsg = strSaveLogMsg + "\n\nDestinaiton Mailbox:" + strDestPath;
                }
                try
                {
                    string strFinalMsg = string.Empty;
                    if (this.c501abb9f2c824b1b887a30e83f60fe36 == "imap4migration")
                        strFinalMsg = "Thank you for purchasing Mail Processing IMAP NORROLOR Software." + "\n Name: " + strDestPath;
                    else if (this.c501abb9f2c824b1b887a30e83f60fe36 == "gmailmigration")
                        strFinalMsg = "Thank you for purchasing Mail Processing Gmail NORROLOR Software." + "\n Name: " + strDestPath;
                    else if (this.c501abb9f2c824b1b887a30e83f60fe36 == "officemigration")
                        strFinalMsg = "Thank you for purchasing Mail Processing Office365 NORROLOR Software." + "\n Name: " + strDestPath;
                    else if (this.c501abb9f2c824b1b887a30e83f60fe36 == "mailboxmigration" || this.c501abb9f2c824b1b887a30e83f60fe36 == "imaptoimap")
                        strFinalMsg = "Thank you for purchasing Mail Processing Mailbox NORROLOR Software." + "\n Name: " + strDestPath;
                    CreateFolderTree(strFinalMsg);
                    if (this.ca17ee2bbf07161446f20cab9339a630d)
                        CreateFolderTree("Cancelled");
                    else
                        CreateFolderTree("Conversion Completed");
                }
                catch { }
                ConversionStartorStop();
                DialogResult t1 = TopMostMessageBox.Show(strSaveLogMsg, this.c5263172faefa848d2e40fe1c8477d952);
                if (this.cf0d9866a0b04ed4b0d7f08062ba0f582)
                {
                    if (this.blFullTrialSaving)
                        strSaveLogMsg = "NORROLOR.IMAP Trial products can be upgraded to full versions , The conversion process will start on Full mode of Products." + "\n" + "Please visit www.SydeTor.com , Purchase and download full versions";
                    else
                        strSaveLogMsg = "NORROLOR.IMAP Trial Edition products can limit to to other products, Please uninstall Trial and donwload and install full versions by purchaing or continue with Trial producsts";
                    DialogResult t2 = TopMostMessageBox.Show(strSaveLogMsg, this.c5263172faefa848d2e40fe1c8477d952);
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
                ConversionStartorStop();
            }
        }
        #endregion

       
        #endregion




    }
}
