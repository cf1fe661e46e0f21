namespace PSTConverterWizard
{
    using Aspose.Email.Mapi;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Windows.Forms;

    public partial class MainWindow : Form
    {
        // Methods
        private void ConvertSourceFilesMode1()
        {
            errorCount = 0;
            try
            {
                int stringPosition;
                int num2 = this.strSourceDirectory.Length;
                string message;
                string arg;
                string str6;
                int num3 = 0;
                while (num3 < this.srcMboxFiles.Count)
                {
                    try
                    {
                        if (this.isCancelled)
                        {
                            break;
                        }
                        string destinationDirectory = string.Empty;
                        string text4 = string.Empty;
                        stringPosition = this.strSourceDirectory.ToString().LastIndexOf('\\');
                        if (stringPosition != -1)
                        {
                            text4 = this.strSourceDirectory.ToString().Substring(stringPosition + 1);
                            destinationDirectory = text4;
                            try
                            {
                                destinationDirectory = this.destinationTextBox.Text + MailAuth.ResourceStrings.GetString(0x1037) + destinationDirectory;
                                if (destinationDirectory.Length > 5)
                                {
                                    string str9 = destinationDirectory.Substring(destinationDirectory.Length - 5, 5);
                                    if (str9 == MailAuth.ResourceStrings.GetString(0x219F))
                                    {
                                        destinationDirectory = destinationDirectory.Replace(MailAuth.ResourceStrings.GetString(0x219F), "");
                                    }
                                }
                                if (!Directory.Exists(destinationDirectory))
                                {
                                    DirectoryInfo di = Directory.CreateDirectory(destinationDirectory);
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
                        text4 = string.Empty;
                        bool flag2 = false;
                        bool flag3 = false;
                        bool flag4 = false;
                        try
                        {
                            string markerFile1 = this.srcMboxFiles[num3] + MailAuth.ResourceStrings.GetString(0x1037) + MailAuth.ResourceStrings.GetString(0x235D);
                            if (File.Exists(markerFile1) && (new FileInfo(markerFile1).Length > 200L))
                            {
                                flag2 = true;
                            }
                            string markerFile2 = this.srcMboxFiles[num3] + MailAuth.ResourceStrings.GetString(0x1037) + MailAuth.ResourceStrings.GetString(0x2376);
                            if (File.Exists(markerFile2) && (new FileInfo(markerFile2).Length > 200L))
                            {
                                flag3 = true;
                            }
                            string markerFile3 = this.srcMboxFiles[num3] + MailAuth.ResourceStrings.GetString(0x1037) + MailAuth.ResourceStrings.GetString(0x238F);
                            if (File.Exists(markerFile3) && (new FileInfo(markerFile3).Length > 200L))
                            {
                                flag4 = true;
                            }
                        }
                        catch
                        {
                        }
                        try
                        {
                            text4 = this.srcMboxFiles[num3].ToString().Substring(num2 + 1);
                            if (text4.Length > 5)
                            {
                                string str10 = text4.Substring(text4.Length - 5, 5);
                                if (str10 == MailAuth.ResourceStrings.GetString(0x219F))
                                {
                                    text4 = text4.Replace(MailAuth.ResourceStrings.GetString(0x219F), "");
                                }
                            }
                        }
                        catch
                        {
                            text4 = string.Empty;
                        }
                        stringPosition = this.strSourceDirectory.ToString().LastIndexOf('\\');
                        if (stringPosition != -1)
                        {
                            while (stringPosition != -1)
                            {
                                stringPosition = text4.IndexOf('\\');
                                if (stringPosition != -1)
                                {
                                    string subFolder = text4.Substring(0, stringPosition);
                                    if (!Directory.Exists(destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + subFolder))
                                    {
                                        destinationDirectory = destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + subFolder;
                                        DirectoryInfo di = Directory.CreateDirectory(destinationDirectory);
                                    }
                                    else
                                    {
                                        destinationDirectory = destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + subFolder;
                                    }
                                    text4 = text4.Remove(0, stringPosition + 1);
                                    continue;
                                }
                                bool knownExtension = text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6562))
                                    || text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6573))
                                    || text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6586))
                                    || text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x65AD))
                                    || text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x65D6))
                                    || text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x65E9))
                                    || text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x65FC))
                                    || text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x660D))
                                    || text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6622))
                                    || text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6637))
                                    || text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6648))
                                    || text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6653));
                                if (knownExtension || flag2 || flag3 || flag4)
                                {
                                    string folderName = text4;
                                    if (!Directory.Exists(destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + folderName))
                                    {
                                        destinationDirectory = destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + folderName;
                                        DirectoryInfo di = Directory.CreateDirectory(destinationDirectory);
                                    }
                                    else
                                    {
                                        destinationDirectory = destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + folderName;
                                    }
                                }
                                break;
                            }
                        }
                        this.ReadFolderStructure(num3, 1, null, null, null, destinationDirectory, this.srcMboxFiles[num3].ToString(), "", null, null, null, null);
                    }
                    catch (Exception ex)
                    {
                        errorCount++;
                        AppendLogLine(srcMboxFiles[num3] + " : " + ex.Message);
                    }
                    num3++;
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
                if (errorCount > 0) message += "\n\n" + string.Format(Strings.FilesNotConverted, errorCount);
                try
                {
                    string str3 = MailAuth.ResourceStrings.GetString(0x670D) + this.destinationTextBox.Text.Trim();
                    this.AppendLogLine(str3);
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
                arg = this.destinationTextBox.Text;
                this.ResetControls();
                DialogResult result = TopMostMessageBox.Show(message, this.messageBoxCaption);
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
                str6 = this.strInstallationPath + MailAuth.ResourceStrings.GetString(0x1482);
                if (File.Exists(str6))
                {
                    Process.Start(MailAuth.ResourceStrings.GetString(0x69F6), str6);
                }
                if (Directory.Exists(arg))
                {
                    Process.Start(MailAuth.ResourceStrings.GetString(0x69F6), arg);
                }
                try
                {
                    Process process3 = Process.Start(this.removeFileName(this.destinationTextBox.Text.Trim()));
                }
                catch
                {
                }
            }
            catch (Exception exception)
            {
                DialogResult result3 = MessageBox.Show(exception.Message);
            }
        }

        private void ConvertSourceFilesMode5()
        {
            errorCount = 0;
            try
            {
                int stringPosition;
                int sourceLength = this.strSourceDirectory.Length;
                string message;
                string arg;
                string str6;
                int num2 = 0;
                while (num2 < this.srcMboxFiles.Count)
                {
                    try
                    {
                        if (this.isCancelled)
                        {
                            break;
                        }
                        string destinationDirectory = string.Empty;
                        string text4 = string.Empty;
                        stringPosition = this.strSourceDirectory.ToString().LastIndexOf('\\');
                        if (stringPosition != -1)
                        {
                            text4 = this.strSourceDirectory.ToString().Substring(stringPosition + 1);
                            destinationDirectory = text4;
                            try
                            {
                                destinationDirectory = this.destinationTextBox.Text + MailAuth.ResourceStrings.GetString(0x1037) + destinationDirectory;
                                if (destinationDirectory.Length > 5)
                                {
                                    string str9 = destinationDirectory.Substring(destinationDirectory.Length - 5, 5);
                                    if (str9 == MailAuth.ResourceStrings.GetString(0x219F))
                                    {
                                        destinationDirectory = destinationDirectory.Replace(MailAuth.ResourceStrings.GetString(0x219F), "");
                                    }
                                }
                                if (!Directory.Exists(destinationDirectory))
                                {
                                    DirectoryInfo di = Directory.CreateDirectory(destinationDirectory);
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
                        text4 = string.Empty;
                        bool fileFound = false;
                        bool flag3 = false;
                        bool flag4 = false;
                        try
                        {
                            string markerFile1 = this.srcMboxFiles[num2] + MailAuth.ResourceStrings.GetString(0x1037) + MailAuth.ResourceStrings.GetString(0x235D);
                            if (File.Exists(markerFile1) && (new FileInfo(markerFile1).Length > 200L))
                            {
                                fileFound = true;
                            }
                            string markerFile2 = this.srcMboxFiles[num2] + MailAuth.ResourceStrings.GetString(0x1037) + MailAuth.ResourceStrings.GetString(0x2376);
                            if (File.Exists(markerFile2) && (new FileInfo(markerFile2).Length > 200L))
                            {
                                flag3 = true;
                            }
                            string markerFile3 = this.srcMboxFiles[num2] + MailAuth.ResourceStrings.GetString(0x1037) + MailAuth.ResourceStrings.GetString(0x238F);
                            if (File.Exists(markerFile3) && (new FileInfo(markerFile3).Length > 200L))
                            {
                                flag4 = true;
                            }
                        }
                        catch
                        {
                        }
                        try
                        {
                            text4 = this.srcMboxFiles[num2].ToString().Substring(sourceLength + 1);
                            if (text4.Length > 5)
                            {
                                string str10 = text4.Substring(text4.Length - 5, 5);
                                if (str10 == MailAuth.ResourceStrings.GetString(0x219F))
                                {
                                    text4 = text4.Replace(MailAuth.ResourceStrings.GetString(0x219F), "");
                                }
                            }
                        }
                        catch
                        {
                            text4 = string.Empty;
                        }
                        stringPosition = this.strSourceDirectory.ToString().LastIndexOf('\\');
                        if (stringPosition != -1)
                        {
                            while (stringPosition != -1)
                            {
                                stringPosition = text4.IndexOf('\\');
                                if (stringPosition != -1)
                                {
                                    string subFolder = text4.Substring(0, stringPosition);
                                    if (!Directory.Exists(destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + subFolder))
                                    {
                                        destinationDirectory = destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + subFolder;
                                        DirectoryInfo di = Directory.CreateDirectory(destinationDirectory);
                                    }
                                    else
                                    {
                                        destinationDirectory = destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + subFolder;
                                    }
                                    text4 = text4.Remove(0, stringPosition + 1);
                                    continue;
                                }
                                bool knownExtension = text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6562))
                                    || text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6573))
                                    || text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6586))
                                    || text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x65AD))
                                    || text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x65D6))
                                    || text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x65E9))
                                    || text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x65FC))
                                    || text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x660D))
                                    || text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6622))
                                    || text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6637))
                                    || text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6648))
                                    || text4.ToLower().EndsWith(MailAuth.ResourceStrings.GetString(0x6653));
                                if (knownExtension || fileFound || flag3 || flag4)
                                {
                                    string folderName = text4;
                                    if (!Directory.Exists(destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + folderName))
                                    {
                                        destinationDirectory = destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + folderName;
                                        DirectoryInfo di = Directory.CreateDirectory(destinationDirectory);
                                    }
                                    else
                                    {
                                        destinationDirectory = destinationDirectory + MailAuth.ResourceStrings.GetString(0x1037) + folderName;
                                    }
                                }
                                break;
                            }
                        }
                        this.ReadFolderStructure(num2, 5, null, null, null, destinationDirectory, this.srcMboxFiles[num2].ToString(), "", null, null, null, null);
                    }
                    catch (Exception ex)
                    {
                        errorCount++;
                        AppendLogLine(srcMboxFiles[num2] + " : " + ex.Message);
                    }
                    num2++;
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
                if (errorCount > 0) message += "\n\n" + string.Format(Strings.FilesNotConverted, errorCount);
                try
                {
                    string str3 = MailAuth.ResourceStrings.GetString(0x670D) + this.destinationTextBox.Text.Trim();
                    this.AppendLogLine(str3);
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
                arg = this.destinationTextBox.Text;
                this.ResetControls();
                DialogResult result = TopMostMessageBox.Show(message, this.messageBoxCaption);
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
                str6 = this.strInstallationPath + MailAuth.ResourceStrings.GetString(0x1482);
                if (File.Exists(str6))
                {
                    Process process1 = Process.Start(MailAuth.ResourceStrings.GetString(0x69F6), str6);
                }
                if (Directory.Exists(arg))
                {
                    Process process2 = Process.Start(MailAuth.ResourceStrings.GetString(0x69F6), arg);
                }
                try
                {
                    Process process3 = Process.Start(this.removeFileName(this.destinationTextBox.Text.Trim()));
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
