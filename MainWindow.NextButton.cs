/*
 * Moves the wizard forward when Next is clicked and, on the last stage, starts or stops the
 * conversion. Checks are made against the stage about to be entered. Entering stage 4 gathers the
 * checked folder paths from folderTree into srcMboxFiles and ListSelectedPath, and can also gather
 * top-level folder names into m_lstMajorFolder. On the last stage the same button either pauses
 * the running worker to confirm cancelling, or it validates the filters, writes a log header and
 * starts a worker chosen by m_szSavingFormatForAll and m_cmbConvertingFormat. Only ordinary moves
 * advance currentStage; entering stage 3 also starts mainWorker to rebuild the folder trees.
 */
namespace PSTConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Every test uses currentStage + 1, the stage being entered. Each failed check returns
        /// before currentStage changes, so the user stays on the current page. The last-stage
        /// branch always returns, so this handler never moves currentStage past 4.
        /// </summary>
        void m_btnNext_Click(object sender, System.EventArgs e)
        {
            {

                // Moving from stage 2 to stage 3 needs a source path. The selected tab's caption
                // is set to the source-path tab text before the warning is shown.
                if (currentStage + 1 == 3 && sourcePathTextBox.Text.Length == 0)
                {
                    mainTabs.SelectedTab.Text = Strings.SourcePathTabText;
                    System.Windows.Forms.MessageBox.Show(Strings.EmptySourcePath, messageBoxCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return;
                }
                else if (currentStage + 1 == 4)
                {
                    // m_lstMailFolders is cleared before the empty check, so it is also left empty
                    // when the move is refused.
                    m_lstMailFolders.Clear();
                    // GetCheckedFolderPaths is given folderTree's root nodes. If it returns no
                    // paths, the move to stage 4 is refused.
                    System.Collections.Generic.List<string> ListFolderPath = GetCheckedFolderPaths(folderTree.Nodes);
                    if (ListFolderPath.Count == 0)
                    {
                        System.Windows.Forms.MessageBox.Show(Strings.EmptySearchDir, messageBoxCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        return;
                    }
                    // These lists are rebuilt from scratch on each entry to stage 4, so going Back
                    // and then Next again does not pile up duplicate entries.
                    m_lstMajorFolder.Clear();
                    srcMboxFiles.Clear();
                    strSourceDirectory = sourcePathTextBox.Text;
                    ListSelectedPath = ListFolderPath;
                    // GetNodeCount(true) counts every node in the tree, including nested subtrees,
                    // not only the roots.
                    m_iTotalNodeCount = folderTree.GetNodeCount(true);

                    for (int i = 0; i < ListFolderPath.Count; i++)
                    {
                        srcMboxFiles.Add(ListFolderPath[i]);

                        // Top-level folder names are gathered only when m_bNeedMovetoFolder is
                        // set. The path itself is added to srcMboxFiles either way.
                        if (m_bNeedMovetoFolder)
                        {
                            try
                            {
                                string szFolderName = ListFolderPath[i];
                                // Removes the source directory and the separator after it. With
                                // source C:\Mail and path C:\Mail\Inbox\2020, this gives
                                // Inbox\2020, and the cut at the first backslash leaves Inbox. A
                                // path no longer than the source directory makes Substring throw,
                                // and the empty catch then skips that entry.
                                szFolderName = szFolderName.Substring(strSourceDirectory.Length + 1);
                                int index = szFolderName.IndexOf('\\');

                                if (index != -1)
                                {
                                    szFolderName = szFolderName.Substring(0, index);
                                }
                                bool bExist = false;

                                // A name counts as already present when it starts with an earlier
                                // entry, ignoring case. If Inbox is already stored, then both
                                // inbox and InboxOld are skipped.
                                for (int j = 0; j < m_lstMajorFolder.Count; j++)
                                {
                                    try
                                    {
                                        if (szFolderName.IndexOf(m_lstMajorFolder[j], 0, szFolderName.Length, System.StringComparison.OrdinalIgnoreCase) == 0)
                                        {
                                            bExist = true;
                                            break;
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }

                                // A path that is exactly the source directory plus one separator
                                // gives an empty name, and that name is not stored.
                                if (!bExist && szFolderName.Length > 0)
                                {
                                    m_lstMajorFolder.Add(szFolderName);
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                }
                else if (currentStage + 1 >= 5)
                {
                    try
                    {
                        // The button's caption also records state: it reads Strings.Stop only
                        // while a run started from here is in progress.
                        if (nextButton.Text == Strings.Stop)
                        {
                            // The thread is suspended while the Yes/No box is open and resumed
                            // afterwards, whatever the answer. Yes sets isCancelled and No clears
                            // it. The worker loop reads isCancelled (StartNotesMigration breaks
                            // out of its loop when it is true).
                            if (workerThread != null) workerThread.Suspend();

                            System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show(Strings.AreYouSureYouWantToStopTheOperation, messageBoxCaption, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
                            if (dr == System.Windows.Forms.DialogResult.Yes) isCancelled = true; else isCancelled = false;

                            if (workerThread != null) workerThread.Resume();
                        }
                        else
                        {
                            strSearchPath = strSourceDirectory;
                            // The progress bar has one step for each selected source path.
                            mainProgressBar.Maximum = srcMboxFiles.Count;

                            if (srcMboxFiles.Count == 0)
                            {
                                System.Windows.Forms.MessageBox.Show(Strings.NoMailFilesFound, messageBoxCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                return;
                            }

                            // Filters are checked only when custom rules are on. Each enabled
                            // filter needs non-empty input, and the first one that fails shows a
                            // warning and returns before anything is logged or started.
                            if (customRulesCheckBox.Checked)
                            {
                                if (chkSubjectFilter.Checked)
                                {
                                    if (subjectFilterTextBox.Text.Length == 0)
                                    {
                                        System.Windows.Forms.MessageBox.Show(Strings.InputSubject, messageBoxCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                                if (chkSenderFilter.Checked)
                                {
                                    if (senderFilterTextBox.Text.Length == 0)
                                    {
                                        System.Windows.Forms.MessageBox.Show(Strings.InputFrom, messageBoxCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                                if (chkDateFilter.Checked)
                                {
                                    if (dtpDateFrom.Text.Length == 0)
                                    {
                                        System.Windows.Forms.MessageBox.Show(Strings.InputCorrectMessage, messageBoxCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                                if (m_rdAttachment.Checked)
                                {
                                    if (m_txtAttachmentType.Text.Length == 0)
                                    {
                                        System.Windows.Forms.MessageBox.Show(Strings.InputAttachmentType, messageBoxCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                            }

                            string szFilePath;
                            string strCurTime;
                            try
                            {
                                // When the file at the installation path plus Strings.MapiMessage
                                // exists, two empty lines are written before the run header.
                                szFilePath = strInstallationPath + Strings.MapiMessage;
                                if (System.IO.File.Exists(szFilePath))
                                {
                                    AppendLogLine("");
                                    AppendLogLine("");
                                }

                                strCurTime = System.DateTime.Now.ToString(Strings.CurrentTimeFormat);

                                // The header is the MessageStart line, the log path line with the
                                // timestamp, and MessageStart again. A line naming the output
                                // format follows.
                                string szLogStartLine = Strings.LogFilePath + strCurTime;
                                AppendLogLine(Strings.MessageStart);
                                AppendLogLine(szLogStartLine);
                                AppendLogLine(Strings.MessageStart);
                                // The first matching format writes its line. An unmatched format
                                // writes none. The whole block sits in a try with an empty catch,
                                // so a logging failure never stops the run.
                                if (m_szSavingFormatForAll == Strings.PDFFormat) AppendLogLine(Strings.SavingAllMessages); else if (m_szSavingFormatForAll == Strings.EMLFormat) AppendLogLine(Strings.EMLSavingAllMessages); else if (m_szSavingFormatForAll == Strings.MBOXFormat) AppendLogLine(Strings.MBOXConValueTime); else if (m_szSavingFormatForAll == Strings.OLMFormat) AppendLogLine(Strings.OLMConValueTime); else if (m_szSavingFormatForAll == Strings.PSTFormat) AppendLogLine(Strings.PSTConValueTime); else if (m_szSavingFormatForAll == Strings.DOCFormat) AppendLogLine(Strings.DOCConValueTime); else if (m_szSavingFormatForAll == Strings.HTMFormat) AppendLogLine(Strings.HTMConValueTime); else if (m_szSavingFormatForAll == Strings.RTFFormat) AppendLogLine(Strings.RTFConValueTime); else if (m_szSavingFormatForAll == Strings.TextFormat) AppendLogLine(Strings.TextConValueTime); else if (m_szSavingFormatForAll == Strings.MsgFormat) AppendLogLine(Strings.MsgConValueTime); else if (m_szSavingFormatForAll == Strings.XPSFormat) AppendLogLine(Strings.XPSConValueTime);
                                else if (m_szSavingFormatForAll == Strings.GMailFormat) AppendLogLine(Strings.GmailConValueTime);
                                else if (m_szSavingFormatForAll == Strings.GoogleDriveFormat) AppendLogLine(Strings.GDriveConValueTime);
                                else if (m_szSavingFormatForAll == Strings.O365Format) AppendLogLine(Strings.O365ConValueTime);
                                else if (m_szSavingFormatForAll == Strings.OutlookFormat) AppendLogLine(Strings.OutlookConValueTime);
                                else if (m_szSavingFormatForAll == Strings.ExchangeFormat) AppendLogLine(Strings.ExchangeConValueTime);
                                else if (m_szSavingFormatForAll == Strings.NSFSourceFormat) AppendLogLine(Strings.NSFToPSTValueTime);
                                else if (m_szSavingFormatForAll == Strings.DirectoryValueTime) AppendLogLine(Strings.DirSavingAllMessages);
                                else if (m_szSavingFormatForAll == Strings.HostTime) AppendLogLine(Strings.DovecotSavingAllMessages);
                                else if (m_szSavingFormatForAll == Strings.OFFListTime) AppendLogLine(Strings.BackupSavingAllMessages);
                                else if (m_szSavingFormatForAll == Strings.OFFConTime) AppendLogLine(Strings.OFFSavingAllMessages);
                                else if (m_szSavingFormatForAll == Strings.ICSFormat) AppendLogLine(Strings.ICSSavingAllMessages);
                                else if (m_szSavingFormatForAll == Strings.VCFFormat) AppendLogLine(Strings.VCFSavingAllMessages);
                                else if (m_szSavingFormatForAll == Strings.NTHConGUID) AppendLogLine(Strings.NTHSavingAllMessages);
                                else if (m_szSavingFormatForAll == Strings.NotesTime) AppendLogLine(Strings.NotesSavingAllMessages);
                                else if (m_szSavingFormatForAll == Strings.PersonalTime) AppendLogLine(Strings.PersonalSavingAllMessages);
                                else if (m_szSavingFormatForAll == Strings.ONSFormat) AppendLogLine(Strings.MultipleNotessToOneFile);
                                else if (m_szSavingFormatForAll == Strings.HTMLOBEFormat) AppendLogLine(Strings.HTMLOBESavingAllMessages);
                                else if (m_szSavingFormatForAll == Strings.EntourageFormat) AppendLogLine(Strings.EntourageConValueTime);
                                else if (m_szSavingFormatForAll == Strings.ZIMBRAFormat) AppendLogLine(Strings.ZIMBRAConValueTime);
                            }
                            catch
                            {
                            }
                            UpdateStatusLabel(-1);

                            strCurTime = System.DateTime.Now.ToString(Strings.CurrentTimeFormat);

                            // The desktop path plus the save folder names plus the timestamp gives
                            // each run its own name.
                            strDeskTopDirName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                            strDeskTopDirName = strDeskTopDirName + Strings.BackDirectory + Strings.SaveDirectory + Strings.SaveFiles + strCurTime;

                            // These nine format values run on secondaryWorker rather than on a
                            // dedicated thread, and they skip the destination check below.
                            if (m_szSavingFormatForAll == Strings.ICSFormat || m_szSavingFormatForAll == Strings.VCFFormat || m_szSavingFormatForAll == Strings.NTHConGUID || m_szSavingFormatForAll == Strings.NotesTime || m_szSavingFormatForAll == Strings.PersonalTime || m_szSavingFormatForAll == Strings.ONSFormat || m_szSavingFormatForAll == Strings.HTMLOBEFormat || m_szSavingFormatForAll == Strings.EntourageFormat || m_szSavingFormatForAll == Strings.ZIMBRAFormat)
                            {
                                // The file progress bar and status label are hidden only when the
                                // leave-format box is both checked and visible.
                                if (m_chk_LeaveFormat.Checked && m_chk_LeaveFormat.Visible)
                                {
                                    fileProgressBar.Visible = false;
                                    statusLabel.Visible = false;
                                }
                                else
                                {
                                    fileProgressBar.Visible = true;
                                    statusLabel.Visible = true;
                                }

                                strCurTime = System.DateTime.Now.ToString(Strings.CurrentTimeFormat);
                                // For these formats, destinationTextBox is overwritten with the
                                // current timestamp.
                                destinationTextBox.Text = strCurTime;
                                nextButton.Text = Strings.Stop;
                                userNameTextBox.Enabled = false;
                                passwordTextBox.Enabled = false;
                                // Client is cleared, and the credential fields are trimmed and
                                // disabled, before the worker starts, so they cannot be edited
                                // during the run.
                                Client = null;
                                try
                                {
                                    userNameTextBox.Text = userNameTextBox.Text.Trim();
                                    passwordTextBox.Text = passwordTextBox.Text.Trim();
                                }
                                catch
                                {

                                }
                                // RunWorkerAsync throws InvalidOperationException if
                                // secondaryWorker is still busy. The outer catch shows that
                                // exception.
                                secondaryWorker.RunWorkerAsync();
                            }
                            else
                            {
                                // Every other format needs a destination. A blank or
                                // whitespace-only value shows a warning and moves focus to the
                                // destination field.
                                if (destinationTextBox.Text.Trim() == string.Empty)
                                {
                                    System.Windows.Forms.MessageBox.Show(Strings.EmptyDestinationDir, messageBoxCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);

                                    SelectDestinationField();
                                    return;
                                }

                                // A thread left from an earlier run is never started again.
                                workerThread = null;
                                // Only two converting modes are handled. Any other value starts
                                // nothing, yet the method still returns without changing the
                                // stage.
                                if (m_cmbConvertingFormat == Strings.SingleToMultipleFile)
                                {
                                    // The destination folder is created first for every
                                    // single-to-multiple format except the backup format
                                    // (OFFListTime), which builds its own folders below.
                                    if (!System.IO.Directory.Exists(destinationTextBox.Text) && m_szSavingFormatForAll != Strings.OFFListTime) System.IO.Directory.CreateDirectory(destinationTextBox.Text);
                                    // The file-format chain here and the chain that starts at the
                                    // GMail test are checked one after the other. A format matched
                                    // by neither leaves workerThread null, so nothing starts and
                                    // the caption stays unchanged.
                                    if (m_szSavingFormatForAll == Strings.MBOXFormat || m_szSavingFormatForAll == Strings.OLMFormat)
                                    {
                                        workerThread = new System.Threading.Thread(SaveOneMessageFileToIndividualMessageMBOX);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.EMLFormat)
                                    {
                                        workerThread = new System.Threading.Thread(SaveOneMessageFileToIndividualMessageEMLFormat);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.PSTFormat)
                                    {
                                        workerThread = new System.Threading.Thread(SaveOneMessageFileToIndividualMessagePSTFormat);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.DOCFormat)
                                    {
                                        workerThread = new System.Threading.Thread(SaveOneMessageFileToIndividualMessageDOC);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.HTMFormat || m_szSavingFormatForAll == Strings.RTFFormat)
                                    {
                                        // HTM and RTF share one worker method.
                                        workerThread = new System.Threading.Thread(SaveOneMessageFileToIndividualMessageHTMFormat);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.TextFormat)
                                    {
                                        workerThread = new System.Threading.Thread(SaveOneMessageFileToIndividualMessageTxtFormat);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.MsgFormat)
                                    {
                                        workerThread = new System.Threading.Thread(SaveOneMessageFileToIndividualMessageMSGFormat);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.XPSFormat)
                                    {
                                        workerThread = new System.Threading.Thread(SaveOneMessageFileToIndividualMessageXPSFormat);
                                    }
                                    if (m_szSavingFormatForAll == Strings.GMailFormat)
                                    {
                                        // GMail uses the same worker method as MBOX and OLM.
                                        workerThread = new System.Threading.Thread(SaveOneMessageFileToIndividualMessageMBOX);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.GoogleDriveFormat)
                                    {
                                        workerThread = new System.Threading.Thread(SaveOneMessageFileToMultipleFileForGoogleDrive);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.O365Format)
                                    {
                                        workerThread = new System.Threading.Thread(SaveOneMessageFileToMultipleFileForO365);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.OutlookFormat)
                                    {
                                        workerThread = new System.Threading.Thread(SaveOneMessageFileToMultipleFileForOutlook);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.ExchangeFormat)
                                    {
                                        workerThread = new System.Threading.Thread(SaveOneMessageFileToMultipleFileForExchange);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.DirectoryValueTime)
                                    {
                                        // strTemp is set to the destination plus BackDirectory, a
                                        // timestamp in DirectoryTimeFormat and TIFFDir. The
                                        // destination itself gets TIFFSubDir appended and is
                                        // created; CreateDirectory also creates any missing parent
                                        // folders.
                                        strCurTime = System.DateTime.Now.ToString(Strings.DirectoryTimeFormat);
                                        strTemp = destinationTextBox.Text;
                                        strTemp = strTemp + Strings.BackDirectory + strCurTime + Strings.TIFFDir;
                                        destinationTextBox.Text = destinationTextBox.Text + Strings.TIFFSubDir;
                                        System.IO.Directory.CreateDirectory(destinationTextBox.Text);
                                        workerThread = new System.Threading.Thread(SaveToDirectory);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.HostTime)
                                    {
                                        workerThread = new System.Threading.Thread(MigrateToHost);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.OFFListTime) //backup mailbox
                                    {
                                        // Hiding formatPanel makes the visibility check below
                                        // false, so the Back button stays enabled for the backup
                                        // run.
                                        formatPanel.Enabled = false;
                                        formatPanel.Visible = false;
                                        noteLabel.Visible = false;

                                        if (!System.IO.Directory.Exists(destinationTextBox.Text))
                                        {
                                            // A failure to create the folder is ignored here. If
                                            // the folder is still missing, File.Create below
                                            // throws and the outer catch reports it.
                                            try
                                            {
                                                System.IO.Directory.CreateDirectory(destinationTextBox.Text);
                                            }
                                            catch
                                            {

                                            }
                                        }

                                        strCurTime = System.DateTime.Now.ToString(Strings.CurrentTimeFormat);
                                        strBackupDirName = destinationTextBox.Text + Strings.BackDirectory + Strings.MailBoxFiles + strCurTime;

                                        // Creates an empty file named MailBoxFiles plus the
                                        // timestamp and closes the handle at once. A folder with
                                        // that name plus BackupFolderName is then created and
                                        // becomes the new destination.
                                        System.IO.File.Create(strBackupDirName).Close();

                                        strBackupDirName = destinationTextBox.Text + Strings.BackDirectory + Strings.MailBoxFiles + strCurTime + Strings.BackupFolderName;

                                        System.IO.Directory.CreateDirectory(strBackupDirName);
                                        destinationTextBox.Text = strBackupDirName;

                                        workerThread = new System.Threading.Thread(BackupMailBox);
                                    }

                                    else if (m_szSavingFormatForAll == Strings.OFFConTime)
                                    {
                                        workerThread = new System.Threading.Thread(SaveOneMessageFileToMultipleFileForOFF);
                                    }

                                    // The UI switches to running mode only when a worker was
                                    // chosen. The Stop caption sends later clicks to the
                                    // pause-and-confirm path. Exit is disabled, and the format
                                    // panel and Back button are disabled only while the panel is
                                    // visible.
                                    if (workerThread != null)
                                    {
                                        nextButton.Text = Strings.Stop;
                                        m_btnExit.Enabled = false;
                                        if (formatPanel.Visible)
                                        {
                                            formatPanel.Enabled = false;
                                            backButton.Enabled = false;
                                        }
                                        workerThread.Start();
                                    }
                                }
                                else if (m_cmbConvertingFormat == Strings.MultipleToSingleFile)
                                {
                                    // This mode supports only PDF and the NSF source format.
                                    // Unlike the branch above, it leaves Exit enabled.
                                    if (m_szSavingFormatForAll == Strings.PDFFormat) workerThread = new System.Threading.Thread(SaveToSinglePDFFile); else if (m_szSavingFormatForAll == Strings.NSFSourceFormat) workerThread = new System.Threading.Thread(SaveToSingleNSFFile);
                                    if (workerThread != null)
                                    {
                                        nextButton.Text = Strings.Stop;
                                        if (formatPanel.Visible)
                                        {
                                            formatPanel.Enabled = false;
                                            backButton.Enabled = false;
                                        }
                                        workerThread.Start();
                                    }
                                }
                            }
                        }
                    }
                    catch (System.Exception exc)
                    {
                        // Any exception in the last-stage branch is shown in full, and the stage
                        // stays where it was.
                        System.Windows.Forms.MessageBox.Show(exc.ToString());
                    }

                    return;
                }
                // This is reached only for ordinary moves, which are never the last stage.
                currentStage++;
                ShowStage(currentStage);

                // On entering stage 3, both trees and m_lstMajorFolder are cleared and the
                // indeterminate text and node progress bar are shown before mainWorker starts.
                // RunWorkerAsync throws if mainWorker is still busy.
                if (currentStage == 3)
                {
                    m_bNeedGenerateFolderTree = false;
                    if (m_trvFolders != null) m_trvFolders.Nodes.Clear();
                    if (folderTree != null) folderTree.Nodes.Clear();
                    m_txtIndeterminate.Visible = true;
                    m_prgNode.Visible = true;
                    m_lstMajorFolder.Clear();

                    mainWorker.RunWorkerAsync();
                }
            }
        }
    }
}
