/*
 * Drives the wizard window to step 4, starts runs in each output format and checks what lands on
 * disk, in the log and in the dialogs shown. Run sets format, kind and destination, presses Start,
 * then pumps until the worker thread and secondaryWorker are both done. Each test builds its own
 * source through WizardTests and writes to a fresh, not-yet-created temp folder from NewFolder.
 * Files gives an empty array for a missing folder, so count assertions fail on the number rather
 * than throwing.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PSTConverterWizard.Tests
{
    public class SavingTests
    {
        /// <summary>Chooses format and kind on step 4, presses Start and waits for the run's end.</summary>
        static string Run(MainWindow window, string format, string kind, string destination)
        {
            window.Get<ComboBox>("m_cmbSavingFormat").SelectedItem = format;
            window.Get<ComboBox>("m_cmbConvertingKind").SelectedItem = kind;
            window.Get<TextBox>("destinationTextBox").Text = destination;
            window.Press("nextButton");
            // The thread is read right after Start; the wait below also accepts null.
            Thread run = window.Get<Thread>("workerThread");
            // Both the thread and secondaryWorker must have finished before output is inspected,
            // so no work is still writing when the asserts run.
            Window.PumpUntil(() => (run == null || !run.IsAlive) && !window.Get<System.ComponentModel.BackgroundWorker>("secondaryWorker").IsBusy, 60);
            return destination;
        }

        static string[] Files(string folder) => Directory.Exists(folder) ? Directory.GetFiles(folder, "*", SearchOption.AllDirectories) : new string[0];

        static string NewFolder() => Path.Combine(Path.GetTempPath(), "out-" + Guid.NewGuid().ToString("N"));

        // J6: each local format writes its files under the destination, with the folder
        // structure of the checked folders (Inbox ticks Inbox/Projects too), and says it is done.
        [Theory]
        [InlineData("EMLFormat", "SingleToMultipleFile", "Mailbox/Inbox/Projects", ".eml", 4)]
        [InlineData("MsgFormat", "SingleToMultipleFile", "Mailbox/Inbox/Projects", ".msg", 4)]
        [InlineData("MBOXFormat", "SingleToMultipleFile", "Mailbox/Inbox/Projects", ".mbox", 2)]
        [InlineData("PSTFormat", "SingleToMultipleFile", "", ".pst", 1)]
        [InlineData("HTMFormat", "SingleToMultipleFile", "Mailbox/Inbox/Projects", ".html", 4)]
        [InlineData("RTFFormat", "SingleToMultipleFile", "Mailbox/Inbox/Projects", ".rtf", 4)]
        [InlineData("TextFormat", "SingleToMultipleFile", "Mailbox/Inbox/Projects", ".txt", 4)]
        [InlineData("DOCFormat", "SingleToMultipleFile", "Mailbox/Inbox/Projects", ".doc", 4)]
        [InlineData("OFFConTime", "SingleToMultipleFile", "Mailbox/Inbox/Projects", ".eml", 4)]
        [InlineData("DirectoryValueTime", "SingleToMultipleFile", "Directory/Mailbox/Inbox/Projects", ".eml", 4)]
        [InlineData("PDFFormat", "MultipleToSingleFile", "", ".pdf", 1)]
        [InlineData("NSFSourceFormat", "MultipleToSingleFile", "", ".nsf", 1)]
        public void EachFormatWritesItsFiles(string format, string kind, string folder, string extension, int count)
        {
            Window.Run(window =>
            {
                WizardTests.ToStepFour(window, "Inbox");
                // The InlineData values are resource keys; the combo boxes hold the localized
                // texts, so each key is looked up before it is selected.
                string output = Run(window, Strings.ResourceManager.GetString(format), Strings.ResourceManager.GetString(kind), NewFolder());
                // For single-file formats the folder is "", so Path.Combine returns output itself
                // and only the destination's existence is checked.
                Assert.True(Directory.Exists(Path.Combine(output, folder)), folder);
                // With Inbox ticked, Inbox and Projects hold four messages, so per-message formats
                // expect 4 files; MBOX expects 2 for the two folders; PST, PDF and NSF expect one
                // file.
                Assert.Equal(count, Files(output).Count(f => f.EndsWith(extension)));
                Assert.Contains(Window.Dialogs, d => d.Contains(Strings.ConversionSuccess));
            });
        }

        // J6 backup: the checked folders' files are copied and packed into the MailBox_ archive.
        [Fact]
        public void BackupCopiesAndPacksTheMailbox()
        {
            Window.Run(window =>
            {
                WizardTests.ToStepFour(window, "Sent");
                string output = Run(window, Strings.OFFListTime, Strings.SingleToMultipleFile, NewFolder());
                // Single() fails unless exactly one file starts with the MailBoxFiles prefix.
                string archive = Directory.GetFiles(output, Strings.MailBoxFiles + "*").Single();
                // "PK" is the signature at the start of a ZIP archive.
                Assert.Equal("PK", File.ReadAllText(archive).Substring(0, 2));
                // The copied files sit in a folder named by the archive path plus
                // BackupFolderName.
                Assert.Single(Files(archive + Strings.BackupFolderName).Where(f => f.EndsWith("four.eml")));
            });
        }

        // J5 during a run: only the messages that match the custom rule are written.
        [Fact]
        public void CustomRuleKeepsOnlyMatchingMessages()
        {
            Window.Run(window =>
            {
                WizardTests.ToStepFour(window, "Inbox", "Sent");
                // The lowercase "quarterly" still matches "Quarterly report" in Inbox and "Re:
                // Quarterly report" in Sent, so the asserted result shows the match ignores case
                // and covers both ticked folders.
                WizardTests.TickRule(window, "Subject").Text = "quarterly";
                string output = Run(window, Strings.EMLFormat, Strings.SingleToMultipleFile, NewFolder());
                // Substring(9) drops the 9 characters of "Subject: "; sorting makes the check
                // independent of file order.
                Assert.Equal(new[] { "Quarterly report", "Re: Quarterly report" }, Files(output).Select(f => File.ReadAllLines(f).First(l => l.StartsWith("Subject: ")).Substring(9)).OrderBy(s => s));
            });
        }

        // J5 date range: both days count, so a one-day range keeps that day's messages and
        // calendar items.
        [Fact]
        public void OneDayRangeKeepsThatDaysMessagesAndCalendarItems()
        {
            Window.Run(window =>
            {
                WizardTests.ToStepFour(window, source =>
                {
                    // 12:00 on the "to" day is still kept, so the range runs to the end of that
                    // day and not just to its midnight.
                    MailFolders.Eml(Path.Combine(source, "Sent", "noon.eml"), "Noon call", "me@example.com", new DateTime(2024, 3, 7, 12, 0, 0));
                    // A calendar item whose event starts on the same day; it is not a mail
                    // message.
                    File.WriteAllText(Path.Combine(source, "Inbox", "item.eml"), "From: me@example.com\r\nSubject: Item\r\nContent-Type: text/calendar; charset=utf-8\r\n\r\nBEGIN:VCALENDAR\r\nBEGIN:VEVENT\r\nDTSTART:20240307T100000Z\r\nDTEND:20240307T110000Z\r\nSUMMARY:Planning\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n");
                }, "Inbox", "Sent");
                WizardTests.TickRule(window, "Date range");
                // Both pickers are set to 7 March 2024, a one-day range.
                window.Get<DateTimePicker>("dtpDateFrom").Value = window.Get<DateTimePicker>("dtpDateTo").Value = new DateTime(2024, 3, 7);
                string output = Run(window, Strings.EMLFormat, Strings.SingleToMultipleFile, NewFolder());
                // Only "Noon call" is written as .eml: the other messages fall outside the range
                // and the calendar item is not saved as mail.
                Assert.Equal(new[] { "Noon call" }, Files(output).Select(f => File.ReadAllLines(f).First(l => l.StartsWith("Subject: ")).Substring(9)));
                // A second run on the same window saves the same filtered items as .ics.
                Run(window, Strings.ICSFormat, Strings.SingleToMultipleFile, NewFolder());
                // The .ics output goes to the folder named in strDeskTopDirName rather than to the
                // destination, and it is deleted in the finally block.
                string calendars = window.Get<string>("strDeskTopDirName");
                try { Assert.Contains("SUMMARY:Planning", File.ReadAllText(Files(calendars).Single())); }
                finally { Directory.Delete(calendars, true); }
            });
        }

        // J3 picked files: Files... on step 2 picks two messages of a folder; the tree lists them,
        // and the run converts those two alone.
        [Fact]
        public void PickedFilesAloneAreConverted()
        {
            // The source is made before the window opens, and a sixth message is added to Inbox.
            string inbox = Path.Combine(MailFolders.Make(), "Inbox");
            MailFolders.Eml(Path.Combine(inbox, "six.eml"), "Holiday schedule", "erin@example.com", DateTime.Now);
            Window.Run(window =>
            {
                window.Press("nextButton");
                // The file dialog: both names typed into its name box, then Open.
                Window.Handle = form =>
                {
                    // The file dialog is recognised as the form with no owner and exactly three
                    // combo boxes; any other form returns false.
                    var boxes = Window.All(form).OfType<ComboBox>().ToList();
                    if (!(form.Owner == null && boxes.Count == 3)) return false;
                    // Quoted names separated by a space are how the Windows open dialog takes
                    // several files at once.
                    boxes.First(b => b.DropDownStyle == ComboBoxStyle.DropDown).Text = "\"" + Path.Combine(inbox, "one.eml") + "\" \"" + Path.Combine(inbox, "six.eml") + "\"";
                    Window.All(form).OfType<Button>().First(b => b.Text.Contains("Open")).PerformClick();
                    return true;
                };
                window.Press("filesButton");
                // Cleared so that later forms are not treated as the file dialog.
                Window.Handle = null;
                // Picking files sets the source path to the folder holding them.
                Assert.Equal(inbox, window.Get<TextBox>("sourcePathTextBox").Text);

                window.Press("nextButton");
                var tree = window.Get<TreeView>("folderTree");
                // The tree is filled by mainWorker, so the wait covers both the worker finishing
                // and at least one node existing.
                Window.PumpUntil(() => !window.Get<System.ComponentModel.BackgroundWorker>("mainWorker").IsBusy && tree.Nodes.Count > 0);
                // The first child of the root node is the folder that holds the picked files.
                TreeNode folder = tree.Nodes[0].Nodes[0];
                // two.eml and the Projects folder are absent: the tree lists only the picked
                // files.
                Assert.Equal(new[] { "one.eml", "six.eml" }, folder.Nodes.Cast<TreeNode>().Select(n => n.Text));
                folder.Checked = true;
                window.Press("nextButton");
                string output = Run(window, Strings.EMLFormat, Strings.SingleToMultipleFile, NewFolder());
                // one.eml is "Quarterly report" and six.eml is "Holiday schedule"; sorted, H comes
                // before Q.
                Assert.Equal(new[] { "Holiday schedule", "Quarterly report" }, Files(output).Select(f => File.ReadAllLines(f).First(l => l.StartsWith("Subject: ")).Substring(9)).OrderBy(t => t));
            });
        }

        // The trial edition saves at most 50 items from a folder, and says so at the end.
        [Fact]
        public void TrialSavesFiftyItemsAFolder()
        {
            Window.Run(window =>
            {
                string source = WizardTests.ToStepFour(window, "Sent");
                // 55 extra messages plus four.eml give 56 in Sent, above the limit of 50.
                for (int i = 0; i < 55; i++) MailFolders.Eml(Path.Combine(source, "Sent", "extra" + i + ".eml"), "Extra " + i, "me@example.com", DateTime.Now);
                string output = Run(window, Strings.EMLFormat, Strings.SingleToMultipleFile, NewFolder());
                // 56 messages in, 50 files out.
                Assert.Equal(50, Files(output).Length);
                Assert.Contains(Window.Dialogs, d => d.Contains("demo version"));
            });
        }
    
        // J9: a run writes its log under the installation folder: the header from Start, then
        // where the output went and how the run ended.
        [Fact]
        public void RunWritesItsLog()
        {
            Window.Run(window =>
            {
                // A new folder with Logs already in it stands in for the installation folder, so
                // the log is read from a known place.
                string installation = NewFolder();
                Directory.CreateDirectory(Path.Combine(installation, "Logs"));
                window.Set("strInstallationPath", installation);
                WizardTests.ToStepFour(window, "Sent");
                string output = Run(window, Strings.TextFormat, Strings.SingleToMultipleFile, NewFolder());
                string log = File.ReadAllText(Path.Combine(installation, "Logs", "Normal_Log.txt"));
                // The format's header text is logged when Start is pressed.
                Assert.Contains(Strings.TextConValueTime, log);
                Assert.Contains(Strings.FoldersCreatedin + output, log);
                Assert.Contains(Strings.ConversionSuccess, log);
            });
        }
    
        // J6 Stop: pressing Start again during a run asks, and a yes stops the run.
        [Fact]
        public void StopAsksThenStopsTheRun()
        {
            Window.Run(window =>
            {
                WizardTests.ToStepFour(window, "Inbox");
                // The steps of Run are done by hand, because Run would wait for the run to finish.
                window.Get<ComboBox>("m_cmbSavingFormat").SelectedItem = Strings.EMLFormat;
                window.Get<ComboBox>("m_cmbConvertingKind").SelectedItem = Strings.SingleToMultipleFile;
                string output = NewFolder();
                window.Get<TextBox>("destinationTextBox").Text = output;
                window.Get<Button>("nextButton").PerformClick();
                Thread run = window.Get<Thread>("workerThread");
                // Once started, the Start button reads Stop, and a second press asks whether to
                // stop.
                Assert.Equal(Strings.Stop, window.Get<Button>("nextButton").Text);
                // The run waits for this thread to show its progress, so it is still at the start.
                Window.Answer = DialogResult.Yes;
                // Window.Answer is Yes for this press only, so the confirmation is answered yes;
                // it goes back to OK so that later dialogs are just acknowledged.
                window.Get<Button>("nextButton").PerformClick();
                Window.Answer = DialogResult.OK;
                Assert.Contains(Window.Dialogs, d => d.Contains(Strings.AreYouSureYouWantToStopTheOperation));
                Window.PumpUntil(() => !run.IsAlive);
                // The run was stopped before writing, so the destination holds no files.
                Assert.Empty(Files(output));
                Assert.Contains(Window.Dialogs, d => d.Contains(Strings.ProcessCanceled));
            });
        }
    
        // J6 calendars and contacts: the worker writes an .ics for each calendar item and a .vcf
        // for each contact into the dated folder it makes on the desktop; mail is left out.
        [Theory]
        [InlineData("ICSFormat", "calendar", "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VEVENT\r\nUID:1@example.com\r\nDTSTART:20240305T090000Z\r\nDTEND:20240305T100000Z\r\nSUMMARY:Planning\r\nEND:VEVENT\r\nEND:VCALENDAR", ".ics", "SUMMARY:Planning")]
        [InlineData("VCFFormat", "vcard", "BEGIN:VCARD\r\nVERSION:3.0\r\nFN:Dana Reed\r\nN:Reed;Dana;;;\r\nEMAIL:dana@example.com\r\nEND:VCARD", ".vcf", "dana@example.com")]
        public void CalendarsAndContactsGetTheirFiles(string format, string type, string item, string extension, string expected)
        {
            Window.Run(window =>
            {
                // The source path that ToStepFour returns is used to add one calendar or vCard
                // item to Sent, next to the plain message four.eml.
                string source = WizardTests.ToStepFour(window, "Sent");
                // The type parameter fills in the MIME type, text/calendar or text/vcard, and the
                // item text becomes the body.
                File.WriteAllText(Path.Combine(source, "Sent", "item.eml"), "From: me@example.com\r\nSubject: Item\r\nContent-Type: text/" + type + "; charset=utf-8\r\n\r\n" + item + "\r\n");
                Run(window, Strings.ResourceManager.GetString(format), Strings.SingleToMultipleFile, NewFolder());
                string output = window.Get<string>("strDeskTopDirName");
                try
                {
                    // Single() also proves that four.eml produced no file.
                    Assert.Contains(expected, File.ReadAllText(Files(output).Single()));
                    Assert.EndsWith(extension, Files(output).Single());
                }
                finally { Directory.Delete(output, true); }
            });
        }
    }
}
