using System.Drawing;
using System.Windows.Forms;

namespace GarvilixMigrator.Source_Files
{
    /// <summary>
    /// Shown before the folder picker: tells how the source folder is chosen and asks whether it
    /// holds several users' mail. blClicked is set when the user goes on to choose the folder.
    /// </summary>
    public class AddFolderHelp : Form
    {
        public bool blClicked;
        public bool blMultipleUsers;

        public AddFolderHelp(bool isMultiUserMode, bool hasSourceFolder)
        {
            Text = "Add folder";
            ClientSize = new Size(420, 140);
            var help = new Label { Location = new Point(12, 12), Size = new Size(396, 40), Text = "Choose the folder that holds the .eml and .msg files to convert." };
            var multipleUsers = new CheckBox { Location = new Point(12, 60), AutoSize = true, Text = "The folder holds one subfolder for each user", Enabled = isMultiUserMode };
            var choose = new Button { Location = new Point(226, 100), Width = 90, Text = "Choose folder" };
            var cancel = new Button { Location = new Point(322, 100), Width = 90, Text = "Cancel", DialogResult = DialogResult.Cancel };
            choose.Click += (sender, e) =>
            {
                blClicked = true;
                blMultipleUsers = multipleUsers.Checked;
                DialogResult = DialogResult.OK;
            };
            Controls.AddRange(new Control[] { help, multipleUsers, choose, cancel });
            AcceptButton = choose;
            CancelButton = cancel;
        }
    }
}
