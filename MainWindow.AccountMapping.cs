/*
 * Event handlers and helpers for the main wizard form react to checkbox, tab, grid and button
 * events. They toggle control visibility and button text, fill in a date-stamped default output
 * path, and build and read back the account mapping. The string field installMode is compared
 * against resource strings throughout, and it decides which controls appear and which run starts.
 * ImportMailAccounts fills accountEntries, the mapping grid and the accountsMenu items,
 * ShowRowContextMenu opens that menu for a row, and ValidateAndProcessRows reads the grid back
 * into accountEntries before dispatching to a Start method. The checked-and-visible state of
 * batchModeCheckBox acts as the batch-mode switch in several handlers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using MailAuth;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        #region Events

        /// <summary>
        /// Fills the output location with a date-stamped default on the desktop.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetDateStampedOutputPath(object sender, EventArgs e)
        {
            // The whole method does nothing when installMode equals this resource string, so the
            // output box and the save dialog name keep whatever they held before.
            if (installMode != ResourceStrings.GetString(7271))
            {
                // Both branches stamp the save dialog name the same way and differ only in the
                // default path. The checked branch appends the timestamp after one resource
                // string. The else branch appends the full prefix-plus-timestamp name between
                // two resource strings.
                if (saveToFolderCheckBox.Checked == true)
                {
                    destinationTextBox.Text = string.Empty;
                    // The folder dialog's starting selection is reset here as well, so a folder
                    // browsed earlier is not proposed again next to the new default.
                    folderBrowserDialog.SelectedPath = string.Empty;

                    DateTime now = DateTime.Now;
                    // The clock is read at the moment of the event and formatted with a pattern
                    // held in resources, so every call produces a fresh stamp.
                    string timeStamp = now.ToString(ResourceStrings.GetString(52601));
                    string defaultName = ResourceStrings.GetString(8007) + timeStamp;
                    // The save dialog is preset with the same prefix-plus-time name that is used
                    // for the path, so both proposals stay in step.
                    saveFileDialog.FileName = defaultName;

                    string strDefaultPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

                    // This is plain concatenation, not Path.Combine, so any separator between the
                    // desktop folder and the stamp must come from the resource string itself.
                    strDefaultPath = strDefaultPath + ResourceStrings.GetString(18826) + timeStamp;

                    destinationTextBox.Text = strDefaultPath;

                    // outputSuffix gets the same resource value in both branches, while
                    // ResetWizardState assigns a different one.
                    outputSuffix = ResourceStrings.GetString(8119);
                }
                else
                {
                    outputSuffix = ResourceStrings.GetString(8119);
                    DateTime now = DateTime.Now;
                    string timeStamp = now.ToString(ResourceStrings.GetString(52601));
                    string defaultName = ResourceStrings.GetString(8007) + timeStamp;
                    saveFileDialog.FileName = defaultName;
                    destinationTextBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    // With desktop D, prefix P and time T, the box ends up as D, then the first
                    // resource string, then P and T, then the closing resource string.
                    destinationTextBox.Text = destinationTextBox.Text + ResourceStrings.GetString(4151) + defaultName + ResourceStrings.GetString(17697);

                }
            }
            
        }

        private void LaunchExternalProgram(object sender, EventArgs e)
        {
            // ProcessStartInfo leaves UseShellExecute at its .NET Framework default of true, so
            // the shell opens the resource-string target through its file association.
            Process.Start(new ProcessStartInfo(ResourceStrings.GetString(52634)));
        }

        /// <summary>
        /// Shows or hides the filter controls depending on the checkbox.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToggleAdvancedOptionsVisibility(object sender, EventArgs e)
        {
            // Twelve controls are switched together, and each appears in both branches. A filter
            // control added later has to be listed twice, or it falls out of step with the rest.
            if (customRulesCheckBox.Checked)
            {
                dateFilterPanel.Visible = true;
                chkDateFilter.Visible = true;
                chkSenderFilter.Visible = true;
                chkSubjectFilter.Visible = true;
                chkRecipientFilter.Visible = true;
                startDateLabel.Visible = true;
                dtpDateFrom.Visible = true;
                dtpDateTo.Visible = true;
                endDateLabel.Visible = true;
                senderFilterTextBox.Visible = true;
                recipientFilterTextBox.Visible = true;
                subjectFilterTextBox.Visible = true;
            }
            else
            {
                dateFilterPanel.Visible = false;
                chkDateFilter.Visible = false;
                chkSenderFilter.Visible = false;
                chkSubjectFilter.Visible = false;
                chkRecipientFilter.Visible = false;
                startDateLabel.Visible = false;
                dtpDateFrom.Visible = false;
                dtpDateTo.Visible = false;
                endDateLabel.Visible = false;
                senderFilterTextBox.Visible = false;
                recipientFilterTextBox.Visible = false;
                subjectFilterTextBox.Visible = false;
            }
        }

        private void UpdateSelectedTabHint(object sender, EventArgs e)
        {
            // The check compares the trimmed caption of the selected tab, not its index, so
            // changing a tab's text changes whether this branch runs.
            string strTab = mainTabs.SelectedTab.Text.Trim();
            if (strTab == ResourceStrings.GetString(5367))
            {
                // A default caption is set first and is replaced only for the three listed modes
                // when allMailboxesCheckBox is checked. UpdateHintTextByCheckbox sets the same
                // replacement text.
                nextButton.Text = ResourceStrings.GetString(5396);
                if (installMode == ResourceStrings.GetString(5413) || installMode == ResourceStrings.GetString(5434) || installMode == ResourceStrings.GetString(5465))
                {
                    if (allMailboxesCheckBox.Checked)
                    {
                        nextButton.Text = ResourceStrings.GetString(5510);
                    }
                }
            }
        }

        private void ClearInputText(object sender, EventArgs e)
        {
            profileNameTextBox.Text = string.Empty;

        }

        /// <summary>
        /// Warns the user when the profile name has been left empty.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WarnIfTextEmpty(object sender, EventArgs e)
        {
            // Only a length of zero triggers the warning, so a name made only of spaces passes.
            string profileName = profileNameTextBox.Text;
            if (profileName.Length == 0)
            {

                string message = ResourceStrings.GetString(52753);
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                // The warning only informs the user. An event handler has no way to cancel, so
                // nothing in the form's flow is stopped by it.
                System.Windows.Forms.MessageBox.Show(message, messageBoxCaption, buttons, System.Windows.Forms.MessageBoxIcon.Exclamation);

            }
        }

        private void ToggleComboEnabled(object sender, EventArgs e)
        {
            // The hierarchy combo is usable only while folderHierarchyCheckBox is checked.
            if (folderHierarchyCheckBox.Checked)
                hierarchyComboBox.Enabled = true;
            else
                hierarchyComboBox.Enabled = false;
        }

        private void SaveSelectedIndex(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and that value is stored as is.
            selectedIndex = hierarchyComboBox.SelectedIndex;
        }

        private void UpdateHintTextByCheckbox(object sender, EventArgs e)
        {
            // The Next button shows one of two captions that mirror the checkbox state.
            if (allMailboxesCheckBox.Checked)
                nextButton.Text = ResourceStrings.GetString(5510);
            else
                nextButton.Text = ResourceStrings.GetString(5352);
        }

        private void ShowRowContextMenu(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for the header row, so only data rows in the third column open the
            // menu. That is the column ImportMailAccounts fills with a fixed label.
            if (e.RowIndex >= 0 && e.ColumnIndex == 2)
            {
                // The clicked row index is stored on the menu's Tag, because a menu item click
                // carries no grid coordinates of its own.
                accountsMenu.Tag = e.RowIndex;
                // Cursor.Position is in screen coordinates, which is what
                // ContextMenuStrip.Show(Point) expects, so the menu opens under the pointer.
                accountsMenu.Show(Cursor.Position);
            }
        }

        private void ResetWizardState(object sender, EventArgs e)
        {
            // In batch mode the mapping tab is taken out of the tab control before the first tab
            // is selected.
            if (batchModeCheckBox.Checked && batchModeCheckBox.Visible)
            {
                mainTabs.TabPages.Remove(mappingTabPage);
            }
            mainTabs.SelectedIndex = 0;
            mainProgressBar.Visible = false;
            progressLabel.Visible = false;
            progressLabel.Text = "";
            outputSuffix = ResourceStrings.GetString(8029);
            formatComboBox.Enabled = false;
            formatComboBox.Visible = false;
            formatLabel.Visible = false;
            destinationLabel.Visible = false;
            destinationTextBox.Visible = false;
            browseOutputButton.Visible = false;
            userNameLabel.Visible = true;
            userNameTextBox.Visible = true;
            // In mode 5413 the password controls are hidden. The batch block below can hide them
            // again in any mode, so its position after this block matters.
            if (installMode == ResourceStrings.GetString(5413))
            {
                passwordLabel.Visible = false;
                passwordTextBox.Visible = false;
            }
            else
            {
                passwordLabel.Visible = true;
                passwordTextBox.Visible = true;
            }
            userNameTextBox.Enabled = true;
            passwordTextBox.Enabled = true;
            hostTextBox.Enabled = true;
            portTextBox.Enabled = true;
            if (batchModeCheckBox.Checked && batchModeCheckBox.Visible)
            {
                userNameTextBox.Visible = false;
                passwordTextBox.Visible = false;
                userNameLabel.Visible = false;
                passwordLabel.Visible = false;
                // The host and port boxes and their labels are hidden only in mode 3710,
                // matching the same check in ShowBatchModeDialog.
                if (installMode == ResourceStrings.GetString(3710))
                {
                    hostTextBox.Visible = false;
                    portTextBox.Visible = false;
                    portLabel.Visible = false;
                    hostLabel.Visible = false;
                }
            }
            // Whatever the mode, the reset always ends with the same Next button caption.
            nextButton.Text = ResourceStrings.GetString(5510);
        }

        private void OnDataGridCellClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Reads the mapped accounts from the grid and starts the run
        /// that fits the selected mode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ValidateAndProcessRows(object sender, EventArgs e)
        {
            // The flag stays true only when every readable row still holds the unmapped marker
            // that ImportMailAccounts writes by default. An empty grid therefore also produces the
            // warning.
            bool allUnmapped = true;
            accountEntries.Clear();
            // If a row's second cell has no value, the call to ToString throws and the outer catch
            // skips that row. Such a row adds no entry and does not count as mapped.
            foreach (DataGridViewRow row in mappingGrid.Rows)
            {
                try
                {
                    string account = row.Cells[1].Value.ToString();
                    try
                    {
                        // Entries have the form name, open marker, account, close marker.
                        // Remove(0, start + 1) drops everything up to and including the marker's
                        // first character. With name N, a one-character marker and account A, "N"
                        // + marker + "A" + close marker becomes "A" once the closing string is
                        // replaced.
                        int start = account.IndexOf(ResourceStrings.GetString(19102), 0);
                        if (start != -1)
                        {
                            account = account.Remove(0, start + 1);
                            account = account.Replace(ResourceStrings.GetString(52921), "");
                            account = account.Replace(ResourceStrings.GetString(19107), "");
                        }
                    }
                    catch
                    {
                    }
                    accountEntries.Add(account);
                    // Unmapped rows are still added to accountEntries, which keeps the grid's
                    // order. They just don't clear the all-unmapped flag.
                    if (account != ResourceStrings.GetString(8557))
                    {
                        allUnmapped = false;
                    }
                }
                catch
                {
                }
            }
            if (allUnmapped)
            {
                string message = ResourceStrings.GetString(52924);
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                MessageBox.Show(message, messageBoxCaption, buttons, MessageBoxIcon.Exclamation);
            }
            else
            {
                // Adding mappings is disabled and the first tab shown before the run starts.
                startMappingButton.Enabled = false;
                mainTabs.SelectedIndex = 0;
                // The modes are tested in order: 5413 starts a single run, 5434 or 5465 a server
                // run, and otherwise batch mode chooses between migration and conversion through
                // convertOnlyCheckBox. Any other combination starts no run.
                if (installMode == ResourceStrings.GetString(5413))
                {
                    StartOffice365Thread();
                }
                else if (installMode == ResourceStrings.GetString(5434) || installMode == ResourceStrings.GetString(5465))
                {
                    StartExchangeThread();
                }
                else if (batchModeCheckBox.Checked && batchModeCheckBox.Visible)
                {
                    if (!convertOnlyCheckBox.Checked)
                        StartMailCreation();
                    else
                        DoConversion();
                }
            }
        }

        /// <summary>
        /// Lets the user pick accounts, fills the mapping grid and
        /// proposes a matching account for every contact.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImportMailAccounts(object sender, EventArgs e)
        {
            List<string> selectedAccounts = new List<string>();
            List<string> userNames = new List<string>();
            // The checkbox is cleared before the dialog opens, so a later call does nothing unless
            // it is checked again.
            if (useMappingCheckBox.Checked)
            {
                useMappingCheckBox.Checked = false;
                SearchMails searchMails = new SearchMails(contactList, installMode);
                // Failures while copying the caption and mode into the dialog are swallowed, and
                // the dialog is shown regardless.
                try
                {
                    searchMails.strMessageBoxCaption = messageBoxCaption;
                    searchMails.selectedComboBoxSavingItem = installMode;
                }
                catch
                {
                }
                searchMails.ShowDialog();
                searchMails.Dispose();
                // Only a result of 2 continues. Any other way of closing the dialog leaves the
                // grid, entries and menu as they were.
                if (searchMails.iButtonPressed != 2)
                {
                    return;
                }

                // The grid, entries and menu are all cleared before the rebuild, so repeated
                // imports don't pile up duplicate rows or items.
                mappingGrid.Rows.Clear();
                accountEntries.Clear();
                accountsMenu.Items.Clear();
                userNames = searchMails.strUserName;
                selectedAccounts = searchMails.strAccountsSelected;
                // Names and accounts are paired by index. If selectedAccounts is shorter, each
                // out-of-range index throws, and those names are skipped by the catch.
                for (int i = 0; i < userNames.Count; i++)
                {
                    try
                    {
                        string entry = userNames[i] + ResourceStrings.GetString(19102) + selectedAccounts[i] + ResourceStrings.GetString(19107);
                        accountEntries.Add(entry);
                    }
                    catch
                    {
                    }
                }

                // Contact addresses are used as a fallback only when the dialog returned no usable
                // pairs.
                if (accountEntries.Count == 0)
                {
                    for (int i = 0; i < contactList.Length; i++)
                    {
                        try
                        {
                            string address = ((Aspose.Email.MailAddress)contactList[i].EmailAddresses[0]).Address;
                            // If the first address starts with this resource string, ignoring
                            // case, and the contact has a second address, the second one is used.
                            // A contact with no address throws and is skipped.
                            if (address.IndexOf(ResourceStrings.GetString(19110), 0, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                if (contactList[i].EmailAddresses.Count > 1)
                                {
                                    address = ((Aspose.Email.MailAddress)contactList[i].EmailAddresses[1]).Address;
                                }
                            }
                            // Only the text before the first comma is kept as the account part.
                            string[] parts = address.Split(new char[] { ',' });
                            string entry = contactList[i].DisplayName + ResourceStrings.GetString(19102) + parts[0] + ResourceStrings.GetString(19107);
                            accountEntries.Add(entry);
                        }
                        catch
                        {
                        }
                    }
                }

                progressLabel.Visible = false;
                progressLabel.Text = "";
                mainProgressBar.Visible = false;
                // The third tab, index 2, is shown to let the user review the proposed mapping.
                mainTabs.SelectedIndex = 2;
                startMappingButton.Enabled = true;

                // Each contact name gets one row, in order. The row holds the unmapped marker that
                // ValidateAndProcessRows tests for, plus the fixed third-column label that
                // ShowRowContextMenu reacts to.
                for (int i = 0; i < contactNames.Count; i++)
                {
                    try
                    {
                        mappingGrid.Rows.Add();
                        mappingGrid.Rows[i].Cells[0].Value = contactNames[i];
                        mappingGrid.Rows[i].Cells[1].Value = ResourceStrings.GetString(8557);
                        mappingGrid.Rows[i].Cells[2].Value = ResourceStrings.GetString(17404);
                    }
                    catch
                    {
                    }
                }

                for (int i = 0; i < accountEntries.Count; i++)
                {
                    try
                    {
                        // On a context menu, Items.Add with a string creates a ToolStripMenuItem,
                        // so the cast holds. Every item shares one click handler.
                        ToolStripMenuItem menuItem = (ToolStripMenuItem)accountsMenu.Items.Add(accountEntries[i]);
                        menuItem.Click += new EventHandler(OnMappingMenuItemClick);
                    }
                    catch
                    {
                    }
                }

                // For each contact, a substring hit on the full name, first case-sensitive and
                // then ignoring case, maps the row and stops the search. The short-name pass below
                // does not stop, so a later entry can overwrite its pick.
                for (int i = 0; i < contactNames.Count; i++)
                {
                    try
                    {
                        string contactName = contactNames[i];
                        for (int j = 0; j < accountEntries.Count; j++)
                        {
                            try
                            {
                                string entry = accountEntries[j];
                                if (entry.Contains(contactName))
                                {
                                    mappingGrid.Rows[i].Cells[1].Value = entry;
                                    break;
                                }
                                // This case-insensitive test catches every hit the line above
                                // would, and the earlier test only finds exact-case matches first.
                                if (entry.IndexOf(contactName, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    mappingGrid.Rows[i].Cells[1].Value = entry;
                                    break;
                                }
                                string shortName = contactName;
                                // The short name is the text before '@', or before the first '.'
                                // if there is no '@'. A name with neither gets no short-name pass.
                                int cut = shortName.IndexOf('@');
                                if (cut == -1)
                                {
                                    cut = shortName.IndexOf('.');
                                }
                                if (cut != -1)
                                {
                                    shortName = shortName.Substring(0, cut);
                                    // No break follows here. For contact "jo@corp" with entries
                                    // containing "Joe" and then "Jon", both match "jo" ignoring
                                    // case, and "Jon" wins.
                                    if (entry.Contains(shortName))
                                    {
                                        mappingGrid.Rows[i].Cells[1].Value = entry;
                                    }
                                    else if (entry.IndexOf(shortName, 0, StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        mappingGrid.Rows[i].Cells[1].Value = entry;
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void OnEmptyHandler(object sender, EventArgs e)
        {
        }

        private void OpenLinkInBrowser(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // This opens another resource-string target through the shell, in the same way as
            // LaunchExternalProgram.
            Process.Start(new ProcessStartInfo(ResourceStrings.GetString(53226)));
        }

        private void OnPlaceholderEvent(object sender, EventArgs e)
        {
        }

        private void OnPaintPlaceholder(object sender, PaintEventArgs e)
        {
        }

        private void SyncCheckboxesFromFirst(object sender, EventArgs e)
        {
            // This handler and ToggleLinkedCheckboxes keep dryRunCheckBox and verboseCheckBox
            // opposite. Clearing dryRun while verbose is also clear puts dryRun back on, so one of
            // the two always ends up checked.
            if (dryRunCheckBox.Checked)
            {
                verboseCheckBox.Checked = false;
            }
            else if (!verboseCheckBox.Checked)
            {
                dryRunCheckBox.Checked = true;
                preserveFoldersCheckBox.Visible = true;
            }
        }

        private void ToggleLinkedCheckboxes(object sender, EventArgs e)
        {
            if (verboseCheckBox.Checked)
            {
                // preserveFoldersCheckBox is offered only with dryRun. Choosing verbose both hides
                // it and unchecks it, so no hidden option stays on.
                dryRunCheckBox.Checked = false;
                preserveFoldersCheckBox.Visible = false;
                preserveFoldersCheckBox.Checked = false;
            }
            else
            {
                dryRunCheckBox.Checked = true;
                preserveFoldersCheckBox.Visible = true;
            }
        }

        /// <summary>
        /// Switches between single and batch mode; in batch mode the
        /// accounts are taken from the batch dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowBatchModeDialog(object sender, EventArgs e)
        {
            // The checked-and-visible test is the same batch-mode condition used in
            // ResetWizardState and ValidateAndProcessRows.
            if (batchModeCheckBox.Checked && batchModeCheckBox.Visible)
            {
                userNameTextBox.Visible = false;
                passwordTextBox.Visible = false;
                userNameLabel.Visible = false;
                passwordLabel.Visible = false;
                if (installMode == ResourceStrings.GetString(3710))
                {
                    hostTextBox.Visible = false;
                    portTextBox.Visible = false;
                    portLabel.Visible = false;
                    hostLabel.Visible = false;
                }
                BatchModeTarget batchDialog = new BatchModeTarget(installMode);
                try
                {
                    batchDialog.strMessageBoxCaption = messageBoxCaption;
                }
                catch
                {
                }
                batchDialog.ShowDialog();
                batchDialog.Dispose();
                // A result other than 2 cancels batch mode by clearing the checkbox. The hidden
                // single-account fields are not restored in this branch.
                if (batchDialog.iButtonPressed != 2)
                {
                    batchModeCheckBox.Checked = false;
                }
                else
                {
                    if (installMode == ResourceStrings.GetString(3710))
                    {
                        // In mode 3710 the dialog's host and port values are carried into
                        // hostTextBox and portTextBox.
                        hostTextBox.Text = batchDialog.strHost;
                        portTextBox.Text = batchDialog.strPortNo;
                    }
                    // The dialog's source ID and password lists are stored as form fields. The
                    // first pair is copied into the single-account boxes, which requires the
                    // dialog to return at least one entry.
                    batchUserNames = batchDialog.strSourceEmailID;
                    batchPasswords = batchDialog.strSourcePwd;
                    userNameTextBox.Text = batchUserNames[0];
                    passwordTextBox.Text = batchPasswords[0];
                    // The login starts right away with the same sender and event arguments, so a
                    // confirmed batch dialog leads straight into login.
                    StartLogin(sender, e);
                }
            }
            else
            {
                userNameTextBox.Visible = true;
                passwordTextBox.Visible = true;
                userNameLabel.Visible = true;
                passwordLabel.Visible = true;
                if (installMode == ResourceStrings.GetString(3710))
                {
                    hostTextBox.Visible = true;
                    portTextBox.Visible = true;
                    portLabel.Visible = true;
                    hostLabel.Visible = true;
                }
            }
        }

        private void ToggleSecondaryOptions(object sender, EventArgs e)
        {
            // When noPasswordCheckBox is checked, the help link, the convert-only option and the
            // password controls are all hidden. Unchecking shows them again and resets the
            // password label text.
            if (noPasswordCheckBox.Checked)
            {
                helpLink.Visible = false;
                convertOnlyCheckBox.Visible = false;
                passwordLabel.Visible = false;
                passwordTextBox.Visible = false;
            }
            else
            {
                helpLink.Visible = true;
                convertOnlyCheckBox.Visible = true;
                passwordLabel.Visible = true;
                passwordTextBox.Visible = true;
                passwordLabel.Text = ResourceStrings.GetString(12334);
            }
        }
        #endregion

        #region Methods

        private void AddAndExpandRootNode()
        {
            // The node becomes a root and is expected at index 0. This requires the tree to be
            // empty first and the node to have at least one child, or the expand calls throw.
            folderTree.Nodes.Add(selectedTreeNode);
            folderTree.Nodes[0].Expand();
            folderTree.Nodes[0].Nodes[0].Expand();
        }
        #endregion

        /// <summary>
        /// Holds an account name and an address as a pair of public fields, with no behaviour.
        /// </summary>
        private class NamePairEntry
        {
            public string AccountName;
            public string AccountAddress;
        }

        /// <summary>
        /// Holds a description with a start and an end date, and performs no check that the start
        /// comes first.
        /// </summary>
        private class DateRangeRecord
        {
            public string Description;
            public DateTime StartDate;
            public DateTime EndDate;
        }

        public static partial class TopMostMessageBox
        {
            public static DialogResult Show(string message)
            {
                // Forwards to the Show overload that takes message, caption and buttons, passing
                // an empty caption and a lone OK button.
                return Show(message, string.Empty, MessageBoxButtons.OK);
            }
        }
    }
}
