/*
 * The threads that the Start step (m_btnNext_Click in MainWindow.NextButton.cs) starts for the local output
 * formats, and the worker it runs for calendars and contacts. They share one loop,
 * SaveCheckedFolders: it reads every .eml/.msg file of each checked folder or file (srcMboxFiles), keeps
 * the messages that pass the filters, hands each one to the format's writer below the destination
 * with the folder structure under the source folder, shows progress, stops once isCancelled is set
 * and, in the trial edition, keeps the per-folder item limit. FinishSaving logs the run, gives the
 * window back and shows the completion message.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Mbox;
using Aspose.Email.Storage.Pst;
using Domino;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Items that the trial edition saves from each folder: "Only 50 emails will be converted per
        /// folder/label" (MainWindow.ActFiles.cs), "The demo version saves only a limited number of items
        /// from each folder" (MainWindow.FolderTrees.cs).
        /// </summary>
        const int TrialItemsPerFolder = 50;

        delegate bool SaveMessageHandler(string strSourceFile, MailMessage message, MapiMessage mapiMessage, string strRelativeFolder, string strDestFolder, int iMessageIndex);

        StringBuilder singleFileHtml;

        /// <summary>
        /// The folder where SearchForMsgInMrk (MainWindow.CalendarSearch.cs) writes its calendar and
        /// attachment files. Nothing sets it.
        /// </summary>
        string m_strAppDataFolder;

        /// <summary>
        /// Runs saveMessage on every message of the checked folders under the destination, then
        /// ends the run.
        /// </summary>
        private void SaveEachMessage(SaveMessageHandler saveMessage)
        {
            SaveCheckedFolders(destinationTextBox.Text.Trim(), saveMessage, true);
            FinishSaving(destinationTextBox.Text.Trim());
        }

        private void SaveOneMessageFileToIndividualMessageEMLFormat()
        {
            SaveEachMessage(SaveMessageAsEml);
        }

        private void SaveOneMessageFileToIndividualMessageMSGFormat()
        {
            SaveEachMessage(SaveMessageAsMsg);
        }

        /// <summary>
        /// MBOX and OLM: one mbox file in each folder of the destination, named after the folder.
        /// </summary>
        private void SaveOneMessageFileToIndividualMessageMBOX()
        {
            SaveCheckedFolders(destinationTextBox.Text.Trim(), WriteMboxMessage, true);
            CloseMboxFile();
            FinishSaving(destinationTextBox.Text.Trim());
        }

        /// <summary>
        /// One PST file named after the source folder, holding its folders; the next numbered file
        /// starts once one passes the size limit (CheckPstSize).
        /// </summary>
        private void SaveOneMessageFileToIndividualMessagePSTFormat()
        {
            string strOutputPath = destinationTextBox.Text.Trim();
            displayNameBase = GetSourceRootName();
            currentFilePath = Path.Combine(strOutputPath, displayNameBase + ".pst");
            basePath = currentFilePath;
            originalFilePath = currentFilePath.Replace(Path.DirectorySeparatorChar, '\\');
            folderIndex = 0;
            try
            {
                currentStorage = PersonalStorage.Create(currentFilePath, FileFormatVersion.Unicode);
                currentStorage.Store.ChangeDisplayName(displayNameBase);
                SaveCheckedFolders(strOutputPath, AddPstMessage, true);
            }
            catch (Exception ex)
            {
                AppendLogLine(currentFilePath + ": " + ex.Message);
            }
            if (currentStorage != null) currentStorage.Dispose();
            currentStorage = null;
            FinishSaving(strOutputPath);
        }

        private void SaveOneMessageFileToIndividualMessageDOC()
        {
            SaveEachMessage(SaveMessageAsRtf);
        }

        /// <summary>
        /// The Start step sends both HTML and RTF here.
        /// </summary>
        private void SaveOneMessageFileToIndividualMessageHTMFormat()
        {
            if (m_szSavingFormatForAll == Strings.RTFFormat)
                SaveEachMessage(SaveMessageAsRtf);
            else
                SaveEachMessage(SaveMessageAsHtml);
        }

        private void SaveOneMessageFileToIndividualMessageTxtFormat()
        {
            SaveEachMessage(SaveMessageAsText);
        }

        /// <summary>
        /// MS Word (UseOffice) writes the XPS files; without its serial it refuses, as in
        /// MainWindow.MboxSaving.cs, and nothing is written.
        /// </summary>
        private void SaveOneMessageFileToIndividualMessageXPSFormat()
        {
            try
            {
                officeConverter = new SautinSoft.UseOffice();
                if (officeConverter.InitWord() == 4)
                {
                    string message = "You are using UseOffice.Net without a serial number. To remove this limitation - please purchase the license!";
                    AppendLogLine(message);
                    ResetSavingControls();
                    MainWindow.TopMostMessageBox.Show(message, messageBoxCaption);
                    return;
                }
                SaveCheckedFolders(destinationTextBox.Text.Trim(), SaveMessageAsXps, true);
                officeConverter.CloseWord();
            }
            catch (Exception ex)
            {
                AppendLogLine(ex.Message);
            }
            FinishSaving(destinationTextBox.Text.Trim());
        }

        /// <summary>
        /// Outlook for Mac takes the messages as .eml files, one for each message.
        /// </summary>
        private void SaveOneMessageFileToMultipleFileForOFF()
        {
            SaveEachMessage(SaveMessageAsEml);
        }

        /// <summary>
        /// Each message gets its own folder, holding the message and its attachments.
        /// </summary>
        private void SaveToDirectory()
        {
            SaveEachMessage(SaveMessageToDirectory);
        }

        /// <summary>
        /// Copies the message files as they are into the backup folder, then packs that folder into
        /// the file that the Start step made beside it (the same name without BackupFolderName).
        /// </summary>
        private void BackupMailBox()
        {
            string strBackupFolder = destinationTextBox.Text.Trim();
            SaveCheckedFolders(strBackupFolder, CopyMessageFile, true);
            if (strBackupFolder.EndsWith(Strings.BackupFolderName) && Directory.Exists(strBackupFolder))
            {
                string strArchive = strBackupFolder.Substring(0, strBackupFolder.Length - Strings.BackupFolderName.Length);
                if (File.Exists(strArchive)) CreateZipArchive(strBackupFolder, strArchive);
            }
            FinishSaving(strBackupFolder);
        }

        /// <summary>
        /// All messages in one PDF file named after the source folder, one page each.
        /// </summary>
        private void SaveToSinglePDFFile()
        {
            string strPdfPath = GetSingleFilePath(".pdf");
            singleFileHtml = new StringBuilder();
            SaveCheckedFolders(destinationTextBox.Text.Trim(), AppendPdfPage, true);
            try
            {
                if (singleFileHtml.Length > 0)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(strPdfPath));
                    pdfConverter = new SautinSoft.PdfVision();
                    int result = pdfConverter.ConvertHtmlStringToPDFFile("<html><head><meta charset=\"utf-8\"></head><body>" + singleFileHtml + "</body></html>", strPdfPath);
                    if (result != 0) AppendLogLine(strPdfPath + ": " + result);
                }
            }
            catch (Exception ex)
            {
                AppendLogLine(strPdfPath + ": " + ex.Message);
            }
            singleFileHtml = null;
            FinishSaving(Path.GetDirectoryName(strPdfPath));
        }

        /// <summary>
        /// All messages in one Notes database named after the source folder, each filed in the
        /// Notes folder of its source folder.
        /// </summary>
        private void SaveToSingleNSFFile()
        {
            string strNsfPath = GetSingleFilePath(".nsf");
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(strNsfPath));
                notesSession = new NotesSession();
                notesSession.Initialize("");
                notesMailDatabase = notesSession.GetDatabase("", "", false).CreateFromTemplate("", strNsfPath, true, 0);
                SaveCheckedFolders(destinationTextBox.Text.Trim(), AddNotesDocument, true);
            }
            catch (Exception ex)
            {
                AppendLogLine(strNsfPath + ": " + ex.Message);
            }
            notesMailDatabase = null;
            notesSession = null;
            FinishSaving(Path.GetDirectoryName(strNsfPath));
        }

        /// <summary>
        /// The worker that the Start step runs for calendars (ICS) and contacts (VCF). It writes
        /// under strDeskTopDirName, which the Start step builds for these formats.
        /// </summary>
        private void secondaryWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (m_szSavingFormatForAll == Strings.ICSFormat)
                SaveCheckedFolders(strDeskTopDirName, SaveCalendarAsIcs, false);
            else if (m_szSavingFormatForAll == Strings.VCFFormat)
                SaveCheckedFolders(strDeskTopDirName, SaveContactAsVcf, false);
            FinishSaving(strDeskTopDirName);
        }

        /// <summary>
        /// Runs saveMessage on each message file of the checked folders. strDestFolder is the
        /// folder's place under strOutputPath (the source folder's name, then the path below it);
        /// the folder is created by the writers that need it. A message counts against the trial
        /// limit only when saveMessage reports it saved. Mail filters apply when blMailFilters is
        /// set; the calendar and contact writers apply their own.
        /// </summary>
        private void SaveCheckedFolders(string strOutputPath, SaveMessageHandler saveMessage, bool blMailFilters)
        {
            ShowSavingProgress();
            string strRootName = GetSourceRootName();
            int iMessageIndex = 0;
            int iFolderCount = 0;
            string strPreviousFolder = null;
            for (int i = 0; i < srcMboxFiles.Count; i++)
            {
                if (isCancelled) break;
                string strFolder = srcMboxFiles[i].ToString();
                // A picked message file (filesButton_Click) is converted alone, in the folder that
                // holds it; the picked files of one folder share its mbox file and trial limit.
                string[] strPicked = File.Exists(strFolder) ? new[] { strFolder } : null;
                if (strPicked != null) strFolder = Path.GetDirectoryName(strFolder);
                if (strFolder != strPreviousFolder)
                {
                    CloseMboxFile();
                    iFolderCount = 0;
                }
                strPreviousFolder = strFolder;
                string strRelativeFolder = string.Empty;
                if (strFolder.Length > strSourceDirectory.Length && strFolder.StartsWith(strSourceDirectory, StringComparison.OrdinalIgnoreCase))
                    strRelativeFolder = strFolder.Substring(strSourceDirectory.Length).Trim('\\', '/');
                string strDestFolder = Path.Combine(Path.Combine(strOutputPath, strRootName), strRelativeFolder);
                lastFolderPath = Path.Combine(strRootName, strRelativeFolder);
                UpdateStateDisplay(i + 1);

                try
                {
                    string[] strFiles = strPicked ?? Directory.GetFiles(strFolder);
                    Array.Sort(strFiles, StringComparer.OrdinalIgnoreCase);
                    foreach (string strFile in strFiles)
                    {
                        if (isCancelled) break;
                        if (!strFile.EndsWith(".eml", StringComparison.OrdinalIgnoreCase) && !strFile.EndsWith(".msg", StringComparison.OrdinalIgnoreCase)) continue;
                        if (hasSourceFolder && !blFullTrialSaving && iFolderCount >= TrialItemsPerFolder) break;

                        ShowLabelMessage(strFile, false);
                        try
                        {
                            MailMessage message;
                            MapiMessage mapiMessage;
                            LoadMessageFile(strFile, out message, out mapiMessage);
                            using (message)
                            {
                                if (blMailFilters && !MatchesRunFilters(message, mapiMessage)) continue;
                                if (saveMessage(strFile, message, mapiMessage, strRelativeFolder, strDestFolder, iMessageIndex + 1))
                                {
                                    iMessageIndex++;
                                    iFolderCount++;
                                    UpdateStatusLabel(iFolderCount);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            AppendLogLine(strFile + ": " + ex.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    AppendLogLine(strFolder + ": " + ex.Message);
                }
            }
            CloseMboxFile();
            ShowLabelMessage(string.Empty, true);
        }

        /// <summary>
        /// An .msg file is read as Outlook keeps it, an .eml file as MIME; both forms go on.
        /// </summary>
        private void LoadMessageFile(string strFile, out MailMessage message, out MapiMessage mapiMessage)
        {
            if (strFile.EndsWith(".msg", StringComparison.OrdinalIgnoreCase))
            {
                mapiMessage = MapiMessage.Load(strFile);
                message = mapiMessage.ToMailMessage();
            }
            else
            {
                message = MailMessage.Load(strFile);
                mapiMessage = MapiMessage.FromMailMessage(message);
            }
        }

        /// <summary>
        /// The filters count under the custom rule only, as the Start step checks their fields
        /// only then: MatchesFilters (subject, recipient, sender, dates), then the attachment type.
        /// </summary>
        private bool MatchesRunFilters(MailMessage message, MapiMessage mapiMessage)
        {
            if (!customRulesCheckBox.Checked) return true;
            if (!MatchesFilters(mapiMessage, message.From.ToString(), message.Date)) return false;
            if (m_rdAttachment.Checked)
            {
                string strType = "." + m_txtAttachmentType.Text.Trim().TrimStart('*', '.');
                foreach (Aspose.Email.Attachment attachment in message.Attachments)
                {
                    if (attachment.Name != null && attachment.Name.EndsWith(strType, StringComparison.OrdinalIgnoreCase)) return true;
                }
                return false;
            }
            return true;
        }

        private string GetSourceRootName()
        {
            return Path.GetFileName(strSourceDirectory.TrimEnd('\\', '/'));
        }

        /// <summary>
        /// A free path in strDestFolder (created here) for the message, named by the chosen naming
        /// pattern (GetExportFileName), else by its number.
        /// </summary>
        private string GetOutputFilePath(string strSourceFile, MailMessage message, string strDestFolder, int iMessageIndex, string strExtension)
        {
            if (!Directory.Exists(strDestFolder)) Directory.CreateDirectory(strDestFolder);
            // GetExportFileName takes the source name after the last '\'.
            string strFileName = GetExportFileName(message, iMessageIndex, strSourceFile.Replace(Path.DirectorySeparatorChar, '\\')).Trim();
            foreach (char c in Path.GetInvalidFileNameChars()) strFileName = strFileName.Replace(c, '_');
            if (strFileName.Length > 120) strFileName = strFileName.Substring(0, 120);
            if (strFileName.Length == 0) strFileName = iMessageIndex.ToString();
            string strPath = Path.Combine(strDestFolder, strFileName + strExtension);
            for (int n = 1; File.Exists(strPath) || Directory.Exists(strPath); n++)
                strPath = Path.Combine(strDestFolder, strFileName + "_" + n + strExtension);
            return strPath;
        }

        /// <summary>
        /// The destination itself when it names a file of this kind, else a file named after the
        /// source folder inside it.
        /// </summary>
        private string GetSingleFilePath(string strExtension)
        {
            string strOutputPath = destinationTextBox.Text.Trim();
            if (strOutputPath.EndsWith(strExtension, StringComparison.OrdinalIgnoreCase)) return strOutputPath;
            return Path.Combine(strOutputPath, GetSourceRootName() + strExtension);
        }

        private bool SaveMessageAsEml(string strSourceFile, MailMessage message, MapiMessage mapiMessage, string strRelativeFolder, string strDestFolder, int iMessageIndex)
        {
            message.Save(GetOutputFilePath(strSourceFile, message, strDestFolder, iMessageIndex, ".eml"));
            return true;
        }

        private bool SaveMessageAsMsg(string strSourceFile, MailMessage message, MapiMessage mapiMessage, string strRelativeFolder, string strDestFolder, int iMessageIndex)
        {
            mapiMessage.Save(GetOutputFilePath(strSourceFile, message, strDestFolder, iMessageIndex, ".msg"));
            return true;
        }

        private bool WriteMboxMessage(string strSourceFile, MailMessage message, MapiMessage mapiMessage, string strRelativeFolder, string strDestFolder, int iMessageIndex)
        {
            if (mboxWriter == null)
            {
                Directory.CreateDirectory(strDestFolder);
                mboxWriter = new MboxrdStorageWriter(Path.Combine(strDestFolder, Path.GetFileName(strDestFolder) + ".mbox"), false);
            }
            mboxWriter.WriteMessage(message);
            return true;
        }

        private void CloseMboxFile()
        {
            if (mboxWriter != null) mboxWriter.Dispose();
            mboxWriter = null;
        }

        private bool AddPstMessage(string strSourceFile, MailMessage message, MapiMessage mapiMessage, string strRelativeFolder, string strDestFolder, int iMessageIndex)
        {
            // The file's top folder is named after the source folder, as CheckPstSize names it in
            // each next file.
            FolderInfo folderInfo = currentStorage.RootFolder;
            string strPstFolder = displayNameBase;
            if (strRelativeFolder.Length > 0) strPstFolder = strPstFolder + "\\" + strRelativeFolder.Replace(Path.DirectorySeparatorChar, '\\');
            foreach (string strName in strPstFolder.Split('\\'))
            {
                FolderInfo subFolder = folderInfo.GetSubFolder(strName);
                folderInfo = subFolder != null ? subFolder : folderInfo.AddSubFolder(strName);
            }
            folderInfo.AddMessage(mapiMessage);
            pstFolderInfo = folderInfo;
            CheckPstSize(ref pstFolderInfo, string.Empty, strRelativeFolder.Replace(Path.DirectorySeparatorChar, '\\'), folderInfo);
            return true;
        }

        private bool SaveMessageAsHtml(string strSourceFile, MailMessage message, MapiMessage mapiMessage, string strRelativeFolder, string strDestFolder, int iMessageIndex)
        {
            File.WriteAllText(GetOutputFilePath(strSourceFile, message, strDestFolder, iMessageIndex, ".html"), GetMessageHtml(message, mapiMessage), Encoding.UTF8);
            return true;
        }

        /// <summary>
        /// RTF text, which Word also opens from a .doc file.
        /// </summary>
        private bool SaveMessageAsRtf(string strSourceFile, MailMessage message, MapiMessage mapiMessage, string strRelativeFolder, string strDestFolder, int iMessageIndex)
        {
            string strExtension = m_szSavingFormatForAll == Strings.DOCFormat ? ".doc" : ".rtf";
            File.WriteAllText(GetOutputFilePath(strSourceFile, message, strDestFolder, iMessageIndex, strExtension), new SautinSoft.HtmlToRtf().ConvertString(GetMessageHtml(message, mapiMessage)));
            return true;
        }

        private bool SaveMessageAsText(string strSourceFile, MailMessage message, MapiMessage mapiMessage, string strRelativeFolder, string strDestFolder, int iMessageIndex)
        {
            File.WriteAllText(GetOutputFilePath(strSourceFile, message, strDestFolder, iMessageIndex, ".txt"), GetMessageText(message, mapiMessage), Encoding.UTF8);
            return true;
        }

        private bool SaveMessageAsXps(string strSourceFile, MailMessage message, MapiMessage mapiMessage, string strRelativeFolder, string strDestFolder, int iMessageIndex)
        {
            string strXpsPath = GetOutputFilePath(strSourceFile, message, strDestFolder, iMessageIndex, ".xps");
            string strHtmlPath = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(strXpsPath) + ".html");
            File.WriteAllText(strHtmlPath, GetMessageHtml(message, mapiMessage), Encoding.UTF8);
            int result = officeConverter.ConvertFile(strHtmlPath, strXpsPath, SautinSoft.UseOffice.eDirection.HTML_to_XPS);
            File.Delete(strHtmlPath);
            return result == 0;
        }

        private bool SaveMessageToDirectory(string strSourceFile, MailMessage message, MapiMessage mapiMessage, string strRelativeFolder, string strDestFolder, int iMessageIndex)
        {
            string strMessageFolder = GetOutputFilePath(strSourceFile, message, strDestFolder, iMessageIndex, string.Empty);
            Directory.CreateDirectory(strMessageFolder);
            message.Save(Path.Combine(strMessageFolder, Path.GetFileName(strMessageFolder) + ".eml"));
            foreach (Aspose.Email.Attachment attachment in message.Attachments)
            {
                string strAttachmentPath = Path.Combine(strMessageFolder, Path.GetFileName(attachment.Name ?? "attachment"));
                if (IsInsideFolder(strMessageFolder, strAttachmentPath) && !File.Exists(strAttachmentPath)) attachment.Save(strAttachmentPath);
            }
            return true;
        }

        private bool CopyMessageFile(string strSourceFile, MailMessage message, MapiMessage mapiMessage, string strRelativeFolder, string strDestFolder, int iMessageIndex)
        {
            Directory.CreateDirectory(strDestFolder);
            string strName = Path.GetFileNameWithoutExtension(strSourceFile);
            string strPath = Path.Combine(strDestFolder, Path.GetFileName(strSourceFile));
            for (int n = 1; File.Exists(strPath); n++)
                strPath = Path.Combine(strDestFolder, strName + "_" + n + Path.GetExtension(strSourceFile));
            File.Copy(strSourceFile, strPath);
            return true;
        }

        private bool AppendPdfPage(string strSourceFile, MailMessage message, MapiMessage mapiMessage, string strRelativeFolder, string strDestFolder, int iMessageIndex)
        {
            if (singleFileHtml.Length > 0) singleFileHtml.Append("<div style=\"page-break-before:always\"></div>");
            singleFileHtml.Append(GetMessageHtmlContent(message, mapiMessage));
            return true;
        }

        private bool AddNotesDocument(string strSourceFile, MailMessage message, MapiMessage mapiMessage, string strRelativeFolder, string strDestFolder, int iMessageIndex)
        {
            NotesDocument document = notesMailDatabase.CreateDocument();
            document.ReplaceItemValue("Form", "Memo");
            document.ReplaceItemValue("Subject", mapiMessage.Subject);
            document.ReplaceItemValue("From", message.From.ToString());
            document.ReplaceItemValue("SendTo", message.To.ToString());
            document.ReplaceItemValue("CopyTo", message.CC.ToString());
            document.ReplaceItemValue("PostedDate", message.Date);
            document.ReplaceItemValue("Body", GetMessageBodyText(mapiMessage));
            document.Save(true, false);
            string strNotesFolder = GetSourceRootName();
            if (strRelativeFolder.Length > 0) strNotesFolder = strNotesFolder + "\\" + strRelativeFolder.Replace(Path.DirectorySeparatorChar, '\\');
            document.PutInFolder(strNotesFolder, true);
            return true;
        }

        private bool SaveCalendarAsIcs(string strSourceFile, MailMessage message, MapiMessage mapiMessage, string strRelativeFolder, string strDestFolder, int iMessageIndex)
        {
            MapiCalendar calendar = mapiMessage.ToMapiMessageItem() as MapiCalendar;
            if (calendar == null) return false;
            if (customRulesCheckBox.Checked && !IsCalendarInDateRange(calendar)) return false;
            calendar.Save(GetOutputFilePath(strSourceFile, message, strDestFolder, iMessageIndex, ".ics"));
            return true;
        }

        private bool SaveContactAsVcf(string strSourceFile, MailMessage message, MapiMessage mapiMessage, string strRelativeFolder, string strDestFolder, int iMessageIndex)
        {
            MapiContact contact = mapiMessage.ToMapiMessageItem() as MapiContact;
            if (contact == null) return false;
            contact.Save(GetOutputFilePath(strSourceFile, message, strDestFolder, iMessageIndex, ".vcf"));
            return true;
        }

        private string GetMessageHtml(MailMessage message, MapiMessage mapiMessage)
        {
            return "<html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(mapiMessage.Subject) + "</title></head><body>" + GetMessageHtmlContent(message, mapiMessage) + "</body></html>";
        }

        /// <summary>
        /// The header fields as a table, then the HTML body (its body part only), or else the text
        /// body.
        /// </summary>
        private string GetMessageHtmlContent(MailMessage message, MapiMessage mapiMessage)
        {
            StringBuilder html = new StringBuilder("<table>");
            string[,] fields = GetHeaderFields(message, mapiMessage);
            for (int i = 0; i < fields.GetLength(0); i++)
            {
                if (fields[i, 1].Length > 0)
                    html.Append("<tr><td><b>").Append(fields[i, 0]).Append("</b></td><td>").Append(WebUtility.HtmlEncode(fields[i, 1])).Append("</td></tr>");
            }
            html.Append("</table><hr>");
            string strBody = mapiMessage.BodyHtml ?? string.Empty;
            if (strBody.Length > 0)
            {
                Match bodyMatch = Regex.Match(strBody, "<body[^>]*>(.*)</body>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                html.Append(bodyMatch.Success ? bodyMatch.Groups[1].Value : strBody);
            }
            else
            {
                html.Append("<pre>").Append(WebUtility.HtmlEncode(mapiMessage.Body ?? string.Empty)).Append("</pre>");
            }
            return html.ToString();
        }

        private string GetMessageText(MailMessage message, MapiMessage mapiMessage)
        {
            StringBuilder text = new StringBuilder();
            string[,] fields = GetHeaderFields(message, mapiMessage);
            for (int i = 0; i < fields.GetLength(0); i++)
            {
                if (fields[i, 1].Length > 0) text.Append(fields[i, 0]).Append(' ').Append(fields[i, 1]).Append("\r\n");
            }
            return text.Append("\r\n").Append(GetMessageBodyText(mapiMessage)).ToString();
        }

        /// <summary>
        /// The text body, or the text of the HTML body when there is none.
        /// </summary>
        private string GetMessageBodyText(MapiMessage mapiMessage)
        {
            string strBody = mapiMessage.Body ?? string.Empty;
            if (strBody.Trim().Length == 0 && !string.IsNullOrEmpty(mapiMessage.BodyHtml))
            {
                strBody = Regex.Replace(mapiMessage.BodyHtml, "<(script|style)[^>]*>.*?</\\1>", string.Empty, RegexOptions.IgnoreCase | RegexOptions.Singleline);
                strBody = Regex.Replace(strBody, "<br[^>]*>|</p>|</div>|</tr>", "\r\n", RegexOptions.IgnoreCase);
                strBody = WebUtility.HtmlDecode(Regex.Replace(strBody, "<[^>]*>", string.Empty));
            }
            return strBody;
        }

        private string[,] GetHeaderFields(MailMessage message, MapiMessage mapiMessage)
        {
            string strAttachments = string.Empty;
            foreach (Aspose.Email.Attachment attachment in message.Attachments)
                strAttachments += (strAttachments.Length > 0 ? "; " : string.Empty) + attachment.Name;
            return new string[,]
            {
                { "From:", message.From.ToString() },
                { "To:", message.To.ToString() },
                { "Cc:", message.CC.ToString() },
                { "Date:", message.Date == DateTime.MinValue ? string.Empty : message.Date.ToString() },
                { "Subject:", mapiMessage.Subject ?? string.Empty },
                { "Attachments:", strAttachments },
            };
        }

        /// <summary>
        /// Logs the end of the run, gives the window back and shows the completion message, then
        /// the trial notice in the trial edition (texts as in MainWindow.FolderTrees.cs).
        /// </summary>
        private void FinishSaving(string strOutputPath)
        {
            if (this.InvokeRequired)
            {
                // The messages belong to the window's thread.
                this.Invoke(new LoadPathHandler(FinishSaving), strOutputPath);
                return;
            }
            string strStatus = isCancelled ? Strings.ProcessCanceled : Strings.ConversionSuccess;
            string strMessage = strStatus + "\n" + Strings.FoldersCreatedin + strOutputPath;
            AppendLogLine(Strings.FoldersCreatedin + strOutputPath);
            AppendLogLine(strStatus);
            ResetSavingControls();
            MainWindow.TopMostMessageBox.Show(strMessage, messageBoxCaption);
            if (hasSourceFolder)
            {
                if (blFullTrialSaving)
                    strMessage = Strings.ReaminingEmails0;
                else
                    strMessage = "The demo version saves only a limited number of items from each folder.";
                MainWindow.TopMostMessageBox.Show(strMessage, messageBoxCaption);
            }
        }

        /// <summary>
        /// AppendLogLine (MainWindow.FiltersAndLog.cs) passes each log line through here before
        /// writing it; the line is written as it comes.
        /// </summary>
        private void AppendDataToLog(ref string LogMessage)
        {
        }

        /// <summary>
        /// The CRC-32 of ZIP entries (polynomial 0xEDB88320) that CreateZipArchive (MainWindow.ZipArchive.cs)
        /// writes into each header.
        /// </summary>
        static class Crc32
        {
            public static UInt32 Compute(byte[] data)
            {
                UInt32 crc = 0xFFFFFFFF;
                foreach (byte value in data)
                {
                    crc ^= value;
                    for (int bit = 0; bit < 8; bit++)
                        crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
                return ~crc;
            }
        }

        /// <summary>
        /// Shows the progress panel (bar, folder and file labels) for the run; step 4 keeps it
        /// hidden, and its Cancel button belongs to the folder scan.
        /// </summary>
        private void ShowSavingProgress()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(ShowSavingProgress));
                return;
            }
            progressPanel.Visible = true;
            cancelScanButton.Visible = false;
            // The status methods (MainWindow.Progress.cs) ask these controls whether to hand the call over
            // to this thread. A control without its window yet answers no, and the run's thread
            // would then make the window, so they get theirs here.
            IntPtr handle = progressLabel.Handle;
            handle = detailLabel.Handle;
            handle = mainProgressBar.Handle;
        }

        /// <summary>
        /// Undoes what the Start step changed for the run and lays step 4 out again.
        /// </summary>
        private void ResetSavingControls()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(ResetSavingControls));
                return;
            }
            isCancelled = false;
            workerThread = null;
            progressPanel.Visible = false;
            formatPanel.Visible = true;
            formatPanel.Enabled = true;
            backButton.Enabled = true;
            m_btnExit.Enabled = true;
            // ShowStage puts the filters tab back at step 4.
            mainTabs.TabPages.Remove(filtersTabPage);
            ShowStage(currentStage);
        }
    }
}
