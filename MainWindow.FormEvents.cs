/*
 * Handles events of the wizard's main window. The browse button shows a help dialog and then a
 * folder picker to choose the source directory. Checking a tree node copies its checked state to
 * its children, and root nodes are drawn without a checkbox. Three link labels each start an
 * address read from resource strings. The handlers read form fields set elsewhere
 * (isMultiUserMode, hasSourceFolder, folderInfos, useDefaultBrowser) and write strSourceDirectory,
 * isExporting and isSelectingFolders for later steps.
 */
using System.Diagnostics;
using System.Windows.Forms;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        private void HelpLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }
        private void ReleaseNotesLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }
        private void SupportLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }
        private void BrowseButtonClick(object sender, System.EventArgs e)
        {
            try
            {
                // The help dialog is modal, so its fields are read only after the user closes it.
                GarvilixMigrator.Source_Files.AddFolderHelp helpDialog = new GarvilixMigrator.Source_Files.AddFolderHelp(isMultiUserMode, hasSourceFolder);
                helpDialog.ShowDialog();
                helpDialog.Dispose();
                // isExporting is copied from the dialog whether or not blClicked is set.
                isExporting = helpDialog.blMultipleUsers;
                if (helpDialog.blClicked)
                {
                    // The folder list is cleared before the picker opens, so cancelling the picker
                    // still leaves folderInfos empty.
                    folderInfos.Clear();
                    FolderSelect.FolderSelectDialog folderPicker = new FolderSelect.FolderSelectDialog();

                    // The form's handle is passed so the picker opens as a child of this window.
                    if (folderPicker.ShowDialog(this.Handle))
                    {
                        // The text box and strSourceDirectory always receive the same chosen path.
                        sourcePathTextBox.Text = folderPicker.FileName;
                        isSelectingFolders = false;
                        singleFilesSelected = false;
                        strSourceDirectory = folderPicker.FileName;
                        
                    }
                   
                }
            }
            catch
            {
                // Any exception from either dialog is swallowed, and the only visible effect is
                // that the filter group box is hidden.
                filterGroupBox.Visible = false;
            }
        }

        private void FormShownHandler(object sender, System.EventArgs e)
        {

        }
        private void TreeNodeChecked(object sender, TreeViewEventArgs e)
        {
            // The node is expanded before its children change, so the user sees the cascaded
            // ticks.
            e.Node.ExpandAll();
            // Leaf nodes have nothing to cascade to.
            if (e.Node.Nodes.Count != 0)
            {
                if (e.Node.Checked)
                {
                    CheckChildNodes(e.Node);
                }
                else
                {
                    UncheckChildNodes(e.Node);
                }
            }
        }
        private void SourceTreeDrawNode(object sender, DrawTreeNodeEventArgs e)
        {

            // Level 0 is the tree's root row, which gets no checkbox. Deeper nodes keep theirs.
            if (e.Node.Level == 0)
            {
                e.Node.HideCheckBox();
            }
            // DrawDefault leaves the actual drawing to the TreeView after the checkbox change.
            e.DrawDefault = true;
        }
        /// <summary>
        /// Only direct children are set here. Setting Checked raises the tree's check events again,
        /// so when TreeNodeChecked handles those events the change spreads one level at a time.
        /// Example: ticking a root with a folder that has two subfolders ticks the folder, which
        /// then ticks both subfolders.
        /// </summary>
        private void CheckChildNodes(TreeNode parentNode)
        {
            foreach (TreeNode node in parentNode.Nodes)
            {
                node.Checked = parentNode.Checked;
            }
        }
        /// <summary>
        /// Same body as CheckChildNodes. It copies the parent's current Checked value, so it clears
        /// children only because it is called after the parent was unchecked.
        /// </summary>
        private void UncheckChildNodes(TreeNode parentNode)
        {
            foreach (TreeNode node in parentNode.Nodes)
            {
                node.Checked = parentNode.Checked;
            }
        }
        private void ContinueClick(object sender, System.EventArgs e)
        {

        }
        private void BackClick(object sender, System.EventArgs e)
        {
            if (currentStage > 1) ShowStage(--currentStage);
        }
        private void FinishClick(object sender, System.EventArgs e)
        {

        }
        private void ShownHandler(object sender, System.EventArgs e)
        {

        }
        private void ActivatedHandler(object sender, System.EventArgs e)
        {

        }
        private void DeactivateHandler(object sender, System.EventArgs e)
        {
        }
        private void PanelOnePaint(object sender, PaintEventArgs e)
        {

        }
        private void ResizeHandler(object sender, System.EventArgs e)
        {

        }
        private void LoadHandler(object sender, System.EventArgs e)
        {

        }
        private void PanelTwoPaint(object sender, PaintEventArgs e)
        {
        }
        private void ValidatedHandler(object sender, System.EventArgs e)
        {

        }
        private void PanelThreePaint(object sender, PaintEventArgs e)
        {
        }
        private void PanelFourPaint(object sender, PaintEventArgs e)
        {

        }
        private void PanelFivePaint(object sender, PaintEventArgs e)
        {
        }
        private void TextChangedHandler(object sender, System.EventArgs e)
        {
        }
        private void PanelSixPaint(object sender, PaintEventArgs e)
        {
            
        }
        private void ClosingHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }
        private void HelpRequestedHandler(object sender, System.EventArgs e)
        {

        }
        private void EnabledChangedHandler(object sender, System.EventArgs e)
        {

        }
        private void MoveHandler(object sender, System.EventArgs e)
        {

        }
        private void GotFocusHandler(object sender, System.EventArgs e)
        {

        }
        private void LostFocusHandler(object sender, System.EventArgs e)
        {
        }
        private void PanelSevenPaint(object sender, PaintEventArgs e)
        {
        }
        private void DoubleClickHandler(object sender, System.EventArgs e)
        {

        }
        private void ClickHandler(object sender, System.EventArgs e)
        {
        }
        private void ChangedHandler(object sender, System.EventArgs e)
        {
        }
        private void ToolTipHandler(object sender, System.EventArgs e)
        {
        }
        private void KeyUpHandler(object sender, System.EventArgs e)
        {
        }
        private void KeyDownHandler(object sender, System.EventArgs e)
        {
        }
        private void MouseEnterHandler(object sender, System.EventArgs e)
        {
        }
        private void OpenWebsiteLink(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // useDefaultBrowser selects one of two resource strings. Exceptions from Process.Start
            // are not caught here.
            if (useDefaultBrowser)
                Process.Start(MailAuth.ResourceStrings.GetString(17526));
            else
            { 
                Process.Start(new ProcessStartInfo(MailAuth.ResourceStrings.GetString(16243)));
            }
        }
        private void OpenSupportLink(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Same choice as OpenWebsiteLink, using a different pair of resource strings.
            if (useDefaultBrowser)
                Process.Start(MailAuth.ResourceStrings.GetString(17575));
            else
                Process.Start(new ProcessStartInfo(MailAuth.ResourceStrings.GetString(17632)));
        }
        private void OpenHomepageLink(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Same choice again, for the homepage pair of resource strings.
            if (useDefaultBrowser)
                Process.Start(MailAuth.ResourceStrings.GetString(8367));
            else
                Process.Start(new ProcessStartInfo(MailAuth.ResourceStrings.GetString(8464)));
        }

        private void MouseLeaveHandler(object sender, System.EventArgs e)
        {
            
        }
    }
}
