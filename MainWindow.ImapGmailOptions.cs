/*
 * Checks the mail-account settings typed into the wizard and, when a connection test passes,
 * starts the work. IMAPOption tests the credentials with a Chilkat SSL connect and login.
 * GmailOption either gets an OAuth access token through MailAuth when the Gmail box is ticked, or
 * tests the credentials with an Aspose ImapClient and makes sure a server folder named after the
 * destination text exists. Both pick host and port from the selected account type and store the
 * working user name and password in shared fields. On success they either call UpdateProgress with
 * 0 and 1 in visible batch mode, or call StartMailCreation, which runs ProcessIMAPContent on a
 * worker thread.
 */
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
        /// <summary>
        /// Checks the credentials by connecting, logging in and disconnecting once, without keeping
        /// the session. On any validation or connection failure it shows a warning chosen by
        /// account type, unticks batch mode, calls ResetControls and returns. imapHostName,
        /// imapPort, strUsername and strPassword are left set in the shared fields.
        /// </summary>
        public void IMAPOption()
        {
            try
            {
                // Whitespace-only names or passwords count as empty. For an account type outside
                // the five listed, strMsg stays empty and the warning box has no text.
                if (userNameTextBox.Text.Trim() == string.Empty || passwordTextBox.Text.Trim() == string.Empty)
                {
                    string strMsg = string.Empty;
                    if (selectedEmailType == MigrateEmailType.IMAP)
                        strMsg = Resources.IMAP_CREDENTIALS_REQUIRED;
                    else if (selectedEmailType == MigrateEmailType.GMAIL)
                        strMsg = Resources.GMAIL_CREDENTIALS_REQUIRED;
                    else if (selectedEmailType == MigrateEmailType.YAHOOMAIL)
                        strMsg = Resources.YAHOOMAIL_CREDENTIALS_REQUIRED;
                    else if (selectedEmailType == MigrateEmailType.OFFICE365 || selectedEmailType == MigrateEmailType.OUTLOOKCOM)
                        strMsg = Resources.OFFICE365_CREDENTIALS_REQUIRED;
                    MessageBox.Show(strMsg, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    batchModeCheckBox.Checked = false;
                    ResetControls();
                    return;
                }

                // The component is unlocked with the key from resources before any network call.
                // On failure or an exception, the method returns after the error box, without
                // calling ResetControls or unticking batch mode.
                Chilkat.Imap imap;
                try
                {
                    imap = new Chilkat.Imap();
                    bool success = imap.UnlockComponent(Resources.Chilkat_Unlock_key);
                    if (!success)
                    {
                        MessageBox.Show(Resources.Chilkat_Unlock_Failure, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                catch
                {
                    DialogResult dlgResult = MessageBox.Show(Resources.Chilkat_Unlock_Failure, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                string strFolder = destinationTextBox.Text;
                try
                {
                    UpdateStatusLabel(-1);
                    string strMsgPart = string.Empty;
                    // IMAP and Gmail share the Gmail server resource and Yahoo has its own, both
                    // on port 993. Office 365 and Outlook.com take host and port from the text
                    // boxes. For any other type, imapHostName and imapPort keep whatever values
                    // they already held.
                    if (selectedEmailType == MigrateEmailType.IMAP || selectedEmailType == MigrateEmailType.GMAIL)
                    {
                        strMsgPart = Resources.IMAP_GMAIL_FIELD;
                        imapHostName = Resources.IMAP_GMAIL_SERVER;
                        imapPort = 993;
                    }
                    else if(selectedEmailType == MigrateEmailType.YAHOOMAIL)
                    {
                        strMsgPart = Resources.IMAP_YAHOO_FIELD;
                        imapHostName = Resources.IMAP_YAHOO_SERVER;
                        imapPort = 993;
                    }
                    else if (selectedEmailType == MigrateEmailType.OFFICE365 || selectedEmailType == MigrateEmailType.OUTLOOKCOM)
                    {
                        if (hostTextBox.Text.Trim() == string.Empty || portTextBox.Text.Trim() == string.Empty)
                        {
                            string strIMAPWarning = string.Empty;
                            if (hostTextBox.Text.Trim() == string.Empty)
                                strIMAPWarning = Resources.IMAP_SERVER_NAME;
                            else
                                strIMAPWarning = Resources.IMAP_PORT;
                            MessageBox.Show(strIMAPWarning, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            batchModeCheckBox.Checked = false;
                            ResetControls();
                            return;
                        }
                        else
                        {
                            strMsgPart = "";
                            imapHostName = hostTextBox.Text;
                            // TryParse sets imapPort to 0 when the text is not a valid integer,
                            // for example 99x, so Connect is then attempted on port 0.
                            int.TryParse(portTextBox.Text, out imapPort);
                        }
                    }
                    // The typed name is used for login exactly as entered; unlike the Aspose path
                    // in GmailOption, nothing is appended to it.
                    strUsername = userNameTextBox.Text;
                    strPassword = passwordTextBox.Text;
                    string strValidEmailAddress = strUsername;
                    imap.Ssl = true;
                    imap.Port = imapPort;
                    // Connect and Login report failure through their bool results. loginSuccess
                    // starts true so that a failed connect alone is enough to enter the failure
                    // branch, and Disconnect runs only after a successful login.
                    bool success = imap.Connect(imapHostName);
                    bool loginSuccess = true;
                    if (success == true)
                    {
                        loginSuccess = imap.Login(strValidEmailAddress, strPassword);
                        if (loginSuccess == true)
                            imap.Disconnect();
                    }
                    if (success == false || loginSuccess == false)
                    {
                        if (selectedEmailType == MigrateEmailType.IMAP || selectedEmailType == MigrateEmailType.GMAIL)
                        {
                            MessageBox.Show(Resources.IMAP_NOT_ENABLED, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else if (selectedEmailType == MigrateEmailType.YAHOOMAIL)
                        {
                            MessageBox.Show(Resources.YAHOO_IMAP_NOT_ENABLED, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // For Yahoo, Process.Start also opens the resource URL with the
                            // system's default handler.
                            Process.Start(Resources.Website_Yahoo_API);
                        }
                        else if (selectedEmailType == MigrateEmailType.OFFICE365 || selectedEmailType == MigrateEmailType.OUTLOOKCOM)
                        {
                            MessageBox.Show(Resources.OTHER_IMAP_NOT_ENABLED, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        batchModeCheckBox.Checked = false;
                        ResetControls();
                        return;
                    }
                    else
                    {
                        strUsername = strValidEmailAddress;
                    }
                    
                }
                catch
                {
                    // An exception during host selection or the connection test takes the same
                    // failure path as a false result.
                    if (selectedEmailType == MigrateEmailType.IMAP || selectedEmailType == MigrateEmailType.GMAIL)
                    {
                        MessageBox.Show(Resources.IMAP_NOT_ENABLED, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else if (selectedEmailType == MigrateEmailType.YAHOOMAIL)
                    {
                        MessageBox.Show(Resources.YAHOO_IMAP_NOT_ENABLED, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        Process.Start(Resources.Website_Yahoo_API);
                    }
                    else if (selectedEmailType == MigrateEmailType.OFFICE365 || selectedEmailType == MigrateEmailType.OUTLOOKCOM)
                    {
                        MessageBox.Show(Resources.OTHER_IMAP_NOT_ENABLED, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    batchModeCheckBox.Checked = false;
                    ResetControls();
                    return;
                }

                // When batch mode is both ticked and visible, progress is updated with 0 then 1
                // instead of starting the worker here. Otherwise the work starts at once.
                if (batchModeCheckBox.Checked == true && batchModeCheckBox.Visible == true)
                {
                    UpdateProgress(0);
                    UpdateProgress(1);
                }
                else
                {
                    StartMailCreation();
                }

            }
            catch
            {
                // Anything else thrown in the method ends in a connection warning and a reset.
                MessageBox.Show(Resources.CHECK_CONNECTION, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                ResetControls();
            }
        }

        /// <summary>
        /// Takes one of two routes. With IMAP or Gmail selected and chk_Gmail ticked, it gets an
        /// OAuth access token and starts the work. Otherwise it tests the typed credentials with an
        /// Aspose ImapClient and makes sure a folder named after the destination text exists on the
        /// server. It then starts the work or the batch progress, as IMAPOption does.
        /// </summary>
        public void GmailOption()
        {
            if ((selectedEmailType == MigrateEmailType.IMAP || selectedEmailType == MigrateEmailType.GMAIL) && chk_Gmail.Checked == true)
            {
                try
                {
                    // The list is cleared first, so after a successful token request it holds only
                    // the one Gmail address.
                    lstFoldermapping.Clear();
                    // Only the user name is required on this route; the password box is not
                    // checked.
                    if (userNameTextBox.Text.Trim() == string.Empty)
                    {
                        string strMsg = string.Empty;
                        if (selectedEmailType == MigrateEmailType.IMAP)
                            strMsg = Resources.IMAP_CREDENTIALS_REQUIRED;
                        else if (selectedEmailType == MigrateEmailType.GMAIL)
                            strMsg = Resources.GMAIL_EMAIL_REQUIRED;
                        MessageBox.Show(strMsg, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        batchModeCheckBox.Checked = false;
                        ResetControls();
                        return;
                    }
                    UpdateStatusLabel(-1);
                    string strAccessToken = string.Empty;
                    // A Gmail subfolder of the installation path is created if needed and passed
                    // to CreateGmailService along with the project, client and endpoint settings.
                    // The access token and googleUserCredential come back through the ref
                    // parameters.
                    if (!Directory.Exists(strInstallationPath + @"\Gmail"))
                    {
                        Directory.CreateDirectory(strInstallationPath + @"\Gmail");
                    }
                    gmailService = MailAuth.GmailServiceFactory.CreateGmailService(sProjectId, sClientId, sClientSecret, sAuthUri, userNameTextBox.Text, strInstallationPath, sTokenUri, ref strAccessToken, ref googleUserCredential, strInstallationPath + @"\Gmail");
					
                    if (strAccessToken.Length > 0)
                    {
                        imapAuthToken = strAccessToken;
                        // A bare name with no @ gets the Gmail domain resource appended, so both
                        // the stored user name and the mapping entry are full addresses.
                        if(userNameTextBox.Text.IndexOf('@')==-1)
                        {
                            lstFoldermapping.Add(userNameTextBox.Text + Resources.GMAIL_EMAIL_DOMAIN);
                            strUsername= userNameTextBox.Text + Resources.GMAIL_EMAIL_DOMAIN;
                        }
                        else
                        {
                            lstFoldermapping.Add(userNameTextBox.Text);
                            strUsername= userNameTextBox.Text;
                        }
                    }
                }
                catch { }
                // StartMailCreation runs whether or not a token came back, and even if the service
                // call threw, because the catch above is empty. imapAuthToken and strUsername
                // change only when a token was returned.
                StartMailCreation();
            }
            else//IMAP
            {
                // The client is declared outside the try so the retry path below can dispose of an
                // instance the first attempt left behind.
                ImapClient imapClient = null;
                try
                {
                    if (userNameTextBox.Text.Trim() == string.Empty || passwordTextBox.Text.Trim() == string.Empty)
                    {
                        string strMsg = string.Empty;
                        if (selectedEmailType == MigrateEmailType.IMAP)
                            strMsg = Resources.IMAP_CREDENTIALS_REQUIRED;
                        else if (selectedEmailType == MigrateEmailType.GMAIL)
                            strMsg = Resources.GMAIL_CREDENTIALS_REQUIRED;
                        else if (selectedEmailType == MigrateEmailType.YAHOOMAIL)
                            strMsg = Resources.YAHOOMAIL_CREDENTIALS_REQUIRED;
                        else if (selectedEmailType == MigrateEmailType.OFFICE365 || selectedEmailType == MigrateEmailType.OUTLOOKCOM)
                            strMsg = Resources.OFFICE365_CREDENTIALS_REQUIRED;
                        MessageBox.Show(strMsg, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        batchModeCheckBox.Checked = false;
                        ResetControls();
                        return;
                    }

                    string strFolder = destinationTextBox.Text;
                    try
                    {
                        UpdateStatusLabel(-1);
                        string strMsgPart = string.Empty;
                        if (selectedEmailType == MigrateEmailType.IMAP || selectedEmailType == MigrateEmailType.GMAIL)
                        {
                            strMsgPart = Resources.IMAP_GMAIL_FIELD;
                            imapHostName = Resources.IMAP_GMAIL_SERVER;
                            imapPort = 993;
                        }
                        else if (selectedEmailType == MigrateEmailType.YAHOOMAIL)
                        {
                            strMsgPart = Resources.IMAP_YAHOO_FIELD;
                            imapHostName = Resources.IMAP_YAHOO_SERVER;
                            imapPort = 993;
                        }
                        else if (selectedEmailType == MigrateEmailType.OFFICE365 || selectedEmailType == MigrateEmailType.OUTLOOKCOM)
                        {
                            if (hostTextBox.Text.Trim() == string.Empty || portTextBox.Text.Trim() == string.Empty)
                            {
                                string strIMAPWarning = string.Empty;
                                if (hostTextBox.Text.Trim() == string.Empty)
                                    strIMAPWarning = Resources.IMAP_SERVER_NAME;
                                else
                                    strIMAPWarning = Resources.IMAP_PORT;
                                MessageBox.Show(strIMAPWarning, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                batchModeCheckBox.Checked = false;
                                ResetControls();
                                return;
                            }
                            else
                            {
                                strMsgPart = "";
                                imapHostName = hostTextBox.Text;
                                int.TryParse(portTextBox.Text, out imapPort);
                            }
                        }
                        strUsername = userNameTextBox.Text;
                        strPassword = passwordTextBox.Text;
                        string strValidEmailAddress = strUsername;

                        // strMsgPart is appended when the lowercased, trimmed name does not
                        // already contain it. For Office 365 and Outlook.com it is empty, and
                        // Contains with an empty string is always true, so the typed name is used
                        // unchanged.
                        if (strValidEmailAddress.ToLower().Trim().Contains(strMsgPart))
                            imapClient = new ImapClient(imapHostName, imapPort, strValidEmailAddress, strPassword);
                        else
                        {
                            imapClient = new ImapClient(imapHostName, imapPort, strValidEmailAddress + strMsgPart, strPassword);
                            strValidEmailAddress = strValidEmailAddress + strMsgPart;
                        }
                        // The timeout is 40 seconds on this attempt and 30 on the retry.
                        // GetFolderInfo on INBOX is the first request made on the client; if it
                        // throws, control goes to the retry path.
                        imapClient.Timeout = 40000;
                        imapClient.GetFolderInfo("INBOX");
                        // The destination text box value is the server folder name. If creating it
                        // fails, the name is prefixed with the ALL_EMAILS resource and created
                        // again, CreateMapping records it and blnIsRootCreated is set. A failure
                        // of that second create goes to the retry path.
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
                        // strUsername takes the address actually used, including any appended
                        // strMsgPart, only after the folder step has succeeded.
                        strUsername = strValidEmailAddress;
                    }
                    catch
                    {
                        // The retry logs in with strUsername, which the first attempt set to the
                        // typed name without strMsgPart, and repeats the same folder check and
                        // creation. On success strUsername keeps that typed form.
                        try
                        {
                            if (imapClient != null) imapClient.Dispose();
                            imapClient = new ImapClient(imapHostName, imapPort, strUsername, strPassword);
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
                            // If the retry also fails, the account-type warning is shown as in
                            // IMAPOption, Yahoo also opens its resource URL, and the controls are
                            // reset.
                            if (selectedEmailType == MigrateEmailType.IMAP || selectedEmailType == MigrateEmailType.GMAIL)
                            {
                                MessageBox.Show(Resources.IMAP_NOT_ENABLED, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else if (selectedEmailType == MigrateEmailType.YAHOOMAIL)
                            {
                                MessageBox.Show(Resources.YAHOO_IMAP_NOT_ENABLED, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                Process.Start(Resources.Website_Yahoo_API);
                            }
                            else if (selectedEmailType == MigrateEmailType.OFFICE365 || selectedEmailType == MigrateEmailType.OUTLOOKCOM)
                            {
                                MessageBox.Show(Resources.OTHER_IMAP_NOT_ENABLED, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            batchModeCheckBox.Checked = false;
                            ResetControls();
                            return;
                        }
                    }

                    // Same hand-off as IMAPOption: progress updates in visible batch mode,
                    // otherwise the worker starts.
                    if (batchModeCheckBox.Checked == true && batchModeCheckBox.Visible == true)
                    {
                        UpdateProgress(0);
                        UpdateProgress(1);
                    }
                    else
                    {
                        StartMailCreation();
                    }

                }
                catch
                {
                    MessageBox.Show(Resources.CHECK_CONNECTION, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    ResetControls();
                }
            }    
        }

        /// <summary>
        /// Changes controls only on the UI thread; when called from another thread, it re-enters
        /// itself through Invoke, which blocks until the UI thread has run it. On the UI thread it
        /// creates a worker for ProcessIMAPContent, shows the processing text on nextButton and
        /// disables the browse, user, password, host and port controls. It then starts the thread;
        /// any failure calls ResetControls.
        /// </summary>
        private void StartMailCreation()
        {
            try
            {
                // formatPanel's InvokeRequired serves as the thread check for every control
                // changed below.
                if (!formatPanel.InvokeRequired)
                {
                    nextButton.Enabled = true;
                    // workerThread is a shared field, so each call replaces the reference to any
                    // earlier worker. A thread created this way is a foreground thread by default
                    // and keeps the process alive until ProcessIMAPContent returns.
                    workerThread = new System.Threading.Thread(new System.Threading.ThreadStart(ProcessIMAPContent));
                    if (workerThread != null)
                    {
                        nextButton.Text = Resources.PROCESSING;
                        browseOutputButton.Enabled = false;
                        userNameTextBox.Enabled = false;
                        passwordTextBox.Enabled = false;
                        hostTextBox.Enabled = false;
                        portTextBox.Enabled = false;
                    }
                    // The thread starts only after the controls are updated, so they are already
                    // disabled when ProcessIMAPContent begins.
                    workerThread.Start();
                }
                else
                {
                    this.Invoke(new MethodInvoker(StartMailCreation));
                }
            }
            catch
            {
                ResetControls();
            }
            
        }
    }
}
