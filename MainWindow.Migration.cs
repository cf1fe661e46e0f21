/*
 * The shared parts of the server migrations: the members the migration files use, the login, the
 * server threads of the Start dispatch, and ReadFolderStructure's server modes with the two helpers that append a source
 * folder's messages to an Exchange or IMAP folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Imap;
using Aspose.Email.Storage.Pst;

namespace PSTConverterWizard
{
    public partial class MainWindow
    {
        // Members that ResetControls (MainWindow.ExchangeOption.cs) and MainWindow_Load
        // (MainWindow.Conversion.cs) read and write.
        bool c82f13b09cd2bbc0f11894b4454fa6390;
        bool c7e512d111e2991a86a870d1e69ff3afc;
        bool c7ed9e92d5b69eb181a811d98827579de;
        bool cd2100cd562dc5d8dd268e5459303760f;
        string c287e31ac9b2ec80c88507ab700438c85;
        int cf77098715bef22cd443244ec5ea7e941;
        int c46d87cfb775232762813f47d24286162;
        int c4479f451a449bd92875d90ce9ee79d4f;
        int c4b4359d92196a456da69e801cc018ac8;
        Button c2e7fed9ed52f0efeedbaa372be2bff92;
        ComboBox modeComboBox;

        // Members of the server migrations.

        /// <summary>
        /// The kind of mail account the IMAP and Gmail options sign in to.
        /// </summary>
        enum MigrateEmailType
        {
            IMAP,
            GMAIL,
            YAHOOMAIL,
            OFFICE365,
            OUTLOOKCOM
        }

        MigrateEmailType selectedEmailType;
        string strUsername = string.Empty;
        string strPassword = string.Empty;
        List<string> lstFoldermapping = new List<string>();
        bool blnIsRootCreated;
        // The Google OAuth client of the Gmail sign-in. Nothing sets it.
        string sClientId = string.Empty;
        string sClientSecret = string.Empty;
        string sProjectId = string.Empty;
        string sAuthUri = string.Empty;
        string sTokenUri = string.Empty;

        // Options of the server step.
        CheckBox chk_Gmail;
        CheckBox chkFlatMigration;
        CheckBox chkboxPublicFolders;
        CheckBox chkignorespace;

        string mStrDestinationFolder = string.Empty;
        string strImpUserCurrent = string.Empty;
        string tokenSession = string.Empty;
        string gsrCurrUserName = string.Empty;
        bool blLogCurrentUser;
        string strOrigFolderName = string.Empty;
        string strActualFolderName = string.Empty;

        // The folder being migrated, kept so that CreateFolderAfterReconnect can create it again after the
        // Exchange connection is renewed.
        string strBackupFolderName = string.Empty;
        string strBackupLabel = string.Empty;
        bool blBackupBlankFlatFlag;
        bool blBackupContactFolder;
        bool blBackupCalenderFolder;
        bool blBackupEmailFolder;
        bool blBackupTaskFolder;
        bool blBackupEMLFlag;

        // The Notes databases of the Notes migration (MainWindow.NotesMigration.cs): the one it creates from the
        // template and the one it only clears.
        Domino.NotesDatabase targetDatabase;
        Domino.NotesDatabase cb4ff8aaab6ab9315f248938c28136f9c;

        /// <summary>
        /// Signs in to the account typed on the server step: a worker runs SetupConversion, which
        /// checks the account and connects.
        /// </summary>
        private void StartLogin(object sender, EventArgs e)
        {
            BackgroundWorker loginWorker = new BackgroundWorker();
            loginWorker.DoWork += SetupConversion;
            loginWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Signs in as the given kind of account through the options (SetupConversion) and
        /// migrates the checked folders, compared with the source's first-level folders.
        /// </summary>
        private void StartImapMigration(MigrateEmailType kind)
        {
            selectedEmailType = kind;
            FillSourceAccountNames();
            SetupConversion(this, null);
        }

        /// <summary>
        /// The Office 365 format of the Start dispatch (MainWindow.NextButton.cs): the account options sign
        /// in to the Office 365 account's IMAP server typed on step 4 and migrate the checked
        /// folders.
        /// </summary>
        private void SaveOneMessageFileToMultipleFileForO365()
        {
            StartImapMigration(MigrateEmailType.OFFICE365);
        }

        /// <summary>
        /// The Outlook.com format of the Start dispatch, through the Outlook.com account's IMAP
        /// server typed on step 4.
        /// </summary>
        private void SaveOneMessageFileToMultipleFileForOutlook()
        {
            StartImapMigration(MigrateEmailType.OUTLOOKCOM);
        }

        /// <summary>
        /// The Google Drive format of the Start dispatch: the Google account is signed in to as a
        /// Gmail account.
        /// </summary>
        private void SaveOneMessageFileToMultipleFileForGoogleDrive()
        {
            StartImapMigration(MigrateEmailType.GMAIL);
        }

        /// <summary>
        /// The host format of the Start dispatch: migration to an account of the IMAP server typed
        /// on step 4. The options sign in to a typed server only for the Office 365 and Outlook.com
        /// kinds (the IMAP and Gmail kinds go to Gmail's server), so the host runs as one of them.
        /// </summary>
        private void MigrateToHost()
        {
            StartImapMigration(MigrateEmailType.OUTLOOKCOM);
        }

        /// <summary>
        /// The Exchange format of the Start dispatch: signs in to the Exchange server typed on step
        /// 4 and migrates the checked folders (ExchangeServerOption).
        /// </summary>
        private void SaveOneMessageFileToMultipleFileForExchange()
        {
            FillSourceAccountNames();
            ExchangeServerOption();
        }

        /// <summary>
        /// Lists the first-level folders of the checked source folders: the names that the mapping
        /// grid pairs with target accounts and that the migration threads look up per folder.
        /// </summary>
        private void FillSourceAccountNames()
        {
            contactNames.Clear();
            for (int i = 0; i < srcMboxFiles.Count; i++)
            {
                try
                {
                    string strFolder = srcMboxFiles[i].ToString().Substring(strSourceDirectory.Length + 1);
                    int intSlash = strFolder.IndexOfAny(new[] { '\\', '/' });
                    if (intSlash != -1)
                    {
                        strFolder = strFolder.Substring(0, intSlash);
                    }
                    if (strFolder != string.Empty && !contactNames.Contains(strFolder))
                    {
                        contactNames.Add(strFolder);
                    }
                }
                catch
                {
                }
            }
        }

        // Handed by the IMAP thread (MainWindow.ImapMigration.cs) to ReadFolderStructure; nothing sets it.
        object imapFolderItem;

        /// <summary>
        /// Writes the messages of one checked source folder (strSourceFolder) in the way iSaveType
        /// names: 11 (Office 365) and 23 (Exchange) append to the Exchange folder exchangeFolderInfo,
        /// 21 (IMAP) to the folder strDestination of the account imapClient. Every other mode
        /// (0-10, 12, 16-20, 22) belongs to a converter that only the Convert thread starts, and
        /// does nothing here.
        /// </summary>
        private void ReadFolderStructure(int iFolderIndex, int iSaveType, object firstItem, object secondItem, FolderInfo pstFolderInfo, string strDestination, string strSourceFolder, string strLabel, object folderItem, ImapClient imapClient, Chilkat.Imap chilkatImapClient, ExchangeFolderInfo exchangeFolderInfo)
        {
            if ((iSaveType == 11 || iSaveType == 23) && exchangeFolderInfo != null)
            {
                MigrateFolderToExchange(strSourceFolder, strDestination, exchangeFolderInfo);
            }
            else if (iSaveType == 21 && imapClient != null)
            {
                MigrateFolderToImap(strSourceFolder, strDestination, imapClient);
            }
        }

        /// <summary>
        /// Appends the .eml and .msg messages of one source folder to an Exchange folder (the
        /// Office 365 and Exchange modes, 11 and 23, of ReadFolderStructure). The callers create
        /// the folders of the path above the source folder, and its own folder only when it is a
        /// well-known one, so the folder is made here unless strDestinationFolder already ends
        /// with its name. Gives back the number of messages written.
        /// </summary>
        private int MigrateFolderToExchange(string strSourceFolder, string strDestinationFolder, ExchangeFolderInfo folderInfo)
        {
            string strLeaf = LastFolderName(strSourceFolder);
            if (!string.Equals(LastFolderName(strDestinationFolder), strLeaf, StringComparison.OrdinalIgnoreCase))
            {
                ExchangeFolderInfo subFolder;
                Client.FolderExists(folderInfo.Uri, strLeaf, out subFolder);
                if (subFolder == null)
                {
                    subFolder = Client.CreateFolder(folderInfo.Uri, strLeaf);
                }
                folderInfo = subFolder;
            }
            return AppendFolderMessages(strSourceFolder, message => Client.AppendMessage(folderInfo.Uri, message));
        }

        /// <summary>
        /// Appends the .eml and .msg messages of one source folder to a folder of the IMAP account
        /// (the IMAP mode, 21, of ReadFolderStructure). strDestinationFolder is the folder path
        /// that ProcessIMAPContent builds, levels separated by '\\'; as there, the source folder's
        /// own name is added unless the path already ends with it. Gives back the number of
        /// messages written.
        /// </summary>
        private int MigrateFolderToImap(string strSourceFolder, string strDestinationFolder, ImapClient client)
        {
            string strFolder = strDestinationFolder.Replace('\\', '/').Trim('/');
            string strLeaf = LastFolderName(strSourceFolder);
            if (!string.Equals(LastFolderName(strFolder), strLeaf, StringComparison.OrdinalIgnoreCase))
            {
                strFolder = strFolder.Length == 0 ? strLeaf : strFolder + "/" + strLeaf;
            }
            if (!client.ExistFolder(strFolder))
            {
                client.CreateFolder(strFolder);
            }
            return AppendFolderMessages(strSourceFolder, message => client.AppendMessage(strFolder, message));
        }

        /// <summary>
        /// Hands each .eml and .msg message of one source folder to append, until the run is
        /// stopped; a message that fails is logged and skipped. Gives back the number written.
        /// </summary>
        private int AppendFolderMessages(string strSourceFolder, Action<MailMessage> append)
        {
            int iWritten = 0;
            ShowLabelMessage(strSourceFolder, false);
            foreach (string strFile in MessageFilesOf(strSourceFolder))
            {
                if (isCancelled)
                {
                    break;
                }
                try
                {
                    using (MailMessage message = MailMessage.Load(strFile))
                    {
                        append(message);
                    }
                    iWritten++;
                }
                catch (Exception ex)
                {
                    AppendLogLine(strFile + " : " + ex.Message);
                }
            }
            return iWritten;
        }

        /// <summary>
        /// The last level of a folder path whose levels are separated by '\\' or '/'.
        /// </summary>
        private static string LastFolderName(string strFolderPath)
        {
            string[] levels = strFolderPath.Split(new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            return levels.Length == 0 ? string.Empty : levels[levels.Length - 1];
        }

        /// <summary>
        /// The .eml and .msg files directly in a folder, in name order.
        /// </summary>
        private static List<string> MessageFilesOf(string strFolder)
        {
            List<string> files = new List<string>();
            foreach (string strFile in Directory.GetFiles(strFolder))
            {
                string strExtension = Path.GetExtension(strFile).ToLower();
                if (strExtension == ".eml" || strExtension == ".msg")
                {
                    files.Add(strFile);
                }
            }
            files.Sort(StringComparer.OrdinalIgnoreCase);
            return files;
        }

        /// <summary>
        /// Records the folder created on the IMAP server in place of the typed one, so the run
        /// writes into it.
        /// </summary>
        private void CreateMapping(string strFolder)
        {
            SetTextBoxText(strFolder);
        }

        /// <summary>
        /// Takes the spaces out of a folder name when spaces are to be ignored. Gives back an empty
        /// string when the name has no space, and the caller then keeps the name it has.
        /// </summary>
        private string checkForEmptySpace(ref string strFolderName)
        {
            if (strFolderName.IndexOf(' ') == -1)
            {
                return string.Empty;
            }
            return strFolderName.Replace(" ", "");
        }

        /// <summary>
        /// Takes the spaces out of the seven well-known folder names, so that they compare with
        /// folder names whose spaces were taken out.
        /// </summary>
        private void checkEmptySpaceXMl(ref string strFolder1, ref string strFolder2, ref string strFolder3, ref string strFolder4, ref string strFolder5, ref string strFolder6, ref string strFolder7)
        {
            strFolder1 = strFolder1.Replace(" ", "");
            strFolder2 = strFolder2.Replace(" ", "");
            strFolder3 = strFolder3.Replace(" ", "");
            strFolder4 = strFolder4.Replace(" ", "");
            strFolder5 = strFolder5.Replace(" ", "");
            strFolder6 = strFolder6.Replace(" ", "");
            strFolder7 = strFolder7.Replace(" ", "");
        }

        /// <summary>
        /// Trims the spaces around each part of a folder path, since a server folder name cannot
        /// begin or end with one.
        /// </summary>
        private void checkEmptySpace(ref string strFolderPath)
        {
            foreach (char separator in new char[] { '\\', '/' })
            {
                string[] parts = strFolderPath.Split(separator);
                for (int i = 0; i < parts.Length; i++)
                {
                    parts[i] = parts[i].Trim();
                }
                strFolderPath = string.Join(separator.ToString(), parts);
            }
        }
    }
}
