/*
 * Migrates a directory of raw mailbox folders into Exchange through the Aspose EWS client. For
 * each entry in srcMboxFiles it resolves or creates a target Exchange folder and passes it to
 * ReadFolderStructure. A destination name is first built from destinationTextBox and the last
 * segment of strSourceDirectory. In all-mailboxes mode, each folder's first path segment is
 * matched against contactNames to pick an account from accountEntries to impersonate, and
 * sourceMailbox is replaced with that account's mailbox. Per folder, content flags and the rebuilt
 * relative path decide between a well-known mailbox folder and a created hierarchy, with up to two
 * attempts per folder. Afterwards completion is logged, controls are reset, message boxes are
 * shown and a report folder may be opened.
 */
using System;
using System.Windows.Forms;

namespace PSTConverterWizard {
    public partial class MainWindow : System.Windows.Forms.Form {
        /// <summary>
        /// Runs the whole migration and reads shared fields: strSourceDirectory, srcMboxFiles,
        /// hasMailboxList, contactNames, accountEntries and the option checkboxes. It writes
        /// mStrDestinationFolder, exchangeFolder, sourceMailbox, strImpUserCurrent,
        /// strActualFolderName and the strBackup/blBackup fields, which the reconnect helper later
        /// reads. Nested empty catch blocks keep the loop moving, so one failing source folder does
        /// not stop the others.
        /// </summary>
        private void MigrateRawMailboxFolders()
        {
            // Anything that escapes the inner handlers, such as a CreateFolder failure during the
            // single-mailbox setup, lands in the catch at the end. That catch shows the message
            // and resets the controls, and no completion messages are shown.
            try
            {
                // Concatenating with "" yields a string even if Text were null, so the
                // concatenations below never see a null.
                string subFolder = "" + this.destinationTextBox.Text;
                string  baseFolder = "";
                // Either slash counts as a separator. For "C:\src\export" the last separator is
                // the '\' before "export", so baseFolder becomes "export". With no separator,
                // baseFolder stays "".
                int lIndex = strSourceDirectory.LastIndexOfAny(new[] { '\\', '/' });
                if (lIndex != -1) {baseFolder = strSourceDirectory.Substring(lIndex+1);}
                // The destination text and the source folder name are joined with '/'. For
                // example, "Dest" and "export" give "Dest/export", and an empty destination gives
                // "/export".
                subFolder = subFolder + @"/" + baseFolder;
                // The non-flat branch prefixes every created hierarchy with this value (see the
                // subHierFixAct lines).
                mStrDestinationFolder = subFolder;
                
                // Every entry in srcMboxFiles is expected to begin with strSourceDirectory.
                // baseLen is the offset where the relative part starts, at the separator just
                // after the directory.
                int baseLen = strSourceDirectory.Length;
                
                // Starts true and is only ever set to false, by the two scans below. Once false,
                // it blocks the two non-impersonation branches that set blAddFolder.
                bool blFlatBoxFlag = true;

                // In single-mailbox mode the parent folder is prepared once, before the loop. In
                // all-mailboxes mode the same work is redone per folder, after impersonation.
                if (!allMailboxesCheckBox.Checked)
                {
                    Aspose.Email.Clients.Exchange.WebService.IEWSClient ews = this.Client;
                    // Public folders hang under the current mailbox's RootUri; otherwise the
                    // literal "/root" path is used as the parent.
                    string strParentUri = "";
                    if(chkboxPublicFolders.Checked)
                        strParentUri = sourceMailbox.RootUri;
                    else
                        strParentUri = "/root";
                    
                    // Flat migration creates no wrapper folder. This scan only checks whether
                    // every folder shares the first entry's top-level segment, then the parent
                    // itself becomes exchangeFolder.
                    if (chkFlatMigration.Checked)
                    {
	                    try
                        {
                            string strLoopFoldername = "";
                            string strPrevFoldername = "";
                            

                            for (int mi = 0; mi < srcMboxFiles.Count; mi++)

                            {
                                
                                // The search starts at baseLen so that it lands on the separator
                                // right after the source directory. Any exception in the scan is
                                // swallowed by the empty catch, and the flag keeps the value it
                                // had reached.
                                lIndex = srcMboxFiles[mi].ToString().IndexOfAny(new[] { '\\', '/' }, baseLen);
                                if (lIndex != -1) { 
                                    strLoopFoldername = srcMboxFiles[mi].ToString().Substring(lIndex + 1);
                                   
                                    // Only the first entry sets strPrevFoldername. If that entry
                                    // has no separator after baseLen, strPrevFoldername stays "".
                                    // IndexOf("") returns 0, so every later entry then passes the
                                    // prefix test.
                                    if (mi > 0)
                                    {
                                        if (strLoopFoldername.IndexOf(strPrevFoldername, 0) != 0)
                                        {
                                            blFlatBoxFlag = false;
                                            break;
                                        }
                                    }
                                    else {
                                        strPrevFoldername = strLoopFoldername;
                                        lIndex = strPrevFoldername.IndexOfAny(new[] { '\\', '/' }, 0);
                                        if (lIndex != -1)
                                        {
                                            strPrevFoldername = strPrevFoldername.Substring(0, lIndex);
                                        }
                                    }
                                }

                            }
                        }
                        catch { }
                        // In flat mode the parent folder itself is the destination, looked up by
                        // URI rather than created.
                        exchangeFolder = ews.GetFolderInfo(strParentUri);
                    }
                    else {
                      // Creates the combined destination, such as "Dest/export", under the chosen
                      // parent.
                      exchangeFolder = ews.CreateFolder(strParentUri, subFolder);
                    }         
                }

                // strFolderName carries the current mailbox label into strBackupLabel.
                // strImpUserPrev remembers the last impersonated account, so the user-change log
                // lines are written only when the account changes.
                string strFolderName = "";
                string strImpUserPrev = "";
                
                // One pass per source folder. A `continue` in the impersonation block skips the
                // folder. The outer empty catch also skips a folder that throws, without stopping
                // the loop.
                for (int m = 0; m < srcMboxFiles.Count; m++)
                {
                   try
                    {
                       // Copied into blBackupBlankFlatFlag and handed to the reconnect helper.
                       // Only the mailbox-list branches and the no-list flat case set it to true.
                       bool blAddFolder = false;
                       if (allMailboxesCheckBox.Checked)
                       {
                           #region "SOAP-ImpersonateUserByStore"
                           // Without a mailbox list this block does nothing, and the folder goes
                           // straight on to path building with the current sourceMailbox.
                           if (hasMailboxList)
                           {
                               try
                               {
                                   blAddFolder = true;
                                   string strImpUser = "";
                                   string strUserFolder = srcMboxFiles[m].ToString();

                                   strUserFolder = strUserFolder.Substring(strSourceDirectory.Length + 1);
                                   lIndex = strUserFolder.IndexOfAny(new[] { '\\', '/' });
                                   if (lIndex != -1)
                                   {
                                       strUserFolder = strUserFolder.Substring(0, lIndex);

                                   }

                                   // An empty user segment means the folder sits directly in the
                                   // source directory; the `continue` further down skips it.
                                   if (strUserFolder != "")
                                   {
                                       // contactNames and accountEntries are parallel lists
                                       // indexed by mj. The first name that is a case-insensitive
                                       // prefix of the user segment supplies the account. For
                                       // example, the name "userA" matches both "userA" and
                                       // "userA_archive".
                                       for (int mj = 0; mj < contactNames.Count; mj++)
                                       {
                                           // A failure on one entry, such as accountEntries having
                                           // fewer items than contactNames, is ignored and the
                                           // search moves on to the next name.
                                           try
                                           {
                                               if (strUserFolder.IndexOf(contactNames[mj], 0, strUserFolder.Length, System.StringComparison.OrdinalIgnoreCase) == 0)
                                               {
                                                   strImpUser = accountEntries[mj];
                                                   break;
                                               }
                                           }
                                           catch
                                           {
                                           }
                                       }


                                       // Only an account entry of "-1" skips the folder here. When
                                       // no name matched, strImpUser is still "" and goes on to
                                       // the impersonation call.
                                       if ((strImpUser != "-1"))
                                       {
                                           try
                                           {
                                               Aspose.Email.Clients.Exchange.ExchangeMailboxInfo mailboxInfo;
                                               String strImpUserActual;

                                               try
                                               {
                                                   // Impersonation is by primary SMTP address.
                                                   // strImpUserCurrent is recorded so that the
                                                   // reconnect helper can impersonate the same account
                                                   // again after a reconnect.
                                                   Client.ImpersonateUser(Aspose.Email.Clients.Exchange.WebService.ItemChoice.PrimarySmtpAddress, strImpUser);
                                                   strImpUserCurrent = strImpUser;
                                               }
                                               catch (Exception imex) {

                                                   //Google OAUTH
                                                   if (imex.Message.IndexOf("Invalid credentials.", 0) != -1 ||
                                                       imex.Message.IndexOf("Server cannot process the request due to timeout.", 0) != -1 && tokenSession == "Google")
                                                   {
                                                       // Because && binds tighter than ||, "Invalid
                                                       // credentials." always triggers
                                                       // RefreshEwsConnection. The timeout message triggers
                                                       // it only when tokenSession is "Google". Every other
                                                       // error waits 5 seconds instead.
                                                       RefreshEwsConnection();
                                                   }
                                                   else {
                                                       System.Threading.Thread.Sleep(5000);
                                                   }

                                                   // This is the single retry. If it also throws, the
                                                   // catch below skips the whole source folder.
                                                   Client.ImpersonateUser(Aspose.Email.Clients.Exchange.WebService.ItemChoice.PrimarySmtpAddress, strImpUser);
                                                   strImpUserCurrent = strImpUser;
                                               }

                                               // Swapping sourceMailbox makes every later URI
                                               // lookup resolve inside the impersonated account's
                                               // mailbox. This includes RootUri, InboxUri, TasksUri
                                               // and the other well-known folders.
                                               mailboxInfo = Client.GetMailboxInfo(strImpUser);
                                               sourceMailbox = mailboxInfo;

                                               strImpUserActual = strImpUser;

                                               // Consecutive folders of the same account reuse the
                                               // impersonation without logging again. strFolderName
                                               // changes only when the account changes.
                                               if (strImpUserActual != strImpUserPrev)
                                               {
                                                   if (strImpUserActual.Length > 0)
                                                   {
                                                       // Logging failures are ignored, so a logging problem
                                                       // cannot stop the migration.
                                                       try
                                                       {
                                                           string strLogging = "";
                                                           strLogging = "Current user - " + "Before [ImpersonateUser] " + strUserFolder;
                                                           AppendLogLine(strLogging);
                                                           strLogging = "Current user - " + "After - [ImpersonateUser]  " + strImpUserActual;
                                                           AppendLogLine(strLogging);
                                                       }
                                                       catch { }
                                                   }
                                                   strFolderName = strUserFolder;
                                                   strImpUserPrev = strImpUserActual;
                                               }
                                           }
                                           catch (Exception)
                                           {
                                               // Any failure while impersonating or fetching
                                               // mailbox info drops this source folder and moves to
                                               // the next index.
                                               continue;
                                           }

                                       }
                                       else
                                       {
                                           continue;
                                       }


                                       // The same parent choice as in single-mailbox mode, but
                                       // RootUri now belongs to the impersonated mailbox.
                                       Aspose.Email.Clients.Exchange.WebService.IEWSClient ews = this.Client;
                                       String strParentUri = "";
                                       if (chkboxPublicFolders.Checked)
                                           strParentUri = sourceMailbox.RootUri;
                                       else
                                           strParentUri = "/root";

                                       // Repeats the flatness scan for every folder in this mode.
                                       // Because nothing sets blFlatBoxFlag back to true, a single
                                       // mismatch found earlier stays in effect.
                                       if (chkFlatMigration.Checked)
                                       {
	                                       try
                                           {

                                               String strLoopFoldername = "";
                                               String strPrevFoldername = "";
                                               // mj is reused here as the scan index over all of
                                               // srcMboxFiles, separate from the outer index m.
                                               for (int mj = 0; mj < srcMboxFiles.Count; mj++)
                                               {
                                                   lIndex = srcMboxFiles[mj].ToString().IndexOfAny(new[] { '\\', '/' }, baseLen);
                                                   if (lIndex != -1)
                                                   {
                                                       strLoopFoldername = srcMboxFiles[mj].ToString().Substring(lIndex + 1);
                                                       if (mj > 0)
                                                       {
                                                           if (strLoopFoldername.IndexOf(strPrevFoldername, 0) != 0)
                                                           {
                                                               blFlatBoxFlag = false;
                                                               break;
                                                           }
                                                       }
                                                       else
                                                       {
                                                           strPrevFoldername = strLoopFoldername;
                                                           lIndex = strPrevFoldername.IndexOfAny(new[] { '\\', '/' }, 0);
                                                           if (lIndex != -1)
                                                           {
                                                               strPrevFoldername = strPrevFoldername.Substring(0, lIndex);
                                                           }
                                                       }
                                                   }
                                               }

                                           }
                                           catch { }
                                           // Flat mode again targets the parent folder directly.
                                           exchangeFolder = ews.GetFolderInfo(strParentUri);

                                       }
                                       else
                                       {
                                          // FolderExists returns the existing wrapper through the
                                          // out parameter. CreateFolder runs only when that result
                                          // is null, so later folders of the same account do not
                                          // create duplicates.
                                          ews.FolderExists(strParentUri, subFolder,  out exchangeFolder);
                                          if(Object.ReferenceEquals(exchangeFolder,null))
                                             exchangeFolder = ews.CreateFolder(strParentUri, subFolder);

                                       }
                                   }
                                   else
                                   {
                                       continue;
                                   }
                               }
                               catch
                               {

                               }

                           }
                           #endregion

                           #region "SOAP - ImpersonateUserByBatch / Google Tenant"
                       }
                       else if (hasMailboxList & blFlatBoxFlag)
                   {
                       string strUserFolder = srcMboxFiles[m].ToString();
                       strUserFolder = strUserFolder.Substring(strSourceDirectory.Length + 1);
                       lIndex = strUserFolder.IndexOfAny(new[] { '\\', '/' });
                       if (lIndex != -1)
                       {
                           strUserFolder = strUserFolder.Substring(0, lIndex);
                           strFolderName = strUserFolder;
                           blAddFolder = true;
                       }

                   } else if (!hasMailboxList & blFlatBoxFlag)
                        {
                           blAddFolder = true;
                       }
                       #endregion

                    try
                       {
                           // Cancellation is checked once per folder, before any Exchange call.
                           // The break leaves the loop, and the completion text then reports an
                           // EML conversion.
                           if (this.isCancelled == true) { break; }
                           
                           string  subFolderOrg = "";
                           string  strFolderPath = "";
                           bool emailFolderFlag = false;
                           bool contactsFolderFlag = false;
                           bool calenderFolderFlag = false;
                           bool taskFolderFlag = false;

                           try {
                               strFolderPath = srcMboxFiles[m].ToString().Substring(baseLen + 1);
                               if (strFolderPath.Length > 5)
                               {
                                   strFolderPath = strFolderPath.Replace(@"\winmail", "");
                               }
                           }
                           catch {
                               strFolderPath = "";
                           }


                           // The four flags go by reference, so CheckFileRawLevel can set them.
                           // The JSON checks below can only turn a flag on, never off.
                           CheckFileRawLevel(srcMboxFiles[m].ToString(), ref contactsFolderFlag, ref calenderFolderFlag, ref emailFolderFlag, ref taskFolderFlag);
                           try
                           {
                               // A JSON file counts as content only when it is larger than 200
                               // bytes. A missing or smaller file leaves the flag as it was.
                               // srcMboxFiles[m] is turned into a string by the concatenation.
                               string strTmpFile = srcMboxFiles[m] + @"\" + "Mail.json";
                               if (System.IO.File.Exists(strTmpFile))
                               {
                                   System.IO.FileInfo fi = new System.IO.FileInfo(strTmpFile);
                                   if (fi.Length > 200)
                                   {
                                       emailFolderFlag = true;
                                   }
                               }
                               strTmpFile = srcMboxFiles[m] + @"\" + "Calendar.json";
                               if (System.IO.File.Exists(strTmpFile))
                               {
                                   System.IO.FileInfo fi = new System.IO.FileInfo(strTmpFile);
                                   if (fi.Length > 200)
                                   {
                                       calenderFolderFlag = true;
                                   }
                               }
                               strTmpFile = srcMboxFiles[m] + @"\" + "Task.json";
                               if (System.IO.File.Exists(strTmpFile))
                               {
                                   System.IO.FileInfo fi = new System.IO.FileInfo(strTmpFile);
                                   if (fi.Length > 200)
                                   {
                                       taskFolderFlag = true;
                                   }
                               }
                               strTmpFile = srcMboxFiles[m] + @"\" + "Contact.json";
                               if (System.IO.File.Exists(strTmpFile))
                               {
                                   System.IO.FileInfo fi = new System.IO.FileInfo(strTmpFile);
                                   if (fi.Length > 200)
                                   {
                                       contactsFolderFlag = true;
                                   }
                               }

                           }
                           catch
                           {
                           }
                           
                           checkEmptySpace(ref strFolderPath);

                           // Splits strFolderPath at each separator and rebuilds it into
                           // subFolderOrg joined with '/'. Trace "userA\Projects\Inbox": non-flat
                           // gives "userA/Projects/Inbox". Flat blanks level 0, which leaves
                           // subFolderOrg empty, so "Projects" is added with no leading slash,
                           // giving "Projects/Inbox".
                           int iLevel = 0;
                           // The loop runs only when strSourceDirectory contains a separator;
                           // otherwise subFolderOrg stays "".
                           lIndex = strSourceDirectory.LastIndexOfAny(new[] { '\\', '/' });
                           if (lIndex != -1)
                           {
                               do
                               {
                                   lIndex = strFolderPath.IndexOfAny(new[] { '\\', '/' });
                                   if (lIndex != -1)
                                   {
                                       string strLevelName = strFolderPath.Substring(0, lIndex);
                                       if(strLevelName.Length>5)
                                       {
                                           string strLast = strLevelName.Substring(strLevelName.Length - 5, 5);
                                           if (strLast == @"\winmail")
                                               strLevelName = strLevelName.Replace(@"\winmail", "");
                                       }
                                       string strSpacelessName = "";
                                       // With the ignore-space option, checkForEmptySpace may
                                       // return a replacement name. An empty result keeps the
                                       // original segment.
                                       if (chkignorespace.Checked)
                                       {
	                                       strSpacelessName = checkForEmptySpace(ref strLevelName);
                                       }
                                       if(strSpacelessName.Length > 0) strLevelName = strSpacelessName;

                                       // Flat migration drops the top-level segment (the user or
                                       // mailbox folder) from the rebuilt path.
                                       if (iLevel == 0 && chkFlatMigration.Checked)
                                       {
                                           strLevelName = "";
                                       }
                                       if (subFolderOrg.Length == 0)
                                       {
                                           subFolderOrg = subFolderOrg + strLevelName;
                                       }
                                       else
                                       {
                                           subFolderOrg = subFolderOrg + @"/" + strLevelName;
                                       }
                                       // Removes the consumed segment together with its separator,
                                       // so the next pass sees the remainder.
                                       strFolderPath = strFolderPath.Remove(0, lIndex + 1);
                                   }
                                   else
                                   {
                                       // The final segment is appended only when it ends in one of
                                       // these folder names or a contact, calendar or task flag is
                                       // set. Otherwise subFolderOrg names just the parent path.
                                       // For example, "userA\Archive" with no flags yields "userA"
                                       // in non-flat mode.
                                       if ((strFolderPath.ToLower().EndsWith("inbox")
                                           || strFolderPath.ToLower().EndsWith(".inbox")
                                           || strFolderPath.ToLower().EndsWith(".notes")
                                           || strFolderPath.ToLower().EndsWith(".sent")
                                           || strFolderPath.ToLower().EndsWith(".deleted")
                                           || strFolderPath.ToLower().EndsWith(".journal")
                                           || strFolderPath.ToLower().EndsWith(".drafts")
                                           || strFolderPath.ToLower().EndsWith(".outbox")
                                           || strFolderPath.ToLower().EndsWith(".sent_items")
                                           || strFolderPath.ToLower().EndsWith(".junk-e-mail")
                                           || strFolderPath.ToLower().EndsWith("junk-e-mail")
                                           || strFolderPath.ToLower().EndsWith("notes")) || contactsFolderFlag || calenderFolderFlag || taskFolderFlag)
                                       {
                                           string strLast = strFolderPath;
                                           if (subFolderOrg.Length == 0)
                                           {
                                               subFolderOrg = subFolderOrg + strLast;
                                           }
                                           else
                                           {
                                               subFolderOrg = subFolderOrg + @"/" + strLast;
                                           }

                                           // The suffix decides which flag is raised: inbox,
                                           // notes, sent, deleted and journal endings set
                                           // contactsFolderFlag, while drafts, outbox, sent_items
                                           // and junk endings set calenderFolderFlag. In the flat
                                           // branch these flags are tested only after the inbox
                                           // and well-known-prefix checks, so they decide the
                                           // target for paths not matched earlier.
                                           if (strLast.ToLower().EndsWith("inbox")
                                               || strLast.ToLower().EndsWith(".inbox")
                                               || strLast.ToLower().EndsWith(".notes")
                                               || strLast.ToLower().EndsWith(".sent")
                                               || strLast.ToLower().EndsWith(".deleted")
                                               || strLast.ToLower().EndsWith(".journal"))
                                           {
                                               contactsFolderFlag = true;
                                           }
                                           else if (strLast.ToLower().EndsWith(".drafts")
                                             || strLast.ToLower().EndsWith(".outbox")
                                             || strLast.ToLower().EndsWith(".sent_items")
                                             || strLast.ToLower().EndsWith(".junk-e-mail"))
                                           {
                                               calenderFolderFlag = true;
                                           }
                                       }

                                       // The last segment ends the split. iLevel is incremented
                                       // only after a segment that was split off at a separator.
                                       break;
                                   }
                                   iLevel = iLevel + 1;
                               } while (lIndex != -1);

                           }

                           // The whole rebuilt path goes through the same space handling as the
                           // source path did before the split.
                           checkEmptySpace(ref subFolderOrg);

                            // Publishes the resolved relative path in a shared field for code
                            // outside this method.
                            strActualFolderName = subFolderOrg;

                           // Starts as an empty ExchangeFolderInfo rather than null. The task,
                           // calendar and contact walks test targetFolder.Uri for null to tell
                           // whether any parent segment has been resolved yet.
                           Aspose.Email.Clients.Exchange.ExchangeFolderInfo targetFolder = new Aspose.Email.Clients.Exchange.ExchangeFolderInfo();
                           // These fields hold this folder's state so that
                           // CreateFolderAfterReconnect can redo the folder creation after a
                           // reconnect. blBackupEmailFolder and blBackupEMLFlag are not assigned
                           // in this method, so they carry whatever values they last held.
                           strBackupFolderName = subFolderOrg;
                           strBackupLabel = strFolderName;
                           blBackupBlankFlatFlag = blAddFolder;
                           blBackupContactFolder = contactsFolderFlag;
                           blBackupCalenderFolder = calenderFolderFlag;
                           blBackupTaskFolder = taskFolderFlag;
                           
                           // At most two attempts are made: a first failure sets callAgain and
                           // runs a second pass, and a third pass is stopped by the counter check.
                           // After the last attempt, targetFolder holds whatever the final attempt
                           // or reconnect left in it, and ReadFolderStructure still runs.
                           bool callAgain =true;
                           int insideCounter = 0;

                           while (callAgain)
                           {
                               callAgain = false;
                               insideCounter = insideCounter + 1;
                               if (insideCounter > 2) break;
                          
                               
                               try {
                                  if (chkFlatMigration.Checked) {
                                     // These marker labels identify generated folder prefixes.
                                     // With the ignore-space option they are adjusted by reference
                                     // to match paths that went through the same space handling.
                                     string strEmailLabel = "Email/";
                                       string strContactsLabel = "_Contacts/";
                                       string strCalendarLabel = "_Calendar/";
                                       string strExtraCalendarLabel = "_ExtraCalendar/";
                                       string strTasksLabel = "_Tasks/";
                                       string strInboxLabel = "Inbox/";
                                       string strSentItemsLabel = "Sent_Items/";

                                       if (chkignorespace.Checked)
                                       {

	                                       checkEmptySpaceXMl(ref strEmailLabel, ref strContactsLabel, ref strCalendarLabel, ref strExtraCalendarLabel, ref strTasksLabel, ref strInboxLabel, ref strSentItemsLabel);
                                       }
                                   
                                       try
                                       {
                                            // The order of the checks matters. A bare inbox path
                                            // goes first, then the task flag, then the well-known
                                            // prefixes, then the calendar and contact flags, and
                                            // last the label-prefixed and generic paths.
                                            string strSrcFMigration = subFolderOrg;
                                         
                                            
                                            // Only backslashes count here. Because subFolderOrg is
                                            // joined with '/', lIndex reflects backslashes left in
                                            // it by the space handling or by the source names.
                                            lIndex = strSrcFMigration.IndexOf('\\');
                                            if (strSrcFMigration.ToLower().StartsWith("inbox") && lIndex == -1)
                                            {
                                                //Inbox
                                                targetFolder = Client.GetFolderInfo(sourceMailbox.InboxUri);
                                            }
                                            else if (taskFolderFlag)
                                            {
                                                //Task
                                                strSrcFMigration = subFolderOrg;
                                                // Task folders are walked one backslash segment at a
                                                // time. For "Work\Q1\Tasks", "Work" is found or
                                                // created under RootUri, "Q1" under Work, and
                                                // "Tasks" under Q1. Each is created with the Task
                                                // type.
                                                lIndex = strSrcFMigration.IndexOf('\\');
                                                if (lIndex == -1)
                                                {
                                                    targetFolder = Client.GetFolderInfo(sourceMailbox.TasksUri);
                                                }
                                                else
                                                {
                                                    while (lIndex != -1)
                                                    {
                                                        lIndex = strSrcFMigration.IndexOf('\\');
                                                        if (lIndex != -1)
                                                        {
                                                            string strFirstFolder = strSrcFMigration.Substring(0, lIndex);
                                                            // The path still equals subFolderOrg only on the
                                                            // first pass, so the root is the parent exactly
                                                            // once. After that, the folder found in the previous
                                                            // step is the parent.
                                                            string strParentUri = strSrcFMigration == subFolderOrg ? sourceMailbox.RootUri : targetFolder.Uri;
                                                            Client.FolderExists(strParentUri, strFirstFolder, out targetFolder);
                                                            if (Object.ReferenceEquals(targetFolder, null)) { targetFolder = Client.CreateFolder(strParentUri, strFirstFolder, Aspose.Email.Clients.Exchange.ExchangeFolderType.Task); }
                                                            strSrcFMigration = strSrcFMigration.Remove(0, lIndex + 1);
                                                        }
                                                        else
                                                        {
                                                            // A null Uri means no parent segment was resolved,
                                                            // so the last segment goes directly under RootUri.
                                                            if (Object.ReferenceEquals(targetFolder.Uri, null))
                                                            {
                                                                Client.FolderExists(sourceMailbox.RootUri, strSrcFMigration, out targetFolder);
                                                                if (Object.ReferenceEquals(targetFolder, null)) { targetFolder = Client.CreateFolder(sourceMailbox.RootUri, strSrcFMigration, Aspose.Email.Clients.Exchange.ExchangeFolderType.Task); }
                                                            }
                                                            else
                                                            {
                                                                string strSubUri = targetFolder.Uri;
                                                                Client.FolderExists(strSubUri, strSrcFMigration, out targetFolder);
                                                                if (Object.ReferenceEquals(targetFolder, null)) { targetFolder = Client.CreateFolder(strSubUri, strSrcFMigration, Aspose.Email.Clients.Exchange.ExchangeFolderType.Task); }
                                                            }

                                                            // The last segment ends the walk; this break is what
                                                            // stops the while loop.
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            else if (strSrcFMigration.ToLower().StartsWith(".inbox") && lIndex == -1)
                                            {
                                                //Inbox
                                                targetFolder = Client.GetFolderInfo(sourceMailbox.InboxUri);
                                            }
                                            else if (strSrcFMigration.ToLower().StartsWith("winmail") && lIndex == -1 || strSrcFMigration.ToLower().StartsWith(".deleted") && lIndex == -1)
                                            {
                                                //Deleted
                                                targetFolder = Client.GetFolderInfo(sourceMailbox.DeletedItemsUri);
                                            }
                                            else if (strSrcFMigration.ToLower().StartsWith(".drafts") && lIndex == -1)
                                            {
                                                //Drafts
                                                targetFolder = Client.GetFolderInfo(sourceMailbox.DraftsUri);
                                            }
                                            else if (strSrcFMigration.ToLower().StartsWith(".sent") && lIndex == -1)
                                            {
                                                //Sent
                                                targetFolder = Client.GetFolderInfo(sourceMailbox.SentItemsUri);
                                            }
                                            else if (strSrcFMigration.ToLower().StartsWith(".outbox") && lIndex == -1)
                                            {
                                                //outbox
                                                targetFolder = Client.GetFolderInfo(sourceMailbox.OutboxUri);
                                            }
                                            else if (strSrcFMigration.ToLower().StartsWith(".journal") && lIndex == -1)
                                            {
                                                //Journal
                                                targetFolder = Client.GetFolderInfo(sourceMailbox.JournalUri);
                                            }
                                            else if (calenderFolderFlag)
                                            {
                                                //Calendar
                                                strSrcFMigration = subFolderOrg;
                                                // Same segment walk as for tasks, but folders are
                                                // created with the Appointment type, and a path with
                                                // no backslash maps to the Calendar folder.
                                                lIndex = strSrcFMigration.IndexOf('\\');
                                                if (lIndex == -1)
                                                {
                                                    targetFolder = Client.GetFolderInfo(sourceMailbox.CalendarUri);
                                                }
                                                else
                                                {
                                                    while (lIndex != -1)
                                                    {
                                                        lIndex = strSrcFMigration.IndexOf('\\');
                                                        if (lIndex != -1)
                                                        {
                                                            string strFirstFolder = strSrcFMigration.Substring(0, lIndex);
                                                            string strParentUri = strSrcFMigration == subFolderOrg ? sourceMailbox.RootUri : targetFolder.Uri;
                                                            Client.FolderExists(strParentUri, strFirstFolder, out targetFolder);
                                                            if (Object.ReferenceEquals(targetFolder, null)) { targetFolder = Client.CreateFolder(strParentUri, strFirstFolder, Aspose.Email.Clients.Exchange.ExchangeFolderType.Appointment); }
                                                            strSrcFMigration = strSrcFMigration.Remove(0, lIndex + 1);
                                                        }
                                                        else
                                                        {
                                                            if (Object.ReferenceEquals(targetFolder.Uri, null))
                                                            {
                                                                Client.FolderExists(sourceMailbox.RootUri, strSrcFMigration, out targetFolder);
                                                                if (Object.ReferenceEquals(targetFolder, null)) { targetFolder = Client.CreateFolder(sourceMailbox.RootUri, strSrcFMigration, Aspose.Email.Clients.Exchange.ExchangeFolderType.Appointment); }
                                                            }
                                                            else
                                                            {
                                                                string strSubUri = targetFolder.Uri;
                                                                Client.FolderExists(strSubUri, strSrcFMigration, out targetFolder);
                                                                if (Object.ReferenceEquals(targetFolder, null)) { targetFolder = Client.CreateFolder(strSubUri, strSrcFMigration, Aspose.Email.Clients.Exchange.ExchangeFolderType.Appointment); }
                                                            }

                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            else if (contactsFolderFlag)
                                            {
                                                //Contacts
                                                strSrcFMigration = subFolderOrg;
                                                // Same segment walk again, with the Contact type,
                                                // and a path with no backslash maps to the Contacts
                                                // folder.
                                                lIndex = strSrcFMigration.IndexOf('\\');
                                                if (lIndex == -1)
                                                {
                                                    targetFolder = Client.GetFolderInfo(sourceMailbox.ContactsUri);
                                                }
                                                else
                                                {
                                                    while (lIndex != -1)
                                                    {
                                                        lIndex = strSrcFMigration.IndexOf('\\');
                                                        if (lIndex != -1)
                                                        {
                                                            string strFirstFolder = strSrcFMigration.Substring(0, lIndex);
                                                            string strParentUri = strSrcFMigration == subFolderOrg ? sourceMailbox.RootUri : targetFolder.Uri;
                                                            Client.FolderExists(strParentUri, strFirstFolder, out targetFolder);
                                                            if (Object.ReferenceEquals(targetFolder, null)) { targetFolder = Client.CreateFolder(strParentUri, strFirstFolder, Aspose.Email.Clients.Exchange.ExchangeFolderType.Contact); }
                                                            strSrcFMigration = strSrcFMigration.Remove(0, lIndex + 1);
                                                        }
                                                        else
                                                        {
                                                            if (Object.ReferenceEquals(targetFolder.Uri, null))
                                                            {
                                                                Client.FolderExists(sourceMailbox.RootUri, strSrcFMigration, out targetFolder);
                                                                if (Object.ReferenceEquals(targetFolder, null)) { targetFolder = Client.CreateFolder(sourceMailbox.RootUri, strSrcFMigration, Aspose.Email.Clients.Exchange.ExchangeFolderType.Contact); }
                                                            }
                                                            else
                                                            {
                                                                string strSubUri = targetFolder.Uri;
                                                                Client.FolderExists(strSubUri, strSrcFMigration, out targetFolder);
                                                                if (Object.ReferenceEquals(targetFolder, null)) { targetFolder = Client.CreateFolder(strSubUri, strSrcFMigration, Aspose.Email.Clients.Exchange.ExchangeFolderType.Contact); }
                                                            }

                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {

                                                // Label-prefixed paths: each branch removes its
                                                // marker text, converts the path to backslash form,
                                                // then finds or creates it under a fixed well-known
                                                // parent.
                                                if (strSrcFMigration.IndexOf(@"_Contacts/", StringComparison.OrdinalIgnoreCase) == 0)
                                                {
                                                    int lIndex2 = strSrcFMigration.IndexOf("0/", StringComparison.OrdinalIgnoreCase);
                                                    if (lIndex2 != -1)
                                                    {
                                                        // Removes 8 characters starting at the first "0/".
                                                        // Remove needs that many characters from the match
                                                        // onward; otherwise it throws into the retry catch
                                                        // below.
                                                        strSrcFMigration = strSrcFMigration.Remove(lIndex2, 8);

                                                    }

                                                    string strTargetPlace = strSrcFMigration.Replace("/", @"\");

                                                    // The usual find-or-create step: an existing folder
                                                    // is reused, and CreateFolder runs only when the out
                                                    // value is null.
                                                    Client.FolderExists(@"/root", strTargetPlace, out targetFolder);
                                                    if (Object.ReferenceEquals(targetFolder, null)) targetFolder = Client.CreateFolder(@"/root", strTargetPlace);
                                                }
                                                else if (strSrcFMigration.IndexOf(@"_Calendar/", StringComparison.OrdinalIgnoreCase) == 0)
                                                {
                                                    int lIndex2 = strSrcFMigration.IndexOf("1/", StringComparison.OrdinalIgnoreCase);
                                                    if (lIndex2 != -1)
                                                    {
                                                        // Removes 6 characters from the first "1/", then the
                                                        // result is placed under the Notes folder.
                                                        strSrcFMigration = strSrcFMigration.Remove(lIndex2, 6);
                                                    }
                                                    string strTargetPlace = strSrcFMigration.Replace("/", @"\");


                                                    Client.FolderExists(sourceMailbox.NotesUri, strTargetPlace, out targetFolder);
                                                    if (Object.ReferenceEquals(targetFolder, null)) targetFolder = Client.CreateFolder(sourceMailbox.NotesUri, strTargetPlace);
                                                }
                                                else if (strSrcFMigration.IndexOf(@"_ExtraCalendar/", StringComparison.OrdinalIgnoreCase) == 0)
                                                {
                                                    int lIndex2 = strSrcFMigration.IndexOf("2/", StringComparison.OrdinalIgnoreCase);
                                                    if (lIndex2 != -1)
                                                    {
                                                        // Removes 6 characters from the first "2/", then the
                                                        // result is placed under the Tasks folder.
                                                        strSrcFMigration = strSrcFMigration.Remove(lIndex2, 6);
                                                    }
                                                    string strTargetPlace = strSrcFMigration.Replace("/", @"\");

                                                    Client.FolderExists(sourceMailbox.TasksUri, strTargetPlace, out targetFolder);
                                                    if (Object.ReferenceEquals(targetFolder, null)) targetFolder = Client.CreateFolder(sourceMailbox.TasksUri, strTargetPlace);
                                                }
                                                else if (strSrcFMigration.IndexOf(@"_Contacts/", StringComparison.OrdinalIgnoreCase) == 0 || strSrcFMigration.IndexOf(strContactsLabel + @"\", StringComparison.OrdinalIgnoreCase) == 0)
                                                {
                                                    int lIndex2 = strSrcFMigration.IndexOf(strContactsLabel + @"\", StringComparison.OrdinalIgnoreCase);
                                                    if (lIndex2 != -1)
                                                    {
                                                        // The removal length includes the extra backslash
                                                        // that follows the label; the result goes under the
                                                        // Inbox.
                                                        strSrcFMigration = strSrcFMigration.Remove(lIndex2, strContactsLabel.Length + 1);
                                                    }
                                                    string strTargetPlace = strSrcFMigration.Replace("/", @"\");

                                                    Client.FolderExists(sourceMailbox.InboxUri, strTargetPlace, out targetFolder);
                                                    if (Object.ReferenceEquals(targetFolder, null)) targetFolder = Client.CreateFolder(sourceMailbox.InboxUri, strTargetPlace);
                                                }
                                                else if (strSrcFMigration.IndexOf(@"_Calendar/", StringComparison.OrdinalIgnoreCase) == 0 || strSrcFMigration.IndexOf(strEmailLabel + @"\", StringComparison.OrdinalIgnoreCase) == 0)
                                                {
                                                    int lIndex2 = strSrcFMigration.IndexOf(strEmailLabel + @"\", StringComparison.OrdinalIgnoreCase);
                                                    if (lIndex2 != -1)
                                                    {
                                                        strSrcFMigration = strSrcFMigration.Remove(lIndex2, strEmailLabel.Length + 1);
                                                    }

                                                    lIndex2 = strSrcFMigration.IndexOf(@"_Calendar/", StringComparison.OrdinalIgnoreCase);
                                                    if (lIndex2 != -1)
                                                    {
                                                        // 10 is the length of "_Calendar/". Whatever remains
                                                        // is placed under Deleted Items.
                                                        strSrcFMigration = strSrcFMigration.Remove(lIndex2, 10);
                                                    }
                                                    string strTargetPlace = strSrcFMigration.Replace("/", @"\");

                                                    Client.FolderExists(sourceMailbox.DeletedItemsUri, strTargetPlace, out targetFolder);
                                                    if (Object.ReferenceEquals(targetFolder, null)) targetFolder = Client.CreateFolder(sourceMailbox.DeletedItemsUri, strTargetPlace);

                                                }
                                                else if (strSrcFMigration.IndexOf(@"_Tasks/", StringComparison.OrdinalIgnoreCase) == 0 || strSrcFMigration.IndexOf(strExtraCalendarLabel + @"\", StringComparison.OrdinalIgnoreCase) == 0)
                                                {
                                                    int lIndex2 = strSrcFMigration.IndexOf(strExtraCalendarLabel + @"\", StringComparison.OrdinalIgnoreCase);
                                                    if (lIndex2 != -1)
                                                    {
                                                        strSrcFMigration = strSrcFMigration.Remove(lIndex2, strExtraCalendarLabel.Length + 1);
                                                    }

                                                    lIndex2 = strSrcFMigration.IndexOf(@"_Tasks/", StringComparison.OrdinalIgnoreCase);
                                                    if (lIndex2 != -1)
                                                    {
                                                        // 7 is the length of "_Tasks/". The result is placed
                                                        // under Drafts.
                                                        strSrcFMigration = strSrcFMigration.Remove(lIndex2, 7);
                                                    }
                                                    string strTargetPlace = strSrcFMigration.Replace("/", @"\");

                                                    Client.FolderExists(sourceMailbox.DraftsUri, strTargetPlace, out targetFolder);
                                                    if (Object.ReferenceEquals(targetFolder, null)) targetFolder = Client.CreateFolder(sourceMailbox.DraftsUri, strTargetPlace);
                                                }
                                                else if (strSrcFMigration.IndexOf(@"Email/", StringComparison.OrdinalIgnoreCase) == 0 || strSrcFMigration.IndexOf(@"operatorinbox/", StringComparison.OrdinalIgnoreCase) == 0 || strSrcFMigration.IndexOf(strTasksLabel + @"\", StringComparison.OrdinalIgnoreCase) == 0)
                                                {
                                                    int lIndex2 = strSrcFMigration.IndexOf(strTasksLabel + @"\", StringComparison.OrdinalIgnoreCase);
                                                    if (lIndex2 != -1)
                                                    {
                                                        strSrcFMigration = strSrcFMigration.Remove(lIndex2, strTasksLabel.Length + 1);
                                                    }

                                                    lIndex2 = strSrcFMigration.IndexOf(@"_Email/", StringComparison.OrdinalIgnoreCase);
                                                    if (lIndex2 != -1)
                                                    {
                                                        // 7 is the length of "_Email/"; a path that begins
                                                        // with "Email/" without an underscore keeps its
                                                        // prefix.
                                                        strSrcFMigration = strSrcFMigration.Remove(lIndex2, 7);
                                                    }

                                                    lIndex2 = strSrcFMigration.IndexOf(@"operatorinbox/", StringComparison.OrdinalIgnoreCase);
                                                    if (lIndex2 != -1)
                                                    {
                                                        // 14 is the length of "operatorinbox/". The result
                                                        // is placed under Sent Items.
                                                        strSrcFMigration = strSrcFMigration.Remove(lIndex2, 14);
                                                    }
                                                    string strTargetPlace = strSrcFMigration.Replace("/", @"\");
                                                    Client.FolderExists(sourceMailbox.SentItemsUri, strTargetPlace, out targetFolder);
                                                    if (Object.ReferenceEquals(targetFolder, null)) targetFolder = Client.CreateFolder(sourceMailbox.SentItemsUri, strTargetPlace);
                                                }
                                                else if (strSrcFMigration.IndexOf(@"Sent_Items/", StringComparison.OrdinalIgnoreCase) == 0)
                                                {
                                                    int lIndex2 = strSrcFMigration.IndexOf(@"Sent_Items/", StringComparison.OrdinalIgnoreCase);
                                                    if (lIndex2 != -1)
                                                    {
                                                        // 11 is the length of "Sent_Items/".
                                                        strSrcFMigration = strSrcFMigration.Remove(lIndex2, 11);
                                                    }

                                                    string strTargetPlace = strSrcFMigration.Replace("/", @"\");

                                                    Client.FolderExists(sourceMailbox.SentItemsUri, strTargetPlace, out targetFolder);
                                                    if (Object.ReferenceEquals(targetFolder, null)) targetFolder = Client.CreateFolder(sourceMailbox.SentItemsUri, strTargetPlace);
                                                }
                                                else if (strSrcFMigration.IndexOf(@"Notes/", StringComparison.OrdinalIgnoreCase) == 0)
                                                {
                                                    int lIndex2 = strSrcFMigration.IndexOf(@"Notes/", StringComparison.OrdinalIgnoreCase);
                                                    if (lIndex2 != -1)
                                                    {
                                                        // 6 is the length of "Notes/".
                                                        strSrcFMigration = strSrcFMigration.Remove(lIndex2, 6);
                                                    }
                                                    string strTargetPlace = strSrcFMigration.Replace("/", @"\");

                                                    Client.FolderExists(sourceMailbox.NotesUri, strTargetPlace, out targetFolder);
                                                    if (Object.ReferenceEquals(targetFolder, null)) targetFolder = Client.CreateFolder(sourceMailbox.NotesUri, strTargetPlace);
                                                }
                                                else if (strSrcFMigration.IndexOf(@"Junk/", StringComparison.OrdinalIgnoreCase) == 0)
                                                {
                                                    // The search is case-insensitive, so it finds the
                                                    // "Junk/" prefix tested above; 5 is its length.
                                                    int lIndex2 = strSrcFMigration.IndexOf(@"junk/", StringComparison.OrdinalIgnoreCase);
                                                    if (lIndex2 != -1)
                                                    {
                                                        strSrcFMigration = strSrcFMigration.Remove(lIndex2, 5);
                                                    }
                                                    string strTargetPlace = strSrcFMigration.Replace("/", @"\");

                                                    Client.FolderExists(sourceMailbox.JunkeMailsUri, strTargetPlace, out targetFolder);
                                                    if (Object.ReferenceEquals(targetFolder, null)) targetFolder = Client.CreateFolder(sourceMailbox.JunkeMailsUri, strTargetPlace);
                                                }
                                                else
                                                {
                                                    // Any other path becomes a backslash hierarchy under
                                                    // RootUri. If that throws, strOrigFolderName is
                                                    // found or created under the root instead.
                                                    string strNewFolderPath = strSrcFMigration.Replace("/", @"\");
                                                    try
                                                    {
                                                        Client.FolderExists(sourceMailbox.RootUri, strNewFolderPath, out targetFolder);
                                                        if (Object.ReferenceEquals(targetFolder, null)) targetFolder = Client.CreateFolder(sourceMailbox.RootUri, strNewFolderPath);
                                                    }
                                                    catch (Exception)
                                                    {
                                                       
                                                        Client.FolderExists(sourceMailbox.RootUri, strOrigFolderName, out targetFolder);
                                                        if (Object.ReferenceEquals(targetFolder, null)) targetFolder = Client.CreateFolder(sourceMailbox.RootUri, strOrigFolderName);
                                                    }
                                                }

                                            }
                                        }
                                       catch (Exception ex)
                                        {
                                            // The same precedence as in the impersonation retry
                                            // applies. "Invalid credentials." always reconnects
                                            // and recreates the folder from the strBackup/blBackup
                                            // fields, while a timeout does so only when
                                            // tokenSession is "Google". Any other error waits 5
                                            // seconds; both paths request another attempt.
                                            if (ex.Message.IndexOf("Invalid credentials.", 0) != -1 ||
                                                ex.Message.IndexOf("Server cannot process the request due to timeout.", 0) != -1 && tokenSession == "Google")
                                            {
                                                callAgain = true;
                                                CreateFolderAfterReconnect(11, strImpUserCurrent, ref targetFolder, strBackupFolderName, strBackupLabel, blBackupBlankFlatFlag, blBackupContactFolder, blBackupCalenderFolder, blBackupEmailFolder, blBackupTaskFolder, blBackupEMLFlag);
                                            }
                                            else {
                                                callAgain = true;
                                                System.Threading.Thread.Sleep(5000); }
                                        }

                                    }
                                  else
                                    {
                                       
                                        if (contactsFolderFlag)
                                        {
                                            string subHierFix = subFolderOrg.Replace("/", @"\");
                                            string subHierFixAct = mStrDestinationFolder + @"\" + subHierFix;
                                            Client.UseSlashAsFolderSeparator = false;
                                            targetFolder = Client.CreateFolder(sourceMailbox.ContactsUri, subHierFixAct, Aspose.Email.Clients.Exchange.ExchangeFolderType.Contact);
                                            Client.UseSlashAsFolderSeparator = true;
                                        }
                                        else if (calenderFolderFlag)
                                        {
                                            string subHierFix = subFolderOrg.Replace("/", @"\");
                                            string subHierFixAct = mStrDestinationFolder + @"\" + subHierFix;
                                            Client.UseSlashAsFolderSeparator = false;
                                            targetFolder = Client.CreateFolder(sourceMailbox.CalendarUri, subHierFixAct, Aspose.Email.Clients.Exchange.ExchangeFolderType.Appointment);
                                            Client.UseSlashAsFolderSeparator = true;
                                        }
                                        else if (taskFolderFlag)
                                        {
                                            string subHierFix = subFolderOrg.Replace("/", @"\");
                                            string subHierFixAct = mStrDestinationFolder + @"\" + subHierFix;
                                            Client.UseSlashAsFolderSeparator = false;
                                            targetFolder = Client.CreateFolder(sourceMailbox.TasksUri, subHierFixAct, Aspose.Email.Clients.Exchange.ExchangeFolderType.Task);
                                            Client.UseSlashAsFolderSeparator = true;
                                        }
                                        else if (emailFolderFlag)
                                        {
                                            string subHierFix = subFolderOrg.Replace("/", @"\");
                                            string subHierFixAct = mStrDestinationFolder + @"\" + subHierFix;
                                            Client.UseSlashAsFolderSeparator = false;
                                            // Folders flagged as email are created under the Notes
                                            // folder with the SmartFolder type.
                                            targetFolder = Client.CreateFolder(sourceMailbox.NotesUri, subHierFixAct, Aspose.Email.Clients.Exchange.ExchangeFolderType.SmartFolder);
                                            Client.UseSlashAsFolderSeparator = true;

                                        }
                                        else
                                        {
                                            // Folders with no content flag go under the public
                                            // RootUri or "/root", and the separator setting is
                                            // left unchanged.
                                            string subHierFix = subFolderOrg.Replace("/", @"\");
                                            string subHierFixAct = mStrDestinationFolder + @"\" + subHierFix;
                                            string strParentUri = "";
                                            if (chkboxPublicFolders.Checked)
                                                strParentUri = sourceMailbox.RootUri;
                                            else
                                                strParentUri = "/root";
                                            targetFolder = Client.CreateFolder(strParentUri, subHierFixAct);
                                        }

                                    }
                               }
                                catch (Exception ex)
                               {
                                   // Catches failures from the non-flat branch and the label
                                   // setup, since the flat branch has its own catch. The reconnect
                                   // and retry rules are the same.
                                   if (ex.Message.IndexOf("Invalid credentials.", 0) != -1 ||
                                            ex.Message.IndexOf("Server cannot process the request due to timeout.", 0) != -1 && tokenSession == "Google")
                                    {
                                       callAgain = true;
                                       CreateFolderAfterReconnect(11, strImpUserCurrent, ref targetFolder, strBackupFolderName, strBackupLabel, blBackupBlankFlatFlag, blBackupContactFolder, blBackupCalenderFolder, blBackupEmailFolder, blBackupTaskFolder, blBackupEMLFlag);
                                    }
                                    else {
                                       callAgain = true;
                                       System.Threading.Thread.Sleep(5000);
                                   }
                               }
                           }
                            // Runs even when both attempts failed, with whatever targetFolder
                            // holds then. It receives the folder index, the rebuilt relative path
                            // and the full source path.
                            ReadFolderStructure(m, 11, null, null,null, subFolderOrg, srcMboxFiles[m].ToString(), "", null, null, null, targetFolder);
                       }
                       catch { }
                       
                   }
                   catch
                   {
                   }
                }

                // After the loop was stopped by isCancelled, the message reports an EML conversion
                // instead of a migration.
                string strCompletedMsg;
                if (isCancelled)
                    strCompletedMsg = "Total no. of PST files - EML conversion files completed";
                else
                    strCompletedMsg = "Total no. of PST files - Migration Completed";
                
                // Flat migration has no destination path to report, so that part of the message is
                // blank.
                string strPSTPath = destinationTextBox.Text.Trim();
                if (chkFlatMigration.Checked)
                    strPSTPath = "";
                strCompletedMsg = strCompletedMsg + "\n\n" + strPSTPath;

                
                // Completion logging failures are ignored so that the closing messages still
                // appear.
                try
                {
                    string strLoggA = "\n####  PST Migration Completed ####" + strPSTPath;
                    AppendLogLine(strLoggA);
                    // The current user line is written only when blLogCurrentUser is set.
                    if (blLogCurrentUser)
                    {
                        strLoggA = "Current user - " + gsrCurrUserName;
                        AppendLogLine(strLoggA);
                    }
                    if (isCancelled)
                        AppendLogLine("*EML file Conversion Completed*");
                    else
                        AppendLogLine("**Migration Completed**");
                }
                catch { }

                // Controls are reset before the blocking message boxes, so the form is usable
                // again once they are dismissed.
                ResetControls();

                
                DialogResult dlgThreeway = TopMostMessageBox.Show(strCompletedMsg, messageBoxCaption);

                // A second notice is shown only when hasSourceFolder is set. blFullTrialSaving
                // picks which of the two texts it shows.
                if (hasSourceFolder)
                {
                    if (blFullTrialSaving)
                        strCompletedMsg = "### THIS IS AN 'EVAL' MIGRATION WIZARD LICENSE VERSION! ###\n\nThe environment supports limited data only per migration. Kindly refer to the following Fabrikam 'Gold' Migration Wizard Version if you want to migrate your unlimited PST data into Exchange, Office 365, IMAP Accounts.\n\n          https://migration-wizard.example/exchange-pst-to-exchange-server-migration-wizard.html\n\nDownload the above Exchange migration tool for Exchange, Office 365, IMAP if you need unlimited migration. DemoReports with LOG files will be generated using eval version.";
                    else
                        strCompletedMsg = "Thanks for using the Respective Exchange or Office 365 or IMAP Migrator Tool!\n\n### THIS IS A TRIAL VERSION! ###\n\nThe trial software lacks many of the features available in the sfull (paid) version. If you wish to see the complete functioning of product and export the PST emails. You can demo export the PST emails (approx 72% of PST emails can export using demo version). Unlock full PST to Exchange, Office 365, IMAP Account. Following are some of the key features\n\nTo buy products, compare pricing and license options, go to the product page - https://migration-wizard.example/exchange-pst-to-exchange-server-migration-wizard.html\n\nDemoReports with LOG files will be generated using eval version. Migration completed";
                    
                    dlgThreeway = TopMostMessageBox.Show(strCompletedMsg, messageBoxCaption);
                }

                // strInstallationPath is concatenated directly, so it must end with a separator
                // for this to point inside the installation folder. Explorer opens only if that
                // folder exists.
                String strFullPath1 = strInstallationPath + "DemoReports";
                if(System.IO.Directory.Exists(strFullPath1))
                {
                    System.Diagnostics.Process dsrrface = System.Diagnostics.Process.Start("explorer.exe", strFullPath1);
                }
                
            }
            catch (Exception ex)
            {
                // Reports the escaped error and restores the controls. No completion log or
                // message boxes are produced on this path.
                MessageBox.Show(ex.Message);
                ResetControls();
            }

        }
    }
}
