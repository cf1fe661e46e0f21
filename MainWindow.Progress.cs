/*
 * Drives the main window's progress and status display while files or accounts are scanned and
 * converted, and builds the grid that pairs each found name with a target entry. Each display
 * method takes an integer code or a text from the running work. When called off the UI thread, it
 * re-runs itself through Control.Invoke, which blocks the caller until the UI thread has applied
 * the change. UpdateProgress(0) empties the grid, menu and accountEntries, and UpdateProgress(1)
 * then refills them from contactList, contactNames and batchUserNames, so the two calls must come
 * in that order. installMode, compared against resource strings, picks the captions and which list
 * feeds the menu, while LoadLicense activates the Aspose.Email licence and sets the export
 * defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Aspose.Email;
using MailAuth;
/// <summary>
/// Implements window for PST Converter App
/// </summary>

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Selected index of the format combo box changed. Save the index.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboSelectionChanged(object sender, EventArgs e)
        {
            // Save selected item
            selectedFormatIndex = this.formatComboBox.SelectedIndex;
        }

        /// <summary>
        /// Modifies progress bar values
        /// </summary>
        /// <param name="value"></param>
        private void UpdateProgress(Int32 value)
        {
            // Every exception in this method ends in the empty catch at the bottom, so the display
            // simply stays as it was.
            try
            {
                // When formatPanel reports InvokeRequired, the else branch re-runs the whole
                // method on the form's UI thread with the same code.
                if (this.formatPanel.InvokeRequired == false)
                {
                    // Display label and progress bar
                    this.mainProgressBar.Visible = true;
                    this.progressLabel.Visible = true;


                    // Codes 0 and -1 leave the bar where it is. Any positive code, 1 included,
                    // moves it, so a call with 1 first sets the bar to 1 and then builds the
                    // mapping.
                    if (value > 0)
                    {
                        // ProgressBar rejects a value outside Minimum..Maximum with an exception,
                        // which the outer catch absorbs.
                        this.mainProgressBar.Value = value;
                    }

                    try
                    {
                        // Code 0 starts a new scan. The grid, accountEntries and the menu are
                        // emptied so that code 1 can rebuild them with row i matching
                        // contactNames[i].
                        if (value == 0)
                        {
                            this.progressLabel.Visible = true;
                            this.progressLabel.Text = ResourceStrings.GetString(18847);

                            // The button stays disabled until code 1 has filled the grid.
                            this.startMappingButton.Enabled = false;

                            this.mappingGrid.Rows.Clear();
                            // Emptying accountEntries matters for code 1, which builds entries
                            // from all contacts only while this list is empty.
                            this.accountEntries.Clear();
                            this.accountsMenu.Items.Clear();

                            // installMode is compared with resource strings 5413, 5434 and 5465.
                            // Those three modes only relabel the target column, while any other
                            // mode also renames the tab page and the group box.
                            if (this.installMode == ResourceStrings.GetString(5413))
                            {
                                this.mappingGrid.Columns[1].HeaderText = ResourceStrings.GetString(18902);
                            }
                            else if (this.installMode == ResourceStrings.GetString(5434) || this.installMode == ResourceStrings.GetString(5465))
                            {
                                this.mappingGrid.Columns[1].HeaderText = ResourceStrings.GetString(17352);
                            }
                            else
                            {
                                this.mappingTabPage.Text = ResourceStrings.GetString(18935);

                                this.mappingGrid.Columns[1].HeaderText = ResourceStrings.GetString(18986);
                                this.mappingGroupBox.Text = ResourceStrings.GetString(19029);
                            }
                        }
                        else if (value == 1)
                        {
                            // Code 1 ends a scan and fills the mapping. In the modes from 5413,
                            // 5434 and 5465 the menu is fed from accountEntries built out of
                            // contactList; every other mode feeds it from batchUserNames.
                            if (this.installMode == ResourceStrings.GetString(5413) || this.installMode == ResourceStrings.GetString(5434) || this.installMode == ResourceStrings.GetString(5465))
                            {
                                // Let the user pick accounts when there are many contacts
                                if (this.contactList.Length >= 100)
                                {
                                    // With 100 or more contacts the user picks accounts in the
                                    // SearchMails dialog. With 99 or fewer this block is skipped
                                    // and every contact is used below.
                                    SearchMails searchMails = new SearchMails(this.contactList, this.installMode);
                                    // The two settings are assigned inside their own try, so a
                                    // failure there still lets the dialog open.
                                    try
                                    {
                                        searchMails.strMessageBoxCaption = this.messageBoxCaption;
                                        searchMails.selectedComboBoxSavingItem = this.installMode;
                                    }
                                    catch
                                    {
                                    }

                                    // ShowDialog is modal, so the mapping tab is not filled until
                                    // the dialog closes.
                                    searchMails.ShowDialog();
                                    // The dialog's selections are taken only when iButtonPressed
                                    // is 2. Any other value leaves accountEntries empty, which
                                    // lets the block below fall back to all contacts.
                                    if (searchMails.iButtonPressed == 2)
                                    {
                                        List<string> userNames = searchMails.strUserName;
                                        List<string> accountsSelected = searchMails.strAccountsSelected;
                                        // strUserName and strAccountsSelected are read as parallel
                                        // lists, and index o of each makes one entry. If
                                        // strAccountsSelected is shorter, the missing index throws
                                        // and that user is skipped by the catch.
                                        for (int o = 0; o < userNames.Count; o++)
                                        {
                                            try
                                            {
                                                // An entry is the user name, resource string 19102,
                                                // the account and resource string 19107.
                                                // Contact-based entries below use the same shape, so
                                                // the matching step treats both kinds alike.
                                                String entry = userNames[o] + ResourceStrings.GetString(19102) + accountsSelected[o] + ResourceStrings.GetString(19107);
                                                this.accountEntries.Add(entry);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                }

                                // Build entries from all contacts
                                if (this.accountEntries.Count == 0)
                                {
                                    // This runs when the dialog was not shown, was closed with
                                    // another code, or returned nothing. A contact with no e-mail
                                    // address throws at index 0 and is left out.
                                    for (int u = 0; u < this.contactList.Length; u++)
                                    {
                                        try
                                        {
                                            String address = ((MailAddress)this.contactList[u].EmailAddresses[0]).Address;
                                            // When the first address starts with resource string
                                            // 19110, ignoring case, the second address is used if
                                            // the contact has one. With a single address the first
                                            // one is kept.
                                            if (address.IndexOf(ResourceStrings.GetString(19110), 0, StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                if (this.contactList[u].EmailAddresses.Count > 1)
                                                {
                                                    address = ((MailAddress)this.contactList[u].EmailAddresses[1]).Address;
                                                }
                                            }

                                            String[] addressParts = address.Split(new char[] { ',' });
                                            String entry = this.contactList[u].DisplayName + ResourceStrings.GetString(19102) + addressParts[0] + ResourceStrings.GetString(19107);
                                            this.accountEntries.Add(entry);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }

                                // Removing the page before inserting it means it is never listed
                                // twice and always lands at index 2, which is then selected.
                                this.mainTabs.TabPages.Remove(this.mappingTabPage);
                                this.mainTabs.TabPages.Insert(2, this.mappingTabPage);

                                // The scan is done, so the label and bar are hidden and the button
                                // that code 0 disabled is enabled again.
                                this.progressLabel.Visible = false;
                                this.progressLabel.Text = "";
                                this.mainProgressBar.Visible = false;
                                this.mainTabs.SelectedIndex = 2;
                                this.startMappingButton.Enabled = true;

                                // Add folders in grid
                                for (int i = 0; i < this.contactNames.Count; i++)
                                {
                                    try
                                    {
                                        // Row i is read back by index right after Add. It lines up
                                        // with contactNames[i] only because code 0 cleared the
                                        // grid first.
                                        this.mappingGrid.Rows.Add();
                                        this.mappingGrid.Rows[i].Cells[0].Value = this.contactNames[i];
                                        // The target cell starts as resource string 8557 and
                                        // column 2 as 17404. The matching loop below overwrites
                                        // the target cell wherever it finds a match.
                                        this.mappingGrid.Rows[i].Cells[1].Value = ResourceStrings.GetString(8557);
                                        this.mappingGrid.Rows[i].Cells[2].Value = ResourceStrings.GetString(17404);
                                    }
                                    catch
                                    {
                                    }
                                }

                                ToolStripMenuItem eachItem = null;

                                // Add accounts in Menu
                                for (int jj = 0; jj < this.accountEntries.Count; jj++)
                                {
                                    try
                                    {
                                        // Each entry becomes a menu item sharing the
                                        // OnMappingMenuItemClick handler. If Add returns an item that is
                                        // not a ToolStripMenuItem, the cast throws and that entry
                                        // gets no item.
                                        eachItem = (ToolStripMenuItem)this.accountsMenu.Items.Add(this.accountEntries[jj]);
                                        eachItem.Click += new EventHandler(OnMappingMenuItemClick);
                                    }
                                    catch
                                    {
                                    }
                                }

                                // Comparer
                                // Iterate through the items and match comparisions
                                for (int k = 0; k < this.contactNames.Count; k++)
                                {
                                    // Each name is matched inside its own try, so a failure on one
                                    // row never stops the others.
                                    try
                                    {
                                        String compareString = this.contactNames[k];
                                        for (int j = 0; j < this.accountEntries.Count; j++)
                                        {
                                            try
                                            {
                                                String candidate = this.accountEntries[j];
                                                // A full-name hit, tested case-sensitively and then
                                                // ignoring case, takes the first such entry and ends
                                                // the scan for this name.
                                                if (candidate.Contains(compareString))
                                                {
                                                    this.mappingGrid.Rows[k].Cells[1].Value = candidate;
                                                    break;
                                                }
                                                else if (candidate.IndexOf(compareString, 0, StringComparison.OrdinalIgnoreCase) != -1) // ignore case
                                                {
                                                    this.mappingGrid.Rows[k].Cells[1].Value = candidate;
                                                    break;
                                                }
                                                else
                                                {
                                                    // Search "username" from username@gmail.com
                                                    String namePrefix = compareString;
                                                    Int32 index = namePrefix.IndexOf('@');
                                                    if (index == -1)
                                                    {
                                                        index = namePrefix.IndexOf('.');
                                                    }

                                                    // A name with neither '@' nor '.' gets no prefix
                                                    // test. A name that starts with '@' or '.' yields an
                                                    // empty prefix, which every entry contains.
                                                    if (index != -1)
                                                    {
                                                        namePrefix = namePrefix.Substring(0, index);
                                                        if (candidate.Contains(namePrefix))
                                                        {
                                                            // Prefix hits do not break, so the scan goes on. A
                                                            // later prefix hit replaces this one, and a later
                                                            // full-name hit replaces it and ends the scan; with
                                                            // entries A then B both containing "alice", B stays
                                                            // in the cell.
                                                            this.mappingGrid.Rows[k].Cells[1].Value = candidate;
                                                        }
                                                        else if (candidate.IndexOf(namePrefix, 0, StringComparison.OrdinalIgnoreCase) != -1) // ignore case
                                                        {
                                                            this.mappingGrid.Rows[k].Cells[1].Value = candidate;
                                                        }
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
                            else
                            {
                                // Other modes show the same tab, grid and button as above, but the
                                // menu and the matching draw on batchUserNames instead of
                                // accountEntries.
                                this.mainTabs.TabPages.Remove(this.mappingTabPage);
                                this.mainTabs.TabPages.Insert(2, this.mappingTabPage);

                                this.progressLabel.Visible = false;
                                this.progressLabel.Text = "";
                                this.mainProgressBar.Visible = false;
                                this.mainTabs.SelectedIndex = 2;
                                this.startMappingButton.Enabled = true;

                                // Add folders in grid
                                for (int i = 0; i < this.contactNames.Count; i++)
                                {
                                    try
                                    {
                                        this.mappingGrid.Rows.Add();
                                        this.mappingGrid.Rows[i].Cells[0].Value = this.contactNames[i];
                                        this.mappingGrid.Rows[i].Cells[1].Value = ResourceStrings.GetString(8557);
                                        this.mappingGrid.Rows[i].Cells[2].Value = ResourceStrings.GetString(17404);
                                    }
                                    catch
                                    {
                                    }
                                }

                                ToolStripMenuItem eachItem = null;

                                // Add entries in Menu
                                for (int jj = 0; jj < this.batchUserNames.Count; jj++)
                                {
                                    try
                                    {
                                        // Each failed file name becomes a menu item with the same
                                        // click handler, so the user can assign it to a row by
                                        // hand.
                                        eachItem = (ToolStripMenuItem)this.accountsMenu.Items.Add(this.batchUserNames[jj]);
                                        eachItem.Click += new EventHandler(OnMappingMenuItemClick);
                                    }
                                    catch
                                    {
                                    }
                                }

                                // Comparer
                                // Iterate through the items and match comparisions
                                for (int k = 0; k < this.contactNames.Count; k++)
                                {
                                    try
                                       {
                                        String compareString = this.contactNames[k];
                                        // Names are scanned against batchUserNames with the same
                                        // full-name rules as the account branch.
                                        for (int j = 0; j < this.batchUserNames.Count; j++)
                                        {
                                            try
                                            {
                                                // compareString is reset for every entry because the
                                                // fallback below shortens it. Without the reset, a
                                                // cut made while checking one entry would carry into
                                                // the next.
                                                compareString = this.contactNames[k];
                                                String candidate = this.batchUserNames[j];
                                                if (candidate.Contains(compareString))
                                                {
                                                    this.mappingGrid.Rows[k].Cells[1].Value = candidate;
                                                    break;
                                                }
                                                else if (candidate.IndexOf(compareString, 0, StringComparison.OrdinalIgnoreCase) != -1) // ignore case
                                                {
                                                    this.mappingGrid.Rows[k].Cells[1].Value = candidate;
                                                    break;
                                                }
                                                else
                                                {
                                                    // Cut the name at the first "."
                                                    Int32 index = compareString.IndexOf('.');
                                                    // Here the name is cut only at its first '.', so
                                                    // "archive.pst" becomes "archive". As above, prefix
                                                    // hits keep scanning and the last one stands.
                                                    if (index != -1)
                                                    {
                                                        compareString = compareString.Substring(0, index);
                                                        if (candidate.Contains(compareString))
                                                        {
                                                            this.mappingGrid.Rows[k].Cells[1].Value = candidate;
                                                        }
                                                        else if (candidate.IndexOf(compareString, 0, StringComparison.OrdinalIgnoreCase) != -1) // ignore case
                                                        {
                                                            this.mappingGrid.Rows[k].Cells[1].Value = candidate;
                                                        }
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
                        else if (value == -1)
                        {
                            // Code -1 only shows message 19117 and leaves the grid, menu and bar
                            // untouched.
                            this.progressLabel.Visible = true;
                            this.progressLabel.Text = ResourceStrings.GetString(19117);
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    object[] paramArray = new object[] { value };
                    // Control.Invoke waits for the UI thread to run the call, so the worker
                    // resumes only after the display has changed.
                    this.Invoke(new ProgressUpdateDelegate(UpdateProgress), paramArray);
                    return;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Modifies status of process
        /// </summary>
        /// <param name="value"></param>
        private void UpdateStatusLabel(Int32 value)
        {
            try
            {
                // This method tests progressLabel rather than formatPanel before marshalling to
                // the UI thread with the same code.
                if (this.progressLabel.InvokeRequired)
                {
                    object[] paramArray = new object[] { value };
                    this.Invoke(new StatusUpdateDelegate(UpdateStatusLabel), paramArray);
                    return;
                }
                else
                {
                    // Code -1 shows both bar and label with message 19206. Code -2 matches no
                    // branch and changes nothing.
                    if (value == -1)
                    {
                        this.mainProgressBar.Visible = true;
                        this.progressLabel.Visible = true;
                        this.progressLabel.Text = ResourceStrings.GetString(19206);
                    }
                    else if (value == 0)
                    {
                        this.progressLabel.Visible = true;
                        // Code 0 names the current folder when lastFolderPath holds text and uses
                        // message 19317 when it is empty. A null lastFolderPath throws here, and
                        // the label keeps its old text.
                        if (this.lastFolderPath.Length > 0)
                            this.progressLabel.Text = ResourceStrings.GetString(19267) + this.lastFolderPath + ResourceStrings.GetString(19284);
                        else
                            this.progressLabel.Text = ResourceStrings.GetString(19317);
                    }
                    else if (value == 1)
                    {
                        this.progressLabel.Visible = true;
                        // Code 1 and larger counts share the form path + 19368 + count. They end
                        // differently, with 19375 for one item and 19412 otherwise.
                        this.progressLabel.Text = this.lastFolderPath + ResourceStrings.GetString(19368) + value.ToString() + ResourceStrings.GetString(19375);
                    }
                    else if (value != -2)
                    {
                        // This branch also takes negative codes below -2. For example, 7 gives
                        // lastFolderPath + 19368 + "7" + 19412, and -5 is shown the same way with
                        // "-5".
                        this.progressLabel.Visible = true;
                        this.progressLabel.Text = this.lastFolderPath + ResourceStrings.GetString(19368) + value.ToString() + ResourceStrings.GetString(19412);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Modifies status of process
        /// </summary>
        /// <param name="value"></param>
        private void UpdateStateDisplay(Int32 value)
        {
            try
            {
                // First pass: on the UI thread it handles codes -1 to -3 and moves the bar. Off
                // that thread, the whole method, both passes included, is re-run through Invoke.
                if (this.formatPanel.InvokeRequired == false)
                {
                    if (value == -1)
                    {
                        this.progressLabel.Visible = true;
                        this.progressLabel.Text = ResourceStrings.GetString(19451);
                        this.mainProgressBar.Visible = false;
                    }
                    else if (value == -2)
                    {
                        this.progressLabel.Visible = true;
                        // For -2 the message depends on installMode: 19530 when it equals resource
                        // string 7457, 19591 otherwise. The bar is hidden, as it is for -1.
                        if (this.installMode == ResourceStrings.GetString(7457))
                            this.progressLabel.Text = ResourceStrings.GetString(19530);
                        else
                            this.progressLabel.Text = ResourceStrings.GetString(19591);
                        this.mainProgressBar.Visible = false;
                    }
                    else if (value == -3)
                    {
                        // Code -3 changes only the label and leaves the bar as it was.
                        this.progressLabel.Visible = true;
                        this.progressLabel.Text = ResourceStrings.GetString(19666);
                    }
                    else
                    {
                        // Every other code shows the bar, but only positive codes move it: 3 sets
                        // the bar to 3, while 0 leaves it.
                        this.mainProgressBar.Visible = true;
                        this.progressLabel.Visible = true;
                        if (value > 0)
                        {
                            this.mainProgressBar.Value = value;
                        }
                    }
                }
                else
                {
                    object[] paramArray = new object[] { value };
                    this.Invoke(new StateUpdateDelegate(UpdateStateDisplay), paramArray);
                }
            }
            catch
            {
            }

            // The second pass runs on whichever thread called. Off the UI thread it invokes the
            // method once more, so a worker call reaches the UI body twice, and each run assigns
            // the same text and visibility.
            try
            {
                // returnVal code for completing task
                // 0   - Task in progress
                // -1  - PST file not found
                // -2  - PST file is not supported
                // -3  - PST file not present to convert please select a file
                // 1   - 1 item is processed successfully
                // >1  - multiple items are processed successfully
                if (this.progressLabel.InvokeRequired)
                {
                    object[] paramArray = new object[] { value };
                    this.Invoke(new StateUpdateDelegate(UpdateStateDisplay), paramArray);
                }
                else if (value == -1)
                {
                    // On the UI thread, codes -1 to -3 repeat the first pass's text, and this pass
                    // adds label text for 0 and for positive counts.
                    this.progressLabel.Visible = true;
                    this.progressLabel.Text = ResourceStrings.GetString(19451);
                    this.mainProgressBar.Visible = false;
                }
                else if (value == -2)
                {
                    this.progressLabel.Visible = true;
                    if (this.installMode == ResourceStrings.GetString(7457))
                        this.progressLabel.Text = ResourceStrings.GetString(19530);
                    else
                        this.progressLabel.Text = ResourceStrings.GetString(19591);
                    this.mainProgressBar.Visible = false;
                }
                else if (value == -3)
                {
                    // pst file not present to convert please select a file
                    this.progressLabel.Visible = true;
                    this.progressLabel.Text = ResourceStrings.GetString(19666);
                }
                else if (value == 0)
                {
                    // 0
                    this.progressLabel.Visible = true;
                    // Code 0 shows message 19731 while the task is running.
                    this.progressLabel.Text = ResourceStrings.GetString(19731);
                }
                else if (value == 1)
                {
                    // 1
                    this.progressLabel.Visible = true;
                    // For exactly one item the text is 19780 + 19827, with no number. From 2
                    // upward the count sits between 19842 and 19891, so 12 gives 19842 + "12" +
                    // 19891. Codes below -3 get no text.
                    this.progressLabel.Text = ResourceStrings.GetString(19780) + ResourceStrings.GetString(19827);
                }
                else if (value > 1)
                {
                    // >1
                    this.progressLabel.Visible = true;
                    this.progressLabel.Text = ResourceStrings.GetString(19842) + value.ToString() + ResourceStrings.GetString(19891);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Changes status of process
        /// </summary>
        /// <param name="strFolderFullPath"></param>
        /// <param name="taskStatus"></param>
        private void ShowLabelMessage(String strFolderFullPath, Boolean taskStatus)
        {
            try
            {
                // First pass: it shows the bar and detailLabel on the UI thread, or re-runs the
                // method with both arguments through Invoke.
                if (this.formatPanel.InvokeRequired == false)
                {
                    // Show progress bar
                    this.mainProgressBar.Visible = true;
                    this.detailLabel.Visible = true;
                }
                else
                {
                    object[] paramArray = new object[] { strFolderFullPath, taskStatus };
                    this.Invoke(new DataVisibilityHandler(ShowLabelMessage), paramArray);
                }
            }
            catch
            {
            }

            try
            {
                // Second pass: on the UI thread taskStatus decides the label, and true hides the
                // label the first pass just showed.
                if (this.detailLabel.InvokeRequired)
                {
                    object[] paramArray = new object[] { strFolderFullPath, taskStatus };
                    this.Invoke(new DataVisibilityHandler(ShowLabelMessage), paramArray);
                }
                else
                {
                    if (taskStatus)
                    {
                        this.detailLabel.Visible = false;
                    }
                    else
                    {
                        // While the task is not finished, the path is shown. A null path throws on
                        // Length, and the label keeps its previous text.
                        this.detailLabel.Visible = true;
                        String strFolderFullPathProcess = strFolderFullPath;
                        // Keep only the last 80 characters
                        if (strFolderFullPathProcess.Length > 80)
                        {
                            // A 100-character path loses its first 20 characters, keeping the last
                            // 80, and then gets resource string 8557 in front. Paths of 80
                            // characters or fewer are shown whole, with no prefix.
                            strFolderFullPathProcess = strFolderFullPathProcess.Remove(0, strFolderFullPathProcess.Length - 80);
                            strFolderFullPathProcess = ResourceStrings.GetString(8557) + strFolderFullPathProcess;
                        }
                        this.detailLabel.Text = strFolderFullPathProcess;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets Aspose License
        /// </summary>
        private void LoadLicense()
        {
            try
            {
                // set License
                // Base 64 encoded string
                var licenseBase64 = ResourceStrings.GetString(19904);
                // The Base64 resource is decoded to bytes, read as UTF-8 text and turned back into
                // UTF-8 bytes. Those bytes are wrapped in a MemoryStream, the form SetLicense
                // takes here.
                var licenseByte = Convert.FromBase64String(licenseBase64);
                var licenseStr = Encoding.UTF8.GetString(licenseByte);
                var licenseStrReader = Encoding.UTF8.GetBytes(licenseStr);
                var licenseStream = new MemoryStream(licenseStrReader);

                var license = new Aspose.Email.License();
                // If decoding or SetLicense throws, the catch drops the error and no licence is
                // set.
                license.SetLicense(licenseStream);
            }
            catch
            {
            }

            // Set default export settings
            this.msalClientId = ResourceStrings.GetString(22586);
            // These defaults sit outside the try, so they are set even when the licence step
            // fails. lastError starts as an empty string.
            this.exportFileFilter = ResourceStrings.GetString(22659);
            this.exportFileExtension = ResourceStrings.GetString(22803);
            this.lastError = "";
            this.defaultSearchText = ResourceStrings.GetString(22874);
        }

        /// <summary>
        /// Modifies the text for text box
        /// </summary>
        /// <param name="strCurrentStatus"></param>
        private void SetTextBoxText(String strCurrentStatus)
        {
            try
            {
                // destinationTextBox is set directly on the UI thread. From a worker, the call is re-run
                // there through Invoke with the same text and waits until it is applied.
                if (this.formatPanel.InvokeRequired == false)
                {
                    this.destinationTextBox.Text = strCurrentStatus;
                }
                else
                {
                    object[] paramArray = new object[] { strCurrentStatus };
                    this.Invoke(new LoadPathHandler(SetTextBoxText), paramArray);
                }
            }
            catch
            {
            }
        }
    }
}
