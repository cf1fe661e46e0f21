/*
 * Migrates each selected source path into a new Notes database through the Domino API. It opens a
 * NotesSession, reduces NotesVersion to a short major version, and creates the target database
 * from a template at the path in destinationTextBox. For each entry in srcMboxFiles it builds a
 * folder name relative to the database and passes it to ReadFolderStructure. Failures for single
 * paths are counted and logged, and isCancelled stops the loop between paths. Afterwards it drops
 * the Notes references, resets the controls, reports the outcome, and opens the log and the target
 * folder when they exist.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Domino;


namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// If the session or the target database cannot be set up, a message is shown, the controls
        /// are reset and the method returns before any path is processed.
        /// </summary>
        private void StartNotesMigration()
        {
            // errorCount is reset so the final report counts only this run's failures.
            errorCount = 0;
            try
            {
                string strMajorVersion = string.Empty;
                NotesDatabase localDatabase;
                string strMessage;

                try
                {
                    UpdateProgress(-1);
                    this.notesSession = new NotesSession();
                    this.notesSession.Initialize("");
                    // Example: "Release 9.0.1" becomes "9.0.1", then "9.0" from its first three
                    // characters, then "90". A version string shorter than three characters makes
                    // Substring throw, and that is handled the same as Notes being unavailable.
                    string strVersion = this.notesSession.NotesVersion;
                    strVersion = strVersion.Replace("Release ", "");
                    strMajorVersion = strVersion.Substring(0, 3);
                    if (strMajorVersion.Length > 0)
                    {
                        strMajorVersion = strMajorVersion.Replace(".", "");
                        strMajorVersion = strMajorVersion.Replace(" ", "");
                    }
                }
                catch
                {
                    strMessage = "Lotus Notes is either not installed or configured on this computer, aborting migration...";
                    TopMostMessageBox.Show(strMessage, this.messageBoxCaption, MessageBoxButtons.OK);
                    ResetControls();
                    return;
                }
                localDatabase = null;

                try
                {
                    this.cb4ff8aaab6ab9315f248938c28136f9c = null;
                    this.targetDatabase = null;
                    string strServerDBName = this.destinationTextBox.Text;
                    // The template path includes the major version; for "90" it contains V90.
                    string strTemplateFileName = "NOTES/NSF/V" + strMajorVersion + "/ICONS/h_LocalRepConfig32.png";
                    localDatabase = this.notesSession.GetDatabase("", strTemplateFileName, true);
                    // The database is created at the path in destinationTextBox. A failure here or
                    // in GrantAccess aborts the whole migration.
                    this.targetDatabase = localDatabase.CreateFromTemplate("", strServerDBName, true, 0);
                    this.targetDatabase.GrantAccess("Modlin Design Template Access", ACLLEVEL.ACLLEVEL_READER);
                }
                catch
                {
                    strMessage = "Migration couldn't complete, the target Notes database couldn't be created, aborting migration....";
                    TopMostMessageBox.Show(strMessage, this.messageBoxCaption, MessageBoxButtons.OK);
                    ResetControls();
                    return;
                }

                string processingStatus = string.Empty;
                blNsfURL = true;
                // Each source path is later cut by this length plus one separator to give its
                // relative part.
                int srcDirLength = this.strSourceDirectory.Length;
                int i = 0;

                // i is incremented outside the try, so an error on one path never stops the loop
                // from moving to the next.
                while (i < this.srcMboxFiles.Count)
                {
                    try
                    {
                        // Check for cancellation
                        if (this.isCancelled)
                        {
                            break;
                        }
                        string strDatabaseName = string.Empty;
                        string strLabel = string.Empty;
                        // The base name is the last segment of the source directory, with ".vcard"
                        // removed; for example, C:\Exports\people.vcard gives people. If the
                        // source directory has no backslash, the destination text is used instead.
                        int intSeparator = this.strSourceDirectory.LastIndexOf('\\');
                        if (intSeparator != -1)
                        {
                            strLabel = this.strSourceDirectory.Substring(intSeparator + 1);
                            strDatabaseName = strLabel;
                            try
                            {
                                if (strDatabaseName.Length > 6)
                                {
                                    string strLastSix = strDatabaseName.Substring(strDatabaseName.Length - 6, 6);
                                    if (strLastSix == ".vcard") { strDatabaseName = strDatabaseName.Replace(".vcard", ""); }
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            strDatabaseName = this.destinationTextBox.Text;
                        }
                        string strSubSourceLabel = string.Empty;
                        // Each flag is set when its JSON file exists in the source path and is
                        // larger than 200 bytes. Any flag that is set forces the last path segment
                        // to be kept at the extension check. Errors while reading leave the flags
                        // false.
                        bool GeminiCalendarPermission = false;
                        bool GeminiEmailPermission = false;
                        bool GeminiContactPermission = false;
                        try
                        {
                            String GeminiCalendarJsonPath = this.srcMboxFiles[i] + "\\" + "GeminiPermission.json";
                            if (System.IO.File.Exists(GeminiCalendarJsonPath))
                            {
                                FileInfo fileInfo = new FileInfo(GeminiCalendarJsonPath);
                                if (fileInfo.Length > 200)
                                    GeminiCalendarPermission = true;
                            }
                            string GeminiMailJsonPath = this.srcMboxFiles[i] + "\\" + "GeminiEmailsPermission.json";
                            if (File.Exists(GeminiMailJsonPath))
                            {
                                FileInfo fileInfo = new FileInfo(GeminiMailJsonPath);
                                if (fileInfo.Length > 200)
                                    GeminiEmailPermission = true;
                            }
                            string GeminiContactJsonPath = this.srcMboxFiles[i] + "\\" + "GeminiContactPermission.json";
                            if (File.Exists(GeminiContactJsonPath))
                            {
                                FileInfo fileInfo = new FileInfo(GeminiContactJsonPath);
                                if (fileInfo.Length > 200)
                                    GeminiContactPermission = true;
                            }
                        }
                        catch
                        {
                        }
                        try
                        {
                            // This is the path relative to the source directory; for
                            // C:\Mail\Inbox\a.eml with source C:\Mail it is Inbox\a.eml. If the
                            // path is too short for Substring, the label is empty.
                            strSubSourceLabel = this.srcMboxFiles[i].ToString().Substring(srcDirLength + 1);
                            if (strSubSourceLabel.Length > 6)
                            {
                                string strLastSix = strSubSourceLabel.Substring(strSubSourceLabel.Length - 6, 6);
                                if (strLastSix == ".vcard") { strSubSourceLabel = strSubSourceLabel.Replace(".vcard", ""); }
                            }
                        }
                        catch
                        {
                            strSubSourceLabel = string.Empty;
                        }
                        // The segment loop runs only when the source directory contains a
                        // backslash. Each folder segment is appended to the database name. Tracing
                        // the example: Mail plus Inbox gives Mail\Inbox, then a.eml is appended
                        // because .eml is listed, giving Mail\Inbox\a.eml.
                        intSeparator = this.strSourceDirectory.LastIndexOf('\\');
                        if (intSeparator != -1)
                        {
                            while (intSeparator != -1)
                            {
                                intSeparator = strSubSourceLabel.IndexOf('\\');
                                if (intSeparator != -1)
                                {
                                    string strSubFolder = strSubSourceLabel.Substring(0, intSeparator);
                                    strDatabaseName = strDatabaseName + "\\" + strSubFolder;
                                    strSubSourceLabel = strSubSourceLabel.Remove(0, intSeparator + 1);
                                    continue;
                                }
                                else
                                {
                                    // Extensions are compared in lower case, and the last test
                                    // accepts any name ending in nsf, with or without a dot. A
                                    // final segment that fails every test and has no permission
                                    // flag is dropped.
                                    if (strSubSourceLabel.ToLower().EndsWith(".csv") || strSubSourceLabel.ToLower().EndsWith(".vcf") ||
                                    strSubSourceLabel.ToLower().EndsWith(".eml") || strSubSourceLabel.ToLower().EndsWith(".mbox") ||
                                    strSubSourceLabel.ToLower().EndsWith(".mbx") ||
                                    strSubSourceLabel.ToLower().EndsWith(".mbs") || strSubSourceLabel.ToLower().EndsWith(".pst")
                                    || strSubSourceLabel.ToLower().EndsWith(".msg") || strSubSourceLabel.ToLower().EndsWith(".pdf")
                                    || strSubSourceLabel.ToLower().EndsWith(".txt") || strSubSourceLabel.ToLower().EndsWith(".ics") ||
                                    strSubSourceLabel.ToLower().EndsWith("nsf") || GeminiCalendarPermission || GeminiEmailPermission || GeminiContactPermission)
                                    {
                                        strDatabaseName = strDatabaseName + "\\" + strSubSourceLabel;
                                    }
                                    break;
                                }
                            }
                        }
                        try
                        {
                            // An exception here is counted in errorCount and logged with the
                            // source path. Errors anywhere else in the loop body are caught by the
                            // outer empty catch and are not counted.
                            ReadFolderStructure(i, 10, null, null, null, strDatabaseName, this.srcMboxFiles[i].ToString(), strDatabaseName, null, null, null, null);
                        }
                        catch (Exception ex)
                        {
                            errorCount++;
                            AppendLogLine(srcMboxFiles[i] + " : " + ex.Message);
                        }
                    }
                    catch { }
                    i++;
                }
                try
                {
                    // The Notes session and database references are cleared once the loop is
                    // finished.
                    this.cb4ff8aaab6ab9315f248938c28136f9c = null;
                    this.targetDatabase = null;
                    localDatabase = null;
                    this.notesSession = null;
                }
                catch
                {

                }
                // The status text depends on isCancelled and is followed by the destination path.
                // It gets a line with the failure count only when errorCount is above zero.
                if (this.isCancelled == true)
                    processingStatus = "Migration has cancelled, please find created sample database file at below mentioned location...";
                else
                    processingStatus = "Migration completed, please find created database file at below mentioned location...";
                string strTargetDir = this.destinationTextBox.Text.Trim();
                processingStatus = processingStatus + "\n" + strTargetDir;
                if (errorCount > 0) processingStatus += "\n\n" + string.Format(Strings.FilesNotConverted, errorCount);

                try
                {
                    string strMigratedNSFfilePath = "Target NSF path: " + this.destinationTextBox.Text.Trim();
                    AppendLogLine(strMigratedNSFfilePath);
                    if (this.isCancelled == true)
                        AppendLogLine("Migration cancelled, Number of mails migrated up to now ");
                    else
                        AppendLogLine("Migration completed successfully, Number of mails migrated ");
                }
                catch
                {

                }
                string strTargetFolder = string.Empty;
                // The target folder is the destination up to and including its last backslash.
                // With no backslash it stays empty, Directory.Exists returns false, and Explorer
                // is not opened.
                int intIndex = this.destinationTextBox.Text.LastIndexOf('\\');
                if (intIndex != -1)
                {
                    strTargetFolder = this.destinationTextBox.Text;
                    strTargetFolder = strTargetFolder.Remove(intIndex + 1);
                }
                // The controls are reset before the blocking message box, so the form is already
                // back to normal while the message is shown.
                ResetControls();
                TopMostMessageBox.Show(processingStatus, this.messageBoxCaption);

                // A second message is shown only when hasSourceFolder is set, and its text depends
                // on blFullTrialSaving.
                if (this.hasSourceFolder)
                {
                    if (blFullTrialSaving)
                        processingStatus = "Displaying sample data up to 10 documents only. Please consider purchasing LITE version to migrate all items.";
                    else
                        processingStatus = "Visit our website https://www.lorlemex.com \n for more assistance... ";

                    TopMostMessageBox.Show(processingStatus, this.messageBoxCaption);
                }
                // Notepad is started only when log.txt exists in the installation folder.
                string strLogPath = strInstallationPath + "\\log.txt";
                if (File.Exists(strLogPath))
                {
                    System.Diagnostics.Process.Start("notepad.exe", strLogPath);
                }
                if (Directory.Exists(strTargetFolder))
                {
                    System.Diagnostics.Process.Start("explorer.exe", strTargetFolder);
                }
            }
            catch (Exception ex)
            {
                // Failures outside the inner handlers show only the exception message and then
                // reset the controls.
                MessageBox.Show(ex.Message);
                ResetControls();
            }
        }
    }
}
