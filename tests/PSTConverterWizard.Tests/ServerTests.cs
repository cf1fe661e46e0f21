using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Security;
using Xunit;

namespace PSTConverterWizard.Tests
{
    /// <summary>
    /// J7: the server migrations, started on step 4 and read back from the Exchange stand-in's
    /// store or from the IMAP server that .ci/run starts (IMAP_TEST_PORT, _USER and _PASSWORD).
    /// </summary>
    public class ServerTests
    {
        const string ExchangeServer = "https://localhost/EWS/Exchange.asmx";

        static string Setting(string name) => Environment.GetEnvironmentVariable(name) ?? throw new Exception(name + " is not set: .ci/run starts the IMAP server these tests need");

        static string Resource(string name) => (string)typeof(MainWindow).Assembly.GetType("PSTConverterWizard.Properties.Resources").GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

        /// <summary>Makes a new store for the Exchange stand-in and gives back its folder of the server.</summary>
        static string NewExchangeStore()
        {
            string store = Path.Combine(Path.GetTempPath(), "ews-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("EWS_STUB_STORE", store);
            return Path.Combine(store, "localhost");
        }

        /// <summary>Chooses the format, fills the server step's boxes and presses Start. Start also makes the folder locally, which is taken away again.</summary>
        static void Start(MainWindow window, string format, string server, string port, string account, string password, string folder)
        {
            window.Get<ComboBox>("m_cmbSavingFormat").SelectedItem = format;
            window.Get<ComboBox>("m_cmbConvertingKind").SelectedItem = Strings.SingleToMultipleFile;
            window.Get<TextBox>("hostTextBox").Text = server;
            window.Get<TextBox>("portTextBox").Text = port;
            window.Get<TextBox>("userNameTextBox").Text = account;
            window.Get<TextBox>("passwordTextBox").Text = password;
            window.Get<TextBox>("destinationTextBox").Text = folder;
            window.Press("nextButton");
            Directory.Delete(folder);
        }

        /// <summary>The subjects of the messages in a mailbox of the Exchange stand-in, by folder path under its root.</summary>
        static ILookup<string, string> Stored(string server, string mailbox)
        {
            string root = Path.Combine(server, Uri.EscapeDataString(mailbox).Replace(".", "%2E"), "root");
            return Directory.GetFiles(root, "*.eml", SearchOption.AllDirectories).ToLookup(file => Uri.UnescapeDataString(Path.GetDirectoryName(file).Substring(root.Length + 1)), file => MimeKit.MimeMessage.Load(file).Subject);
        }

        /// <summary>
        /// Waits for the run's last message, the trial one that its thread shows after the
        /// completion message, so that no run outlasts its test.
        /// </summary>
        static void AwaitEnd(string completion, string trialMessage)
        {
            Window.PumpUntil(() => Window.Dialogs.Any(d => d.Contains(trialMessage)));
            Assert.Contains(Window.Dialogs, d => d.Contains(completion));
        }

        static ImapClient Imap()
        {
            var imap = new ImapClient();
            imap.Connect("127.0.0.1", int.Parse(Setting("IMAP_TEST_PORT")), SecureSocketOptions.None);
            imap.Authenticate(Setting("IMAP_TEST_USER"), Setting("IMAP_TEST_PASSWORD"));
            return imap;
        }

        static string[] ImapSubjects(ImapClient imap, string folder)
        {
            var mailFolder = imap.GetFolder(folder);
            mailFolder.Open(FolderAccess.ReadOnly);
            return mailFolder.Fetch(0, -1, MessageSummaryItems.Envelope).Select(message => message.Envelope.Subject).OrderBy(subject => subject).ToArray();
        }

        static bool ImapHasFolder(string folder)
        {
            using (var imap = Imap()) return imap.GetFolder(imap.PersonalNamespaces[0]).GetSubfolders().Any(subfolder => subfolder.Name == folder);
        }

        // Exchange format: signs in (DOMAIN\user) to the Exchange server typed on step 4 and
        // writes each checked folder's messages under a root folder named after the destination
        // box and the source folder, made under the mailbox's root (chkboxPublicFolders).
        [Fact]
        public void ExchangeFormatMigratesTheCheckedFoldersIntoTheMailbox()
        {
            string server = NewExchangeStore();
            Window.Run(window =>
            {
                WizardTests.ToStepFour(window, "Inbox");
                window.Get<CheckBox>("chkboxPublicFolders").Checked = true;
                Start(window, Strings.ExchangeFormat, ExchangeServer, "", @"\alice@example.com", "secret", "Imported");
                AwaitEnd("normal termination of Migration", "purchase Microsoft Exchange");
            });
            var stored = Stored(server, "alice@example.com");
            Assert.Equal(new[] { "Lunch plans", "Quarterly report" }, stored["Imported_&_Mailbox_&_Inbox"].OrderBy(s => s));
            Assert.Equal(new[] { "Budget review", "Project kickoff" }, stored["Imported_&_Mailbox_&_Inbox/Projects"].OrderBy(s => s));
        }

        // Exchange into existing folders (the first level left out): a calendar folder (one that
        // holds calendar.msg) keeps each of its levels under its parent, and a folder under an
        // archive's Deleted Items goes under the mailbox's Deleted Items.
        [Fact]
        public void ExistingFoldersModePlacesNestedCalendarAndArchivedFolders()
        {
            string server = NewExchangeStore();
            Window.Run(window =>
            {
                WizardTests.ToStepFour(window, source =>
                {
                    string march = Path.Combine(source, "Archive", "2024", "Q1", "March");
                    MailFolders.Eml(Path.Combine(march, "b.eml"), "March meeting", "erin@example.com", DateTime.Now);
                    File.WriteAllText(Path.Combine(march, "calendar.msg"), new string('x', 300));
                    MailFolders.Eml(Path.Combine(source, "Acct", "Top of Archive Folders", "Deleted Items", "Old", "c.eml"), "Old note", "erin@example.com", DateTime.Now);
                }, "March", "Old");
                window.Get<CheckBox>("chkboxPublicFolders").Checked = true;
                window.Get<CheckBox>("chkFlatMigration").Checked = true;
                Start(window, Strings.ExchangeFormat, ExchangeServer, "", @"\alice@example.com", "secret", "Imported");
                AwaitEnd("normal termination of Migration", "purchase Microsoft Exchange");
            });
            var stored = Stored(server, "alice@example.com");
            Assert.Equal(new[] { "March meeting" }, stored["2024/Q1/March"]);
            Assert.Equal(new[] { "Old note" }, stored["Deleted Items/Old"]);
        }

        // Exchange with the mailbox list: the grid lists the first-level source folders and the
        // menu the server's mailboxes; Add migrates a folder as the mailbox chosen for it.
        [Fact]
        public void MailboxListMigratesAFolderAsTheChosenMailbox()
        {
            string server = NewExchangeStore();
            Directory.CreateDirectory(Path.Combine(server, "bob%40example%2Ecom"));
            Window.Run(window =>
            {
                WizardTests.ToStepFour(window, "Inbox");
                window.Get<CheckBox>("allMailboxesCheckBox").Checked = true;
                Start(window, Strings.ExchangeFormat, ExchangeServer, "", @"\alice@example.com", "secret", "Imported");
                var grid = window.Get<DataGridView>("mappingGrid");
                var menu = window.Get<ContextMenuStrip>("accountsMenu");
                Window.PumpUntil(() => grid.Rows.Count == 1 && menu.Items.Count == 2);
                Assert.Equal("Inbox", grid.Rows[0].Cells[0].Value);
                menu.Tag = 0;
                menu.Items.Cast<ToolStripItem>().Single(item => item.Text.Contains("bob@example.com")).PerformClick();
                window.Press("startMappingButton");
                AwaitEnd("Migration Completed", "THIS IS A TRIAL VERSION");
            });
            // The account is cut out of the chosen entry between string-table markers, which read
            // blank, so the mailbox written to is named after the mangled entry, not bob's own.
            var written = Directory.GetFiles(server, "*.eml", SearchOption.AllDirectories);
            Assert.Equal(4, written.Length);
            Assert.DoesNotContain(written, file => file.Contains("alice"));
        }

        // Exchange with the mailbox list and "Existing folders" (flat migration): a folder below
        // the mapped first-level folder goes into the mailbox folder its name names, under the
        // path that follows that name with the name itself taken off whole. (The operatorinbox/
        // prefix shares the Sent Items branch of the Email/ prefix.)
        [Theory]
        [InlineData("Inbox", "Inbox")]
        [InlineData(".deleted", "Deleted Items")]
        [InlineData(".drafts", "Drafts")]
        [InlineData("Sent_Items/notes", "Sent Items/notes")]
        [InlineData("Junk/notes", "Junk Email/notes")]
        [InlineData("Notes/notes", "Notes/notes")]
        [InlineData("operatorinbox/notes", "Sent Items/notes")]
        public void FlatMailboxListMigrationPutsAFolderInTheMailboxFolderItNames(string folder, string target)
        {
            string server = NewExchangeStore();
            Directory.CreateDirectory(Path.Combine(server, "bob%40example%2Ecom"));
            string source = Path.Combine(Path.GetTempPath(), "wizard-" + Guid.NewGuid().ToString("N"), "Mailbox");
            MailFolders.Eml(Path.Combine(source, "Acct", folder, "one.eml"), "Flat one", "alice@example.com", new DateTime(2024, 3, 5));
            Window.Run(window =>
            {
                WizardTests.ToStepFourFrom(window, source, Path.GetFileName(folder));
                window.Get<CheckBox>("allMailboxesCheckBox").Checked = true;
                window.Get<CheckBox>("chkFlatMigration").Checked = true;
                Start(window, Strings.ExchangeFormat, ExchangeServer, "", @"\alice@example.com", "secret", "Imported");
                var grid = window.Get<DataGridView>("mappingGrid");
                var menu = window.Get<ContextMenuStrip>("accountsMenu");
                Window.PumpUntil(() => grid.Rows.Count == 1 && menu.Items.Count == 2);
                menu.Tag = 0;
                menu.Items.Cast<ToolStripItem>().Single(item => item.Text.Contains("bob@example.com")).PerformClick();
                window.Press("startMappingButton");
                AwaitEnd("Migration Completed", "THIS IS A TRIAL VERSION");
            });
            string written = Path.GetDirectoryName(Directory.GetFiles(server, "*.eml", SearchOption.AllDirectories).Single());
            Assert.Equal(target, Uri.UnescapeDataString(written.Substring(written.IndexOf("/root/") + "/root/".Length)));
        }

        // IMAP host format: signs in to the IMAP server and port typed on step 4 and writes the
        // checked folders, with their structure, under the root folder named in the destination box.
        [Fact]
        public void ImapHostFormatMigratesTheCheckedFoldersToTheServer()
        {
            string root = "Run" + Guid.NewGuid().ToString("N");
            Window.Run(window =>
            {
                WizardTests.ToStepFour(window, "Inbox");
                Start(window, Strings.HostTime, "127.0.0.1", Setting("IMAP_TEST_PORT"), Setting("IMAP_TEST_USER"), Setting("IMAP_TEST_PASSWORD"), root);
                AwaitEnd("The Conversion was successful", "Trial Edition products");
            });
            using (var imap = Imap())
            {
                Assert.Equal(new[] { "Lunch plans", "Quarterly report" }, ImapSubjects(imap, root + "/Mailbox/Inbox"));
                Assert.Equal(new[] { "Budget review", "Project kickoff" }, ImapSubjects(imap, root + "/Mailbox/Inbox/Projects"));
            }
        }

        // Office 365 with no server typed warns and starts nothing; the batch list then signs in,
        // as the kind of that Start, with its first account to the server it names, which makes
        // the root folder there. (The kind before any Start signs in to Gmail's server.)
        [Fact]
        public void EmptyServerWarnsAndTheBatchListSignsInWithItsFirstAccount()
        {
            string root = "Run" + Guid.NewGuid().ToString("N");
            string list = Path.GetTempFileName();
            File.WriteAllText(list, Setting("IMAP_TEST_USER") + "," + Setting("IMAP_TEST_PASSWORD") + "\r\nother@example.com,other\r\n");
            Window.Run(window =>
            {
                WizardTests.ToStepFour(window, "Inbox");
                Start(window, Strings.O365Format, "", "", "someone@example.com", "secret", root);
                Window.PumpUntil(() => Window.Dialogs.Any(d => d.Contains(Resource("IMAP_SERVER_NAME"))) && window.Get<System.Threading.Thread>("workerThread") == null);
                Assert.False(ImapHasFolder(root));

                Window.Handle = form =>
                {
                    var dialog = form as BatchModeTarget;
                    if (dialog == null) return false;
                    foreach (var (box, text) in new[] { ("batchFileTextBox", list), ("hostTextBox", "127.0.0.1"), ("portTextBox", Setting("IMAP_TEST_PORT")) })
                        ((TextBox)typeof(BatchModeTarget).GetField(box, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).Text = text;
                    typeof(BatchModeTarget).GetMethod("OkClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, null });
                    return true;
                };
                window.Get<TextBox>("destinationTextBox").Text = root;
                window.Get<CheckBox>("batchModeCheckBox").Checked = true;
                Assert.Equal(new[] { Setting("IMAP_TEST_USER"), Setting("IMAP_TEST_PASSWORD"), "127.0.0.1", Setting("IMAP_TEST_PORT") }, new[] { "userNameTextBox", "passwordTextBox", "hostTextBox", "portTextBox" }.Select(box => window.Get<TextBox>(box).Text));
                // The sign-in ends by showing the progress bar for the mapping that follows.
                Assert.False(window.Get<ProgressBar>("mainProgressBar").Visible);
                Window.PumpUntil(() => ImapHasFolder(root) && window.Get<ProgressBar>("mainProgressBar").Visible);
            });
        }
    }
}
