/*
 * Reconnects to the Exchange Web Services server with a freshly refreshed OAuth token, then finds
 * or creates the target folder that matches a source folder path and returns it through a ref
 * parameter. It works on state left by ConnectToServer: msalClient and apiEndpoint are read, while
 * Client, oauthCredential and sourceMailbox are replaced. With chkFlatMigration checked, the path
 * is matched against the mailbox's well-known folders and any missing levels are created. Without
 * it, an existing folder under mStrDestinationFolder is only looked up. Incoming paths use '|' or
 * '\' between levels and are turned into backslash paths before any lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Microsoft.Identity.Client;
namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Returns its result only through folderinfo, which every branch below assigns before the
        /// method returns. sourcemailbox (lower case) is an SMTP address used only for
        /// impersonation, and is separate from the sourceMailbox field that this method overwrites.
        /// Apart from a failed Dispose, every exception raised here is rethrown to the caller, so
        /// the caller has to handle connection and folder errors.
        /// </summary>
        private void CreateFolderAfterReconnect(int savetype, string sourcemailbox, ref ExchangeFolderInfo folderinfo, string sourcefolder, string label, bool blankflat, bool includecontacts, bool includecalendar, bool includeemail, bool includetask, bool emlflag)
        {
            try
            {
                try
                {
                    // The old client is disposed and cleared before the reconnect. A failure while
                    // disposing is swallowed so that it cannot stop the new connection.
                    Client.Dispose();
                    Client = null;
                }
                catch { }
                // The silent request asks for this single scope rather than the scope used at
                // first sign-in.
                string[] Scopes = { "https://graph.microsoft.com/User.Read.All" };
                // msalClient must already hold the public client application built by the
                // interactive sign-in in ConnectToServer, or this call fails. The first cached
                // account is used, and FirstOrDefault yields null when the cache holds none.
                IEnumerable<IAccount> AccountsResult = msalClient.GetAccountsAsync().Result;
                // WithForceRefresh makes MSAL fetch a new token instead of handing back a cached
                // one, so a token that aged during a long run is replaced. .Result blocks the
                // calling thread until MSAL finishes, and an MSAL failure reaches the caller
                // wrapped in an AggregateException.
                AuthenticationResult authResult = msalClient.AcquireTokenSilent(Scopes, AccountsResult.FirstOrDefault()).WithForceRefresh(true).ExecuteAsync()
                    .Result;

                string accessToken = authResult.AccessToken;

                // The refreshed token replaces the shared oauthCredential field, so any later use
                // of that field sees the new token.
                oauthCredential = new OAuthNetworkCredential(accessToken);


                if (oauthCredential != null)
                {
                    // Reconnects straight to apiEndpoint, the candidate that ConnectToServer
                    // recorded as working, instead of walking the candidate list again.
                    Client = EWSClient.GetEWSClient(apiEndpoint, oauthCredential);
                }
                else Client = EWSClient.GetEWSClient(apiEndpoint, userNameTextBox.Text, passwordTextBox.Text);
                // The new client gets the same '/' separator setting as the first connection.
                // sourceMailbox is then read again through the new client, so the folder URIs used
                // below come from this connection.
                Client.UseSlashAsFolderSeparator = true;
                sourceMailbox = Client.GetMailboxInfo(userNameTextBox.Text);
                // Only the all-mailboxes option combined with a savetype of 11 or 23 switches to
                // another mailbox. The literal "none" in sourcemailbox keeps the signed-in user's
                // mailbox.
                if (allMailboxesCheckBox.Checked && (savetype == 11 || savetype == 23))
                {
                    if (sourcemailbox != "none")
                    {
                        try
                        {
                            try
                            {
                              // Impersonating by SMTP address makes the following calls on Client
                              // act for sourcemailbox. Reloading sourceMailbox from it means the
                              // well-known folder URIs used below point into that mailbox.
                              Client.ImpersonateUser(ItemChoice.SmtpAddress, sourcemailbox);

                            }
                            catch (Exception) { throw; }
                            sourceMailbox = Client.GetMailboxInfo(sourcemailbox);
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }
                }

                try
                {

                    // fldname is edited step by step in the flat branches. remainingPath and
                    // slashIndex are used only by the segment walks for tasks, calendar and
                    // contacts.
                    string fldname = sourcefolder;
                    string remainingPath = String.Empty;
                    int slashIndex = -1;
                    // Flat migration maps the path onto the mailbox's own well-known folders and
                    // creates whatever is missing. The else branch further down only looks up a
                    // folder and creates nothing.
                    if (chkFlatMigration.Checked)
                    {
                        // Lower-case default names for the well-known folders, used in the
                        // "<name>|" prefix tests below.
                        string folderdeleted = "deleted items";
                        string folderinbox = "inbox";
                        string folderoutbox = "outbox";
                        string folderdrafts = "drafts";
                        string foldersent = "sent items";
                        string foldertasks = "tasks";
                        string foldertask = "task";
                        if (chkignorespace.Checked)
                        {

                            // checkEmptySpaceXMl receives all seven names by ref and may rewrite
                            // them before any matching happens. The prefix tests then use whatever
                            // values it leaves.
                            checkEmptySpaceXMl(ref folderdeleted, ref folderinbox, ref folderoutbox, ref folderdrafts, ref foldersent, ref foldertasks, ref foldertask);
                        }
                        try
                        {
                            // Tests run in this order and the first match wins. A path ending in
                            // notes goes to Notes even when includetask is set, and with
                            // includecalendar a path ending in inbox still goes to Inbox, because
                            // the suffix tests come before the calendar and contacts flags.
                            if (fldname.ToLower().EndsWith("notes")) folderinfo = Client.GetFolderInfo(sourceMailbox.NotesUri);
                            else if (includetask)
                            {
                                // A task path with no backslash maps to the mailbox's Tasks folder
                                // itself. Otherwise each backslash-separated level is found or
                                // created as a Tasks-type folder, starting at the mailbox root.
                                remainingPath = fldname;
                                slashIndex = remainingPath.IndexOf('\\');
                                if (slashIndex == -1)
                                {
                                    folderinfo = Client.GetFolderInfo(sourceMailbox.TasksUri);
                                }
                                else
                                {
                                    // Worked example for fldname A\B\C. A is found or created
                                    // under the root and the rest becomes B\C. B is then found or
                                    // created under A and the rest becomes C. With no backslash
                                    // left, C is found or created under B, and the loop breaks
                                    // with folderinfo pointing at C.
                                    while (slashIndex != -1)
                                    {
                                        slashIndex = remainingPath.IndexOf('\\');
                                        if (slashIndex != -1)
                                        {
                                            string firstFolder = remainingPath.Substring(0, slashIndex);
                                            // Only the first segment is compared against the
                                            // untouched fldname, so it alone is placed under the
                                            // root. Every later segment hangs under the folder
                                            // resolved in the previous pass.
                                            string parentURI = remainingPath == fldname ? sourceMailbox.RootUri : folderinfo.Uri;

                                            // The null check right after FolderExists decides
                                            // whether this level has to be created. A created
                                            // folder gets the Tasks type so it can hold task
                                            // items.
                                            Client.FolderExists(parentURI, firstFolder, out folderinfo);

                                            if (folderinfo == null)
                                            {

                                                folderinfo = Client.CreateFolder(parentURI, firstFolder, ExchangeFolderType.Tasks);
                                            }

                                            // Drops the segment together with its separator;
                                            // slashIndex + 1 covers the backslash.
                                            remainingPath = remainingPath.Remove(0, slashIndex + 1);
                                        }
                                        else
                                        {
                                            // For the last segment, the parent is the folder from
                                            // the previous pass, or the mailbox root when that
                                            // folder has no Uri.
                                            if (folderinfo.Uri == null)
                                            {
                                                Client.FolderExists(sourceMailbox.RootUri, remainingPath, out folderinfo);
                                                if (folderinfo == null)
                                                {

                                                    folderinfo = Client.CreateFolder(sourceMailbox.RootUri, remainingPath, ExchangeFolderType.Tasks);
                                                }


                                            }
                                            else
                                            {
                                                string InfoURI = folderinfo.Uri;
                                                Client.FolderExists(InfoURI, remainingPath, out folderinfo);
                                                if (folderinfo == null)
                                                {

                                                    folderinfo = Client.CreateFolder(InfoURI, remainingPath, ExchangeFolderType.Tasks);
                                                }

                                            }

                                            // The break ends the walk once the last segment is
                                            // resolved. slashIndex is already -1 here, so the loop
                                            // condition would end it as well.
                                            break;
                                        }
                                    }

                                }
                            }
                            else if (fldname.ToLower().EndsWith("inbox")) folderinfo = Client.GetFolderInfo(sourceMailbox.InboxUri);
                            else if (fldname.ToLower().EndsWith("deleted items")) folderinfo = Client.GetFolderInfo(sourceMailbox.DeletedItemsUri);
                            else if (fldname.ToLower().EndsWith("drafts")) folderinfo = Client.GetFolderInfo(sourceMailbox.DraftsUri);
                            else if (fldname.ToLower().EndsWith("sent items") || fldname.ToLower().EndsWith("sent mails")) folderinfo = Client.GetFolderInfo(sourceMailbox.SentItemsUri);
                            else if (fldname.ToLower().EndsWith("outbox")) folderinfo = Client.GetFolderInfo(sourceMailbox.OutboxUri);
                            else if (fldname.ToLower().EndsWith("journal")) folderinfo = Client.GetFolderInfo(sourceMailbox.JournalUri);
                            else if (includecalendar)
                            {
                                // Calendar paths use the same walk as tasks, with Calendar as the
                                // folder type and the mailbox's Calendar folder for the
                                // no-backslash case.
                                remainingPath = fldname;
                                slashIndex = remainingPath.IndexOf('\\');
                                if (slashIndex == -1)
                                {
                                    folderinfo = Client.GetFolderInfo(sourceMailbox.CalendarUri);
                                }
                                else
                                {
                                    while (slashIndex != -1)
                                    {
                                        slashIndex = remainingPath.IndexOf('\\');
                                        if (slashIndex != -1)
                                        {
                                            string firstFolder = remainingPath.Substring(0, slashIndex);
                                            string parentURI = remainingPath == fldname ? sourceMailbox.RootUri : folderinfo.Uri;

                                            Client.FolderExists(parentURI, firstFolder, out folderinfo);

                                            if (folderinfo == null)
                                            {

                                                folderinfo = Client.CreateFolder(parentURI, firstFolder, ExchangeFolderType.Calendar);
                                            }

                                            remainingPath = remainingPath.Remove(0, slashIndex + 1);
                                        }
                                        else
                                        {
                                            if (folderinfo.Uri == null)
                                            {
                                                Client.FolderExists(sourceMailbox.RootUri, remainingPath, out folderinfo);
                                                if (folderinfo == null)
                                                {

                                                    folderinfo = Client.CreateFolder(sourceMailbox.RootUri, remainingPath, ExchangeFolderType.Calendar);
                                                }


                                            }
                                            else
                                            {
                                                string InfoURI = folderinfo.Uri;
                                                Client.FolderExists(InfoURI, remainingPath, out folderinfo);
                                                if (folderinfo == null)
                                                {

                                                    folderinfo = Client.CreateFolder(InfoURI, remainingPath, ExchangeFolderType.Calendar);
                                                }

                                            }

                                            break;
                                        }
                                    }

                                }
                            }
                            else if (includecontacts)
                            {
                                // Contacts paths use the same walk again, creating Contacts-type
                                // folders, with the mailbox's Contacts folder for the no-backslash
                                // case.
                                remainingPath = fldname;
                                slashIndex = remainingPath.IndexOf('\\');
                                if (slashIndex == -1)
                                {
                                    folderinfo = Client.GetFolderInfo(sourceMailbox.ContactsUri);
                                }
                                else
                                {
                                    while (slashIndex != -1)
                                    {
                                        slashIndex = remainingPath.IndexOf('\\');
                                        if (slashIndex != -1)
                                        {
                                            string firstFolder = remainingPath.Substring(0, slashIndex);
                                            string parentURI = remainingPath == fldname ? sourceMailbox.RootUri : folderinfo.Uri;

                                            Client.FolderExists(parentURI, firstFolder, out folderinfo);

                                            if (folderinfo == null)
                                            {

                                                folderinfo = Client.CreateFolder(parentURI, firstFolder, ExchangeFolderType.Contacts);
                                            }

                                            remainingPath = remainingPath.Remove(0, slashIndex + 1);
                                        }
                                        else
                                        {
                                            if (folderinfo.Uri == null)
                                            {

                                                Client.FolderExists(sourceMailbox.RootUri, remainingPath, out folderinfo);
                                                if (folderinfo == null)
                                                {

                                                    folderinfo = Client.CreateFolder(sourceMailbox.RootUri, remainingPath, ExchangeFolderType.Contacts);
                                                }


                                            }
                                            else
                                            {
                                                string InfoURI = folderinfo.Uri;
                                                Client.FolderExists(InfoURI, remainingPath, out folderinfo);
                                                if (folderinfo == null)
                                                {

                                                    folderinfo = Client.CreateFolder(InfoURI, remainingPath, ExchangeFolderType.Contacts);
                                                }

                                            }

                                            break;
                                        }
                                    }

                                }
                            }
                            else
                            if (fldname.IndexOf("Inbox", StringComparison.OrdinalIgnoreCase) != -1)
                            {

                                // For paths containing Inbox in any case, the first occurrence is
                                // cut out and any remaining exact-case Inbox is also removed. '|'
                                // then becomes '\', and the rest is found or created under the
                                // mailbox's Inbox. The Outbox and Drafts branches below do the
                                // same with their own names and lengths.
                                int index = fldname.IndexOf("Inbox", StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                {
                                    fldname = fldname.Remove(index, 5);
                                }
                                fldname = fldname.Replace("Inbox", "");
                                String newfldname = fldname.Replace('|', '\\');
                                Client.FolderExists(sourceMailbox.InboxUri, newfldname, out folderinfo);
                                if (folderinfo == null) folderinfo = Client.CreateFolder(sourceMailbox.InboxUri, newfldname);

                            }
                            else if (fldname.IndexOf("Outbox", StringComparison.OrdinalIgnoreCase) != -1)
                            {

                                int index = fldname.IndexOf("Outbox", StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                {
                                    fldname = fldname.Remove(index, 6);
                                }
                                fldname = fldname.Replace("Outbox", "");
                                String newfldname = fldname.Replace('|', '\\');
                                Client.FolderExists(sourceMailbox.OutboxUri, newfldname, out folderinfo);
                                if (folderinfo == null) folderinfo = Client.CreateFolder(sourceMailbox.OutboxUri, newfldname);

                            }
                            else if (fldname.IndexOf("Drafts", StringComparison.OrdinalIgnoreCase) != -1)
                            {

                                int index = fldname.IndexOf("Drafts", StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                {
                                    fldname = fldname.Remove(index, 6);
                                }
                                fldname = fldname.Replace("Drafts", "");
                                String newfldname = fldname.Replace('|', '\\');
                                Client.FolderExists(sourceMailbox.DraftsUri, newfldname, out folderinfo);
                                if (folderinfo == null) folderinfo = Client.CreateFolder(sourceMailbox.DraftsUri, newfldname);

                            }
                            else if (fldname.IndexOf("Inbox", StringComparison.OrdinalIgnoreCase) != -1 || fldname.IndexOf(folderinbox + "|", StringComparison.OrdinalIgnoreCase) != -1)
                            {

                                int index = fldname.IndexOf(folderinbox + "|", StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                {
                                    fldname = fldname.Remove(index, folderinbox.Length + 1);
                                }
                                index = fldname.IndexOf("Inbox", StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                {
                                    fldname = fldname.Remove(index, 6);
                                }
                                fldname = fldname.Replace("Personal Folders\\", "");
                                String newfldname = fldname.Replace('|', '\\');
                                Client.FolderExists(sourceMailbox.InboxUri, newfldname, out folderinfo);
                                if (folderinfo == null) folderinfo = Client.CreateFolder(sourceMailbox.InboxUri, newfldname);

                            }
                            else if (fldname.IndexOf("Sent items", StringComparison.OrdinalIgnoreCase) != -1 || fldname.IndexOf(folderdeleted + "|", StringComparison.OrdinalIgnoreCase) != -1)
                            {

                                // Worked example with chkignorespace off, for deleted items|Old.
                                // The prefix is found at index 0 and its 14 characters are
                                // removed, leaving Old. With no Sent items in the path, the parent
                                // stays Deleted Items, so Old is found or created there.
                                int index = fldname.IndexOf(folderdeleted + "|", StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                {
                                    fldname = fldname.Remove(index, folderdeleted.Length + 1);
                                }
                                String parentUri = sourceMailbox.DeletedItemsUri;
                                // When Sent items appears, its ten characters are removed and the
                                // parent moves to Sent Items.
                                index = fldname.IndexOf("Sent items", StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                {
                                    fldname = fldname.Remove(index, 10);
                                    parentUri = sourceMailbox.SentItemsUri;
                                }
                                // Any Personal Folders\ level is removed, so it does not become
                                // part of the created path.
                                fldname = fldname.Replace("Personal Folders\\", "");
                                String newfldname = fldname.Replace('|', '\\');
                                Client.FolderExists(parentUri, newfldname, out folderinfo);
                                if (folderinfo == null) folderinfo = Client.CreateFolder(parentUri, newfldname);

                            }
                            else if (fldname.IndexOf("Deleted items", StringComparison.OrdinalIgnoreCase) != -1 || fldname.IndexOf(folderdrafts + "|", StringComparison.OrdinalIgnoreCase) != -1)
                            {

                                int index = fldname.IndexOf(folderdrafts + "|", StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                {
                                    fldname = fldname.Remove(index, folderdrafts.Length + 1);
                                }
                                // Paths containing Deleted items lose that name and are found or
                                // created under Deleted Items.
                                index = fldname.IndexOf("Deleted items", StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                {
                                    fldname = fldname.Remove(index, 13);
                                }
                                fldname = fldname.Replace("Personal Folders\\", "");
                                String newfldname = fldname.Replace('|', '\\');
                                Client.FolderExists(sourceMailbox.DeletedItemsUri, newfldname, out folderinfo);
                                if (folderinfo == null) folderinfo = Client.CreateFolder(sourceMailbox.DeletedItemsUri, newfldname);

                            }
                            else if (fldname.IndexOf("Calendar", StringComparison.OrdinalIgnoreCase) != -1 || fldname.IndexOf("Tasks\\", StringComparison.OrdinalIgnoreCase) != -1 || fldname.IndexOf(foldersent + "|", StringComparison.OrdinalIgnoreCase) != -1)
                            {

                                // The parent starts as Sent Items, then Calendar and after it
                                // Tasks\ override it. When several of these names occur, the last
                                // matching test decides the parent, and each matched name is
                                // removed from the path before the lookup.
                                int index = fldname.IndexOf(foldersent + "|", StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                {
                                    fldname = fldname.Remove(index, foldersent.Length + 1);
                                }
                                String parentUri = sourceMailbox.SentItemsUri;
                                index = fldname.IndexOf("Calendar", StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                {
                                    fldname = fldname.Remove(index, 8);
                                    parentUri = sourceMailbox.CalendarUri;
                                }
                                index = fldname.IndexOf("Tasks\\", StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                {
                                    fldname = fldname.Remove(index, 6);
                                    parentUri = sourceMailbox.TasksUri;
                                }
                                fldname = fldname.Replace("Personal Folders\\", "");
                                String newfldname = fldname.Replace('|', '\\');
                                Client.FolderExists(parentUri, newfldname, out folderinfo);
                                if (folderinfo == null) folderinfo = Client.CreateFolder(parentUri, newfldname);

                            }
                            else if (fldname.IndexOf("Contacts", StringComparison.OrdinalIgnoreCase) != -1)
                            {

                                // Contacts paths lose that name and go under the mailbox's
                                // Contacts folder. The Junk Mail branch below does the same under
                                // the junk folder URI.
                                int index = fldname.IndexOf("Contacts", StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                {
                                    fldname = fldname.Remove(index, 8);
                                }
                                fldname = fldname.Replace("Personal Folders\\", "");
                                String newfldname = fldname.Replace('|', '\\');
                                Client.FolderExists(sourceMailbox.ContactsUri, newfldname, out folderinfo);
                                if (folderinfo == null) folderinfo = Client.CreateFolder(sourceMailbox.ContactsUri, newfldname);

                            }
                            else if (fldname.IndexOf("Journal", StringComparison.OrdinalIgnoreCase) != -1)
                            {

                                int index = fldname.IndexOf("Journal", StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                {
                                    fldname = fldname.Remove(index, 8);
                                }
                                fldname = fldname.Replace("Personal Folders\\", "");
                                String newfldname = fldname.Replace('|', '\\');
                                Client.FolderExists(sourceMailbox.JournalUri, newfldname, out folderinfo);
                                if (folderinfo == null) folderinfo = Client.CreateFolder(sourceMailbox.JournalUri, newfldname);

                            }
                            else if (fldname.IndexOf("Junk Mail", StringComparison.OrdinalIgnoreCase) != -1)
                            {

                                int index = fldname.IndexOf("Junk Mail", StringComparison.OrdinalIgnoreCase);
                                if (index != -1)
                                {
                                    fldname = fldname.Remove(index, 9);
                                }
                                fldname = fldname.Replace("Personal Folders\\", "");
                                String newfldname = fldname.Replace('|', '\\');
                                Client.FolderExists(sourceMailbox.JunkeMailsUri, newfldname, out folderinfo);
                                if (folderinfo == null) folderinfo = Client.CreateFolder(sourceMailbox.JunkeMailsUri, newfldname);

                            }
                            else
                            {
                                // Any path that matched nothing above is found or created directly
                                // under the mailbox root, with '|' turned into '\'.
                                string newfldname = fldname.Replace('|', '\\');
                                try
                                {
                                    Client.FolderExists(sourceMailbox.RootUri, newfldname, out folderinfo);
                                    if (folderinfo == null)
                                        folderinfo = Client.CreateFolder(sourceMailbox.RootUri, newfldname);
                                }
                                catch (Exception)
                                {
                                    // If that lookup or creation throws, the strOrigFolderName
                                    // field is tried under the root instead, and a second failure
                                    // propagates to the caller.
                                    Client.FolderExists(sourceMailbox.RootUri, strOrigFolderName, out folderinfo);
                                    if (folderinfo == null)
                                        folderinfo = Client.CreateFolder(sourceMailbox.RootUri, strOrigFolderName);
                                }
                            }


                        }
                        catch (Exception)
                        { throw; }
                    }
                    else
                    {
                        // Without flat migration, nothing is created. The folder is looked up as
                        // mStrDestinationFolder\path under the matching well-known root, and
                        // folderinfo receives whatever FolderExists returns. For example, a
                        // destination of Backup and fldname Work|Old give Backup\Work\Old.
                        if (includecontacts)
                        {
                            string folderPath = fldname.Replace('|', '\\');
                            string targetPath = mStrDestinationFolder + "\\" + folderPath;
                            // The slash separator setting is switched off only around this lookup
                            // because the path is joined with backslashes. It is switched back on
                            // afterwards so later calls on Client keep using '/'.
                            Client.UseSlashAsFolderSeparator = false;
                            Client.FolderExists(sourceMailbox.ContactsUri, targetPath, out folderinfo);
                            Client.UseSlashAsFolderSeparator = true;
                        }
                        else if (includecalendar)
                        {
                            string folderPath = fldname.Replace('|', '\\');
                            string targetPath = mStrDestinationFolder + "\\" + folderPath;
                            Client.UseSlashAsFolderSeparator = false;
                            Client.FolderExists(sourceMailbox.CalendarUri, targetPath, out folderinfo);
                            Client.UseSlashAsFolderSeparator = true;
                        }
                        else if (includetask)
                        {
                            string folderPath = fldname.Replace('|', '\\');
                            string targetPath = mStrDestinationFolder + "\\" + folderPath;
                            Client.UseSlashAsFolderSeparator = false;
                            Client.FolderExists(sourceMailbox.TasksUri, targetPath, out folderinfo);
                            Client.UseSlashAsFolderSeparator = true;
                        }
                        else
                        {
                            string folderPath = fldname.Replace('|', '\\');
                            string targetPath = mStrDestinationFolder + "\\" + folderPath;
                            // For mail and other kinds, the parent passed to FolderExists depends
                            // on chkboxPublicFolders: the mailbox root when it is checked, and the
                            // literal "public folders" otherwise.
                            string parentUri = String.Empty;
                            if (chkboxPublicFolders.Checked)
                            {
                                parentUri = sourceMailbox.RootUri;
                            }
                            else parentUri = "public folders";
                            Client.FolderExists(parentUri, targetPath, out folderinfo);

                        }

                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
            catch { throw; }
        }

    }
}
