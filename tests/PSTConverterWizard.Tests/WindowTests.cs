/*
 * Drives MainWindow through Window.Run to check that a language choice relabels controls and that
 * closing is guarded by dialogs, which Window's timer answers with Window.Answer and records in
 * Window.Dialogs.
 */
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PSTConverterWizard.Tests
{
    public class WindowTests
    {
        // J8: choosing a language shows LanguageChange's texts on the labels it names.
        [Fact]
        public void ChosenLanguageShowsItsTexts()
        {
            Window.Run(window =>
            {
                // The asserts below expect French texts once index 3 is chosen.
                window.Get<ComboBox>("languageComboBox").SelectedIndex = 3;
                Assert.Equal("Chemin vers le fichier", window.Get<Label>("sourcePathLabel").Text);
                Assert.Equal("Choisissez le chemin du fichier que vous souhaitez convertir", window.Get<Label>("sourcePathHintLabel").Text);
                Assert.Equal("Chercher", window.Get<Button>("browseButton").Text);
                Assert.Equal("Chemin de sauvegarde", window.Get<Label>("destinationLabel").Text);
                Assert.Equal("Système sélectionné", window.Get<Label>("languageLabel").Text);
            });
        }

        // J9: closing the window during a run warns and keeps it open; otherwise it asks first
        // and stays open on No.
        [Fact]
        public void ClosingAsksFirst()
        {
            Window.Run(window =>
            {
                var release = new ManualResetEventSlim();
                // A thread blocked on release keeps workerThread alive while the window is closed.
                var run = new Thread(() => release.Wait()) { IsBackground = true };
                run.Start();
                window.Set("workerThread", run);
                window.Close();
                Assert.True(window.Visible);
                Assert.Single(Window.Dialogs);

                // Clearing workerThread first makes the second close take the asking path; release
                // then lets the blocked thread end.
                window.Set("workerThread", null);
                release.Set();
                // No declines the quit question, so the window stays visible and a second dialog
                // is recorded.
                Window.Answer = DialogResult.No;
                window.Close();
                Assert.True(window.Visible);
                Assert.Equal(2, Window.Dialogs.Count);
            });
        }
    }
}
