/*
 * Saves a MAPI message's attachments into a subfolder of a user's output folder, copies a file
 * into that user folder, and finds a Gmail label id by name through the Gmail API. The two file
 * methods build paths from outputRoot, the user folder and resource strings, and they set the
 * shared exportedAny flag after each successful write. Every method catches and discards
 * exceptions, so callers learn the outcome only from exportedAny or from the label lookup's bool
 * result.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Google.Apis.Gmail.v1;
using GmailData = Google.Apis.Gmail.v1.Data;
using MailAuth;


namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        void SaveAttachments(MapiMessage message,string foldername, string userFolder)
        {
            try
            {
                string subfolderName = foldername;
                try
                {
                    // A null folder name throws here and the inner catch swallows it, so the null
                    // is then concatenated as an empty string when the destination path is built.
                    if (subfolderName.Length > 0)
                    {
                        // Characters that Windows rejects in a folder name each become an
                        // underscore, so "Inbox: Work/2" becomes "Inbox_ Work_2".
                        subfolderName = subfolderName.Replace(':', '_');
                        subfolderName = subfolderName.Replace('*', '_');
                        subfolderName = subfolderName.Replace('?', '_');
                        subfolderName = subfolderName.Replace('>', '_');
                        subfolderName = subfolderName.Replace('<', '_');
                        subfolderName = subfolderName.Replace('|', '_');
                        subfolderName = subfolderName.Replace('\"', '_');
                        subfolderName = subfolderName.Replace('\\', '_');
                        subfolderName = subfolderName.Replace('/', '_');
                        subfolderName = subfolderName.Replace('\t', '_');
                        subfolderName = subfolderName.Replace('\n', '_');
                    }
                }
                catch
                { }

                string strDestination = string.Empty;

                foreach (MapiAttachment mapiAttachment in message.Attachments)
                {
                    try
                    {
                        string strAttachmentName = string.Empty;

                        // The first non-null of the long file name, display name and short file
                        // name is used; if all three are null, the name stays empty.
                        if (mapiAttachment.LongFileName != null)
                            strAttachmentName = mapiAttachment.LongFileName;
                        else if (mapiAttachment.DisplayName != null)
                            strAttachmentName = mapiAttachment.DisplayName;
                        else if (mapiAttachment.FileName != null)
                            strAttachmentName = mapiAttachment.FileName;

                        // Any directory part is dropped, so a name like "x\y\report.pdf" becomes
                        // "report.pdf".
                        strAttachmentName = Path.GetFileName(strAttachmentName);

                        strDestination = outputRoot + ResourceStrings.GetString(4151) + userFolder + ResourceStrings.GetString(44383) + subfolderName;

                        try
                        {
                            if (!Directory.Exists(strDestination))
                            {
                                Directory.CreateDirectory(strDestination);
                            }
                        }
                        catch
                        {
                            // This fallback folder is used when creating the sanitized folder
                            // throws; if creating the fallback also throws, the per-attachment
                            // catch skips this attachment.
                            strDestination = outputRoot + ResourceStrings.GetString(4151) + userFolder + ResourceStrings.GetString(4151) + ResourceStrings.GetString(44410);
                            if (!Directory.Exists(strDestination))
                            {
                                Directory.CreateDirectory(strDestination);
                            }
                        }

                        string strFullFileNameName = strDestination + ResourceStrings.GetString(4151) + strAttachmentName;

                        string strFullDestination = Path.GetFullPath(strDestination).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                        // The attachment is skipped unless the resolved file sits directly inside
                        // the destination folder; the comparison ignores case and any trailing
                        // separators.
                        if (!string.Equals(Path.GetDirectoryName(Path.GetFullPath(strFullFileNameName)), strFullDestination, StringComparison.OrdinalIgnoreCase))
                            continue;

                        // Existing files are never overwritten, so among attachments with the same
                        // name only the first one is saved.
                        if (!File.Exists(strFullFileNameName))
                        {
                            mapiAttachment.Save(strFullFileNameName);

                            exportedAny = true;
                        }
                    }
                    catch
                    { }
                }

            }
            catch
            { }
        }
        void CopyFileToFolder(string userFolder, string strFilename)
        {
            try
            {
                // The user folder is created on demand, and the check that follows guards the copy
                // step in case it still does not exist.
                string folderPath = outputRoot + ResourceStrings.GetString(4151) + userFolder;
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }

                if (Directory.Exists(folderPath))
                {
                    string strName = string.Empty;
                    
                    int nLastIndex = strFilename.LastIndexOf('\\');

                    // When the path has no backslash, strName stays empty and the target becomes
                    // the folder path itself.
                    if (!nLastIndex.Equals(-1))
                    {
                        strName = strFilename.Substring(nLastIndex + 1);
                    }

                    folderPath = folderPath + ResourceStrings.GetString(4151) + strName;
                    // The replacement runs over the whole target path, not just the extension, so
                    // every occurrence of the resource string is changed.
                    folderPath = folderPath.Replace(ResourceStrings.GetString(32240), ResourceStrings.GetString(44433));
                    // Passing true overwrites any file already at the target, unlike
                    // SaveAttachments, which never overwrites.
                    File.Copy(strFilename, folderPath, true);

                    exportedAny = true;
                }
            }
            catch
            { }
        }


        bool TryFindLabelId(GmailService objService, string userId, string strLabelName, ref string strLabelId)
        {
            bool blnRetVal = false;

            try
            {
                UsersResource.LabelsResource.ListRequest lstReq = objService.Users.Labels.List(userId);

                GmailData.ListLabelsResponse labelsResponse = lstReq.Execute();

                for (int i = 0; i < labelsResponse.Labels.Count; i++)
                {
                    try
                    {
                        // Both names are lowercased, so the match ignores case; the first match
                        // wins, and a label that throws here is skipped.
                        if (labelsResponse.Labels[i].Name.ToLower() == strLabelName.ToLower())
                        {
                            strLabelId = labelsResponse.Labels[i].Id;
                            blnRetVal = true;
                            break;
                        }
                    }
                    catch
                    { }
                }

            }
            catch
            { }

            // The result is false when the list request fails or no label matches, and in both
            // cases strLabelId keeps its incoming value.
            return blnRetVal;
        }
    }
}
