/*
 * Converts each source path listed in srcMboxFiles, one at a time, and passes it to
 * ReadFolderStructure with a mode number and a destination folder. That folder sits under the path
 * in destinationTextBox and mirrors where the item lies below strSourceDirectory. Both methods run
 * the same loop: the first passes mode 1 and the second passes mode 5. A failed item is counted in
 * the shared errorCount field and logged, and the loop stops early once isCancelled is true. After
 * the loop, a summary is logged and shown, ResetControls runs, a further message depends on
 * hasSourceFolder and blFullTrialSaving, and the report file and output folder are opened with
 * external processes.
 */
namespace PSTConverterWizard
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Windows.Forms;

    public partial class MainWindow : Form
    {
        // Methods
        private void ConvertSourceFilesMode1()
        {
            // errorCount is a shared field, so it is zeroed here to count only this run's
            // failures; the summary message after the loop reads it.
            errorCount = 0;
            try
            {
                // stringPosition is reused: first for the last backslash in strSourceDirectory,
                // then for the first backslash in what remains of the relative path.
                int stringPosition;
                // sourceLength lets each item's path be cut just past the source root, on the
                // premise that every entry in srcMboxFiles starts with strSourceDirectory followed
                // by one separator character.
                int sourceLength = this.strSourceDirectory.Length;
                string message;
                string outputFolder;
                string reportFile;
                int fileIndex = 0;
                // Items run in list order; the try inside the loop lets one failing item be logged
                // and skipped without ending the loop.
                while (fileIndex < this.srcMboxFiles.Count)
                {
                    try
                    {
                        // Cancellation is checked only at the start of an item, so an item already
                        // inside ReadFolderStructure runs to its end before the loop stops.
                        if (this.isCancelled)
                        {
                            break;
                        }
                        string destinationDirectory = string.Empty;
                        string relativePath = string.Empty;
                        // The last segment of strSourceDirectory becomes the output root under the
                        // destination text, joined by resource 0x1037. For a source
                        // C:\Mail\Archive the root is the destination, that string, then Archive.
                        // With no backslash in the source, the destination text is used as it
                        // stands.
                        stringPosition = this.strSourceDirectory.LastIndexOf('\\');
                        if (stringPosition != -1)
                        {
                            relativePath = this.strSourceDirectory.Substring(stringPosition + 1);
                            destinationDirectory = relativePath;
                            try
                            {
                                destinationDirectory = this.destinationTextBox.Text + MailAuth.ResourceStrings.GetString(0x1037) + destinationDirectory;
                                // When the built path ends in the five-character resource 0x219F,
                                // occurrences of that string are removed. The length guard keeps
                                // Substring from failing on paths of five characters or fewer.
                                if (destinationDirectory.Length > 5)
                                {
                                    string lastFive = destinationDirectory.Substring(destinationDirectory.Length - 5, 5);
                                    if (lastFive == MailAuth.ResourceStrings.GetString(0x219F))
                                    {
                                        destinationDirectory = destinationDirectory.Replace(MailAuth.ResourceStrings.GetString(0x219F), "");
                                    }
                                }
                                // Building the root is best effort: any exception in this block is
                                // swallowed, and the item carries on with whatever
                                // destinationDirectory holds at that point.
                                if (!Directory.Exists(destinationDirectory))
                                {
                                    Directory.CreateDirectory(destinationDirectory);
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            destinationDirectory = this.destinationTextBox.Text;
                        }
                        // relativePath still holds the source folder name, so it is cleared before
                        // being rebuilt from the item's own path.
                        relativePath = string.Empty;
                        // Each flag is set only when a file named by its resource string exists
                        // directly inside the item's path and is longer than 200 bytes. A missing
                        // or smaller file leaves the flag false. An I/O exception leaves the
                        // remaining flags as they are.
                        bool markerFile1Found = false;
                        bool markerFile2Found = false;
                        bool markerFile3Found = false;
                        try
                        {
                            string markerFile1 = this.srcMboxFiles[fileIndex] + MailAuth.ResourceStrings.GetString(0x1037) + MailAuth.ResourceStrings.GetString(0x235D);
                            if (File.Exists(markerFile1) && (new FileInfo(markerFile1).Length > 200L))
                            {
                                markerFile1Found = true;
                            }
                            string markerFile2 = this.srcMboxFiles[fileIndex] + MailAuth.ResourceStrings.GetString(0x1037) + MailAuth.ResourceStrings.GetString(0x2376);
                            if (File.Exists(markerFile2) && (new FileInfo(markerFile2).Length > 200L))
                            {
                                markerFile2Found = true;
                            }
                            string markerFile3 = this.srcMboxFiles[fileIndex] + MailAuth.ResourceStrings.GetString(0x1037) + MailAuth.ResourceStrings.GetString(0x238F);
                            if (File.Exists(markerFile3) && (new FileInfo(markerFile3).Length > 200L))
                            {
                                markerFile3Found = true;
                            }
                        }
                        catch
                        {
                        }
                        try
                        {
                            // Cuts the source root and one following character from the item's
                            // path. For example, C:\Mail\Archive\Inbox\Work with root
                            // C:\Mail\Archive gives Inbox\Work. If the item's path is not longer
                            // than the root, Substring throws and relativePath falls back to
                            // empty.
                            relativePath = this.srcMboxFiles[fileIndex].ToString().Substring(sourceLength + 1);
                            // The relative part gets the same five-character suffix check as the
                            // root.
                            if (relativePath.Length > 5)
                            {
                                string lastFive = relativePath.Substring(relativePath.Length - 5, 5);
                                if (lastFive == MailAuth.ResourceStrings.GetString(0x219F))
                                {
                                    relativePath = relativePath.Replace(MailAuth.ResourceStrings.GetString(0x219F), "");
                                }
                            }
                        }
                        catch
                        {
                            relativePath = string.Empty;
                        }
                        // The segment loop runs only when the source root contains a backslash,
                        // matching the branch above that built a root folder. Otherwise the item
                        // keeps the plain destination text.
                        stringPosition = this.strSourceDirectory.LastIndexOf('\\');
                        if (stringPosition != -1)
                        {
                            // Each pass takes the text before the next backslash, appends it to
                            // destinationDirectory, creates that folder if needed, and drops the
                            // segment and its backslash. With Inbox\Work, the first pass adds
                            // Inbox and leaves Work; the next pass finds no backslash and moves on
                            // to last-segment handling.
                            while (stringPosition != -1)
                            {
                                stringPosition = relativePath.IndexOf('\\');
                                if (stringPosition != -1)
                                {
                                    string subFolder = relativePath.Substring(0, stringPosition);
                                    // Both branches append the same segment; the check only
                                    // decides whether CreateDirectory is called. Unlike the root
                                    // step, a failure here is not swallowed and reaches the
                                    // per-item catch.
                                    if (!Directory.Exists(destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + subFolder))
                                    {
                                        destinationDirectory = destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + subFolder;
                                        Directory.CreateDirectory(destinationDirectory);
                                    }
                                    else
                                    {
                                        destinationDirectory = destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + subFolder;
                                    }
                                    relativePath = relativePath.Remove(0, stringPosition + 1);
                                    continue;
                                }
                                // The last segment is compared in lower case against the twelve
                                // suffixes held in resources 0x6562 through 0x6653.
                                bool knownExtension = relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6562))
                                    || relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6573))
                                    || relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6586))
                                    || relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x65AD))
                                    || relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x65D6))
                                    || relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x65E9))
                                    || relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x65FC))
                                    || relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x660D))
                                    || relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6622))
                                    || relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6637))
                                    || relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6648))
                                    || relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6653));
                                // The last segment becomes its own destination folder only when it
                                // has one of those suffixes or any marker flag is set. Otherwise
                                // output goes into the parent folder built so far. An empty
                                // relativePath goes through this same test.
                                if (knownExtension || markerFile1Found || markerFile2Found || markerFile3Found)
                                {
                                    string folderName = relativePath;
                                    if (!Directory.Exists(destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + folderName))
                                    {
                                        destinationDirectory = destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + folderName;
                                        Directory.CreateDirectory(destinationDirectory);
                                    }
                                    else
                                    {
                                        destinationDirectory = destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + folderName;
                                    }
                                }
                                // The loop always ends once the last segment is handled, so it
                                // never runs more than one pass without finding a backslash.
                                break;
                            }
                        }
                        // ReadFolderStructure gets the item's index, mode 1, the computed
                        // destination and the item's full path; the other arguments are null or
                        // empty.
                        this.ReadFolderStructure(fileIndex, 1, null, null, null, destinationDirectory, this.srcMboxFiles[fileIndex].ToString(), "", null, null, null, null);
                    }
                    catch (Exception ex)
                    {
                        // The failure is counted and logged with the item's path and the exception
                        // message; the index still advances, so the next item is tried.
                        errorCount++;
                        AppendLogLine(srcMboxFiles[fileIndex] + " : " + ex.Message);
                    }
                    fileIndex++;
                }
                // The summary opening depends on whether the loop ended through cancellation. It
                // is followed by resource 0x66CA and the trimmed destination path.
                if (this.isCancelled)
                {
                    message = MailAuth.ResourceStrings.GetString(0x665E);
                }
                else
                {
                    message = MailAuth.ResourceStrings.GetString(0x6685);
                }
                message = message + MailAuth.ResourceStrings.GetString(0x66CA) + this.destinationTextBox.Text.Trim();
                // The not-converted line is added only when at least one item failed, with the
                // count formatted through Strings.FilesNotConverted.
                if (errorCount > 0) message += "\n\n" + string.Format(Strings.FilesNotConverted, errorCount);
                try
                {
                    // Log writes here are best effort: an exception from AppendLogLine is ignored
                    // so the dialogs below still appear.
                    this.AppendLogLine(MailAuth.ResourceStrings.GetString(0x670D) + this.destinationTextBox.Text.Trim());
                    if (this.isCancelled)
                    {
                        this.AppendLogLine(MailAuth.ResourceStrings.GetString(0x6734));
                    }
                    else
                    {
                        this.AppendLogLine(MailAuth.ResourceStrings.GetString(0x676B));
                    }
                }
                catch
                {
                }
                // The untrimmed destination text is saved before ResetControls runs. It is later
                // opened only if Directory.Exists finds it.
                outputFolder = this.destinationTextBox.Text;
                this.ResetControls();
                // The summary dialog appears only after controls are reset. A second dialog
                // follows only when hasSourceFolder is true, with its text chosen by
                // blFullTrialSaving.
                TopMostMessageBox.Show(message, this.messageBoxCaption);
                if (this.hasSourceFolder)
                {
                    if (this.blFullTrialSaving)
                    {
                        message = MailAuth.ResourceStrings.GetString(0x67C0);
                    }
                    else
                    {
                        message = MailAuth.ResourceStrings.GetString(0x68C4);
                    }
                    DialogResult result2 = TopMostMessageBox.Show(message, this.messageBoxCaption);
                }
                // The report path is the installation path plus resource 0x1482. The report and
                // the output folder are each passed to the program named by resource 0x69F6, and
                // only if they exist.
                reportFile = this.strInstallationPath + MailAuth.ResourceStrings.GetString(0x1482);
                if (File.Exists(reportFile))
                {
                    Process.Start(MailAuth.ResourceStrings.GetString(0x69F6), reportFile);
                }
                if (Directory.Exists(outputFolder))
                {
                    Process.Start(MailAuth.ResourceStrings.GetString(0x69F6), outputFolder);
                }
                try
                {
                    // Starts whatever removeFileName returns for the trimmed destination text; any
                    // exception from that call or from Process.Start is ignored.
                    Process.Start(this.removeFileName(this.destinationTextBox.Text.Trim()));
                }
                catch
                {
                }
            }
            catch (Exception exception)
            {
                // The outer catch covers the summary and opening steps and anything that escapes
                // per-item handling, and shows only the exception message.
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Runs the same steps as the mode 1 method and differs only in passing mode 5 to
        /// ReadFolderStructure, so it builds the same destination folder layout for the same
        /// inputs.
        /// </summary>
        private void ConvertSourceFilesMode5()
        {
            // Resets the shared failure counter so the summary counts only this run.
            errorCount = 0;
            try
            {
                int stringPosition;
                // Same root-length premise as in mode 1: each item path must start with
                // strSourceDirectory plus one separator, or the relative part falls back to empty.
                int sourceLength = this.strSourceDirectory.Length;
                string message;
                string outputFolder;
                string reportFile;
                int fileIndex = 0;
                while (fileIndex < this.srcMboxFiles.Count)
                {
                    try
                    {
                        // Checked before each item only; an item already started is not
                        // interrupted.
                        if (this.isCancelled)
                        {
                            break;
                        }
                        string destinationDirectory = string.Empty;
                        string relativePath = string.Empty;
                        // The output root is named after the last segment of the source folder;
                        // creation errors in this block are swallowed.
                        stringPosition = this.strSourceDirectory.LastIndexOf('\\');
                        if (stringPosition != -1)
                        {
                            relativePath = this.strSourceDirectory.Substring(stringPosition + 1);
                            destinationDirectory = relativePath;
                            try
                            {
                                destinationDirectory = this.destinationTextBox.Text + MailAuth.ResourceStrings.GetString(0x1037) + destinationDirectory;
                                if (destinationDirectory.Length > 5)
                                {
                                    string lastFive = destinationDirectory.Substring(destinationDirectory.Length - 5, 5);
                                    if (lastFive == MailAuth.ResourceStrings.GetString(0x219F))
                                    {
                                        destinationDirectory = destinationDirectory.Replace(MailAuth.ResourceStrings.GetString(0x219F), "");
                                    }
                                }
                                if (!Directory.Exists(destinationDirectory))
                                {
                                    Directory.CreateDirectory(destinationDirectory);
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            destinationDirectory = this.destinationTextBox.Text;
                        }
                        relativePath = string.Empty;
                        bool markerFile1Found = false;
                        bool markerFile2Found = false;
                        bool markerFile3Found = false;
                        // The three marker flags count only when the file is present inside the
                        // item's path and longer than 200 bytes.
                        try
                        {
                            string markerFile1 = this.srcMboxFiles[fileIndex] + MailAuth.ResourceStrings.GetString(0x1037) + MailAuth.ResourceStrings.GetString(0x235D);
                            if (File.Exists(markerFile1) && (new FileInfo(markerFile1).Length > 200L))
                            {
                                markerFile1Found = true;
                            }
                            string markerFile2 = this.srcMboxFiles[fileIndex] + MailAuth.ResourceStrings.GetString(0x1037) + MailAuth.ResourceStrings.GetString(0x2376);
                            if (File.Exists(markerFile2) && (new FileInfo(markerFile2).Length > 200L))
                            {
                                markerFile2Found = true;
                            }
                            string markerFile3 = this.srcMboxFiles[fileIndex] + MailAuth.ResourceStrings.GetString(0x1037) + MailAuth.ResourceStrings.GetString(0x238F);
                            if (File.Exists(markerFile3) && (new FileInfo(markerFile3).Length > 200L))
                            {
                                markerFile3Found = true;
                            }
                        }
                        catch
                        {
                        }
                        try
                        {
                            // A path no longer than the root makes Substring throw, and the catch
                            // leaves relativePath empty.
                            relativePath = this.srcMboxFiles[fileIndex].ToString().Substring(sourceLength + 1);
                            if (relativePath.Length > 5)
                            {
                                string lastFive = relativePath.Substring(relativePath.Length - 5, 5);
                                if (lastFive == MailAuth.ResourceStrings.GetString(0x219F))
                                {
                                    relativePath = relativePath.Replace(MailAuth.ResourceStrings.GetString(0x219F), "");
                                }
                            }
                        }
                        catch
                        {
                            relativePath = string.Empty;
                        }
                        stringPosition = this.strSourceDirectory.LastIndexOf('\\');
                        if (stringPosition != -1)
                        {
                            // Each backslash-separated segment adds one folder level. The last
                            // segment adds a level only when it has a listed suffix or any marker
                            // flag is set.
                            while (stringPosition != -1)
                            {
                                stringPosition = relativePath.IndexOf('\\');
                                if (stringPosition != -1)
                                {
                                    string subFolder = relativePath.Substring(0, stringPosition);
                                    if (!Directory.Exists(destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + subFolder))
                                    {
                                        destinationDirectory = destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + subFolder;
                                        Directory.CreateDirectory(destinationDirectory);
                                    }
                                    else
                                    {
                                        destinationDirectory = destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + subFolder;
                                    }
                                    relativePath = relativePath.Remove(0, stringPosition + 1);
                                    continue;
                                }
                                bool knownExtension = relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6562))
                                    || relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6573))
                                    || relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6586))
                                    || relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x65AD))
                                    || relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x65D6))
                                    || relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x65E9))
                                    || relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x65FC))
                                    || relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x660D))
                                    || relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6622))
                                    || relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6637))
                                    || relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6648))
                                    || relativePath.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6653));
                                if (knownExtension || markerFile1Found || markerFile2Found || markerFile3Found)
                                {
                                    string folderName = relativePath;
                                    if (!Directory.Exists(destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + folderName))
                                    {
                                        destinationDirectory = destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + folderName;
                                        Directory.CreateDirectory(destinationDirectory);
                                    }
                                    else
                                    {
                                        destinationDirectory = destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + folderName;
                                    }
                                }
                                break;
                            }
                        }
                        // Same call as in mode 1 except for mode 5; the destination comes from the
                        // segment loop above.
                        this.ReadFolderStructure(fileIndex, 5, null, null, null, destinationDirectory, this.srcMboxFiles[fileIndex].ToString(), "", null, null, null, null);
                    }
                    catch (Exception ex)
                    {
                        // The failing item is counted and logged, and the loop moves on to the
                        // next index.
                        errorCount++;
                        AppendLogLine(srcMboxFiles[fileIndex] + " : " + ex.Message);
                    }
                    fileIndex++;
                }
                if (this.isCancelled)
                {
                    message = MailAuth.ResourceStrings.GetString(0x665E);
                }
                else
                {
                    message = MailAuth.ResourceStrings.GetString(0x6685);
                }
                message = message + MailAuth.ResourceStrings.GetString(0x66CA) + this.destinationTextBox.Text.Trim();
                // The count line is added only when errorCount is above zero.
                if (errorCount > 0) message += "\n\n" + string.Format(Strings.FilesNotConverted, errorCount);
                try
                {
                    this.AppendLogLine(MailAuth.ResourceStrings.GetString(0x670D) + this.destinationTextBox.Text.Trim());
                    if (this.isCancelled)
                    {
                        this.AppendLogLine(MailAuth.ResourceStrings.GetString(0x6734));
                    }
                    else
                    {
                        this.AppendLogLine(MailAuth.ResourceStrings.GetString(0x676B));
                    }
                }
                catch
                {
                }
                outputFolder = this.destinationTextBox.Text;
                // The destination text was saved before this reset, and the dialogs are shown
                // after it.
                this.ResetControls();
                TopMostMessageBox.Show(message, this.messageBoxCaption);
                if (this.hasSourceFolder)
                {
                    if (this.blFullTrialSaving)
                    {
                        message = MailAuth.ResourceStrings.GetString(0x67C0);
                    }
                    else
                    {
                        message = MailAuth.ResourceStrings.GetString(0x68C4);
                    }
                    DialogResult result2 = TopMostMessageBox.Show(message, this.messageBoxCaption);
                }
                // The report and the output folder are opened only if they exist; the final
                // Process.Start call ignores any exception.
                reportFile = this.strInstallationPath + MailAuth.ResourceStrings.GetString(0x1482);
                if (File.Exists(reportFile))
                {
                    Process.Start(MailAuth.ResourceStrings.GetString(0x69F6), reportFile);
                }
                if (Directory.Exists(outputFolder))
                {
                    Process.Start(MailAuth.ResourceStrings.GetString(0x69F6), outputFolder);
                }
                try
                {
                    Process.Start(this.removeFileName(this.destinationTextBox.Text.Trim()));
                }
                catch
                {
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }
    }
}
