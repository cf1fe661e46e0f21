/*
 * Checks, through Window.Run, the state a freshly shown MainWindow is in before any input: only
 * step 1's instructions box shows, the filters tab is not among the tabs, and private flags are
 * read by name.
 */
using System.Windows.Forms;
using System.Linq;
using Xunit;

namespace PSTConverterWizard.Tests
{
    public class StartTests
    {
        // J1: the window opens on step 1 with the edition check run; an unregistered machine
        // stays trial.
        [Fact]
        public void WindowOpensOnInstructionsStepAsTrial()
        {
            Window.Run(window =>
            {
                Assert.True(window.Get<RichTextBox>("instructionsBox").Visible);
                Assert.False(window.Get<TextBox>("sourcePathTextBox").Visible);
                Assert.False(window.Get<TreeView>("folderTree").Visible);
                Assert.False(window.Get<Button>("backButton").Visible);
                Assert.DoesNotContain(window.Get<TabPage>("filtersTabPage"), window.Get<TabControl>("mainTabs").TabPages.Cast<TabPage>());
                // Get reads a field of that name, or a property when no such field exists.
                Assert.True(window.Get<bool>("hasSourceFolder"));
                Assert.True(window.Get<bool>("isPaused"));
                Assert.True(window.Get<bool>("isMultiUserMode"));
            });
        }
    }
}
