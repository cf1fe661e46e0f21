/*
 * Holds the state and startup of the wizard's main window. Reference-type fields keep connections
 * to each kind of source or target: a Google credential and Gmail service, Chilkat and Aspose IMAP
 * clients, a Domino Notes session with its databases, an Exchange Web Services client and a
 * Microsoft Identity public client. All of these stay null until they are assigned. The
 * constructor builds the controls, loads the instruction text from the resource table, shows the
 * starting stage, can swap in alternate banner and link texts, and adds the mapping grid's
 * columns. The Client property gives other code read and write access to the Exchange Web Services
 * client.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

using Google.Apis.Auth.OAuth2;
using Google.Apis.Gmail.v1;
using Microsoft.Identity.Client;

using Aspose.Email.Storage.Pst;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Imap;

using Aspose.Email.Storage.Mbox;
using Aspose.Email.PersonalInfo;
using Aspose.Email.Clients.Exchange.WebService;

using Domino;

using SautinSoft;

namespace PSTConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// These per-source connection and session objects get no initializer, so each one is null
        /// until the class assigns it.
        /// </summary>
        UserCredential googleUserCredential;
        Contact[] contactList;
        int selectedIndex;
        int selectedCount;
        Chilkat.Imap chilkatImap;
        ImapClient asposeImapClient;
        TreeNode folderTreeNode;
        int pstSizeLimitIndex;
        FolderInfo pstFolderInfo;
        /// <summary>
        /// These state flags, including isConverting, isCancelled and isPaused, start out false
        /// because they have no initializer.
        /// </summary>
        bool isConverting;
        string originalFilePath;
        string basePath;
        string currentFilePath;
        string displayNameBase;
        NotesSession notesSession;
        NotesDatabase notesMailDatabase;
        NotesDatabase notesArchiveDatabase;
        NotesDatabase notesTemplateDatabase;
        string outputPath;
        string outputFileName;
        string exportMessage;
        /// <summary>
        /// The DebuggerBrowsable attribute with Never keeps this field out of the debugger's
        /// variable windows, so it can only be inspected through the Client property below.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IEWSClient ewsClient = null;
        ExchangeMailboxInfo sourceMailbox;
        ExchangeMailboxInfo targetMailbox;
        ExchangeFolderInfo exchangeFolder;
        public List<string> ListSelectedPath;
        /// <summary>
        /// The index last chosen in formatComboBox (ComboSelectionChanged).
        /// </summary>
        int selectedFormatIndex;
        int totalCount;
        public string strSourceDirectory;
        bool isCancelled;
        /// <summary>
        /// The two Thread references are null until threads are created. A null check is needed
        /// before calling Join or testing IsAlive on either one.
        /// </summary>
        Thread workerThread;
        string lastFolderPath;
        Thread exportThread;
        TreeNode selectedTreeNode;
        bool hasSourceFolder;
        bool isPaused;

        /// <summary>
        /// The constructor uses instructionsBox, bannerLabel, titleLabel, the three link labels and
        /// mappingGrid right after InitializeComponent. Those controls must therefore be non-null
        /// once that call returns, or construction throws a NullReferenceException.
        /// </summary>
        TabControl mainTabs;
        TabPage mainTabPage;
        Button cancelScanButton;
        ImageList treeImageList;
        ImageList listImageList;
        RichTextBox instructionsBox;
        Button startButton;
        Panel sourcePanel;
        Label sourceLabel;
        Panel destinationPanel;
        Panel optionsPanel;
        Label optionsLabel;
        Panel filterPanel;
        Label filterLabel;
        Panel accountPanel;
        Label accountLabel;
        Button nextButton;
        Label statusLabel;
        Panel menuPanel;
        ToolStripMenuItem fileMenuItem;
        ToolStripSeparator fileMenuSeparator;
        ToolStripMenuItem exportMenuItem;
        ToolStripSeparator exportMenuSeparator;
        ToolStripMenuItem importMenuItem;
        ToolStripMenuItem helpMenuItem;
        ToolStripSeparator helpMenuSeparator;
        ToolStripMenuItem exitMenuItem;
        ToolStripMenuItem aboutMenuItem;
        ContextMenuStrip treeContextMenu;
        TabPage aboutTabPage;
        Label versionLabel;
        LinkLabel websiteLink;
        Label copyrightLabel;
        LinkLabel supportLink;
        Label titleLabel;
        Label subtitleLabel;
        Label descriptionLabel;
        Label licenseLabel;
        LinkLabel licenseLink;
        FolderBrowserDialog folderBrowserDialog;
        SaveFileDialog saveFileDialog;
        OpenFileDialog openFileDialog;
        BackgroundWorker mainWorker;
        Panel formatPanel;
        ComboBox formatComboBox;
        Label formatLabel;
        Label userNameLabel;
        TextBox userNameTextBox;
        Label passwordLabel;
        TextBox passwordTextBox;
        Button browseOutputButton;
        Label destinationLabel;
        Label userLabel;
        ComboBox serverComboBox;
        TextBox destinationTextBox;
        Label progressLabel;
        ProgressBar mainProgressBar;
        Panel treePanel;
        Panel progressPanel;
        TextBox sourcePathTextBox;
        TreeView folderTree;
        Label sourcePathLabel;
        Label noteLabel;
        Label bannerLabel;
        CheckBox includeSubfoldersCheckBox;
        Button repairButton;
        Button clearSelectionButton;
        Button browseButton;
        BackgroundWorker secondaryWorker;
        Button filesButton;
        ImageList gridImageList;
        OpenFileDialog openMboxDialog;
        Label sourcePathHintLabel;
        GroupBox filterGroupBox;
        Button backButton;
        Label fromLabel;
        ProgressBar fileProgressBar;
        CheckBox deleteAfterCheckBox;
        CheckBox allMailboxesCheckBox;
        ComboBox dateFilterComboBox;
        CheckBox saveToFolderCheckBox;
        Label detailLabel;
        TextBox portTextBox;
        Label hostLabel;
        TextBox hostTextBox;
        Label portLabel;
        CheckBox preserveFoldersCheckBox;
        CheckBox convertOnlyCheckBox;
        TabPage filtersTabPage;
        Panel dateFilterPanel;
        Label startDateLabel;
        CheckBox chkSenderFilter;
        Label endDateLabel;
        TextBox senderFilterTextBox;
        CheckBox chkDateFilter;
        TextBox recipientFilterTextBox;
        DateTimePicker dtpDateTo;
        TextBox subjectFilterTextBox;
        DateTimePicker dtpDateFrom;
        CheckBox chkSubjectFilter;
        CheckBox chkRecipientFilter;
        CheckBox customRulesCheckBox;
        TextBox profileNameTextBox;
        CheckBox splitFilesCheckBox;
        Button applyFiltersButton;
        Label splitLabel;
        ComboBox hierarchyComboBox;
        CheckBox folderHierarchyCheckBox;
        TabPage mappingTabPage;
        DataGridViewTextBoxColumn sourceColumn;
        DataGridViewTextBoxColumn destinationColumn;
        DataGridViewButtonColumn chooseAccountColumn;
        ContextMenuStrip accountsMenu;
        Label mappingLabel;
        Panel mappingPanel;
        GroupBox mappingGroupBox;
        DataGridView mappingGrid;
        Panel buttonPanel;
        Button startMappingButton;
        Button removeMappingButton;
        Button clearMappingButton;
        Button saveMappingButton;
        Label mappingHintLabel;
        CheckBox useMappingCheckBox;
        CheckBox autoMapCheckBox;
        LinkLabel helpLink;
        CheckBox verboseCheckBox;
        CheckBox dryRunCheckBox;
        Label notesLabel;
        CheckBox batchModeCheckBox;
        CheckBox noPasswordCheckBox;
        CheckBox confirmCheckBox;

        bool launchInstaller = true;
        bool isDebugMode = false;
        string selectedFolderName = string.Empty;
        bool useDefaultBrowser = false;
        bool isLoadingSettings = false;
        public bool blFullTrialSaving = false;
        string outputRoot = string.Empty;
        IPublicClientApplication msalClient = null;
        /// <summary>
        /// Field initializers run before the constructor body, so this resource lookup happens
        /// during construction, before InitializeComponent. If the lookup throws, no part of the
        /// form gets built.
        /// </summary>
        string apiEndpoint = MailAuth.ResourceStrings.GetString(53368);
        System.Net.NetworkCredential oauthCredential = null;
        string msalClientId = string.Empty;
        GmailService gmailService = null;
        string gmailLabel = string.Empty;
        string exportFileFilter = string.Empty;
        string exportFileExtension = string.Empty;
        string lastError = string.Empty;
        string defaultSearchText = string.Empty;
        bool exportedAny = false;
        List<string> contactNames = new List<string>();
        List<string> accountEntries = new List<string>();
        bool hasMailboxList = false;
        List<string> excludedFolderNames = new List<string>();
        List<string> folderFilterList = new List<string>();
        string lastSearchText = string.Empty;
        List<string> mailboxNames = new List<string>();
        /// <summary>
        /// A LinkedList allows constant-time adds and removes at either end, which suits entries
        /// that are queued and then consumed in order.
        /// </summary>
        LinkedList<NamePairEntry> pendingExports = new LinkedList<NamePairEntry>();
        string currentFolderPath = string.Empty;
        int messageCount = 0;
        int errorCount = 0;
        int skippedCount = 0;
        int exportedCount = 0;
        List<string> messageIds = new List<string>();
        MboxrdStorageWriter mboxWriter = null;
        bool isExporting = false;
        public string strInstallationPath = string.Empty;
        string destinationFolderPath = string.Empty;
        string mboxFolderPath = string.Empty;
        /// <summary>
        /// 993 is the standard port for IMAP over implicit TLS. It stays the default unless
        /// something assigns another port.
        /// </summary>
        int imapPort = 993;
        string imapHostName = string.Empty;
        string imapAuthToken = string.Empty;
        string exchangeUrl = string.Empty;
        List<string> exportedFileNames = new List<string>();
        List<string> batchUserNames = new List<string>();
        List<string> batchPasswords = new List<string>();
        string lastWarning = string.Empty;
        string lastFileName = string.Empty;
        PdfVision pdfConverter = null;
        bool isPdfEnabled = false;
        bool isOfficeEnabled = false;
        string tempDirectory = null;
        string tempFileName = string.Empty;
        List<FolderInfoClass> folderInfos = new List<FolderInfoClass>();
        bool isSelectingFolders = false;
        /// <summary>
        /// This is also a LinkedList, holding DateRangeRecord entries for folders still waiting to
        /// be handled.
        /// </summary>
        LinkedList<DateRangeRecord> pendingFolders = new LinkedList<DateRangeRecord>();
        int folderIndex = 0;
        PersonalStorage currentStorage = null;
        string pstFilePath = string.Empty;
        /// <summary>
        /// ArrayList stores elements as object, so code that reads these mailbox file entries has
        /// to cast each element back to its real type.
        /// </summary>
        public ArrayList srcMboxFiles = new ArrayList();
        bool isMboxMode = false;
        string lastSourcePath = string.Empty;
        string lastOutputPath = string.Empty;
        public bool blNsfURL = false;
        string notesUrl = string.Empty;
        string notesServerPath = string.Empty;
        UseOffice officeConverter = null;
        List<int> selectedRows = new List<int>();
        string installMode = string.Empty;
        string outputSuffix = string.Empty;
        bool isMultiUserMode = false;
        bool isRecovering = false;
        string notesDatabasePath = string.Empty;
        string lastNotesPath = string.Empty;
        string messageBoxCaption = string.Empty;
        /// <summary>
        /// The value 1 is what the constructor passes to ShowStage, so the window always opens on
        /// stage 1.
        /// </summary>
        int currentStage = 1;

        /// <summary>
        /// A newly created Stopwatch is not running, so Elapsed reads zero until Start is called.
        /// </summary>
        Stopwatch elapsedTimer = new Stopwatch();
        IContainer components = null;
        bool isDisposing = false;
        bool isStopRequested = false;
        bool isSkipping = false;
        bool isVerifying = false;
        bool isResuming = false;
        bool isSaving = false;
        string lastLogEntry = string.Empty;
        string progressText = string.Empty;
        string statusMessage = string.Empty;

        public MainWindow()
        {
            // This call has to come first, because every later statement in the constructor reads
            // or changes controls that are expected to exist once it has run.
            InitializeComponent();
            // The Rtf setter parses the string as Rich Text Format. A string that is not valid RTF
            // makes it throw an ArgumentException, which would abort construction.
            instructionsBox.Rtf = MailAuth.ResourceStrings.GetString(53463);
            // ShowStage receives currentStage, which is 1 here, so it sets up the first wizard
            // page before the form is shown.
            ShowStage(currentStage);
            // When this flag is true, the banner, title and three link labels get different
            // resource texts. The banner and the title both receive the same string.
            if (useDefaultBrowser)
            {
                bannerLabel.Text = MailAuth.ResourceStrings.GetString(55157);
                titleLabel.Text = MailAuth.ResourceStrings.GetString(55157);
                licenseLink.Text = MailAuth.ResourceStrings.GetString(8367);
                websiteLink.Text = MailAuth.ResourceStrings.GetString(55232);
                supportLink.Text = MailAuth.ResourceStrings.GetString(55275);
            }

            // AddRange adds the columns in the order given, so the source column gets index 0, the
            // destination column index 1 and the choose-account button column index 2. Any code
            // that reads cells by index depends on that order.
            mappingGrid.Columns.AddRange(sourceColumn, destinationColumn, chooseAccountColumn);
        }

        /// <summary>
        /// The property reads and writes ewsClient directly with no checks, so assigning null here
        /// clears the stored client.
        /// </summary>
        public IEWSClient Client { get => ewsClient; set => ewsClient = value; }
    }
}
