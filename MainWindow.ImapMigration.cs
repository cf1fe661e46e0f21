/*
 * Migrates local mailbox folders to an IMAP server through either Chilkat's Imap or Aspose's
 * ImapClient; useImapCheckBox picks which one. ProcessIMAPContent may open a session first and
 * then walks srcMboxFiles. In visible batch mode it maps each entry's top folder to an account
 * through contactNames, accountEntries, batchUserNames and batchPasswords, and it reconnects
 * whenever that account changes. For each entry it builds a destination folder path and passes it,
 * with the source path and the active client, to ReadFolderStructure. Afterwards it closes the
 * session, writes summary lines with AppendLogLine, resets the controls, shows result dialogs and
 * runs OpenLog.bat if that file exists.
 */
using Aspose.Email.Clients.Imap;
using System;
using System.IO;
using System.Windows.Forms;

namespace PSTConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        #region"IMAP to MDaemon"
        #region"ProcessIMAPContent method"



        /// <summary>
        /// Runs the whole migration in one call. The outer try catches anything not handled further
        /// in, shows its message and calls ResetControls, so the form is not left in its running
        /// state after an unexpected error.
        /// </summary>
        private void ProcessIMAPContent()
        {
            try
            {
                // Saved once so each entry's path can be cut down to its part below the source
                // folder. For example, source "C:\Mail" (7 characters) and entry "C:\Mail\Inbox"
                // give Substring(8) = "Inbox".
                int intLengthOfsourcedir = strSourceDirectory.Length;
                // The useImapCheckBox setting decides which of these two clients is created.
                // Either one may still be null when the loop starts, for example in visible batch
                // mode where no early connection is made.
                Chilkat.Imap nimap = null;
                ImapClient client = null;
                // Starts true so that Chilkat uploads are not blocked before any connect has run.
                // After that it holds the result of the latest Connect or Login call.
                bool success = true;

                // An early connection is made unless the batch checkbox is both checked and
                // visible. In that case each login waits until the loop learns which account an
                // entry belongs to.
                bool blConnectNow = false;
                if (this.batchModeCheckBox.Checked)
                {
                    if (!this.batchModeCheckBox.Visible)
                    blConnectNow = true;
                }
                else
                    blConnectNow = true;

                if (blConnectNow == true)
                {
                    bool isConnected = false;
                    // With Gmail selected in these two modes no client is opened here, and uploads
                    // go through the first ReadFolderStructure branch inside the loop.
                    if (((this.installMode == "imap4migration") || (this.installMode == "gmailmigration")) && this.chk_Gmail.Checked)
                    {

                    }
                    else
                    {
                        if (this.useImapCheckBox.Checked)
                        {
                            try
                            {
                                // Any exception while creating or unlocking the Chilkat component
                                // shows an error and ends the method at once, before the loop,
                                // logging or ResetControls.
                                nimap = new Chilkat.Imap();
                                bool isUnlocked = nimap.UnlockComponent("CHILKAT_UNLOCK_CODE_PLACEHOLDER");
                            }
                            catch(Exception ex1)
                            {
                                MessageBoxButtons MessageBoxButton1 = MessageBoxButtons.OK;
                                DialogResult dialogresult2 = MessageBox.Show("Error In Registring chilkat Library. Please Contact Support", this.messageBoxCaption, MessageBoxButton1, MessageBoxIcon.Hand);
                                return;
                            }

                            // Chilkat always connects with SSL on the configured port. Connect's
                            // result is stored in both isConnected and success, so a failed
                            // connect blocks every Chilkat upload in the loop.
                            nimap.Ssl = true;
                            nimap.Port = this.imapPort;
                            success = isConnected = nimap.Connect(this.imapHostName);
                            if (isConnected)
                            {
                                // A failed login also clears success, with the same effect as a
                                // failed connect.
                                success = nimap.Login(strUsername, strPassword);
                                if (success == true)
                                {
                                    try
                                    {
                                        // In flat migration the mailbox named in
                                        // destinationTextBox is deleted right after login. Errors
                                        // are swallowed so that a mailbox that does not exist does
                                        // not stop the run.
                                        if (this.chkFlatMigration.Checked)
                                        {
                                            nimap.DeleteMailbox(this.destinationTextBox.Text);
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                        else
                        {
                            // The Aspose client gets host, port and credentials in its
                            // constructor. Its Timeout is in milliseconds, so 400000 allows 400
                            // seconds per operation.
                            client = new ImapClient(this.imapHostName, this.imapPort, strUsername, strPassword);
                            client.Timeout = 400000;
                            try
                            {
                                // Flat migration deletes the destination folder here as well.
                                // Failures, such as a folder that does not exist, are ignored.
                                if (this.chkFlatMigration.Checked)
                                {
                                    client.DeleteFolder(this.destinationTextBox.Text);
                                }
                            }
                            catch { }
                        }




                    }
                }

                // Holds the account whose session is open, so the loop reconnects only when an
                // entry belongs to a different account. It starts empty, so the first mapped entry
                // always triggers a connect.
                string strCurrentAccount = string.Empty;
                string strSaveLogMsg = string.Empty;
                // Each entry in srcMboxFiles is a path under strSourceDirectory, which is why the
                // Substring calls below can skip its length plus one separator.
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    // Per-account routing happens only in visible batch mode. Otherwise every
                    // entry uses the session opened before the loop.
                    if (this.batchModeCheckBox.Checked && this.batchModeCheckBox.Visible)
                    {
                        // Called with -1 once for each entry in batch mode.
                        UpdateStatusLabel(-1);
                        if (this.hasUserSubfolders)
                        {
                            try
                            {
                                string strAccount = string.Empty;
                                // Takes the first folder below the source directory as the account
                                // key. For example, source "C:\Mail" and entry
                                // "C:\Mail\Sales\Inbox" give "Sales\Inbox", which is then cut at
                                // the first backslash to "Sales".
                                string strFolder = srcMboxFiles[i].ToString();
                                strFolder = strFolder.Substring(strSourceDirectory.Length + 1);
                                int intSlash = strFolder.IndexOf('\\');
                                if (intSlash != -1)
                                {
                                    strFolder = strFolder.Substring(0, intSlash);
                                }
                                // An entry lying directly in the source directory has no key and
                                // is skipped.
                                if (strFolder == "")
                                    continue;
                                // contactNames and accountEntries are read as parallel lists, and
                                // the index of the first case-insensitive match selects the
                                // account. Exceptions from a short accountEntries list are
                                // swallowed.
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
                                // A folder with no mapped account is skipped entirely, so nothing
                                // under it is uploaded.
                                if (strAccount == string.Empty)
                                    continue;
                                try
                                {
                                    bool blAccountFound = false;
                                    // The account must match a batchUserNames entry exactly,
                                    // including case. The matching batchPasswords entry at the
                                    // same index supplies the password. Both are written into
                                    // strUsername and strPassword, which the reconnect below
                                    // reads.
                                    for (int intAccount = 0; intAccount < this.batchUserNames.Count; intAccount++)
                                    {
                                        if (strAccount == this.batchUserNames[intAccount])
                                        {
                                            blAccountFound = true;
                                            strUsername = this.batchUserNames[intAccount];
                                            strPassword = this.batchPasswords[intAccount];
                                            break;
                                        }
                                    }
                                    // An account with no credentials is skipped rather than sent
                                    // with the previous login.
                                    if (!blAccountFound)
                                        continue;
                                    string strAccountName = strAccount;
                                    // Reconnection happens only when the account changes. Entries
                                    // of one account that sit next to each other share a session,
                                    // while entries that alternate between accounts log out and in
                                    // again each time.
                                    if (strAccountName != strCurrentAccount)
                                    {
                                        // Two log lines are written for each account switch: the
                                        // source folder and the account it goes to.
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
                                        strCurrentAccount = strAccountName;
                                        // Closes the previous session first. On the first switch
                                        // in batch mode no client exists yet, and the resulting
                                        // exception is swallowed.
                                        if (this.useImapCheckBox.Checked)
                                        {
                                            try
                                            {
                                                nimap.Disconnect();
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
                                                // Same unlock as before the loop. A failure here
                                                // ends the whole run, skipping the final disconnect,
                                                // logging and ResetControls.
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
                                            // success now reflects this account's connect and
                                            // login. If either fails, Chilkat uploads are skipped
                                            // for every entry until the next account switch
                                            // succeeds.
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
                                                            nimap.DeleteMailbox(this.destinationTextBox.Text);
                                                        }
                                                    }
                                                    catch { }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A new Aspose client is created per account; the old
                                            // one was disposed above. Flat migration again deletes
                                            // the destination folder for this account.
                                            client = new ImapClient(this.imapHostName, this.imapPort, strUsername, strPassword);
                                            client.Timeout = 400000;
                                            try
                                            {
                                                if (this.chkFlatMigration.Checked)
                                                {
                                                    client.DeleteFolder(this.destinationTextBox.Text);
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
                    // Builds the destination path and uploads one entry. Any exception here shows
                    // its message, resets the controls and ends the run without the final
                    // disconnect or summary.
                    try
                    {
                        string strDestFolder = string.Empty;
                        int intSeparator = -1;
                        // In flat migration the destination starts empty, so the path is built
                        // only from the entry's own subfolders below the account folder.
                        if (this.chkFlatMigration.Checked)
                        {
                            strDestFolder = string.Empty;
                        }
                        else
                        {
                            string strSourceFolderName = string.Empty;
                            // Non-flat destinations begin with destinationTextBox followed by the
                            // source folder's last name. For example, "Archive" and source
                            // "C:\Mail\Inbox(DIR)" give "Archive\Inbox(DIR)", and then
                            // "Archive\Inbox". Once the text ends in "(DIR)", Replace removes
                            // every occurrence of that marker, not only the last one.
                            intSeparator = strSourceDirectory.LastIndexOfAny(new[] { '\\', '/' });
                            if (intSeparator != -1)
                            {
                                strSourceFolderName = strSourceDirectory.Substring(intSeparator + 1);
                                strDestFolder = strSourceFolderName;
                                try
                                {
                                    strDestFolder = destinationTextBox.Text + @"\" + strDestFolder;
                                    if (strDestFolder.Length > 5)
                                    {
                                        string strLastFive = strDestFolder.Substring(strDestFolder.Length - 5, 5);
                                        if (strLastFive == "(DIR)")
                                            strDestFolder = strDestFolder.Replace("(DIR)", "");
                                    }
                                }
                                catch { }
                            }
                            else
                            {
                                // A source path with no separator maps straight onto the
                                // destinationTextBox folder.
                                strDestFolder = destinationTextBox.Text;
                            }
                        }
                        string strRelativePath = string.Empty;
                        bool blHasDocumentsFile = false;
                        bool blHasIndexFile = false;
                        try
                        {
                            // In flat migration the first component, the account folder, is
                            // dropped. For example, "Sales\Inbox\Projects" becomes
                            // "Inbox\Projects". Any exception leaves the relative path empty, so
                            // no subfolders are appended.
                            strRelativePath = srcMboxFiles[i].ToString().Substring(intLengthOfsourcedir + 1);
                            if (this.chkFlatMigration.Checked)
                            {
                                intSeparator = strRelativePath.IndexOfAny(new[] { '\\', '/' });
                                if (intSeparator != -1)
                                {
                                    strRelativePath = strRelativePath.Substring(intSeparator + 1);
                                }
                            }
                            // A documents.dat or index.idx file over 200 bytes inside the entry
                            // marks it as a folder that holds mail. This forces its last name into
                            // the destination path below.
                            if (File.Exists(srcMboxFiles[i] + "\\" + "documents.dat") == true && new FileInfo(srcMboxFiles[i] + "\\" + "documents.dat").Length > 200)
                            {
                                blHasDocumentsFile = true;
                            }
                            if (File.Exists(srcMboxFiles[i] + "\\" + "index.idx") == true && new FileInfo(srcMboxFiles[i] + "\\" + "index.idx").Length > 200)
                            {
                                blHasIndexFile = true;
                            }
                            // Strips a trailing "(DIR)" marker in the same way as for the
                            // destination, again removing every occurrence.
                            if (strRelativePath.Length > 5)
                            {
                                string strLastFive = strRelativePath.Substring(strRelativePath.Length - 5, 5);
                                if (strLastFive == "(DIR)")
                                    strRelativePath = strRelativePath.Replace("(DIR)", "");
                            }
                        }
                        catch { strRelativePath = string.Empty; }
                        bool blLeafAdded = false;
                        // intSeparator doubles as the loop condition. It must be non-negative on
                        // entry and is then recomputed from the relative path on each pass.
                        intSeparator = strSourceDirectory.LastIndexOfAny(new[] { '\\', '/' });
                        if (intSeparator != -1)
                        {
                            while (intSeparator != -1)
                            {
                                // Each leading component moves from the relative path onto the
                                // destination. For example, "Archive\Inbox" with relative
                                // "Work\Projects" becomes "Archive\Inbox\Work", leaving
                                // "Projects".
                                intSeparator = strRelativePath.IndexOfAny(new[] { '\\', '/' });
                                if (intSeparator != -1)
                                {
                                    string strSubFolder = strRelativePath.Substring(0, intSeparator);
                                    strDestFolder = strDestFolder + @"\" + strSubFolder;
                                    strRelativePath = strRelativePath.Remove(0, intSeparator + 1);
                                }
                                else
                                {
                                    // The last component is appended only when it has one of these
                                    // extensions or the entry holds a large documents or index
                                    // file. Otherwise the destination stays at the parent folder.
                                    if ((strRelativePath.ToLower().EndsWith(".msf")) || (strRelativePath.ToLower().EndsWith(".log")) || (strRelativePath.ToLower().EndsWith(".db")) || (strRelativePath.ToLower().EndsWith(".db-journal")) || (strRelativePath.ToLower().EndsWith(".idx")) || (strRelativePath.ToLower().EndsWith(".dcu")) || (strRelativePath.ToLower().EndsWith(".dct")) || (strRelativePath.ToLower().EndsWith(".ddl")) || (strRelativePath.ToLower().EndsWith(".dln")) || (strRelativePath.ToLower().EndsWith(".dmo")) || (strRelativePath.ToLower().EndsWith(".dsk")) || (strRelativePath.ToLower().EndsWith(".fls")) || blLeafAdded || blHasDocumentsFile || blHasIndexFile)
                                    {
                                        strDestFolder = strDestFolder + @"\" + strRelativePath;
                                        blLeafAdded = true;
                                    }
                                    // Stops once the last component has been handled, whether or
                                    // not it was appended.
                                    break;
                                }
                            }
                        }
                        // Cancellation is checked before each upload. break leaves the for loop,
                        // so the session is still closed and the summary still shown.
                        if (this.isCancelled) { break; }
                        if (((this.installMode == "imap4migration") || (this.installMode == "gmailmigration")) && this.chk_Gmail.Checked)
                        {
                            strDestFolder = strDestFolder.Replace("(DIR)", "");
                            // The Gmail path passes only nimap as the client; the other client
                            // arguments are null.
                            ReadFolderStructure(i, 21, null, null, null, strDestFolder, srcMboxFiles[i].ToString(), "", null, null, nimap, null);
                        }
                        else if (this.useImapCheckBox.Checked)
                        {
                            // Chilkat uploads run only while the latest connect and login
                            // succeeded. The session is stored in chilkatImap before
                            // ReadFolderStructure is called.
                            if (success)
                            {
                                if (this.isCancelled) { break; }
                                if (success == true)
                                {
                                    this.chilkatImap = nimap;

                                    strDestFolder = strDestFolder.Replace("(DIR)", "");
                                    ReadFolderStructure(i, 21, null, null, null, strDestFolder, srcMboxFiles[i].ToString(), "", null, null, nimap, null);
                                }
                            }
                        }
                        else
                        {
                            if (this.isCancelled) { break; }
                            try
                            {
                                {
                                    // In non-flat mode the root destinationTextBox folder is
                                    // created on the server if it is missing. This check runs for
                                    // every entry, and failures are ignored.
                                    if (!this.chkFlatMigration.Checked)
                                    {
                                        
                                        {
                                            if (!client.ExistFolder(this.destinationTextBox.Text))
                                            { client.CreateFolder(this.destinationTextBox.Text); }

                                        }
                                    }
                                }
                            }
                            catch { }
                            // The Aspose client and the current source path are stored in fields
                            // before the upload, and imapFolderItem is passed along with the
                            // client.
                            this.asposeImapClient = client; this.currentFilePath = srcMboxFiles[i].ToString();

                            strDestFolder = strDestFolder.Replace("(DIR)", "");
                            ReadFolderStructure(i, 21, null, null, null, strDestFolder, srcMboxFiles[i].ToString(), "", this.imapFolderItem, client, null, null);

                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        ResetControls();
                        return;
                    }
                }
                // Closes whichever client this run used. A null client from a skipped connect only
                // raises an exception that is swallowed.
                if (this.useImapCheckBox.Checked)
                {
                    try
                    {
                        nimap.Disconnect();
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

                // The summary's opening words depend on cancellation, and the destination line
                // added below depends on installMode. A mode not listed adds no destination line.
                if (this.isCancelled)
                {
                    strSaveLogMsg = "The Conversion was cancelled early. \n\nNumber of Mails Converted: ";
                }
                else
                {
                    strSaveLogMsg = "The Conversion was successful. \n\nNumber of Mails Converted: ";
                }
                string strDestPath = this.destinationTextBox.Text.Trim();
                // In flat migration each account's own folders are the target, so a fixed label
                // replaces the destinationTextBox text in the summary.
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
                    // The closing log line is chosen by installMode. Any other mode leaves
                    // strFinalMsg empty, and an empty line is logged.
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
                // The controls are reset before the blocking summary dialog appears.
                ResetControls();
                TopMostMessageBox.Show(strSaveLogMsg, this.messageBoxCaption);
                // When hasSourceFolder is set, a second dialog follows, and its text depends on
                // blFullTrialSaving.
                if (this.hasSourceFolder)
                {
                    if (this.blFullTrialSaving)
                        strSaveLogMsg = "NORROLOR.IMAP Trial products can be upgraded to full versions , The conversion process will start on Full mode of Products." + "\n" + "Please visit www.SydeTor.com , Purchase and download full versions";
                    else
                        strSaveLogMsg = "NORROLOR.IMAP Trial Edition products can limit to to other products, Please uninstall Trial and donwload and install full versions by purchaing or continue with Trial producsts";
                    DialogResult t2 = TopMostMessageBox.Show(strSaveLogMsg, this.messageBoxCaption);
                }
                // OpenLog.bat in the installation folder is started through cmd.exe only if the
                // file exists.
                string batFilePath = strInstallationPath + @"\OpenLog.bat";
                if (System.IO.File.Exists(batFilePath))
                {
                    System.Diagnostics.Process.Start("cmd.exe", batFilePath);
                }
            }
            catch (Exception ex)
            {
                // Catches exceptions from outside the per-entry handler, such as those thrown
                // while connecting before the loop.
                MessageBox.Show(ex.Message);
                ResetControls();
            }
        }
        #endregion

       
        #endregion




    }
}
