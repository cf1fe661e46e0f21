using System.Collections.Generic;
using System.Security.Principal;
using System.Windows.Forms;

namespace PSTConverterWizard
{
    public partial class MainWindow
    {
        // Members of the wizard steps (MainWindow.NextButton.cs, Conversion.cs, FolderTree.cs).
        delegate void SetupConversionCb();
        delegate void ThreadSafeDelegate();
        List<string> m_lstMailFolders = new List<string>();
        List<string> m_lstMajorFolder = new List<string>();
        int m_iTotalNodeCount;
        bool m_bNeedMovetoFolder;
        bool m_bNeedGenerateFolderTree;
        string m_szSavingFormatForAll = string.Empty;
        string m_cmbConvertingFormat = string.Empty;
        string strSearchPath;
        string strDeskTopDirName;
        string strTemp;
        string strBackupDirName;
        ComboBox m_cmbSavingFormat;
        ComboBox m_cmbConvertingKind;
        CheckBox m_rdAttachment;
        TextBox m_txtAttachmentType;
        CheckBox m_chk_LeaveFormat;
        Button m_btnExit;
        TreeView m_trvFolders;
        Label m_txtIndeterminate;
        ProgressBar m_prgNode;
        ComboBox namingComboBox;
        int namingPattern;
        int modeIndex;
        bool keepModeList;
        string imapExportPath;
        string selectedSourcePath;
        bool singleFilesSelected;
        bool hasUserSubfolders;
        CheckBox useImapCheckBox;
        CheckBox saveBesideSourceCheckBox;
        bool mappedFoldersStarted;
        string mappedFoldersArguments = string.Empty;

        /// <summary>
        /// Tells whether the wizard runs with administrator rights, which the conversion step
        /// needs for writing under protected folders.
        /// </summary>
        private bool UpdatePrivilegeToAdmin()
        {
            try
            {
                return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The folder paths (kept in each node's Tag) of every checked node under nodes.
        /// </summary>
        private List<string> GetCheckedFolderPaths(TreeNodeCollection nodes)
        {
            List<string> paths = new List<string>();
            foreach (TreeNode node in nodes)
            {
                if (node.Checked && node.Tag != null) paths.Add(node.Tag.ToString());
                paths.AddRange(GetCheckedFolderPaths(node.Nodes));
            }
            return paths;
        }

        /// <summary>
        /// The conversion thread that DoConversion starts. What it converts is chosen by
        /// installMode against string-table entries, which read blank, so it converts nothing
        /// (see README). A method named Convert would hide System.Convert inside this class.
        /// </summary>
        private void ConvertThread()
        {
        }

        /// <summary>
        /// Appends a line to the run's report, BlkInstall.txt under the installation path, which
        /// the end of a run opens.
        /// </summary>
        private void createFile(string line)
        {
            System.IO.File.AppendAllText(strInstallationPath + "\\BlkInstall.txt", line + System.Environment.NewLine);
        }

        /// <summary>
        /// The mapped-folders tool (md3.exe) keeps the account list; there is none here to read.
        /// </summary>
        private void UpdateAccountsList()
        {
        }

        /// <summary>
        /// Whether the destination folder can be written to.
        /// </summary>
        private bool verifyPermission()
        {
            try
            {
                string probe = System.IO.Path.Combine(destinationTextBox.Text, System.IO.Path.GetRandomFileName());
                System.IO.File.WriteAllText(probe, string.Empty);
                System.IO.File.Delete(probe);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private void SelectDestinationField()
        {
            destinationTextBox.Focus();
            destinationTextBox.SelectAll();
        }

        private void showError()
        {
            MessageBox.Show(lastError, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Path pieces, file-name prefixes and dialog filters that the output choices use.
        /// </summary>
        private string fileType(string key)
        {
            switch (key)
            {
                case "slash": return "\\";
                case "allattachslash": return "\\Attachments";
                case "ilegtypes_PDF": return "PDF files (*.pdf)|*.pdf";
                default: return key;
            }
        }
    }
}
