using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PSTConverterWizard
{
    public partial class MainWindow
    {
        Label savingFormatLabel, convertingKindLabel, profileNameLabel, namingLabel;
        LinkLabel linkLabel_AmazonWorkDocs;

        /// <summary>
        /// Creates the window's controls and lays them out for the wizard's steps: the first tab
        /// holds each step's controls, which ShowStage shows and hides; the filters and mapping
        /// tabs come and go with the steps.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            mainTabs = new TabControl { Location = new Point(8, 8), Size = new Size(784, 440), ItemSize = new Size(80, 20) };
            mainTabPage = new TabPage();
            filtersTabPage = new TabPage { Text = "Filters" };
            mappingTabPage = new TabPage();
            mainTabs.TabPages.AddRange(new[] { mainTabPage, filtersTabPage, mappingTabPage });

            // Step 1: instructions.
            instructionsBox = new RichTextBox { Location = new Point(8, 8), Size = new Size(760, 390), ReadOnly = true };

            // Step 2: the source path.
            sourcePathLabel = new Label { Location = new Point(8, 12), AutoSize = true };
            sourcePathTextBox = new TextBox { Location = new Point(8, 36), Width = 640, ReadOnly = true };
            browseButton = new Button { Location = new Point(656, 34), Width = 100, Text = "Browse..." };
            sourcePathHintLabel = new Label { Location = new Point(8, 70), AutoSize = true };
            filesButton = new Button { Location = new Point(656, 66), Width = 100, Text = "Files..." };

            // Step 3: the folder tree.
            folderTree = new TreeView { Location = new Point(8, 8), Size = new Size(760, 320), CheckBoxes = true };

            // Steps 2 and 3: progress of the scan and of a run.
            progressPanel = new Panel { Location = new Point(8, 334), Size = new Size(760, 68) };
            progressLabel = new Label { Location = new Point(0, 0), AutoSize = true };
            detailLabel = new Label { Location = new Point(0, 20), AutoSize = true };
            mainProgressBar = new ProgressBar { Location = new Point(0, 42), Width = 640 };
            cancelScanButton = new Button { Location = new Point(656, 40), Width = 100, Text = "Cancel" };
            m_txtIndeterminate = new Label { Location = new Point(400, 0), AutoSize = true, Visible = false };
            m_prgNode = new ProgressBar { Location = new Point(400, 20), Width = 240, Style = ProgressBarStyle.Marquee, Visible = false };
            fileProgressBar = new ProgressBar { Location = new Point(0, 42), Width = 640, Visible = false };
            statusLabel = new Label { Location = new Point(400, 0), AutoSize = true, Visible = false };
            noteLabel = new Label { Location = new Point(560, 0), AutoSize = true };
            progressPanel.Controls.AddRange(new Control[] { progressLabel, detailLabel, mainProgressBar, cancelScanButton, m_txtIndeterminate, m_prgNode, fileProgressBar, statusLabel, noteLabel });

            // Step 4: format, destination and account fields.
            formatPanel = new Panel { Location = new Point(8, 8), Size = new Size(760, 320) };
            formatLabel = new Label { Location = new Point(0, 4), AutoSize = true, Text = "Format:" };
            formatComboBox = new ComboBox { Location = new Point(120, 0), Width = 300, DropDownStyle = ComboBoxStyle.DropDownList };
            destinationLabel = new Label { Location = new Point(0, 34), AutoSize = true };
            destinationTextBox = new TextBox { Location = new Point(120, 30), Width = 520 };
            browseOutputButton = new Button { Location = new Point(648, 28), Width = 100, Text = "Browse..." };
            saveToFolderCheckBox = new CheckBox { Location = new Point(120, 58), AutoSize = true, Text = "Save to a folder" };
            allMailboxesCheckBox = new CheckBox { Location = new Point(280, 58), AutoSize = true, Text = "All mailboxes" };
            userNameLabel = new Label { Location = new Point(0, 92), AutoSize = true, Text = "User name:" };
            userNameTextBox = new TextBox { Location = new Point(120, 88), Width = 300 };
            passwordLabel = new Label { Location = new Point(0, 122), AutoSize = true };
            passwordTextBox = new TextBox { Location = new Point(120, 118), Width = 300, UseSystemPasswordChar = true };
            hostLabel = new Label { Location = new Point(0, 152), AutoSize = true, Text = "Server:" };
            hostTextBox = new TextBox { Location = new Point(120, 148), Width = 300 };
            portLabel = new Label { Location = new Point(0, 182), AutoSize = true, Text = "Port:" };
            portTextBox = new TextBox { Location = new Point(120, 178), Width = 100 };
            profileNameLabel = new Label { Location = new Point(440, 92), AutoSize = true, Text = "Profile name:" };
            profileNameTextBox = new TextBox { Location = new Point(540, 88), Width = 208 };
            folderHierarchyCheckBox = new CheckBox { Location = new Point(440, 118), AutoSize = true, Text = "Folder hierarchy" };
            hierarchyComboBox = new ComboBox { Location = new Point(600, 116), Width = 148, DropDownStyle = ComboBoxStyle.DropDownList };
            batchModeCheckBox = new CheckBox { Location = new Point(0, 212), AutoSize = true, Text = "Batch mode" };
            convertOnlyCheckBox = new CheckBox { Location = new Point(160, 212), AutoSize = true, Text = "Convert only" };
            noPasswordCheckBox = new CheckBox { Location = new Point(320, 212), AutoSize = true, Text = "No password" };
            useMappingCheckBox = new CheckBox { Location = new Point(480, 212), AutoSize = true, Text = "Map accounts..." };
            verboseCheckBox = new CheckBox { Location = new Point(0, 240), AutoSize = true, Text = "Verbose" };
            dryRunCheckBox = new CheckBox { Location = new Point(160, 240), AutoSize = true, Text = "Dry run" };
            preserveFoldersCheckBox = new CheckBox { Location = new Point(320, 240), AutoSize = true, Text = "Preserve folders" };
            customRulesCheckBox = new CheckBox { Location = new Point(480, 240), AutoSize = true, Text = "Custom rules (Filters tab)" };
            helpLink = new LinkLabel { Location = new Point(0, 272), AutoSize = true, Text = "Help" };
            savingFormatLabel = new Label { Location = new Point(440, 4), AutoSize = true, Text = "Save as:" };
            m_cmbSavingFormat = new ComboBox { Location = new Point(540, 0), Width = 208, DropDownStyle = ComboBoxStyle.DropDownList };
            object[] formats = { Strings.EMLFormat, Strings.MsgFormat, Strings.MBOXFormat, Strings.OLMFormat, Strings.PSTFormat, Strings.HTMFormat, Strings.RTFFormat, Strings.TextFormat, Strings.DOCFormat, Strings.XPSFormat, Strings.PDFFormat, Strings.NSFSourceFormat, Strings.DirectoryValueTime, Strings.OFFListTime, Strings.OFFConTime, Strings.ICSFormat, Strings.VCFFormat, Strings.GMailFormat, Strings.GoogleDriveFormat, Strings.O365Format, Strings.OutlookFormat, Strings.ExchangeFormat, Strings.HostTime };
            m_cmbSavingFormat.Items.AddRange(formats);
            formatComboBox.Items.AddRange(formats);
            // The hierarchy choice: MapFileExtension picks one of eight lookup sets by its index.
            hierarchyComboBox.Items.AddRange(new object[] { "1", "2", "3", "4", "5", "6", "7", "8" });
            m_cmbSavingFormat.SelectedIndexChanged += (sender, e) => m_szSavingFormatForAll = m_cmbSavingFormat.Text;
            convertingKindLabel = new Label { Location = new Point(440, 62), AutoSize = true, Text = "Files:" };
            m_cmbConvertingKind = new ComboBox { Location = new Point(540, 58), Width = 208, DropDownStyle = ComboBoxStyle.DropDownList };
            m_cmbConvertingKind.Items.AddRange(new object[] { Strings.SingleToMultipleFile, Strings.MultipleToSingleFile });
            m_cmbConvertingKind.SelectedIndexChanged += (sender, e) => m_cmbConvertingFormat = m_cmbConvertingKind.Text;
            namingLabel = new Label { Location = new Point(440, 152), AutoSize = true, Text = "Name files by:" };
            namingComboBox = new ComboBox { Location = new Point(540, 148), Width = 208, DropDownStyle = ComboBoxStyle.DropDownList };
            namingComboBox.Items.AddRange(new object[] { "File name", "Subject, date", "Sender, subject, y-m-d", "Sender, subject, d-m-y", "D-m-y, sender, subject", "Y-m-d h-m-s, sender, subject", "Y-m-d-hm", "Sender, y-m-d-hm", "M-d-y, subject, sender", "Y-m-d, sender, subject", "Number" });
            namingComboBox.SelectedIndexChanged += (sender, e) => namingPattern = namingComboBox.SelectedIndex;
            // The mode list's entries are read from the string table.
            modeComboBox = new ComboBox { Location = new Point(540, 178), Width = 208, DropDownStyle = ComboBoxStyle.DropDownList, Visible = false };
            modeComboBox.Items.AddRange(new object[] { "IMAP", "EML_To_Live_Exchange", "EML_To_Hosted_Exchange" });
            c2e7fed9ed52f0efeedbaa372be2bff92 = new Button { Location = new Point(648, 240), Width = 100, Visible = false };
            saveBesideSourceCheckBox = new CheckBox { Location = new Point(240, 180), AutoSize = true, Text = "Save beside the source" };
            saveBesideSourceCheckBox.CheckedChanged += saveBesideSourceCheckBoxCheckedChanged;
            chk_Gmail = new CheckBox { Location = new Point(0, 300), AutoSize = true, Text = "Gmail API" };
            chkFlatMigration = new CheckBox { Location = new Point(160, 300), AutoSize = true, Text = "Existing folders" };
            chkboxPublicFolders = new CheckBox { Location = new Point(320, 300), AutoSize = true, Text = "Under the root folder" };
            chkignorespace = new CheckBox { Location = new Point(480, 300), AutoSize = true, Text = "No spaces in folder names" };
            m_chk_LeaveFormat = new CheckBox { Location = new Point(320, 272), AutoSize = true, Visible = false };
            useImapCheckBox = new CheckBox { Location = new Point(480, 272), AutoSize = true, Text = "Use IMAP" };
            formatPanel.Controls.AddRange(new Control[] { savingFormatLabel, convertingKindLabel, profileNameLabel, namingLabel, formatLabel, formatComboBox, destinationLabel, destinationTextBox, browseOutputButton, saveToFolderCheckBox, allMailboxesCheckBox, userNameLabel, userNameTextBox, passwordLabel, passwordTextBox, hostLabel, hostTextBox, portLabel, portTextBox, profileNameTextBox, folderHierarchyCheckBox, hierarchyComboBox, batchModeCheckBox, convertOnlyCheckBox, noPasswordCheckBox, useMappingCheckBox, verboseCheckBox, dryRunCheckBox, preserveFoldersCheckBox, customRulesCheckBox, helpLink, m_cmbSavingFormat, m_cmbConvertingKind, namingComboBox, m_chk_LeaveFormat, useImapCheckBox, modeComboBox, c2e7fed9ed52f0efeedbaa372be2bff92, saveBesideSourceCheckBox, chk_Gmail, chkFlatMigration, chkboxPublicFolders, chkignorespace });
            mainTabPage.Controls.AddRange(new Control[] { instructionsBox, sourcePathLabel, sourcePathTextBox, browseButton, sourcePathHintLabel, filesButton, folderTree, progressPanel, formatPanel });

            // Filters tab.
            // The filter controls sit straight on the tab and show while the custom rules are
            // ticked (ToggleAdvancedOptionsVisibility); filterGroupBox is the group that ShowStage
            // hides.
            filterGroupBox = new GroupBox { Location = new Point(8, 8), Size = new Size(760, 390) };
            dateFilterPanel = new Panel { Location = new Point(8, 8), Size = new Size(760, 390), Visible = false };
            chkDateFilter = new CheckBox { Location = new Point(0, 0), AutoSize = true, Text = "Date range" };
            startDateLabel = new Label { Location = new Point(20, 30), AutoSize = true, Text = "From:" };
            dtpDateFrom = new DateTimePicker { Location = new Point(140, 26) };
            endDateLabel = new Label { Location = new Point(380, 30), AutoSize = true, Text = "To:" };
            dtpDateTo = new DateTimePicker { Location = new Point(500, 26) };
            chkSenderFilter = new CheckBox { Location = new Point(0, 64), AutoSize = true, Text = "Sender" };
            senderFilterTextBox = new TextBox { Location = new Point(140, 62), Width = 400 };
            chkSubjectFilter = new CheckBox { Location = new Point(0, 94), AutoSize = true, Text = "Subject" };
            subjectFilterTextBox = new TextBox { Location = new Point(140, 92), Width = 400 };
            chkRecipientFilter = new CheckBox { Location = new Point(0, 124), AutoSize = true, Text = "Recipient" };
            recipientFilterTextBox = new TextBox { Location = new Point(140, 122), Width = 400 };
            m_rdAttachment = new CheckBox { Location = new Point(0, 154), AutoSize = true, Text = "Attachment type" };
            m_txtAttachmentType = new TextBox { Location = new Point(140, 152), Width = 400 };
            dateFilterPanel.Controls.AddRange(new Control[] { chkDateFilter, startDateLabel, dtpDateFrom, endDateLabel, dtpDateTo, chkSenderFilter, senderFilterTextBox, chkSubjectFilter, subjectFilterTextBox, chkRecipientFilter, recipientFilterTextBox, m_rdAttachment, m_txtAttachmentType });
            filtersTabPage.Controls.AddRange(new Control[] { dateFilterPanel, filterGroupBox });

            // Mapping tab.
            mappingGroupBox = new GroupBox { Location = new Point(8, 8), Size = new Size(760, 390) };
            mappingGrid = new DataGridView { Location = new Point(8, 20), Size = new Size(744, 320), AllowUserToAddRows = false };
            sourceColumn = new DataGridViewTextBoxColumn { Width = 300, HeaderText = "Contact" };
            destinationColumn = new DataGridViewTextBoxColumn { Width = 300, HeaderText = "Account" };
            chooseAccountColumn = new DataGridViewButtonColumn { HeaderText = "Choose" };
            startMappingButton = new Button { Location = new Point(652, 350), Width = 100, Text = "Start" };
            mappingGroupBox.Controls.AddRange(new Control[] { mappingGrid, startMappingButton });
            mappingTabPage.Controls.Add(mappingGroupBox);
            accountsMenu = new ContextMenuStrip(components);

            // Below the tabs: navigation, title and links.
            backButton = new Button { Location = new Point(472, 456), Width = 100, Text = "< Back" };
            nextButton = new Button { Location = new Point(580, 456), Width = 100, Text = "Next >" };
            repairButton = new Button { Location = new Point(8, 456), Width = 100 };
            clearSelectionButton = new Button { Location = new Point(116, 456), Width = 100 };
            m_btnExit = new Button { Location = new Point(688, 456), Width = 100, Text = "Exit" };
            bannerLabel = new Label { Location = new Point(8, 492), AutoSize = true };
            titleLabel = new Label { Location = new Point(8, 512), AutoSize = true };
            licenseLink = new LinkLabel { Location = new Point(400, 492), AutoSize = true };
            websiteLink = new LinkLabel { Location = new Point(400, 512), AutoSize = true };
            supportLink = new LinkLabel { Location = new Point(560, 512), AutoSize = true };
            linkLabel_AmazonWorkDocs = new LinkLabel { Location = new Point(560, 492), AutoSize = true, Text = "Amazon WorkDocs" };

            languageLabel = new Label { Location = new Point(224, 460), AutoSize = true };
            languageComboBox = new ComboBox { Location = new Point(340, 456), Width = 124, DropDownStyle = ComboBoxStyle.DropDownList };
            languageComboBox.Items.AddRange(new object[] { "English", "Português", "Español", "Français", "Deutsch", "Italiano", "中文", "Русский" });
            languageComboBox.SelectedIndexChanged += LanguageComboBoxChanged;
            languageComboBox.SelectedIndex = 0;

            folderBrowserDialog = new FolderBrowserDialog();
            saveFileDialog = new SaveFileDialog();
            openFileDialog = new OpenFileDialog { Multiselect = true };
            mainWorker = new BackgroundWorker();
            secondaryWorker = new BackgroundWorker();

            // Wizard steps, source tree and output choices.
            nextButton.Click += m_btnNext_Click;
            backButton.Click += BackClick;
            m_btnExit.Click += (sender, e) => Close();
            browseButton.Click += BrowseButtonClick;
            filesButton.Click += filesButton_Click;
            cancelScanButton.Click += cancelScanButton_Click;
            mainWorker.DoWork += mainWorker_DoWork;
            folderTree.AfterCheck += TreeNodeChecked;
            // Root rows lose their checkbox only where the tree is drawn by its owner; under Mono,
            // which lacks user32, the tree keeps the normal drawing.
            folderTree.DrawNode += SourceTreeDrawNode;
            browseOutputButton.Click += BrowseOutputButtonClick;
            saveToFolderCheckBox.CheckedChanged += SetDateStampedOutputPath;
            customRulesCheckBox.CheckedChanged += ToggleAdvancedOptionsVisibility;
            folderHierarchyCheckBox.CheckedChanged += ToggleComboEnabled;
            hierarchyComboBox.SelectedIndexChanged += SaveSelectedIndex;
            allMailboxesCheckBox.CheckedChanged += UpdateHintTextByCheckbox;
            formatComboBox.SelectedIndexChanged += ComboSelectionChanged;
            mainTabs.SelectedIndexChanged += UpdateSelectedTabHint;
            profileNameTextBox.Enter += ClearInputText;
            profileNameTextBox.Leave += WarnIfTextEmpty;
            helpLink.LinkClicked += converterHelpBoxClicked;
            linkLabel_AmazonWorkDocs.LinkClicked += linkLabel_AmazonWorkDocs_LinkClicked;
            secondaryWorker.DoWork += secondaryWorker_DoWork;

            // Server migrations: account mapping, batch list and options.
            batchModeCheckBox.CheckedChanged += ShowBatchModeDialog;
            useMappingCheckBox.CheckedChanged += ImportMailAccounts;
            mappingGrid.CellClick += ShowRowContextMenu;
            startMappingButton.Click += ValidateAndProcessRows;
            noPasswordCheckBox.CheckedChanged += ToggleSecondaryOptions;
            dryRunCheckBox.CheckedChanged += SyncCheckboxesFromFirst;
            verboseCheckBox.CheckedChanged += ToggleLinkedCheckboxes;
            FormClosing += MainPanelClosing;
            FormClosed += MainPanelClosed;

            ClientSize = new Size(800, 540);
            Controls.AddRange(new Control[] { mainTabs, backButton, nextButton, m_btnExit, languageLabel, languageComboBox, repairButton, clearSelectionButton, bannerLabel, titleLabel, licenseLink, websiteLink, supportLink, linkLabel_AmazonWorkDocs });
            Load += (sender, e) => { DetectInstallation(); MainWindow_Load(); LoadLicense(); };
        }
    }
}
