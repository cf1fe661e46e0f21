/*
 * The dialog in which the user picks, out of the mailboxes found on the Exchange or Office 365
 * server, the accounts that the mapping grid offers. OK (iButtonPressed 2) hands back the picked
 * accounts as two parallel lists: their names (strUserName) and addresses (strAccountsSelected).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Aspose.Email.PersonalInfo;

namespace PSTConverterWizard
{
    public class SearchMails : Form
    {
        public string strMessageBoxCaption = string.Empty;
        public string selectedComboBoxSavingItem = string.Empty;
        /// <summary>
        /// Stays 0 if the dialog is closed any other way, becomes 1 on Cancel and 2 only after a
        /// successful OK.
        /// </summary>
        public int iButtonPressed = 0;
        /// <summary>
        /// Both lists are cleared and refilled together in OkClick, so position n in each describes
        /// the same contact.
        /// </summary>
        public List<string> strUserName = new List<string>();
        public List<string> strAccountsSelected = new List<string>();

        Contact[] contactList;
        TextBox searchTextBox;
        CheckedListBox accountsListBox;
        Button okButton;
        Button cancelButton;
        /// <summary>
        /// shownContacts maps a visible list row to its contactList index; checkedContacts holds
        /// contactList indices, so checks survive when the filter hides and reshows rows.
        /// </summary>
        List<int> shownContacts = new List<int>();
        List<int> checkedContacts = new List<int>();

        public SearchMails(Contact[] contactList, string installMode)
        {
            // A null array becomes an empty one, so FillList and OkClick index nothing and the
            // list stays empty.
            this.contactList = contactList ?? new Contact[0];
            selectedComboBoxSavingItem = installMode;
            Text = "Select accounts";
            ClientSize = new Size(420, 400);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            searchTextBox = new TextBox { Location = new Point(8, 8), Width = 404 };
            accountsListBox = new CheckedListBox { Location = new Point(8, 36), Size = new Size(404, 320), CheckOnClick = true };
            okButton = new Button { Location = new Point(232, 366), Width = 86, Text = "OK" };
            cancelButton = new Button { Location = new Point(326, 366), Width = 86, Text = "Cancel" };
            Controls.AddRange(new Control[] { searchTextBox, accountsListBox, okButton, cancelButton });
            searchTextBox.TextChanged += (sender, e) => FillList();
            accountsListBox.ItemCheck += AccountChecked;
            okButton.Click += OkClick;
            cancelButton.Click += (sender, e) => { iButtonPressed = 1; Close(); };
            // The search box is empty at this point, so every contact is listed.
            FillList();
        }

        /// <summary>
        /// Lists the mailboxes whose name or address holds the search text.
        /// </summary>
        void FillList()
        {
            // Detached while rows are rebuilt, so restoring a checked state through Items.Add
            // cannot run AccountChecked; it is attached again at the end.
            accountsListBox.ItemCheck -= AccountChecked;
            accountsListBox.Items.Clear();
            shownContacts.Clear();
            string search = searchTextBox.Text.Trim();
            for (int i = 0; i < contactList.Length; i++)
            {
                // A contact whose address cannot be read shows as its name followed by an empty
                // pair of angle brackets, and the case-insensitive search matches the name or the
                // address.
                string item = contactList[i].DisplayName + " <" + AddressOf(contactList[i]) + ">";
                if (search.Length == 0 || item.IndexOf(search, StringComparison.OrdinalIgnoreCase) != -1)
                {
                    shownContacts.Add(i);
                    accountsListBox.Items.Add(item, checkedContacts.Contains(i));
                }
            }
            accountsListBox.ItemCheck += AccountChecked;
        }

        void AccountChecked(object sender, ItemCheckEventArgs e)
        {
            // e.Index is a row in the current filtered view, so it is translated through
            // shownContacts; ItemCheck fires before the state changes, hence e.NewValue.
            int contact = shownContacts[e.Index];
            if (e.NewValue == CheckState.Checked)
            {
                if (!checkedContacts.Contains(contact)) checkedContacts.Add(contact);
            }
            else
            {
                checkedContacts.Remove(contact);
            }
        }

        void OkClick(object sender, EventArgs e)
        {
            // With nothing checked the dialog stays open and iButtonPressed keeps its value.
            if (checkedContacts.Count == 0)
            {
                MessageBox.Show("Please select at least one account.", strMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Sorting makes the output follow contactList order rather than click order: checking
            // contact 5 and then contact 2 yields 2 first, then 5.
            checkedContacts.Sort();
            strUserName.Clear();
            strAccountsSelected.Clear();
            foreach (int contact in checkedContacts)
            {
                strUserName.Add(contactList[contact].DisplayName);
                strAccountsSelected.Add(AddressOf(contactList[contact]));
            }
            iButtonPressed = 2;
            Close();
        }

        /// <summary>
        /// Takes the first entry of EmailAddresses; any exception, such as an empty collection or
        /// an entry that is not a MailAddress, yields an empty string.
        /// </summary>
        static string AddressOf(Contact contact)
        {
            try
            {
                return ((Aspose.Email.MailAddress)contact.EmailAddresses[0]).Address;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
