using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PSTConverterWizard.Tests
{
    public class WizardTests
    {
        static TreeNode Find(TreeNodeCollection nodes, string text) =>
            nodes.Cast<TreeNode>().Select(n => n.Text == text ? n : Find(n.Nodes, text)).FirstOrDefault(n => n != null);

        // J2: Next and Back walk the steps as ShowStage lays them out; Next on the source step
        // with no source path warns and stays.
        [Fact]
        public void NextAndBackWalkTheStepsAndAnEmptySourceStays()
        {
            Window.Run(window =>
            {
                window.Press("nextButton");
                Assert.Equal(2, window.Get<int>("currentStage"));
                Assert.True(window.Get<TextBox>("sourcePathTextBox").Visible);
                Assert.False(window.Get<RichTextBox>("instructionsBox").Visible);

                window.Press("nextButton");
                Assert.Equal(2, window.Get<int>("currentStage"));
                Assert.Contains(Window.Dialogs, d => d.Contains(Strings.EmptySourcePath));

                window.Get<TextBox>("sourcePathTextBox").Text = MailFolders.Make();
                window.Set("strSourceDirectory", window.Get<TextBox>("sourcePathTextBox").Text);
                window.Press("nextButton");
                Assert.Equal(3, window.Get<int>("currentStage"));
                Assert.True(window.Get<TreeView>("folderTree").Visible);
                Window.PumpUntil(() => !window.Get<System.ComponentModel.BackgroundWorker>("mainWorker").IsBusy);

                window.Press("backButton");
                Assert.Equal(2, window.Get<int>("currentStage"));
                Assert.True(window.Get<TextBox>("sourcePathTextBox").Visible);
                Assert.False(window.Get<TreeView>("folderTree").Visible);
            });
        }

        // J3: step 3 builds the tree of mail folders in the background; ticking a folder ticks
        // its subfolders; the checked folders become the run's source list.
        [Fact]
        public void TreeShowsMailFoldersAndCheckedOnesBecomeTheSourceList()
        {
            string source = MailFolders.Make();
            Window.Run(window =>
            {
                window.Press("nextButton");
                window.Get<TextBox>("sourcePathTextBox").Text = source;
                window.Set("strSourceDirectory", source);
                window.Press("nextButton");
                Window.PumpUntil(() => !window.Get<System.ComponentModel.BackgroundWorker>("mainWorker").IsBusy);
                var tree = window.Get<TreeView>("folderTree");
                Window.PumpUntil(() => Find(tree.Nodes, "Sent") != null);

                TreeNode inbox = Find(tree.Nodes, "Inbox");
                Assert.Equal(8, inbox.ImageIndex);
                Assert.Equal(5, Find(tree.Nodes, "Sent").ImageIndex);
                Assert.Null(Find(tree.Nodes, "Empty"));
                inbox.Checked = true;
                Application.DoEvents();
                Assert.True(Find(inbox.Nodes, "Projects").Checked);

                window.Press("nextButton");
                Assert.Equal(4, window.Get<int>("currentStage"));
                var sources = window.Get<ArrayList>("srcMboxFiles").Cast<string>().ToList();
                Assert.Equal(new[] { Path.Combine(source, "Inbox"), Path.Combine(source, "Inbox", "Projects") }, sources);
            });
        }
    
        /// <summary>Walks the wizard to step 4 with the given folders of a made source checked.</summary>
        internal static string ToStepFour(MainWindow window, params string[] folders) => ToStepFour(window, null, folders);

        /// <summary>As above, with addFolders first adding folders to the made source.</summary>
        internal static string ToStepFour(MainWindow window, System.Action<string> addFolders, params string[] folders)
        {
            string source = MailFolders.Make();
            addFolders?.Invoke(source);
            ToStepFourFrom(window, source, folders);
            return source;
        }

        /// <summary>Walks the wizard to step 4 with the given folders of source checked.</summary>
        internal static void ToStepFourFrom(MainWindow window, string source, params string[] folders)
        {
            window.Press("nextButton");
            window.Get<TextBox>("sourcePathTextBox").Text = source;
            window.Set("strSourceDirectory", source);
            window.Press("nextButton");
            var tree = window.Get<TreeView>("folderTree");
            Window.PumpUntil(() => !window.Get<System.ComponentModel.BackgroundWorker>("mainWorker").IsBusy && folders.All(folder => Find(tree.Nodes, folder) != null));
            foreach (string folder in folders) Find(tree.Nodes, folder).Checked = true;
            window.Press("nextButton");
        }

        // J4: the format and kind chosen on step 4 reach the Start dispatch; the destination
        // starts as a date-stamped default, and Start with no destination warns.
        [Fact]
        public void FormatKindAndDefaultDestinationReachTheRun()
        {
            Window.Run(window =>
            {
                ToStepFour(window, "Inbox");
                Assert.StartsWith(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop), window.Get<TextBox>("destinationTextBox").Text);
                Assert.Contains("pst_export_" + System.DateTime.Now.ToString("yyyyMMdd"), window.Get<TextBox>("destinationTextBox").Text);
                window.Get<ComboBox>("m_cmbSavingFormat").SelectedItem = Strings.MsgFormat;
                window.Get<ComboBox>("m_cmbConvertingKind").SelectedItem = Strings.SingleToMultipleFile;
                Assert.Equal(Strings.MsgFormat, window.Get<string>("m_szSavingFormatForAll"));
                Assert.Equal(Strings.SingleToMultipleFile, window.Get<string>("m_cmbConvertingFormat"));

                window.Get<TextBox>("destinationTextBox").Text = "";
                window.Press("nextButton");
                Assert.Contains(Window.Dialogs, d => d.Contains(Strings.EmptyDestinationDir));
                Assert.Null(window.Get<System.Threading.Thread>("workerThread"));
            });
        }

        /// <summary>
        /// Ticks the custom rules, opens the filters tab and ticks the rule's check there, as a
        /// user sees them; returns the text box on the check's row, if it has one.
        /// </summary>
        internal static TextBox TickRule(MainWindow window, string caption)
        {
            window.Get<CheckBox>("customRulesCheckBox").Checked = true;
            var tabs = window.Get<TabControl>("mainTabs");
            tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(t => t.Text == "Filters");
            Application.DoEvents();
            var controls = Window.All(tabs.SelectedTab).Where(c => c.Visible).ToList();
            var rule = controls.OfType<CheckBox>().Single(c => c.Text == caption);
            rule.Checked = true;
            return controls.OfType<TextBox>().SingleOrDefault(t => System.Math.Abs(t.Top - rule.Top) < 10);
        }

        // J5: the filters tab shows each rule with its box; a rule with an empty box warns, and
        // no run starts.
        [Theory]
        [InlineData("Subject", "InputSubject")]
        [InlineData("Sender", "InputFrom")]
        [InlineData("Attachment type", "InputAttachmentType")]
        public void CustomRuleWithAnEmptyFieldWarns(string rule, string message)
        {
            Window.Run(window =>
            {
                ToStepFour(window, "Inbox");
                TickRule(window, rule);
                window.Get<ComboBox>("m_cmbSavingFormat").SelectedItem = Strings.EMLFormat;
                window.Get<ComboBox>("m_cmbConvertingKind").SelectedItem = Strings.SingleToMultipleFile;
                window.Press("nextButton");
                Assert.Contains(Window.Dialogs, d => d.Contains(Strings.ResourceManager.GetString(message)));
                Assert.Null(window.Get<System.Threading.Thread>("workerThread"));
            });
        }
    }
}
