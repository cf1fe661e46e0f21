using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Aspose.Email.Clients.Imap;
using PSTConverterWizard.Properties;



namespace PSTConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        public void IMAPOption()
        {
            try
            {
                if (txt_Email.Text.Trim() == string.Empty || txt_Password.Text.Trim() == string.Empty)
                {
                    string strMsg = string.Empty;
                    if (chrClicked == MigrateEmailType.IMAP)
                        strMsg = Resources.IMAP_CREDENTIALS_REQUIRED;
                    else if (chrClicked == MigrateEmailType.GMAIL)
                        strMsg = Resources.GMAIL_CREDENTIALS_REQUIRED;
                    else if (chrClicked == MigrateEmailType.YAHOOMAIL)
                        strMsg = Resources.YAHOOMAIL_CREDENTIALS_REQUIRED;
                    else if (chrClicked == MigrateEmailType.OFFICE365 || chrClicked == MigrateEmailType.OUTLOOKCOM)
                        strMsg = Resources.OFFICE365_CREDENTIALS_REQUIRED;
                    DialogResult dlgResult = MessageBox.Show(strMsg, strProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    chk_IMAP.Checked = false;
                    Dispose_mailclient();
                    return;
                }

                Chilkat.Imap imap;
                try
                {
                    imap = new Chilkat.Imap();
                    bool success = imap.UnlockComponent(Resources.Chilkat_Unlock_key);
                    if (!success)
                    {
                        MessageBox.Show(Resources.Chilkat_Unlock_Failure, strProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                catch
                {
                    DialogResult dlgResult = MessageBox.Show(Resources.Chilkat_Unlock_Failure, strProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                string strFolder = txt_Folder.Text;
                try
                {
                    Create_Mail_Client(-1);
                    string strMsgPart = string.Empty;
                    if (chrClicked == MigrateEmailType.IMAP || chrClicked == MigrateEmailType.GMAIL)
                    {
                        strMsgPart = Resources.IMAP_GMAIL_FIELD;
                        strImapServer = Resources.IMAP_GMAIL_SERVER;
                        nPort = 993;
                    }
                    else if(chrClicked == MigrateEmailType.YAHOOMAIL)
                    {
                        strMsgPart = Resources.IMAP_YAHOO_FIELD;
                        strImapServer = Resources.IMAP_YAHOO_SERVER;
                        nPort = 993;
                    }
                    else if (chrClicked == MigrateEmailType.OFFICE365 || chrClicked == MigrateEmailType.OUTLOOKCOM)
                    {
                        if (txt_IMAPServer.Text.Trim() == string.Empty || txt_IMAPPort.Text.Trim() == string.Empty)
                        {
                            string strIMAPWarning = string.Empty;
                            if (txt_IMAPServer.Text.Trim() == string.Empty)
                                strIMAPWarning = Resources.IMAP_SERVER_NAME;
                            else
                                strIMAPWarning = Resources.IMAP_PORT;
                            DialogResult dlgResult = MessageBox.Show(strIMAPWarning, strProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            chk_IMAP.Checked = false;
                            Dispose_mailclient();
                            return;
                        }
                        else
                        {
                            strMsgPart = "";
                            strImapServer = txt_IMAPServer.Text;
                            int.TryParse(txt_IMAPPort.Text, out nPort);
                        }
                    }
                    strUsername = txt_Email.Text;
                    strPassword = txt_Password.Text;
                    string strValidEmailAddress = strUsername;
                    imap.Ssl = true;
                    imap.Port = nPort;
                    bool success = imap.Connect(strImapServer);
                    bool flagSuccess = true;
                    if (success == true)
                    {
                        flagSuccess = imap.Login(strValidEmailAddress, strPassword);
                        if (flagSuccess == true)
                            imap.Disconnect();
                    }
                    if (success == false || flagSuccess == false)
                    {
                        if (chrClicked == MigrateEmailType.IMAP || chrClicked == MigrateEmailType.GMAIL)
                        {
                            DialogResult dlgResult = MessageBox.Show(Resources.IMAP_NOT_ENABLED, strProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else if (chrClicked == MigrateEmailType.YAHOOMAIL)
                        {
                            DialogResult dlgResult = MessageBox.Show(Resources.YAHOO_IMAP_NOT_ENABLED, strProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            Process.Start(Resources.Website_Yahoo_API);
                        }
                        else if (chrClicked == MigrateEmailType.OFFICE365 || chrClicked == MigrateEmailType.OUTLOOKCOM)
                        {
                            DialogResult dlgResult = MessageBox.Show(Resources.OTHER_IMAP_NOT_ENABLED, strProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        chk_IMAP.Checked = false;
                        Dispose_mailclient();
                        return;
                    }
                    else
                    {
                        strUsername = strValidEmailAddress;
                    }
                    
                }
                catch
                {
                    if (chrClicked == MigrateEmailType.IMAP || chrClicked == MigrateEmailType.GMAIL)
                    {
                        DialogResult dlgResult2 = MessageBox.Show(Resources.IMAP_NOT_ENABLED, strProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else if (chrClicked == MigrateEmailType.YAHOOMAIL)
                    {
                        MessageBox.Show(Resources.YAHOO_IMAP_NOT_ENABLED, strProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        Process.Start(Resources.Website_Yahoo_API);
                    }
                    else if (chrClicked == MigrateEmailType.OFFICE365 || chrClicked == MigrateEmailType.OUTLOOKCOM)
                    {
                        MessageBox.Show(Resources.OTHER_IMAP_NOT_ENABLED, strProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    chk_IMAP.Checked = false;
                    Dispose_mailclient();
                    return;
                }

                if (chk_IMAP.Checked == true && chk_IMAP.Visible == true)
                {
                    CallFunctionInThread(0);
                    CallFunctionInThread(1);
                }
                else
                {
                    StartMailCreation();
                }

            }
            catch
            {
                string strMessage = Resources.CHECK_CONNECTION;
                DialogResult dlgResult = MessageBox.Show(strMessage, strProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Dispose_mailclient();
            }
        }

        public void GmailOption()
        {
            if ((chrClicked == MigrateEmailType.IMAP || chrClicked == MigrateEmailType.GMAIL) && chk_Gmail.Checked == true)
            {
                try
                {
                    lstFoldermapping.Clear();
                    if (txt_Email.Text.Trim() == string.Empty)
                    {
                        string strMsg = string.Empty;
                        if (chrClicked == MigrateEmailType.IMAP)
                            strMsg = Resources.IMAP_CREDENTIALS_REQUIRED;
                        else if (chrClicked == MigrateEmailType.GMAIL)
                            strMsg = Resources.GMAIL_EMAIL_REQUIRED;
                        DialogResult dlgResult = MessageBox.Show(strMsg, strProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        chk_IMAP.Checked = false;
                        Dispose_mailclient();
                        return;
                    }
                    Create_Mail_Client(-1);
                    string strid = string.Empty;
                    if (!Directory.Exists(strInstallationPath + @"\Gmail"))
                    {
                        DirectoryInfo di = Directory.CreateDirectory(strInstallationPath + @"\Gmail");
                    }
                    service = Authentication_Cred.gmailauth(sClientId, sClientSecret, sProjectId, sAuthUri, txt_Email.Text, strInstallationPath, sTokenUri, ref strid, ref credential, strInstallationPath + @"\Gmail");
					
                    if (strid.Length > 0)
                    {
                        ID = strid;
                        if(txt_Email.Text.IndexOf('@')==-1)
                        {
                            lstFoldermapping.Add(txt_Email.Text + Resources.GMAIL_EMAIL_DOMAIN);
                            strUsername= txt_Email.Text + Resources.GMAIL_EMAIL_DOMAIN;
                        }
                        else
                        {
                            lstFoldermapping.Add(txt_Email.Text);
                            strUsername= txt_Email.Text;
                        }
                    }
                }
                catch { }
                CreateAccountsAndFolders();
            }
            else//IMAP
            {
                ImapClient imapClient = null;
                try
                {
                    if (txt_Email.Text.Trim() == string.Empty || txt_Password.Text.Trim() == string.Empty)
                    {
                        string strMsg = string.Empty;
                        if (chrClicked == MigrateEmailType.IMAP)
                            strMsg = Resources.IMAP_CREDENTIALS_REQUIRED;
                        else if (chrClicked == MigrateEmailType.GMAIL)
                            strMsg = Resources.GMAIL_CREDENTIALS_REQUIRED;
                        else if (chrClicked == MigrateEmailType.YAHOOMAIL)
                            strMsg = Resources.YAHOOMAIL_CREDENTIALS_REQUIRED;
                        else if (chrClicked == MigrateEmailType.OFFICE365 || chrClicked == MigrateEmailType.OUTLOOKCOM)
                            strMsg = Resources.OFFICE365_CREDENTIALS_REQUIRED;
                        DialogResult dlgResult = MessageBox.Show(strMsg, strProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        chk_IMAP.Checked = false;
                        Dispose_mailclient();
                        return;
                    }

                    string strFolder = txt_Folder.Text;
                    try
                    {
                        Create_Mail_Client(-1);
                        string strMsgPart = string.Empty;
                        if (chrClicked == MigrateEmailType.IMAP || chrClicked == MigrateEmailType.GMAIL)
                        {
                            strMsgPart = Resources.IMAP_GMAIL_FIELD;
                            strImapServer = Resources.IMAP_GMAIL_SERVER;
                            nPort = 993;
                        }
                        else if (chrClicked == MigrateEmailType.YAHOOMAIL)
                        {
                            strMsgPart = Resources.IMAP_YAHOO_FIELD;
                            strImapServer = Resources.IMAP_YAHOO_SERVER;
                            nPort = 993;
                        }
                        else if (chrClicked == MigrateEmailType.OFFICE365 || chrClicked == MigrateEmailType.OUTLOOKCOM)
                        {
                            if (txt_IMAPServer.Text.Trim() == string.Empty || txt_IMAPPort.Text.Trim() == string.Empty)
                            {
                                string strIMAPWarning = string.Empty;
                                if (txt_IMAPServer.Text.Trim() == string.Empty)
                                    strIMAPWarning = Resources.IMAP_SERVER_NAME;
                                else
                                    strIMAPWarning = Resources.IMAP_PORT;
                                DialogResult dlgResult = MessageBox.Show(strIMAPWarning, strProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                chk_IMAP.Checked = false;
                                Dispose_mailclient();
                                return;
                            }
                            else
                            {
                                strMsgPart = "";
                                strImapServer = txt_IMAPServer.Text;
                                int.TryParse(txt_IMAPPort.Text, out nPort);
                            }
                        }
                        strUsername = txt_Email.Text;
                        strPassword = txt_Password.Text;
                        string strValidEmailAddress = strUsername;

                        if (strValidEmailAddress.ToLower().Trim().Contains(strMsgPart))
                            imapClient = new ImapClient(strImapServer, nPort, strValidEmailAddress, strPassword);
                        else
                        {
                            imapClient = new ImapClient(strImapServer, nPort, strValidEmailAddress + strMsgPart, strPassword);
                            strValidEmailAddress = strValidEmailAddress + strMsgPart;
                        }
                        imapClient.Timeout = 40000;
                        imapClient.GetFolderInfo("INBOX");
                        if (!imapClient.ExistFolder(strFolder))
                        {
                            try
                            {
                                imapClient.CreateFolder(strFolder);
                            }
                            catch
                            {
                                strFolder = Resources.ALL_EMAILS + strFolder;
                                imapClient.CreateFolder(strFolder);
                                CreateMapping(strFolder);
                                blnIsRootCreated = true;
                            }
                        }
                        imapClient.Dispose();
                        strUsername = strValidEmailAddress;
                    }
                    catch
                    {
                        try
                        {
                            imapClient.Dispose();
                            imapClient = new ImapClient(strImapServer, nPort, strUsername, strPassword);
                            imapClient.Timeout = 30000;
                            imapClient.GetFolderInfo("INBOX");
                            if (!imapClient.ExistFolder(strFolder))
                            {
                                try
                                {
                                    imapClient.CreateFolder(strFolder);
                                }
                                catch
                                {
                                    strFolder = Resources.ALL_EMAILS + strFolder;
                                    imapClient.CreateFolder(strFolder);
                                    CreateMapping(strFolder);
                                    blnIsRootCreated = true;
                                }
                            }
                            imapClient.Dispose();
                        }
                        catch
                        {
                            if (chrClicked == MigrateEmailType.IMAP || chrClicked == MigrateEmailType.GMAIL)
                            {
                                DialogResult dlgResult2 = MessageBox.Show(Resources.IMAP_NOT_ENABLED, strProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else if (chrClicked == MigrateEmailType.YAHOOMAIL)
                            {
                                MessageBox.Show(Resources.YAHOO_IMAP_NOT_ENABLED, strProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                Process.Start(Resources.Website_Yahoo_API);
                            }
                            else if (chrClicked == MigrateEmailType.OFFICE365 || chrClicked == MigrateEmailType.OUTLOOKCOM)
                            {
                                DialogResult dlgResult2 = MessageBox.Show(Resources.OTHER_IMAP_NOT_ENABLED, strProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            chk_IMAP.Checked = false;
                            Dispose_mailclient();
                            return;
                        }
                    }

                    if (chk_IMAP.Checked == true && chk_IMAP.Visible == true)
                    {
                        CallFunctionInThread(0);
                        CallFunctionInThread(1);
                    }
                    else
                    {
                        CreateAccountsAndFolders();
                    }

                }
                catch
                {
                    string strMessage = Resources.CHECK_CONNECTION;
                    DialogResult dlgResult = MessageBox.Show(strMessage, strProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Dispose_mailclient();
                }
            }    
        }

        private void StartMailCreation()
        {
            try
            {
                if (!pnl_Finish_tab3.InvokeRequired)
                {
                    cmdFinish.Enabled = true;
                    mailCreateTaskExecuteThread = new System.Threading.Thread(new System.Threading.ThreadStart(MailCreateTask));
                    if (mailCreateTaskExecuteThread != null)
                    {
                        cmdFinish.Text = Resources.PROCESSING;
                        cmdCreateMap.Enabled = false;
                        txt_Email.Enabled = false;
                        txt_Password.Enabled = false;
                        txt_IMAPServer.Enabled = false;
                        txt_IMAPPort.Enabled = false;
                    }
                    mailCreateTaskExecuteThread.Start();
                }
                else
                {
                    this.Invoke(new MethodInvoker(StartMailCreation));
                }
            }
            catch
            {
                Dispose_mailclient();
            }
            
        }
    }
}
