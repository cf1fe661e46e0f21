using System.Resources;

namespace PSTConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        void m_btnNext_Click(object sender, System.EventArgs e)
        {
            {

                if (m_iter_CurIndex + 1 == 3 && m_txtSourcePath.Text.Length == 0)
                {
                    m_wizardTab.SelectedTab.Text = Strings.SourcePathTabText;
                    string szMessage = Strings.EmptySourcePath;
                    System.Windows.Forms.MessageBoxButtons Buttons = System.Windows.Forms.MessageBoxButtons.OK;
                    System.Windows.Forms.DialogResult Result = System.Windows.Forms.MessageBox.Show(szMessage, m_szTitle, Buttons, System.Windows.Forms.MessageBoxIcon.Warning);
                    return;
                }
                else if (m_iter_CurIndex + 1 == 4)
                {
                    m_lstMailFolders.Clear();
                    System.Collections.Generic.List<string> ListFolderPath = GetCheckedFolderPaths(m_treeFolders.Nodes);
                    if (ListFolderPath.Count == 0)
                    {
                        string szMessage = Strings.EmptySearchDir;
                        System.Windows.Forms.MessageBoxButtons Buttons = System.Windows.Forms.MessageBoxButtons.OK;
                        System.Windows.Forms.MessageBox.Show(szMessage, m_szTitle, Buttons, System.Windows.Forms.MessageBoxIcon.Warning);
                        return;
                    }
                    m_lstMajorFolder.Clear();
                    srcMboxFiles.Clear();
                    strSourceDirectory = m_txtSourcePath.Text;
                    ListSelectedPath = ListFolderPath;
                    m_iTotalNodeCount = m_treeFolders.GetNodeCount(true);

                    for (int i = 0; i < ListFolderPath.Count; i++)
                    {
                        int res = srcMboxFiles.Add(ListFolderPath[i].ToString());

                        if (m_bNeedMovetoFolder)
                        {
                            try
                            {
                                string szFolderName = ListFolderPath[i].ToString();
                                szFolderName = szFolderName.Substring(strSourceDirectory.Length + 1);
                                int index = szFolderName.IndexOf('\\');

                                if (index != -1)
                                {
                                    szFolderName = szFolderName.Substring(0, index);
                                }
                                bool bExist = false;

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
                else if (m_iter_CurIndex + 1 >= 5)
                {
                    try
                    {
                        if (m_txtStart.Text == Strings.Stop)
                        {
                            if (m_thr != null) m_thr.Suspend();

                            string szMessage = Strings.AreYouSureYouWantToStopTheOperation;
                            System.Windows.Forms.MessageBoxButtons Buttons = System.Windows.Forms.MessageBoxButtons.YesNo;
                            System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show(szMessage, m_szTitle, Buttons, System.Windows.Forms.MessageBoxIcon.Question);
                            if (dr == System.Windows.Forms.DialogResult.Yes) StopFlag = true; else StopFlag = false;

                            if (m_thr != null) m_thr.Resume();
                        }
                        else
                        {
                            strSearchPath = strSourceDirectory;
                            m_prgFiles.Maximum = srcMboxFiles.Count;

                            if (srcMboxFiles.Count == 0)
                            {
                                string szMessage = Strings.NoMailFilesFound;
                                System.Windows.Forms.MessageBoxButtons Buttons = System.Windows.Forms.MessageBoxButtons.OK;
                                System.Windows.Forms.DialogResult Result = System.Windows.Forms.MessageBox.Show(szMessage, m_szTitle, Buttons, System.Windows.Forms.MessageBoxIcon.Warning);
                                return;
                            }

                            if (m_rdCustomRule.Checked)
                            {
                                if (m_rdSubject.Checked)
                                {
                                    if (m_txtSubject.Text.Length == 0)
                                    {
                                        string szMessage = Strings.InputSubject;
                                        System.Windows.Forms.MessageBoxButtons Buttons = System.Windows.Forms.MessageBoxButtons.OK;
                                        System.Windows.Forms.MessageBox.Show(szMessage, m_szTitle, Buttons, System.Windows.Forms.MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                                if (m_rdFrom.Checked)
                                {
                                    if (m_txtFrom.Text.Length == 0)
                                    {
                                        string szMessage = Strings.InputFrom;
                                        System.Windows.Forms.MessageBoxButtons Buttons = System.Windows.Forms.MessageBoxButtons.OK;
                                        System.Windows.Forms.DialogResult Result = System.Windows.Forms.MessageBox.Show(szMessage, m_szTitle, Buttons, System.Windows.Forms.MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                                if (m_rdBetweenDate.Checked)
                                {
                                    if (m_dateFrom.Text.Length == 0)
                                    {
                                        string szMessage = Strings.InputCorrectMessage;
                                        System.Windows.Forms.MessageBoxButtons Buttons = System.Windows.Forms.MessageBoxButtons.OK;
                                        System.Windows.Forms.MessageBox.Show(szMessage, m_szTitle, Buttons, System.Windows.Forms.MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                                if (m_rdAttachment.Checked)
                                {
                                    if (m_txtAttachmentType.Text.Length == 0)
                                    {
                                        string szMessage = Strings.InputAttachmentType;
                                        System.Windows.Forms.MessageBoxButtons Buttons = System.Windows.Forms.MessageBoxButtons.OK;
                                        System.Windows.Forms.DialogResult Result = System.Windows.Forms.MessageBox.Show(szMessage, m_szTitle, Buttons, System.Windows.Forms.MessageBoxIcon.Warning);
                                        return;
                                    }
                                }
                            }

                            string szFilePath;
                            string strCurTime;
                            try
                            {
                                szFilePath = strInstallationPath + Strings.MapiMessage;
                                if (System.IO.File.Exists(szFilePath))
                                {
                                    AppendMessage("");
                                    AppendMessage("");
                                }

                                strCurTime = System.DateTime.Now.ToString(Strings.CurrentTimeFormat);

                                string szLogMessagePath = Strings.LogFilePath + strCurTime;
                                AppendMessage(Strings.MessageStart);
                                AppendMessage(szLogMessagePath);
                                AppendMessage(Strings.MessageStart);
                                if (m_szSavingFormatForAll == Strings.PDFFormat) AppendMessage(Strings.SavingAllMessages); else if (m_szSavingFormatForAll == Strings.EMLFormat) AppendMessage(Strings.EMLSavingAllMessages); else if (m_szSavingFormatForAll == Strings.MBOXFormat) AppendMessage(Strings.MBOXConValueTime); else if (m_szSavingFormatForAll == Strings.OLMFormat) AppendMessage(Strings.OLMConValueTime); else if (m_szSavingFormatForAll == Strings.PSTFormat) AppendMessage(Strings.PSTConValueTime); else if (m_szSavingFormatForAll == Strings.DOCFormat) AppendMessage(Strings.DOCConValueTime); else if (m_szSavingFormatForAll == Strings.HTMFormat) AppendMessage(Strings.HTMConValueTime); else if (m_szSavingFormatForAll == Strings.RTFFormat) AppendMessage(Strings.RTFConValueTime); else if (m_szSavingFormatForAll == Strings.TextFormat) AppendMessage(Strings.TextConValueTime); else if (m_szSavingFormatForAll == Strings.MsgFormat) AppendMessage(Strings.MsgConValueTime); else if (m_szSavingFormatForAll == Strings.XPSFormat) AppendMessage(Strings.XPSConValueTime);
                                else if (m_szSavingFormatForAll == Strings.GMailFormat) AppendMessage(Strings.GmailConValueTime);
                                else if (m_szSavingFormatForAll == Strings.GoogleDriveFormat) AppendMessage(Strings.GDriveConValueTime);
                                else if (m_szSavingFormatForAll == Strings.O365Format) AppendMessage(Strings.O365ConValueTime);
                                else if (m_szSavingFormatForAll == Strings.OutlookFormat) AppendMessage(Strings.OutlookConValueTime);
                                else if (m_szSavingFormatForAll == Strings.ExchangeFormat) AppendMessage(Strings.ExchangeConValueTime);
                                else if (m_szSavingFormatForAll == Strings.NSFSourceFormat) AppendMessage(Strings.NSFToPSTValueTime);
                                else if (m_szSavingFormatForAll == Strings.DirectoryValueTime) AppendMessage(Strings.DirSavingAllMessages);
                                else if (m_szSavingFormatForAll == Strings.HostTime) AppendMessage(Strings.DovecotSavingAllMessages);
                                else if (m_szSavingFormatForAll == Strings.OFFListTime) AppendMessage(Strings.BackupSavingAllMessages);
                                else if (m_szSavingFormatForAll == Strings.OFFConTime) AppendMessage(Strings.OFFSavingAllMessages);
                                else if (m_szSavingFormatForAll == Strings.ICSFormat) AppendMessage(Strings.ICSSavingAllMessages);
                                else if (m_szSavingFormatForAll == Strings.VCFFormat) AppendMessage(Strings.VCFSavingAllMessages);
                                else if (m_szSavingFormatForAll == Strings.NTHConGUID) AppendMessage(Strings.NTHSavingAllMessages);
                                else if (m_szSavingFormatForAll == Strings.NotesTime) AppendMessage(Strings.NotesSavingAllMessages);
                                else if (m_szSavingFormatForAll == Strings.PersonalTime) AppendMessage(Strings.PersonalSavingAllMessages);
                                else if (m_szSavingFormatForAll == Strings.ONSFormat) AppendMessage(Strings.MultipleNotessToOneFile);
                                else if (m_szSavingFormatForAll == Strings.HTMLOBEFormat) AppendMessage(Strings.HTMLOBESavingAllMessages);
                                else if (m_szSavingFormatForAll == Strings.EntourageFormat) AppendMessage(Strings.EntourageConValueTime);
                                else if (m_szSavingFormatForAll == Strings.ZIMBRAFormat) AppendMessage(Strings.ZIMBRAConValueTime);
                            }
                            catch
                            {
                            }
                            SetConversionFlag(-1);

                            strCurTime = System.DateTime.Now.ToString(Strings.CurrentTimeFormat);

                            strDeskTopDirName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                            strDeskTopDirName = strDeskTopDirName + Strings.BackDirectory + Strings.SaveDirectory + Strings.SaveFiles + strCurTime;

                            if (m_szSavingFormatForAll == Strings.ICSFormat || m_szSavingFormatForAll == Strings.VCFFormat || m_szSavingFormatForAll == Strings.NTHConGUID || m_szSavingFormatForAll == Strings.NotesTime || m_szSavingFormatForAll == Strings.PersonalTime || m_szSavingFormatForAll == Strings.ONSFormat || m_szSavingFormatForAll == Strings.HTMLOBEFormat || m_szSavingFormatForAll == Strings.EntourageFormat || m_szSavingFormatForAll == Strings.ZIMBRAFormat)
                            {
                                if (m_chk_LeaveFormat.Checked && m_chk_LeaveFormat.Visible)
                                {
                                    m_prgMigration.Visible = false;
                                    m_lblNumbers.Visible = false;
                                }
                                else
                                {
                                    m_prgMigration.Visible = true;
                                    m_lblNumbers.Visible = true;
                                }

                                strCurTime = System.DateTime.Now.ToString(Strings.CurrentTimeFormat);
                                m_txtDestination.Text = strCurTime;
                                m_txtStart.Text = Strings.Stop;
                                m_txtUserName.Enabled = false;
                                m_txtPassword.Enabled = false;
                                Client = null;
                                try
                                {
                                    m_txtUserName.Text = m_txtUserName.Text.Trim();
                                    m_txtPassword.Text = m_txtPassword.Text.Trim();
                                }
                                catch
                                {

                                }
                                m_wd_ProcessMessage.RunWorkerAsync();
                            }
                            else
                            {
                                if (m_txtDestination.Text.Trim() == string.Empty)
                                {
                                    string szMessage = Strings.EmptyDestinationDir;
                                    System.Windows.Forms.MessageBoxButtons Buttons = System.Windows.Forms.MessageBoxButtons.OK;
                                    System.Windows.Forms.DialogResult Result = System.Windows.Forms.MessageBox.Show(szMessage, m_szTitle, Buttons, System.Windows.Forms.MessageBoxIcon.Warning);

                                    SelectDestinationField();
                                    return;
                                }

                                if (m_cmbConvertingFormat == Strings.SingleToMultipleFile)
                                {
                                    if (!System.IO.Directory.Exists(m_txtDestination.Text) && m_szSavingFormatForAll != Strings.OFFListTime) System.IO.Directory.CreateDirectory(m_txtDestination.Text);
                                    if (m_szSavingFormatForAll == Strings.MBOXFormat || m_szSavingFormatForAll == Strings.OLMFormat)
                                    {
                                        m_thr = new System.Threading.Thread(SaveOneMessageFileToIndividualMessageMBOX);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.EMLFormat)
                                    {
                                        m_thr = new System.Threading.Thread(SaveOneMessageFileToIndividualMessageEMLFormat);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.PSTFormat)
                                    {
                                        m_thr = new System.Threading.Thread(SaveOneMessageFileToIndividualMessagePSTFormat);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.DOCFormat)
                                    {
                                        m_thr = new System.Threading.Thread(SaveOneMessageFileToIndividualMessageDOC);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.HTMFormat || m_szSavingFormatForAll == Strings.RTFFormat)
                                    {
                                        m_thr = new System.Threading.Thread(SaveOneMessageFileToIndividualMessageHTMFormat);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.TextFormat)
                                    {
                                        m_thr = new System.Threading.Thread(SaveOneMessageFileToIndividualMessageTxtFormat);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.MsgFormat)
                                    {
                                        m_thr = new System.Threading.Thread(SaveOneMessageFileToIndividualMessageMSGFormat);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.XPSFormat)
                                    {
                                        m_thr = new System.Threading.Thread(SaveOneMessageFileToIndividualMessageXPSFormat);
                                    }
                                    if (m_szSavingFormatForAll == Strings.GMailFormat)
                                    {
                                        m_thr = new System.Threading.Thread(SaveOneMessageFileToIndividualMessageMBOX);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.GoogleDriveFormat)
                                    {
                                        m_thr = new System.Threading.Thread(SaveOneMessageFileToMultipleFileForGoogleDrive);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.O365Format)
                                    {
                                        m_thr = new System.Threading.Thread(SaveOneMessageFileToMultipleFileForO365);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.OutlookFormat)
                                    {
                                        m_thr = new System.Threading.Thread(SaveOneMessageFileToMultipleFileForOutlook);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.ExchangeFormat)
                                    {
                                        m_thr = new System.Threading.Thread(SaveOneMessageFileToMultipleFileForExchange);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.DirectoryValueTime)
                                    {
                                        strCurTime = System.DateTime.Now.ToString(Strings.DirectoryTimeFormat);
                                        strTemp = m_txtDestination.Text;
                                        strTemp = strTemp + Strings.BackDirectory + strCurTime + Strings.TIFFDir;
                                        m_txtDestination.Text = m_txtDestination.Text + Strings.TIFFSubDir;
                                        System.IO.Directory.CreateDirectory(m_txtDestination.Text);
                                        m_thr = new System.Threading.Thread(SaveToDirectory);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.HostTime)
                                    {
                                        m_thr = new System.Threading.Thread(MigrateToHost);
                                    }
                                    else if (m_szSavingFormatForAll == Strings.OFFListTime) //backup mailbox
                                    {
                                        m_pnlSavingProgress.Enabled = false;
                                        m_pnlSavingProgress.Visible = false;
                                        m_lblCurRate.Visible = false;

                                        if (!System.IO.Directory.Exists(m_szBackupMailBoxLocation))
                                        {
                                            try
                                            {
                                                System.IO.DirectoryInfo Create = System.IO.Directory.CreateDirectory(m_szBackupMailBoxLocation);
                                            }
                                            catch
                                            {

                                            }
                                        }

                                        strCurTime = System.DateTime.Now.ToString(Strings.CurrentTimeFormat);
                                        strBackupDirName = m_szBackupMailBoxLocation + Strings.BackDirectory + Strings.MailBoxFiles + strCurTime;

                                        System.IO.FileStream fs = System.IO.File.Create(strBackupDirName);

                                        strBackupDirName = m_szBackupMailBoxLocation + Strings.BackDirectory + Strings.MailBoxFiles + strCurTime + Strings.BackupFolderName;

                                        System.IO.Directory.CreateDirectory(strBackupDirName);
                                        m_txtDestination.Text = strBackupDirName;

                                        m_thr = new System.Threading.Thread(BackupMailBox);
                                    }

                                    else if (m_szSavingFormatForAll == Strings.OFFConTime)
                                    {
                                        m_thr = new System.Threading.Thread(SaveOneMessageFileToMultipleFileForOFF);
                                    }

                                    if (m_thr != null)
                                    {
                                        m_txtStart.Text = Strings.Stop;
                                        m_btnExit.Enabled = false;
                                        if (m_pnlSavingProgress.Visible)
                                        {
                                            m_pnlSavingProgress.Enabled = false;
                                            m_btnPrevious.Enabled = false;
                                        }
                                    }
                                    m_thr.Start();
                                }
                                else if (m_cmbConvertingFormat == Strings.MultipleToSingleFile)
                                {
                                    if (m_szSavingFormatForAll == Strings.PDFFormat) m_thr = new System.Threading.Thread(SaveToSinglePDFFile); else if (m_szSavingFormatForAll == Strings.NSFSourceFormat) m_thr = new System.Threading.Thread(SaveToSingleNSFFile);
                                    if (m_thr != null)
                                    {
                                        m_txtStart.Text = Strings.Stop;
                                        if (m_pnlSavingProgress.Visible)
                                        {
                                            m_pnlSavingProgress.Enabled = false;
                                            m_btnPrevious.Enabled = false;
                                        }
                                    }
                                    m_thr.Start();
                                }
                            }
                        }
                    }
                    catch (System.Exception exc)
                    {
                        System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show(exc.ToString());
                    }

                    return;
                }
                m_iter_CurIndex++;
                ShowWizardPage(m_iter_CurIndex);

                if (m_iter_CurIndex == 3)
                {
                    m_bNeedGenerateFolderTree = false;
                    if (m_imgListFolders != null) m_imgListFolders.Nodes.Clear();
                    if (m_treeFolders != null) m_treeFolders.Nodes.Clear();
                    m_txtIndeterminate.Visible = true;
                    m_prgNode.Visible = true;
                    m_lstMajorFolder.Clear();

                    m_wd_FolderTreeProcessing.RunWorkerAsync();
                }
            }
        }
    }
}
