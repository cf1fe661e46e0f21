/*
 * The batch-mode dialog: the user chooses a list of accounts, a CSV file with one
 * "address,password" line per account, and for IMAP the server host and port. OK
 * (iButtonPressed 2) hands back the addresses (strSourceEmailID) and passwords (strSourcePwd) as
 * parallel lists, with at least one account in them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PSTConverterWizard
{
    public class BatchModeTarget : Form
    {
        public string strMessageBoxCaption = string.Empty;
        /// <summary>
        /// Stays 0 when the window is closed without either button, becomes 1 on Cancel, and
        /// becomes 2 only after OkClick finds at least one account.
        /// </summary>
        public int iButtonPressed = 0;
        public string strHost = string.Empty;
        public string strPortNo = string.Empty;
        /// <summary>
        /// The two lists are paired by index, so strSourcePwd[i] is the password read from the same
        /// line as strSourceEmailID[i].
        /// </summary>
        public List<string> strSourceEmailID = new List<string>();
        public List<string> strSourcePwd = new List<string>();

        string installMode;
        TextBox batchFileTextBox;
        Button browseButton;
        TextBox hostTextBox;
        TextBox portTextBox;
        Button okButton;
        Button cancelButton;

        public BatchModeTarget(string installMode)
        {
            this.installMode = installMode;
            Text = "Batch mode";
            ClientSize = new Size(460, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Label batchFileLabel = new Label { Location = new Point(8, 12), AutoSize = true, Text = "Accounts file (CSV, address,password):" };
            batchFileTextBox = new TextBox { Location = new Point(8, 32), Width = 344 };
            browseButton = new Button { Location = new Point(360, 30), Width = 92, Text = "Browse..." };
            Label hostLabel = new Label { Location = new Point(8, 66), AutoSize = true, Text = "Server:" };
            hostTextBox = new TextBox { Location = new Point(80, 62), Width = 200 };
            Label portLabel = new Label { Location = new Point(292, 66), AutoSize = true, Text = "Port:" };
            portTextBox = new TextBox { Location = new Point(340, 62), Width = 112 };
            okButton = new Button { Location = new Point(268, 112), Width = 88, Text = "OK" };
            cancelButton = new Button { Location = new Point(364, 112), Width = 88, Text = "Cancel" };
            Controls.AddRange(new Control[] { batchFileLabel, batchFileTextBox, browseButton, hostLabel, hostTextBox, portLabel, portTextBox, okButton, cancelButton });
            browseButton.Click += BrowseClick;
            okButton.Click += OkClick;
            // Cancel records 1 and closes without touching the account lists.
            cancelButton.Click += (sender, e) => { iButtonPressed = 1; Close(); };
        }

        void BrowseClick(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog { Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*" };
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                batchFileTextBox.Text = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Reads the accounts file: each line holds an address, a comma and the password. Lines
        /// without a comma (such as a heading) are skipped.
        /// </summary>
        void OkClick(object sender, EventArgs e)
        {
            // A blank box and a path to a missing file give the same warning, and returning
            // without Close keeps the dialog open for another try.
            if (batchFileTextBox.Text.Trim() == string.Empty || !File.Exists(batchFileTextBox.Text.Trim()))
            {
                MessageBox.Show("Please choose the accounts file.", strMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // The lists are cleared before parsing, so they reflect only the file read by this
            // click.
            strSourceEmailID.Clear();
            strSourcePwd.Clear();
            foreach (string line in File.ReadAllLines(batchFileTextBox.Text.Trim()))
            {
                int comma = line.IndexOf(',');
                // A result of -1 means the line has no comma, and 0 means it starts with one and
                // so has no address, so both skip the line; for example ",secret" is dropped.
                if (comma <= 0) continue;
                string address = line.Substring(0, comma).Trim();
                if (address.IndexOf('@') == -1) continue;
                strSourceEmailID.Add(address);
                strSourcePwd.Add(line.Substring(comma + 1).Trim());
            }
            // When every line was skipped, the warning shows and the dialog stays open with both
            // lists empty.
            if (strSourceEmailID.Count == 0)
            {
                MessageBox.Show("The accounts file lists no accounts.", strMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Host and port are stored as typed after trimming, and only on a successful OK. No
            // number check is made on the port.
            strHost = hostTextBox.Text.Trim();
            strPortNo = portTextBox.Text.Trim();
            iButtonPressed = 2;
            Close();
        }
    }
}
