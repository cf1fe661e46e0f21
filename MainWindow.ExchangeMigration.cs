/*
 * Copies a tree of exported mailbox folders from the source directory into Exchange through the
 * EWS client, one srcMboxFiles entry at a time. For each entry, the path below strSourceDirectory
 * becomes a backslash-joined folder_name. Flags and marker files guess the item kind, and a target
 * ExchangeFolderInfo is found or created before ReadFolderStructure moves the content. With all
 * mailboxes selected, the first path segment picks an account from the parallel contactNames and
 * accountEntries lists, and the client impersonates it, replacing sourceMailbox so every
 * well-known folder URI points at that user. Flat migration maps folders onto the mailbox's own
 * well-known folders; otherwise everything lands under a new root named after the destination box.
 * The run ends with summary dialogs, log lines and the log file opened in Notepad.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Clients.Exchange;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        private void MoveToExchangeEx()
        {
            try
            {
                // The destination name is the text box value plus "_&_" plus the last segment of
                // the source directory. For destination "Import" and source "C:\Export\Users" it
                // becomes "Import_&_Users"; with no separator in the source path the suffix is
                // empty, giving "Import_&_".
                string rootfolder = this.destinationTextBox.Text;
                string folder_name = string.Empty;
                // LastIndexOfAny accepts both separators, so "C:/Export/Users" and
                // "C:\Export\Users" give the same suffix.
                int k = this.strSourceDirectory.LastIndexOfAny(new[] { '\\', '/' });
                if (k != -1)
                {
                    folder_name = this.strSourceDirectory.Substring((k + 1));
                }
                rootfolder = rootfolder + "_&_" + folder_name;
                // Kept in mStrDestinationFolder because the non-flat branch later prefixes every
                // created folder name with it.
                this.mStrDestinationFolder = rootfolder;

                // baseLen marks where the relative part of every srcMboxFiles entry begins; the
                // entries are expected to start with strSourceDirectory.
                int baseLen = this.strSourceDirectory.Length;

                // blFlatBoxFlag stays true only while every scanned entry sits under the same
                // first subfolder; once cleared it is never set back to true.
                bool blFlatBoxFlag = true;

                #region "MoveToExchange ASPOSE"
                // With a single mailbox, the target root is resolved once, before the loop,
                // against the current Client and sourceMailbox.
                if ((this.allMailboxesCheckBox.Checked == false))
                {
                    #region "create rootfolder"

                    // ewsClient is only another reference to Client, not a separate connection.
                    IEWSClient ewsClient = this.Client;

                    String rootfolderpath = string.Empty;
                    // Public-folder mode parents the root on the mailbox root URI; otherwise the
                    // fixed path \Privatefolders is used.
                    if (this.chkboxPublicFolders.Checked)
                    {
                        rootfolderpath = this.sourceMailbox.RootUri;
                    }
                    else
                    {
                        rootfolderpath = @"\Privatefolders";
                    }



                    // Flat mode creates no new root. It only checks whether all entries share one
                    // top subfolder and then points exchangeFolder at the parent path itself.
                    if (this.chkFlatMigration.Checked)
                    {
                        try
                        {
                            string strLoopFoldername = string.Empty;
                            string strPrevFoldername = string.Empty;
                            // Each entry's part after the first separator at or beyond baseLen is
                            // compared with the first segment of entry 0. Example: for source
                            // "C:\Exp", entries "C:\Exp\Alice\Inbox" and "C:\Exp\Alice\Sent" both
                            // start with "Alice", so the flag stays true. Adding
                            // "C:\Exp\Bob\Inbox" clears it and stops the scan.
                            for (int i = 0; (i
                                        <= (this.srcMboxFiles.Count - 1)); i++)
                            {
                                k = this.srcMboxFiles[i].ToString().IndexOfAny(new[] { '\\', '/' }, baseLen);
                                if ((k != -1))
                                {
                                    strLoopFoldername = this.srcMboxFiles[i].ToString().Substring((k + 1));
                                    // The test is a plain prefix match, so "Alice2\Inbox" also
                                    // passes against "Alice". If entry 0 has no separator after
                                    // the source directory, strPrevFoldername stays empty; IndexOf
                                    // with an empty string returns 0, so no later entry can clear
                                    // the flag.
                                    if ((i > 0))
                                    {
                                        if ((strLoopFoldername.IndexOf(strPrevFoldername, 0) != 0))
                                        {
                                            blFlatBoxFlag = false;

                                            break;
                                        }
                                    }
                                    else
                                    {
                                        strPrevFoldername = strLoopFoldername;
                                        // Only the first segment of entry 0 is kept as the
                                        // reference prefix, e.g. "Alice\Inbox" keeps "Alice".
                                        k = strPrevFoldername.IndexOfAny(new[] { '\\', '/' }, 0);
                                        if ((k != -1))
                                        {
                                            strPrevFoldername = strPrevFoldername.Substring(0, k);
                                        }
                                    }
                                }

                            }
                        }
                        catch (Exception)
                        {
                        }
                        // exchangeFolder is stored on the form; in flat mode it is the parent path
                        // itself, not a newly created folder.
                        this.exchangeFolder = ewsClient.GetFolderInfo(rootfolderpath);
                    }
                    else
                    {
                        // Non-flat single-mailbox runs create the root, e.g. "Import_&_Users",
                        // directly under the chosen parent. A failure here is outside the
                        // per-entry handlers, so it reaches the outermost catch and ends the run
                        // before any entry is copied.
                        this.exchangeFolder = ewsClient.CreateFolder(rootfolderpath, rootfolder);
                    }

                    #endregion
                }
                #endregion

                // previoususername suppresses repeated log lines while consecutive entries map to
                // the same account.
                string previoususername = string.Empty;
                // Every entry is handled on its own. The nested catches swallow or log failures
                // and move on to the next index; only isCancelled breaks out early.
                for (int i = 0; (i
                            <= (this.srcMboxFiles.Count - 1)); i++)
                {
                    try
                    {

                        bool baddfolder = false;
                        if (this.allMailboxesCheckBox.Checked == true)
                        {
                            if (hasMailboxList == true)
                            {
                                try
                                {

                                    baddfolder = true;
                                    string strImpUser = string.Empty;
                                    string strUserFolder = this.srcMboxFiles[i].ToString();
                                    // Substring at Length + 1 skips the separator after the source
                                    // directory. An entry no longer than the directory path throws
                                    // here; the catch around this block swallows it, and the entry
                                    // is still processed further down with whatever mailbox is
                                    // current.
                                    strUserFolder = strUserFolder.Substring(((this.strSourceDirectory.Length + 1)));
                                    k = strUserFolder.IndexOfAny(new[] { '\\', '/' });
                                    if (k != -1)
                                    {
                                        strUserFolder = strUserFolder.Substring(0, (k));
                                    }
                                    // An empty first segment, for example from a doubled
                                    // separator, skips the entry entirely.
                                    if ((strUserFolder == ""))
                                    {
                                        continue;
                                    }
                                    // contactNames and accountEntries are parallel lists. The
                                    // first name the user folder starts with, compared without
                                    // case, selects the address at the same index, and with no
                                    // match strImpUser stays empty. Order matters: with "user1"
                                    // listed before "user10", the folder "user10" matches "user1".
                                    for (int s = 0; (s
                                                <= (this.contactNames.Count - 1)); s++)
                                    {
                                        // A comparison that throws, such as one against a null
                                        // name, is ignored, and the next name is tried.
                                        try
                                        {
                                            if (strUserFolder.IndexOf(this.contactNames[s], 0, (strUserFolder.Length), StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                strImpUser = this.accountEntries[s];

                                                break;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // Entries that resolve to the one fixed address compared here
                                    // are skipped without impersonation.
                                    if ((strImpUser != @"info@mailhost.example"))
                                    {
                                        try
                                        {
                                            // If impersonation fails, the reason is logged against
                                            // the user folder and the entry is skipped, with no
                                            // mailbox switch.
                                            try
                                            {
                                                // Impersonation is requested by SMTP address, so
                                                // strImpUser must hold a full address taken from
                                                // accountEntries.
                                                Client.ImpersonateUser(ItemChoice.SmtpAddress, strImpUser);
                                            }
                                            catch (Exception ex)
                                            {
                                                AppendLogLine(strUserFolder + " : " + ex.Message);
                                                continue;
                                            }
                                            // sourceMailbox is overwritten with the impersonated
                                            // user's info, so RootUri, InboxUri and every other
                                            // well-known URI used later in this iteration target
                                            // that user.
                                            ExchangeMailboxInfo mailInfo = Client.GetMailboxInfo(strImpUser);
                                            this.sourceMailbox = mailInfo;
                                            String strImpUserActual = strImpUser;
                                            // Folder name and address are logged only when the
                                            // account differs from the previous entry's, so a
                                            // user's consecutive folders produce a single pair of
                                            // lines.
                                            if ((strImpUserActual != previoususername))
                                            {
                                                if (strImpUserActual.Length > 0)
                                                {
                                                    try
                                                    {
                                                        string msg1 = string.Empty;
                                                        msg1 = "folder Name" + ":- " + strUserFolder;
                                                        AppendLogLine(msg1);
                                                        msg1 = "Email " + ":- " + strImpUserActual;
                                                        AppendLogLine(msg1);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                previoususername = strImpUserActual;
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            // Any other failure while switching mailbox, such as
                                            // GetMailboxInfo throwing, skips the entry.
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        continue;
                                    }


                                    // The per-user root is resolved again for the impersonated
                                    // mailbox. It repeats the single-mailbox logic above,
                                    // including the same flat-folder scan over all entries.
                                    IEWSClient ewsClient = this.Client;

                                    String rootfolderpath = string.Empty;
                                    if (this.chkboxPublicFolders.Checked)
                                    {
                                        rootfolderpath = this.sourceMailbox.RootUri;
                                    }
                                    else
                                    {
                                        rootfolderpath = @"\Privatefolders";
                                    }



                                    if (this.chkFlatMigration.Checked)
                                    {
                                        try
                                        {
                                            string strLoopFoldername = string.Empty;
                                            string strPrevFoldername = string.Empty;
                                            for (int _i = 0; (_i
                                                        <= (this.srcMboxFiles.Count - 1)); _i++)
                                            {
                                                k = this.srcMboxFiles[_i].ToString().IndexOfAny(new[] { '\\', '/' }, baseLen);
                                                if ((k != -1))
                                                {
                                                    strLoopFoldername = this.srcMboxFiles[_i].ToString().Substring((k + 1));
                                                    if ((_i > 0))
                                                    {
                                                        if ((strLoopFoldername.IndexOf(strPrevFoldername, 0) != 0))
                                                        {
                                                            blFlatBoxFlag = false;

                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        strPrevFoldername = strLoopFoldername;
                                                        k = strPrevFoldername.IndexOfAny(new[] { '\\', '/' }, 0);
                                                        if ((k != -1))
                                                        {
                                                            strPrevFoldername = strPrevFoldername.Substring(0, k);
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        // In flat mode, the per-user exchangeFolder is again just
                                        // the parent path.
                                        this.exchangeFolder = ewsClient.GetFolderInfo(rootfolderpath);
                                    }
                                    else
                                    {
                                        // Unlike the single-mailbox case, an existing root with
                                        // this name is reused: FolderExists fills exchangeFolder
                                        // through its out parameter, and only a null result leads
                                        // to CreateFolder.
                                        ewsClient.FolderExists(rootfolderpath, rootfolder, out this.exchangeFolder);

                                        if ((this.exchangeFolder == null))
                                            this.exchangeFolder = ewsClient.CreateFolder(rootfolderpath, rootfolder);
                                    }
                                }
                                catch
                                {
                                }

                            }
                        }
                        else if ((hasMailboxList == true) & (blFlatBoxFlag == true))
                        {
                            string strUserFolder = this.srcMboxFiles[i].ToString();
                            strUserFolder = strUserFolder.Substring(((this.strSourceDirectory.Length + 1)));
                            k = strUserFolder.IndexOfAny(new[] { '\\', '/' });
                            if ((k != -1))
                            {
                                strUserFolder = strUserFolder.Substring(0, (k));
                                baddfolder = true;
                            }
                        }
                        else if ((hasMailboxList == false) & (blFlatBoxFlag == true))
                        {
                            baddfolder = true;
                        }

                        try
                        {
                            // Cancellation is checked only at the start of each entry; breaking
                            // here leads to the abnormal-termination message after the loop.
                            if ((this.isCancelled))
                            {
                                break;
                            }

                            string thirdName = string.Empty;
                            k = this.srcMboxFiles[i].ToString().LastIndexOfAny(new[] { '\\', '/' });
                            if ((k != -1))
                            {
                                thirdName = this.srcMboxFiles[i].ToString().Substring((k + 1));
                                k = thirdName.LastIndexOf('.');
                                if ((k != -1))
                                    thirdName = thirdName.Substring(0, (k));
                            }

                            string secondName = string.Empty;
                            folder_name = string.Empty;
                            string strpos = string.Empty;
                            // The four kind flags start false for every entry; the steps below
                            // only ever turn them on.
                            bool isContact = false;
                            bool isCalendar = false;
                            bool isTasklog = false;
                            bool isnote = false;
                            try
                            {
                                // strpos is the entry path relative to the source directory, with
                                // every "\Data" removed, e.g. "user1\Data\Inbox" becomes
                                // "user1\Inbox". A path shorter than the directory throws and
                                // leaves strpos empty.
                                strpos = this.srcMboxFiles[i].ToString().Substring((baseLen + 1));
                                if ((strpos.Length > 5))
                                {
                                    strpos = strpos.Replace(@"\Data", "");
                                }
                            }
                            catch
                            {
                                strpos = string.Empty;
                            }
                            // CheckFileRawLevel receives the four kind flags by reference before
                            // the marker-file checks below run.
                            CheckFileRawLevel(this.srcMboxFiles[i].ToString(), ref isContact, ref isCalendar, ref isnote, ref isTasklog);
                            try
                            {
                                // Marker files inside the entry folder that are larger than 200
                                // bytes set a kind flag: inbox.msg sets isContact, calendar.msg
                                // sets isCalendar, Task Logging.msg sets isTasklog and notes.msg
                                // sets isnote. A file of 200 bytes or less sets nothing, and a
                                // failing file check is ignored.
                                string chkfile = srcMboxFiles[i].ToString() + @"\inbox.msg";
                                if (System.IO.File.Exists(chkfile))
                                {
                                    FileInfo f = new FileInfo(chkfile);
                                    if (f.Length > 200)
                                    {
                                        isContact = true;
                                    }
                                }
                                string chkfile1 = srcMboxFiles[i].ToString() + @"\calendar.msg";
                                if (System.IO.File.Exists(chkfile1))
                                {
                                    FileInfo f = new FileInfo(chkfile1);
                                    if (f.Length > 200)
                                    {
                                        isCalendar = true;
                                    }
                                }
                                string chkfile2 = srcMboxFiles[i].ToString() + @"\Task Logging.msg";
                                if (System.IO.File.Exists(chkfile2))
                                {
                                    FileInfo f = new FileInfo(chkfile2);
                                    if (f.Length > 200)
                                    {
                                        isTasklog = true;
                                    }
                                }
                                string chkfile3 = srcMboxFiles[i].ToString() + @"\notes.msg";
                                if (System.IO.File.Exists(chkfile3))
                                {
                                    FileInfo f = new FileInfo(chkfile3);
                                    if (f.Length > 200)
                                    {
                                        isnote = true;
                                    }
                                }
                            }
                            catch
                            {
                            }
                            // checkEmptySpace takes strpos by reference before the level walk, so
                            // any rewrite it makes changes the segments split below.
                            checkEmptySpace(ref strpos);
                            // The level walk builds folder_name from strpos one segment at a time.
                            // It runs only when strSourceDirectory itself contains a separator;
                            // otherwise folder_name stays empty.
                            int iLevel = 0;
                            k = this.strSourceDirectory.LastIndexOfAny(new[] { '\\', '/' });
                            if ((k != -1))
                            {
                                while ((k != -1))
                                {
                                    // Each pass cuts off the leading segment. Every segment except
                                    // the last is appended to folder_name with a backslash, so
                                    // "user1/Inbox/Sub" gives the same result as
                                    // "user1\Inbox\Sub".
                                    k = strpos.IndexOfAny(new[] { '\\', '/' });
                                    if ((k != -1))
                                    {
                                        string origfolder = strpos.Substring(0, k);
                                        if (origfolder.Length > 5)
                                        {
                                            string strLast = origfolder.Substring((origfolder.Length - 5),
                                            5);
                                            if ((strLast == @"\Data"))
                                                origfolder = origfolder.Replace(@"\Data", "");
                                        }
                                        string srcfoldername = string.Empty;
                                        // With chkignorespace set, a non-empty result from
                                        // checkForEmptySpace replaces the segment; an empty result
                                        // keeps the original.
                                        if (this.chkignorespace.Checked)
                                        {
                                            srcfoldername = checkForEmptySpace(ref origfolder);
                                        }
                                        if ((srcfoldername.Length > 0))
                                        {
                                            origfolder = srcfoldername;
                                        }
                                        // Flat migration drops the first level, the user folder,
                                        // so the rest of the path maps onto the mailbox's own
                                        // folders.
                                        if (((iLevel == 0)
                                                    & this.chkFlatMigration.Checked))
                                        {
                                            origfolder = string.Empty;
                                        }
                                        // The length test avoids a leading backslash while
                                        // folder_name is still empty, including after a blanked
                                        // first level. Example: in flat mode, "user1\Inbox\Sub"
                                        // yields "Inbox" before the last level "Sub" is examined.
                                        if ((folder_name.Length == 0))
                                        {
                                            folder_name = (folder_name + origfolder);
                                        }
                                        else
                                        {
                                            folder_name = (folder_name + (@"\"
                                                            + origfolder));
                                        }
                                        // Remove(0, k + 1) also drops the separator, so the next
                                        // IndexOfAny finds the following one.
                                        strpos = strpos.Remove(0, (k + 1));
                                    }
                                    else
                                    {
                                        // The last level holds no backslash: test it as "\name".
                                        string strLastFolder = @"\" + strpos.ToLower();
                                        // The last segment is appended only if it is one of these
                                        // standard names compared in lower case, or if isContact,
                                        // isCalendar or isTasklog is already set; isnote does not
                                        // count. Example: non-flat "user1\Projects" with no flags
                                        // gives folder_name "user1", while "user1\Inbox" gives
                                        // "user1\Inbox".
                                        if ((strLastFolder.EndsWith(@"\inbox") == true)
                                            || (strLastFolder.EndsWith(@"\contacts") == true)
                                            || (strLastFolder.EndsWith(@"\sent items") == true)
                                            || (strLastFolder.EndsWith(@"\deleted items") == true)
                                            || (strLastFolder.EndsWith(@"\drafts") == true)
                                            || (strLastFolder.EndsWith(@"\outbox") == true)
                                            || (strLastFolder.EndsWith(@"\calendar") == true)
                                            || (strLastFolder.EndsWith(@"\journal") == true)
                                            || (strLastFolder.EndsWith(@"\junk e-mail") == true)
                                            || (strLastFolder.EndsWith(@"\tasks") == true)
                                            || (strLastFolder.EndsWith(@"\task logging") == true)
                                            || (strLastFolder.EndsWith(@"\notes") == true)
                                            || isContact
                                            || isCalendar
                                            || isTasklog)
                                        {
                                            // folder_name keeps the original casing of strpos,
                                            // even though the test above used lower case.
                                            secondName = strpos;
                                            if ((folder_name.Length
                                                        == 0))
                                            {
                                                folder_name = (folder_name + secondName);
                                            }
                                            else
                                            {
                                                folder_name = (folder_name + (@"\" + secondName));
                                            }
                                            if ((strpos.ToLower().EndsWith(@"\inbox") == true)
                                                || (strpos.ToLower().EndsWith(@"\contacts") == true)
                                                || (strpos.ToLower().EndsWith(@"\sent items") == true)
                                                || (strpos.ToLower().EndsWith(@"\deleted items") == true)
                                                || (strpos.ToLower().EndsWith(@"\drafts") == true)
                                                || (strpos.ToLower().EndsWith(@"\outbox") == true))
                                            {
                                                isContact = true;
                                            }
                                            else
                                            {
                                                if ((strpos.ToLower().EndsWith(@"\calendar") == true)
                                                    || (strpos.ToLower().EndsWith(@"\journal") == true)
                                                    || (strpos.ToLower().EndsWith(@"\junk e-mail") == true)
                                                    || (strpos.ToLower().EndsWith(@"\tasks") == true))
                                                {
                                                    isCalendar = true;
                                                }
                                            }
                                        }
                                        // Whether or not the last segment was appended, the walk
                                        // ends here. This break is the loop's only exit, since k
                                        // stays non-negative on every other pass.
                                        break;
                                    }
                                    // iLevel counts completed segments; only level 0 is treated
                                    // specially.
                                    iLevel = (iLevel + 1);
                                }
                            }
                            // folder_name passes through checkEmptySpace once more and is kept in
                            // strActualFolderName for other members of the form.
                            checkEmptySpace(ref folder_name);
                            this.strActualFolderName = folder_name;
                            // fInfo starts as a fresh instance. The path walks below read
                            // fInfo.Uri and fall back to the mailbox root while it is null.
                            ExchangeFolderInfo fInfo = new ExchangeFolderInfo();

                            try
                            {
                                // temporiginalFolder is the copy that the prefix rules below trim
                                // and rename; folder_name keeps the full path for the log and for
                                // ReadFolderStructure.
                                string temporiginalFolder = folder_name;
                                // Flat migration resolves folder_name onto sourceMailbox's
                                // existing well-known folders where possible. Missing subfolders
                                // are created with FolderExists followed by CreateFolder, so a
                                // second run finds and reuses them.
                                if (this.chkFlatMigration.Checked)
                                {
                                    // These lower-case markers, each with a leading backslash, are
                                    // matched case-insensitively against the folder path below;
                                    // with chkignorespace set, checkEmptySpaceXMl may rewrite them
                                    // first.
                                    string strDeleted = @"\deleted items";
                                    string strInbox = @"\inbox";
                                    string strOutbox = @"\outbox";
                                    string strDrafts = @"\drafts";
                                    string strSent = @"\sent items";
                                    string strCalendar = @"\calendar";
                                    string strInboxEnd = @"\inbox";
                                    if ((this.chkignorespace.Checked == true))
                                    {
                                        checkEmptySpaceXMl(ref strDeleted, ref strInbox, ref strOutbox, ref strDrafts, ref strSent, ref strCalendar, ref strInboxEnd);
                                    }

                                    try
                                    {

                                        string tempfol = folder_name;

                                        // Branch order matters: a single-segment notes name is
                                        // tested first, then isTasklog, then the standard
                                        // single-segment names, then isCalendar and isContact, and
                                        // finally the prefix rules. A folder "Inbox" with
                                        // isContact set, e.g. by inbox.msg, still goes to InboxUri
                                        // because the inbox test comes first, but with isTasklog
                                        // set it goes to the tasks branch.
                                        int slashPos = tempfol.IndexOf(@"\");
                                        // StartsWith is a prefix test, so with no backslash both
                                        // "Notes" and "Notes Archive" map to the mailbox's notes
                                        // folder.
                                        if (tempfol.ToLower().StartsWith("notes") && slashPos == -1)
                                        {
                                            fInfo = this.Client.GetFolderInfo(this.sourceMailbox.NotesUri);
                                        }
                                        else if (isTasklog)
                                        {

                                            // Task-log paths are recreated level by level as
                                            // Tasks-type folders. Example: "Work\Q1\Log" finds or
                                            // creates "Work" under RootUri, then "Q1" under Work,
                                            // then "Log" under Q1.
                                            strpos = tempfol;
                                            k = strpos.IndexOf(@"\");
                                            if (k == -1)
                                            {
                                                // A single-segment task-log name maps straight onto
                                                // the mailbox's default tasks folder.
                                                fInfo = this.Client.GetFolderInfo((sourceMailbox.TasksUri));
                                            }
                                            else
                                            {
                                                while ((k != -1))
                                                {
                                                    k = strpos.IndexOf(@"\");
                                                    if ((k != -1))
                                                    {
                                                        string subfolder = strpos.Substring(0, k);
                                                        // parentUri is the previous level's folder, or the
                                                        // mailbox root while fInfo has no Uri, as on the
                                                        // first level.
                                                        string parentUri = fInfo.Uri ?? sourceMailbox.RootUri;
                                                        // FolderExists reports a missing folder by leaving
                                                        // fInfo null, which triggers creation with the Tasks
                                                        // type.
                                                        this.Client.FolderExists(parentUri, subfolder, out fInfo);
                                                        if ((fInfo == null))
                                                        {
                                                            fInfo = this.Client.CreateFolder(parentUri, subfolder, ExchangeFolderType.Tasks);
                                                        }
                                                        // The consumed segment and its backslash are
                                                        // removed, so the next pass sees the following
                                                        // level.
                                                        strpos = strpos.Remove(0, (k + 1));
                                                    }
                                                    else
                                                    {

                                                        // If fInfo still has no Uri, the last segment is
                                                        // placed under the mailbox root instead of under an
                                                        // intermediate level.
                                                        if ((fInfo.Uri == null))
                                                        {
                                                            this.Client.FolderExists(sourceMailbox.RootUri, strpos, out fInfo);
                                                            if ((fInfo == null))
                                                            {
                                                                fInfo = this.Client.CreateFolder(this.sourceMailbox.RootUri, strpos, ExchangeFolderType.Tasks);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // folderUri is copied first because the FolderExists
                                                            // call overwrites fInfo through its out parameter.
                                                            String folderUri = fInfo.Uri;
                                                            this.Client.FolderExists(folderUri, strpos, out fInfo);

                                                            if ((fInfo == null))
                                                            {
                                                                fInfo = this.Client.CreateFolder(folderUri, strpos, ExchangeFolderType.Tasks);
                                                            }
                                                        }
                                                        // The last segment ends the walk, and fInfo is then
                                                        // the target passed to ReadFolderStructure.
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        else if (tempfol.ToLower().StartsWith("inbox") && slashPos == -1)
                                            fInfo = this.Client.GetFolderInfo(this.sourceMailbox.InboxUri);
                                        else if (tempfol.ToLower().StartsWith("deleted items") && slashPos == -1)
                                            fInfo = this.Client.GetFolderInfo(this.sourceMailbox.DeletedItemsUri);
                                        else if (tempfol.ToLower().StartsWith("drafts") && slashPos == -1)
                                            fInfo = this.Client.GetFolderInfo(this.sourceMailbox.DraftsUri);
                                        else if (tempfol.ToLower().StartsWith("sent items") && slashPos == -1 || tempfol.ToLower().StartsWith("sent items") && slashPos == -1)
                                            fInfo = this.Client.GetFolderInfo(this.sourceMailbox.SentItemsUri);
                                        else if (tempfol.ToLower().StartsWith("outbox") && slashPos == -1)
                                            fInfo = this.Client.GetFolderInfo(this.sourceMailbox.OutboxUri);
                                        else if (tempfol.ToLower().StartsWith("journal") && slashPos == -1)
                                            fInfo = this.Client.GetFolderInfo(this.sourceMailbox.JournalUri);
                                        else if (isCalendar)
                                        {
                                            // Calendar paths use the same level-by-level walk as
                                            // the task-log branch, creating Appointments-type
                                            // folders; a single-segment name maps to CalendarUri.
                                            strpos = tempfol;
                                            k = strpos.IndexOf(@"\");
                                            if (k == -1)
                                            {
                                                fInfo = this.Client.GetFolderInfo(this.sourceMailbox.CalendarUri);
                                            }
                                            else
                                            {
                                                while ((k != -1))
                                                {
                                                    k = strpos.IndexOf(@"\");
                                                    if ((k != -1))
                                                    {
                                                        string subfolder = strpos.Substring(0, k);
                                                        string parentUri = fInfo.Uri ?? sourceMailbox.RootUri;
                                                        this.Client.FolderExists(parentUri, subfolder, out fInfo);
                                                        if ((fInfo == null))
                                                        {
                                                            fInfo = this.Client.CreateFolder(parentUri, subfolder, ExchangeFolderType.Appointments);
                                                        }
                                                        strpos = strpos.Remove(0, (k + 1));
                                                    }
                                                    else
                                                    {

                                                        if ((fInfo.Uri == null))
                                                        {
                                                            this.Client.FolderExists(sourceMailbox.RootUri, strpos, out fInfo);
                                                            if ((fInfo == null))
                                                            {
                                                                fInfo = this.Client.CreateFolder(this.sourceMailbox.RootUri, strpos, ExchangeFolderType.Appointments);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            String folderUri = fInfo.Uri;
                                                            this.Client.FolderExists(folderUri, strpos, out fInfo);

                                                            if ((fInfo == null))
                                                            {
                                                                fInfo = this.Client.CreateFolder(folderUri, strpos, ExchangeFolderType.Appointments);
                                                            }
                                                        }
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        else if ((isContact))
                                        {
                                            // Contact paths use the same walk again, with
                                            // Contacts-type folders and ContactsUri as the
                                            // single-segment target.
                                            strpos = tempfol;
                                            k = strpos.IndexOf(@"\");
                                            if (k == -1)
                                            {
                                                fInfo = this.Client.GetFolderInfo(this.sourceMailbox.ContactsUri);
                                            }
                                            else
                                            {
                                                while ((k != -1))
                                                {
                                                    k = strpos.IndexOf(@"\");
                                                    if ((k != -1))
                                                    {
                                                        string subfolder = strpos.Substring(0, k);
                                                        string parentUri = fInfo.Uri ?? sourceMailbox.RootUri;
                                                        this.Client.FolderExists(parentUri, subfolder, out fInfo);
                                                        if ((fInfo == null))
                                                        {
                                                            fInfo = this.Client.CreateFolder(parentUri, subfolder, ExchangeFolderType.Contacts);
                                                        }
                                                        strpos = strpos.Remove(0, (k + 1));
                                                    }
                                                    else
                                                    {

                                                        if ((fInfo.Uri == null))
                                                        {
                                                            this.Client.FolderExists(sourceMailbox.RootUri, strpos, out fInfo);
                                                            if ((fInfo == null))
                                                            {
                                                                fInfo = this.Client.CreateFolder(this.sourceMailbox.RootUri, strpos, ExchangeFolderType.Contacts);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            String folderUri = fInfo.Uri;
                                                            this.Client.FolderExists(folderUri, strpos, out fInfo);

                                                            if ((fInfo == null))
                                                            {
                                                                fInfo = this.Client.CreateFolder(folderUri, strpos, ExchangeFolderType.Contacts);
                                                            }
                                                        }
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Remaining multi-level paths are flattened into one
                                            // folder whose name joins the segments with "_&_". The
                                            // prefix the path starts with decides the parent
                                            // folder.
                                            string folder_namechange = string.Empty;
                                            // Example: "Top of Outlook data file\Inbox\Projects"
                                            // loses its first "\Inbox" (6 characters) and becomes
                                            // "Top of Outlook data file_&_Projects" under
                                            // \Privatefolders.
                                            if (temporiginalFolder.IndexOf(@"Top of Outlook data file\", System.StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                int index = temporiginalFolder.IndexOf(@"\Inbox", System.StringComparison.OrdinalIgnoreCase);
                                                if ((index != -1))
                                                {
                                                    temporiginalFolder = temporiginalFolder.Remove(index, 6);
                                                }
                                                folder_namechange = temporiginalFolder.Replace(@"\", @"_&_");
                                                // This prefix is placed under \Privatefolders
                                                // whatever the public-folder setting.
                                                this.Client.FolderExists(@"\Privatefolders", folder_namechange, out fInfo);
                                                if ((fInfo == null))
                                                    fInfo = this.Client.CreateFolder(@"\Privatefolders", folder_namechange);
                                            }
                                            else if (temporiginalFolder.IndexOf(@"\Top of Personal Folders\", System.StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                int index = temporiginalFolder.IndexOf(@"\Top of Personal Folders\", System.StringComparison.OrdinalIgnoreCase);
                                                if ((index != -1))
                                                {
                                                    temporiginalFolder = temporiginalFolder.Remove(index, 6);
                                                }
                                                folder_namechange = temporiginalFolder.Replace(@"\", @"_&_");
                                                // Names matched by this prefix are placed inside the
                                                // notes folder.
                                                this.Client.FolderExists(this.sourceMailbox.NotesUri, folder_namechange, out fInfo);
                                                if ((fInfo == null))
                                                    fInfo = this.Client.CreateFolder(this.sourceMailbox.NotesUri, folder_namechange);
                                            }
                                            else if (temporiginalFolder.IndexOf(@"\Top of Archive Folders\", System.StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                int index = temporiginalFolder.IndexOf(@"\Top of Archive Folders\", System.StringComparison.OrdinalIgnoreCase);
                                                if ((index != -1))
                                                {
                                                    temporiginalFolder = temporiginalFolder.Remove(index, 6);
                                                }
                                                folder_namechange = temporiginalFolder.Replace(@"\", @"_&_");
                                                // Names matched by this prefix are placed inside the
                                                // tasks folder.
                                                this.Client.FolderExists(this.sourceMailbox.TasksUri, folder_namechange, out fInfo);
                                                if ((fInfo == null))
                                                    fInfo = this.Client.CreateFolder(this.sourceMailbox.TasksUri, folder_namechange);
                                            }
                                            else if (temporiginalFolder.IndexOf(@"Top of Archive Folders\Inbox\", System.StringComparison.OrdinalIgnoreCase) == 0 || temporiginalFolder.IndexOf(strInbox + @"\", System.StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                // The first "\inbox\" marker, including both its
                                                // separators, is cut out before the rest is joined
                                                // with "_&_" and placed under InboxUri.
                                                int index = temporiginalFolder.IndexOf(strInbox + @"\", System.StringComparison.OrdinalIgnoreCase);
                                                if ((index != -1))
                                                {
                                                    temporiginalFolder = temporiginalFolder.Remove(index, (strInbox.Length + 1));
                                                }
                                                folder_namechange = temporiginalFolder.Replace(@"\", @"_&_");
                                                this.Client.FolderExists(this.sourceMailbox.InboxUri, folder_namechange, out fInfo);
                                                if ((fInfo == null))
                                                    fInfo = this.Client.CreateFolder(this.sourceMailbox.InboxUri, folder_namechange);
                                            }
                                            else if (temporiginalFolder.IndexOf(@"Top of Archive Folders\Deleted Items", System.StringComparison.OrdinalIgnoreCase) == 0 || temporiginalFolder.IndexOf(strDeleted + @"\", System.StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                // Deleted-items names first lose the first "\deleted
                                                // items\" marker. If it is still present, the
                                                // 36-character archive prefix is then removed
                                                // together with any leading backslashes, and the
                                                // rest goes under DeletedItemsUri.
                                                int index = temporiginalFolder.IndexOf(strDeleted + @"\", System.StringComparison.OrdinalIgnoreCase);
                                                if ((index != -1))
                                                {
                                                    temporiginalFolder = temporiginalFolder.Remove(index, (strDeleted.Length + 1));
                                                }
                                                index = temporiginalFolder.IndexOf(@"Top of Archive Folders\Deleted Items", System.StringComparison.OrdinalIgnoreCase);
                                                if ((index != -1))
                                                {
                                                    temporiginalFolder = temporiginalFolder.Remove(index, 36).TrimStart('\\');
                                                }
                                                folder_namechange = temporiginalFolder.Replace(@"\", @"_&_");
                                                this.Client.FolderExists(this.sourceMailbox.DeletedItemsUri, folder_namechange, out fInfo);
                                                if ((fInfo == null))
                                                    fInfo = this.Client.CreateFolder(this.sourceMailbox.DeletedItemsUri, folder_namechange);
                                            }
                                            else if (temporiginalFolder.IndexOf(@"Top of Archive Folders\Drafts\", System.StringComparison.OrdinalIgnoreCase) == 0 || temporiginalFolder.IndexOf(strDrafts + @"\", System.StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                // Drafts are handled the same way, where 30 is the
                                                // length of the archive prefix including its
                                                // trailing backslash; the rest goes under DraftsUri.
                                                int index = temporiginalFolder.IndexOf(strDrafts + @"\", System.StringComparison.OrdinalIgnoreCase);
                                                if ((index != -1))
                                                {
                                                    temporiginalFolder = temporiginalFolder.Remove(index, (strDrafts.Length + 1));
                                                }
                                                index = temporiginalFolder.IndexOf(@"Top of Archive Folders\Drafts\", System.StringComparison.OrdinalIgnoreCase);
                                                if ((index != -1))
                                                {
                                                    temporiginalFolder = temporiginalFolder.Remove(index, 30);
                                                }
                                                folder_namechange = temporiginalFolder.Replace(@"\", @"_&_");
                                                this.Client.FolderExists(this.sourceMailbox.DraftsUri, folder_namechange, out fInfo);
                                                if ((fInfo == null))
                                                    fInfo = this.Client.CreateFolder(this.sourceMailbox.DraftsUri, folder_namechange);
                                            }
                                            else if (temporiginalFolder.IndexOf(@"Top of Archive Folders\Sent Items", System.StringComparison.OrdinalIgnoreCase) == 0 || temporiginalFolder.IndexOf(@"Sent\", System.StringComparison.OrdinalIgnoreCase) == 0 || temporiginalFolder.IndexOf(strSent + @"\", System.StringComparison.OrdinalIgnoreCase) == 0)
                                            {

                                                // Sent items accept three prefixes. The marker, the
                                                // 33-character archive prefix and a leading "Sent\"
                                                // are removed in that order before the name is
                                                // placed under SentItemsUri.
                                                int index = temporiginalFolder.IndexOf(strSent + @"\", System.StringComparison.OrdinalIgnoreCase);
                                                if ((index != -1))
                                                {
                                                    temporiginalFolder = temporiginalFolder.Remove(index, (strSent.Length + 1));
                                                }
                                                index = temporiginalFolder.IndexOf(@"Top of Archive Folders\Sent Items", System.StringComparison.OrdinalIgnoreCase);
                                                if ((index != -1))
                                                {
                                                    temporiginalFolder = temporiginalFolder.Remove(index, 33).TrimStart('\\');
                                                }
                                                index = temporiginalFolder.IndexOf(@"Sent\", System.StringComparison.OrdinalIgnoreCase);
                                                if ((index != -1))
                                                {
                                                    temporiginalFolder = temporiginalFolder.Remove(index, 5);
                                                }
                                                folder_namechange = temporiginalFolder.Replace(@"\", @"_&_");
                                                this.Client.FolderExists(this.sourceMailbox.SentItemsUri, folder_namechange, out fInfo);
                                                if ((fInfo == null))
                                                    fInfo = this.Client.CreateFolder(this.sourceMailbox.SentItemsUri, folder_namechange);
                                            }
                                            else if (temporiginalFolder.IndexOf(@"Top of Archive Folders\Outbox", System.StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                // Outbox, Journal and Junk E-Mail names drop their
                                                // archive prefix (29, 30 and 34 characters, each
                                                // that prefix's length) and any leading backslashes.
                                                // They then go under the matching well-known folder.
                                                int index = temporiginalFolder.IndexOf(@"Top of Archive Folders\Outbox", System.StringComparison.OrdinalIgnoreCase);
                                                if ((index != -1))
                                                {
                                                    temporiginalFolder = temporiginalFolder.Remove(index, 29).TrimStart('\\');
                                                }
                                                folder_namechange = temporiginalFolder.Replace(@"\", @"_&_");
                                                this.Client.FolderExists(this.sourceMailbox.OutboxUri, folder_namechange, out fInfo);
                                                if ((fInfo == null))
                                                    fInfo = this.Client.CreateFolder(this.sourceMailbox.OutboxUri, folder_namechange);
                                            }
                                            else if (temporiginalFolder.IndexOf(@"Top of Archive Folders\Journal", System.StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                int index = temporiginalFolder.IndexOf(@"Top of Archive Folders\Journal", System.StringComparison.OrdinalIgnoreCase);
                                                if ((index != -1))
                                                {
                                                    temporiginalFolder = temporiginalFolder.Remove(index, 30).TrimStart('\\');
                                                }
                                                folder_namechange = temporiginalFolder.Replace(@"\", @"_&_");
                                                this.Client.FolderExists(this.sourceMailbox.JournalUri, folder_namechange, out fInfo);
                                                if ((fInfo == null))
                                                    fInfo = this.Client.CreateFolder(this.sourceMailbox.JournalUri, folder_namechange);
                                            }
                                            else if (temporiginalFolder.IndexOf(@"Top of Archive Folders\Junk E-Mail", System.StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                int index = temporiginalFolder.IndexOf(@"Top of Archive Folders\Junk E-Mail", System.StringComparison.OrdinalIgnoreCase);
                                                if ((index != -1))
                                                {
                                                    temporiginalFolder = temporiginalFolder.Remove(index, 34).TrimStart('\\');
                                                }
                                                folder_namechange = temporiginalFolder.Replace(@"\", @"_&_");
                                                this.Client.FolderExists(this.sourceMailbox.JunkeMailsUri, folder_namechange, out fInfo);
                                                if ((fInfo == null))
                                                    fInfo = this.Client.CreateFolder(this.sourceMailbox.JunkeMailsUri, folder_namechange);
                                            }
                                            else
                                            {

                                                // Any other path becomes one root-level folder of
                                                // sourceMailbox, e.g. "Projects\Old" turns into
                                                // "Projects_&_Old".
                                                string strTargetName = temporiginalFolder.Replace(@"\", "_&_");
                                                try
                                                {

                                                    this.Client.FolderExists(this.sourceMailbox.RootUri, strTargetName, out fInfo);
                                                    if ((fInfo == null))
                                                        fInfo = this.Client.CreateFolder(this.sourceMailbox.RootUri, strTargetName);
                                                }
                                                catch (Exception)
                                                {
                                                    // If the lookup or creation above throws, the form's
                                                    // strOrigFolderName is used as the name instead. A
                                                    // failure here reaches the catch that logs the
                                                    // folder and skips the entry.
                                                    this.Client.FolderExists(this.sourceMailbox.RootUri, this.strOrigFolderName, out fInfo);
                                                    if ((fInfo == null))
                                                        fInfo = this.Client.CreateFolder(this.sourceMailbox.RootUri, this.strOrigFolderName);
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                        // The lookup failed: the catch below logs it and skips the folder.
                                        throw;
                                    }


                                }
                                else
                                {
                                    // Without flat migration, every entry gets a new folder named
                                    // mStrDestinationFolder plus "_&_" plus folder_name with
                                    // backslashes replaced. For example, "Import_&_Users" with
                                    // "user1\Contacts" gives "Import_&_Users_&_user1_&_Contacts".
                                    // The kind flags, checked in the order contact, calendar, task
                                    // log, note, choose the well-known parent and folder type.
                                    if (isContact)
                                    {
                                        string strorigfolder = folder_name.Replace(@"\", "_&_");
                                        string strorigfolderpath = this.mStrDestinationFolder + "_&_" + strorigfolder;
                                        // The slash-separator setting is turned off just for this
                                        // CreateFolder and then set back to true, the value
                                        // RefreshEwsConnection gives the client.
                                        this.Client.UseSlashAsFolderSeparator = false;
                                        fInfo = this.Client.CreateFolder(this.sourceMailbox.ContactsUri, strorigfolderpath, ExchangeFolderType.Contacts);
                                        this.Client.UseSlashAsFolderSeparator = true;
                                    }
                                    else if (isCalendar)
                                    {
                                        string strorigfolder = folder_name.Replace(@"\", "_&_");
                                        string strorigfolderpath = this.mStrDestinationFolder + "_&_" + strorigfolder;
                                        this.Client.UseSlashAsFolderSeparator = false;
                                        fInfo = this.Client.CreateFolder(this.sourceMailbox.CalendarUri, strorigfolderpath, ExchangeFolderType.Appointments);
                                        this.Client.UseSlashAsFolderSeparator = true;
                                    }
                                    else if (isTasklog)
                                    {
                                        string strorigfolder = folder_name.Replace(@"\", "_&_");
                                        string strorigfolderpath = this.mStrDestinationFolder + "_&_" + strorigfolder;
                                        this.Client.UseSlashAsFolderSeparator = false;
                                        fInfo = this.Client.CreateFolder(this.sourceMailbox.TasksUri, strorigfolderpath, ExchangeFolderType.Tasks);
                                        this.Client.UseSlashAsFolderSeparator = true;
                                    }
                                    else if (isnote)
                                    {
                                        string strorigfolder = folder_name.Replace(@"\", "_&_");
                                        string strorigfolderpath = this.mStrDestinationFolder + "_&_" + strorigfolder;
                                        this.Client.UseSlashAsFolderSeparator = false;
                                        fInfo = this.Client.CreateFolder(this.sourceMailbox.NotesUri, strorigfolderpath, ExchangeFolderType.Notes);
                                        this.Client.UseSlashAsFolderSeparator = true;
                                    }
                                    else
                                    {

                                        // Entries of no recognised kind go under the same parent
                                        // the root was resolved against: the mailbox root for
                                        // public folders, otherwise \Privatefolders. No
                                        // FolderExists check comes before these creations.
                                        string strorigfolder = folder_name.Replace(@"\", "_&_");
                                        string strorigfolderpath = this.mStrDestinationFolder + "_&_" + strorigfolder;
                                        string othersfolderpath = string.Empty;
                                        if (this.chkboxPublicFolders.Checked)
                                        {
                                            othersfolderpath = this.sourceMailbox.RootUri;
                                        }
                                        else
                                        {
                                            othersfolderpath = @"\Privatefolders";
                                        }
                                        fInfo = this.Client.CreateFolder(othersfolderpath, strorigfolderpath);
                                    }


                                }
                            }
                            catch (Exception ex)
                            {
                                // A failed lookup or creation is logged with the folder name and
                                // the entry is skipped, so ReadFolderStructure is never called
                                // without a resolved target folder.
                                AppendLogLine(folder_name + " : " + ex.Message);
                                continue;
                            }
                            // ReadFolderStructure receives the entry index, folder_name, the
                            // source path and the resolved fInfo as its target.
                            ReadFolderStructure(i, 23, null, null, null, folder_name, this.srcMboxFiles[i].ToString(), "", null, null, null, fInfo);
                        }
                        catch
                        {
                        }


                    }
                    catch
                    {
                    }
                }
                // After the loop, the dialog text and the closing log line depend only on
                // isCancelled. The notes line shows the destination name, except in flat mode,
                // where it is blanked.
                string msg;
                if (this.isCancelled)
                    msg = "This is abnormal termination of Migration process and may or may not be correct! \r\nPlease confirm by running last folder of Mailboxes.\r\nIs there any message should be in the last folder of Mailbox?";
                else
                    msg = "This is normal termination of Migration to Exchange itself!(free version!)\r\nPlease confirm by running last folder of Mailboxes.\r\nIs there any message should be in the last folder of Mailbox?";
                string notes = destinationTextBox.Text.Trim();
                if (chkFlatMigration.Checked)
                    notes = string.Empty;
                msg += "\r\nNotes: " + notes;
                try
                {
                    // The log records the notes and a termination line; any failure while logging
                    // is ignored.
                    AppendLogLine("Notes: " + notes);
                    if (this.isCancelled)
                        AppendLogLine("Abnormal termination of Migration process and may or may not be correct!");
                    else
                        AppendLogLine("Normal termination of Migration process and may or may not be correct!");
                }
                catch
                {
                }



                // ResetControls runs before the message boxes, which block until they are
                // dismissed.
                ResetControls();
                TopMostMessageBox.Show(msg, this.messageBoxCaption);

                // A second dialog follows only when hasSourceFolder is set; blFullTrialSaving
                // chooses its wording.
                if (this.hasSourceFolder)
                {
                    if (this.blFullTrialSaving)
                        msg = "If you want to save full trial results, you must purchase Microsoft Exchange Migration Tool for Rs.27508.42.";
                    else
                        msg = "If you want to save full results, you should purchase Microsoft Exchange Mailbox Manager for Live Exchange Servers software.";
                    DialogResult dr1 = TopMostMessageBox.Show(msg, this.messageBoxCaption);
                }
                // strInstallationPath is joined without a separator, so it must already end with
                // one for the log file to be found. The file is opened in Notepad only if it
                // exists.
                string logFile = (this.strInstallationPath + @"Exchange_Admin_LogInfo.txt");
                if (System.IO.File.Exists(logFile))
                {
                    Process.Start("notepad.exe", logFile);
                }
            }
            catch (Exception ex)
            {
                // Failures outside the per-entry handlers, such as creating the single-mailbox
                // root, end the run with the error text and reset the controls; the summary
                // dialogs are not shown then.
                MessageBox.Show(ex.Message);
                ResetControls();
            }
        }




    }
}
