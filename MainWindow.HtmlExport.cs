/*
 * Fills an HTML template for one message. The template is copied from the installation folder over
 * the output path, read back as UTF-8, and edited by finding start and end markers, cutting out
 * the span between them and inserting generated markup there. Attachments are saved to a subfolder
 * of the output folder and listed in a block placed before a marker. Then the body, CC, From, To,
 * subject, three date fields and, for HTML bodies, one more section are replaced in turn. Each
 * section has its own try/catch, so a missing marker or bad field leaves only that section
 * unfinished, and the final UTF-8 write produces the file.
 */
using MailAuth;
using Aspose.Email;
using Aspose.Email.Mapi;
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
		/// <summary>
		/// Reports whether path, once resolved to a full path, lies under folder. The folder is
		/// trimmed of trailing separators and given exactly one. The prefix test is then ordinal
		/// and case-insensitive. Both attachment loops skip any name that fails this test, so
		/// nothing is saved outside the attachment folder.
		/// </summary>
		private static bool IsInsideFolder(string folder, string path)
		{
			// Worked case: for folder C:\out\att the root is C:\out\att\. The path
			// C:\out\att\..\x.txt resolves to C:\out\x.txt and fails. C:\out\attic\a also fails,
			// because the prefix must include the trailing separator.
			string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Writes the HTML file at strSavedEMLPath. Recipients and the second set of attachments
		/// come from message; the body, subject, delivery time and MAPI attachments come from
		/// mapiMessage. Attachment links are made relative by cutting destinationTextBox.Text off
		/// the front of each saved path, so strOutputFolder is expected to start with that text.
		/// </summary>
		private void ConvertMessageToHtml(MailMessage message, MapiMessage mapiMessage, string strSavedEMLPath, string strOutputFolder)
		{
			try
			{
				// The template path joins the installation path with resources 4151 and 39116.
				// File.Copy with overwrite true replaces any earlier file at strSavedEMLPath. If
				// the copy or the read fails, the exception is rethrown to the caller, leaving
				// either no file or the raw template on disk.
				string sourceFileName = strInstallationPath + ResourceStrings.GetString(4151) + ResourceStrings.GetString(39116);
				File.Copy(sourceFileName, strSavedEMLPath, true);
				byte[] templateBytes = File.ReadAllBytes(strSavedEMLPath);
				// The whole file is decoded once, and every later edit works on this one string.
				// Each IndexOf below therefore sees the result of all earlier insertions and
				// removals.
				string html = Encoding.UTF8.GetString(templateBytes);
				try
				{
					string attachmentsHtml = string.Empty;
					// Attachments from both collections are saved into this one subfolder, so two
					// attachments with the same name resolve to the same path.
					string attachmentFolder = strOutputFolder + ResourceStrings.GetString(4151) + ResourceStrings.GetString(39141);
					// The folder and the block header are created only when at least one
					// collection has attachments. With none, attachmentsHtml stays empty and the
					// insertion step further down is skipped as well.
					if (message.Attachments.Count > 0 || mapiMessage.Attachments.Count > 0)
					{
						if (!Directory.Exists(attachmentFolder))
						{
							Directory.CreateDirectory(attachmentFolder);
						}

						// A failure here is ignored and leaves attachmentsHtml empty, so rows may
						// still be added but without the header.
						try
						{
							string attachmentsHeader = ResourceStrings.GetString(39196);
							string attachmentsFooter = ResourceStrings.GetString(39255);
							attachmentsHtml = attachmentsHeader + ResourceStrings.GetString(36881);
						}
						catch
						{
						}
					}

					foreach (MapiAttachment mapiAttachment in mapiMessage.Attachments)
					{
						// A MAPI attachment is exported only when the message has an HTML body
						// whose text contains the attachment's display name. Plain-text messages,
						// and attachments not named in the body, are skipped by this loop. The
						// MailMessage loop below still handles the attachments of message.
						if (mapiMessage.BodyHtml == null || mapiAttachment.DisplayName == null || !mapiMessage.BodyHtml.Contains(mapiAttachment.DisplayName))
						{
							continue;
						}

						try
						{
							string contentId = string.Empty;
							// The Content-ID comes from PR_ATTACH_CONTENT_ID when present,
							// otherwise from PR_ATTACH_CONTENT_ID_W. Any failure leaves it empty,
							// which only drops the Content-ID cell from the row.
							try
							{
								if (mapiAttachment.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID) || mapiAttachment.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID_W))
								{
									contentId = (mapiAttachment.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID) ? mapiAttachment.Properties[MapiPropertyTag.PR_ATTACH_CONTENT_ID].GetString() : mapiAttachment.Properties[MapiPropertyTag.PR_ATTACH_CONTENT_ID_W].GetString());
								}
							}
							catch
							{
							}

							// The name is taken from LongFileName first, then DisplayName, then
							// FileName.
							string fileName = string.Empty;
							if (mapiAttachment.LongFileName != null)
							{
								fileName = mapiAttachment.LongFileName;
							}
							else if (mapiAttachment.DisplayName != null)
							{
								fileName = mapiAttachment.DisplayName;
							}
							else if (mapiAttachment.FileName != null)
							{
								fileName = mapiAttachment.FileName;
							}

							string attachmentPath = attachmentFolder + ResourceStrings.GetString(4151) + fileName;
							// A name that resolves outside attachmentFolder is neither saved nor
							// listed.
							if (!IsInsideFolder(attachmentFolder, attachmentPath))
							{
								continue;
							}

							mapiAttachment.Save(attachmentPath);
							// A row is added only if the file exists after Save. The size is read
							// from the file on disk, not from the attachment object.
							if (File.Exists(attachmentPath))
							{
								long fileLength = new FileInfo(attachmentPath).Length;
								string attachmentRow = ResourceStrings.GetString(39318) + ResourceStrings.GetString(4190);
								// The MAPI Extension property is preferred. Otherwise the
								// extension is the text after the last occurrence of resource 1906
								// in fileName, and it stays empty when that text never occurs.
								string extension = string.Empty;
								if (mapiAttachment.Extension != null)
								{
									extension = mapiAttachment.Extension;
								}
								else
								{
									int dotIndex = fileName.LastIndexOf(ResourceStrings.GetString(1906));
									if (dotIndex != -1)
									{
										extension = fileName.Substring(dotIndex + 1);
									}
								}

								// Each cell is a resource label followed by the value, with
								// resource 31618 on both sides, closed by resource 4190. The row
								// opens with resources 39318 and 4190, and its last cell ends with
								// resource 39692 instead.
								attachmentRow = attachmentRow + ResourceStrings.GetString(39397) + ResourceStrings.GetString(31618) + extension + ResourceStrings.GetString(31618) + ResourceStrings.GetString(4190);
								string format = ResourceStrings.GetString(39458);
								// The on-disk length in bytes is formatted with the format string
								// held in resource 39458.
								string sizeText = fileLength.ToString(format);
								attachmentRow = attachmentRow + ResourceStrings.GetString(39463) + ResourceStrings.GetString(31618) + sizeText + ResourceStrings.GetString(31618) + ResourceStrings.GetString(4190);
                                // The Content-ID cell appears only when a Content-ID was read; the
                                // MailMessage rows below never have one.
                                if (contentId.Length > 0)
                                    attachmentRow = attachmentRow + ResourceStrings.GetString(39522) + ResourceStrings.GetString(31618) + contentId + ResourceStrings.GetString(31618) + ResourceStrings.GetString(4190);
                                attachmentRow = attachmentRow + ResourceStrings.GetString(39569) + ResourceStrings.GetString(31618) + mapiAttachment.MimeTag.ToString() + ResourceStrings.GetString(31618) + ResourceStrings.GetString(4190);
								attachmentRow = attachmentRow + ResourceStrings.GetString(39620) + ResourceStrings.GetString(31618) + fileName + ResourceStrings.GetString(31618) + ResourceStrings.GetString(4190);
								string relativePath = string.Empty;
								// The link drops the destination text plus one more character from
								// the front of the full path: with a 6-character destination, the
								// first 7 characters go. If the path is shorter, Remove throws and
								// the catch below drops this row. After that, every resource 4151
								// in the remainder is replaced by resource 23152.
								relativePath = attachmentPath.Remove(0, destinationTextBox.Text.Length + 1);
								relativePath = relativePath.Replace(ResourceStrings.GetString(4151), ResourceStrings.GetString(23152));
								attachmentRow = attachmentRow + ResourceStrings.GetString(39657) + ResourceStrings.GetString(31618) + relativePath + ResourceStrings.GetString(31618) + ResourceStrings.GetString(39692);
								attachmentsHtml += attachmentRow;
							}
						}
						catch
						{
						}
					}

					// Every MailMessage attachment is attempted, with no check against the body.
					// The extension always comes from the name, and the type cell uses
					// ContentType.MediaType instead of a MIME tag.
					foreach (Aspose.Email.Attachment mailAttachment in message.Attachments)
					{
						try
						{
							string savedPath = attachmentFolder + ResourceStrings.GetString(4151) + mailAttachment.Name;
							if (!IsInsideFolder(attachmentFolder, savedPath))
							{
								continue;
							}

							mailAttachment.Save(savedPath);
							if (File.Exists(savedPath))
							{
								long savedLength = new FileInfo(savedPath).Length;
								string attachmentRow = ResourceStrings.GetString(39318) + ResourceStrings.GetString(4190);
								string extension = string.Empty;
								int dotIndex = mailAttachment.Name.LastIndexOf(ResourceStrings.GetString(1906));
								if (dotIndex != -1)
								{
									extension = mailAttachment.Name.Substring(dotIndex + 1);
								}

								attachmentRow = attachmentRow + ResourceStrings.GetString(39397) + ResourceStrings.GetString(31618) + extension + ResourceStrings.GetString(31618) + ResourceStrings.GetString(4190);
								string format = ResourceStrings.GetString(39458);
								string sizeText = savedLength.ToString(format);
								attachmentRow = attachmentRow + ResourceStrings.GetString(39463) + ResourceStrings.GetString(31618) + sizeText + ResourceStrings.GetString(31618) + ResourceStrings.GetString(4190);
								attachmentRow = attachmentRow + ResourceStrings.GetString(39569) + ResourceStrings.GetString(31618) + mailAttachment.ContentType.MediaType.ToString() + ResourceStrings.GetString(31618) + ResourceStrings.GetString(4190);
								attachmentRow = attachmentRow + ResourceStrings.GetString(39620) + ResourceStrings.GetString(31618) + mailAttachment.Name + ResourceStrings.GetString(31618) + ResourceStrings.GetString(4190);
								string relativePath = string.Empty;
								relativePath = savedPath.Remove(0, destinationTextBox.Text.Length + 1);
								relativePath = relativePath.Replace(ResourceStrings.GetString(4151), ResourceStrings.GetString(23152));
								attachmentRow = attachmentRow + ResourceStrings.GetString(39657) + ResourceStrings.GetString(31618) + relativePath + ResourceStrings.GetString(31618) + ResourceStrings.GetString(39692);
								attachmentsHtml += attachmentRow;
							}
						}
						catch
						{
						}
					}

					// The closing resource 39255 is appended, and the block goes just before the
					// first resource 39735. That marker is also the body start for non-HTML
					// bodies, and inserting before it keeps it findable by the body step that
					// follows. If the marker is missing, IndexOf gives -1, Insert throws and no
					// attachment list is added.
					if (message.Attachments.Count > 0 || mapiMessage.Attachments.Count > 0)
					{
						attachmentsHtml += ResourceStrings.GetString(39255);
						string bodyMarker = ResourceStrings.GetString(39735);
						int startIndex = html.IndexOf(bodyMarker, 0);
						html = html.Insert(startIndex, attachmentsHtml);
					}
				}
				catch
				{
				}

				try
				{
					string bodyStartTag = string.Empty;
					string bodyEndTag = string.Empty;
					// HTML bodies use the marker pair 39774 and 39821; other bodies use 39735 and
					// 39872. The end marker is searched from the start position, so a copy of it
					// earlier in the file is ignored.
					if (mapiMessage.BodyType == BodyContentType.Html)
					{
						bodyStartTag = ResourceStrings.GetString(39774);
						bodyEndTag = ResourceStrings.GetString(39821);
					}
					else
					{
						bodyStartTag = ResourceStrings.GetString(39735);
						bodyEndTag = ResourceStrings.GetString(39872);
					}

					int bodyStart = html.IndexOf(bodyStartTag, 0);
					int bodyEnd = html.IndexOf(bodyEndTag, bodyStart);
					// Worked case: a start marker at index 100 and a 7-character end marker found
					// at 400 give bodyEnd 407. So 307 characters are removed from index 100, and
					// the rebuilt block is inserted at 100.
					bodyEnd += bodyEndTag.Length;
					html = html.Remove(bodyStart, bodyEnd - bodyStart);
					string bodyBlock = string.Empty;
					string bodyText = string.Empty;
					// If the chosen body is null, Replace throws after the template's body span
					// has already been removed, so the output then has no body section at all.
					if (mapiMessage.BodyType == BodyContentType.Html)
						bodyText = mapiMessage.BodyHtml;
					else
						bodyText = mapiMessage.Body;
					// Two substitutions, resource 36860 to 36863 and resource 36577 to 36872, are
					// applied to the body text before it is wrapped in the markers with resource
					// 36881.
					bodyText = bodyText.Replace(ResourceStrings.GetString(36860), ResourceStrings.GetString(36863));
                    bodyText = bodyText.Replace(ResourceStrings.GetString(36577), ResourceStrings.GetString(36872));
					bodyBlock = bodyStartTag + ResourceStrings.GetString(36881) + bodyText + bodyEndTag;
					html = html.Insert(bodyStart, bodyBlock);
				}
				catch
				{
				}

				try
				{
					string ccTable = string.Empty;
					// The CC table exists only when there is at least one CC address. It has an
					// opening resource, then one row per address with the address cell before the
					// user cell, then a closing resource.
					if (message.CC.Count > 0)
						ccTable = ResourceStrings.GetString(39915);
                    for (int i = 0; i < message.CC.Count; i++)
					{
						string ccUser = message.CC[i].User;
						string ccAddress = message.CC[i].Address;
						ccTable += ResourceStrings.GetString(40012);
						ccTable = ccTable + ResourceStrings.GetString(38478) + ResourceStrings.GetString(31618) + ccAddress + ResourceStrings.GetString(31618) + ResourceStrings.GetString(4190);
						ccTable = ccTable + ResourceStrings.GetString(40083) + ResourceStrings.GetString(31618) + ccUser + ResourceStrings.GetString(31618) + ResourceStrings.GetString(4190);
						ccTable += ResourceStrings.GetString(40138);
					}

					if (message.CC.Count > 0)
						ccTable += ResourceStrings.GetString(40231);
					if (message.CC.Count > 0 && ccTable.Length > 0)
					{
						// The table goes just before resource 40288, which is also the start
						// marker of the To section below. The To step still finds its marker, and
						// the CC table ends up directly ahead of the To table.
						string ccMarker = ResourceStrings.GetString(40288);
						int ccIndex = html.IndexOf(ccMarker, 0);
						html = html.Insert(ccIndex, ccTable);
					}
				}
				catch
				{
				}
				try
				{
					// From is always rebuilt, even with no addresses; the result is then just the
					// opening resource and the end marker. The generated table ends with the same
					// end marker that was searched for, so the region keeps its closing text.
					string fromStartTag = ResourceStrings.GetString(40341);
					string fromEndTag = ResourceStrings.GetString(40398);
					// If the start marker is missing, fromStart is -1 and the next IndexOf throws
					// before anything is removed, leaving this section as it was.
					int fromStart = html.IndexOf(fromStartTag, 0);
					int fromEnd = html.IndexOf(fromEndTag, fromStart);
					fromEnd += fromEndTag.Length;
					html = html.Remove(fromStart, fromEnd - fromStart);
					string fromTable = ResourceStrings.GetString(40459);
                    for (int j = 0; j < message.From.Count; j++)
					{
						string fromUser = message.From[j].User;
						string fromAddress = message.From[j].Address;
						fromTable += ResourceStrings.GetString(40012);
						fromTable = fromTable + ResourceStrings.GetString(38478) + ResourceStrings.GetString(31618) + fromAddress + ResourceStrings.GetString(31618) + ResourceStrings.GetString(4190);
						fromTable = fromTable + ResourceStrings.GetString(40083) + ResourceStrings.GetString(31618) + fromUser + ResourceStrings.GetString(31618) + ResourceStrings.GetString(4190);
						fromTable += ResourceStrings.GetString(40138);
					}

					fromTable += ResourceStrings.GetString(40398);
					html = html.Insert(fromStart, fromTable);
				}
				catch
				{
				}
				try
				{
					// Same cut-and-rebuild as From, with the To addresses, the start marker 40288
					// and the end marker 40560.
					string toStartTag = ResourceStrings.GetString(40288);
					string toEndTag = ResourceStrings.GetString(40560);
					int toStart = html.IndexOf(toStartTag, 0);
					int toEnd = html.IndexOf(toEndTag, toStart);
					toEnd += toEndTag.Length;
					html = html.Remove(toStart, toEnd - toStart);
					string toTable = ResourceStrings.GetString(40617);
                    for (int k = 0; k < message.To.Count; k++)
					{
						string toUser = message.To[k].User;
						string toAddress = message.To[k].Address;
						toTable += ResourceStrings.GetString(40012);
						toTable = toTable + ResourceStrings.GetString(38478) + ResourceStrings.GetString(31618) + toAddress + ResourceStrings.GetString(31618) + ResourceStrings.GetString(4190);
						toTable = toTable + ResourceStrings.GetString(40083) + ResourceStrings.GetString(31618) + toUser + ResourceStrings.GetString(31618) + ResourceStrings.GetString(4190);
						toTable += ResourceStrings.GetString(40138);
					}

					toTable += ResourceStrings.GetString(40560);
					html = html.Insert(toStart, toTable);
				}
				catch
				{
				}
				try
				{
					string subjectStartTag = ResourceStrings.GetString(40714);
					string subjectEndTag = ResourceStrings.GetString(40759);
					int subjectStart = html.IndexOf(subjectStartTag, 0);
					int subjectEnd = html.IndexOf(subjectEndTag, subjectStart);
					subjectEnd += subjectEndTag.Length;
					html = html.Remove(subjectStart, subjectEnd - subjectStart);
					string subjectBlock = string.Empty;
					// The subject comes from mapiMessage. A null subject concatenates as empty, so
					// the marker pair is still written, with only resource 36881 inside.
					subjectBlock = subjectStartTag + ResourceStrings.GetString(36881) + mapiMessage.Subject + subjectEndTag;
					html = html.Insert(subjectStart, subjectBlock);
				}
				catch
				{
				}
				try
				{
					// The same DeliveryTime text goes into three marker pairs, each replaced by
					// its own search, remove and insert step.
					string sentStartTag = ResourceStrings.GetString(40808);
					string sentEndTag = ResourceStrings.GetString(40853);
					int sentStart = html.IndexOf(sentStartTag, 0);
					int sentEnd = html.IndexOf(sentEndTag, sentStart);
					sentEnd += sentEndTag.Length;
					html = html.Remove(sentStart, sentEnd - sentStart);
                    // The parts are printed with no zero padding, so an hour of 9 and a minute of
                    // 7 appear as 9 and 7. Resource 15145 joins the date parts, 32025 separates
                    // date from time, and 32022 joins the time parts.
                    string sentText = mapiMessage.DeliveryTime.Year.ToString() + ResourceStrings.GetString(15145) + mapiMessage.DeliveryTime.Month.ToString() + ResourceStrings.GetString(15145) + mapiMessage.DeliveryTime.Day.ToString() + ResourceStrings.GetString(32025) + mapiMessage.DeliveryTime.Hour.ToString() + ResourceStrings.GetString(32022) + mapiMessage.DeliveryTime.Minute.ToString() + ResourceStrings.GetString(32022) + mapiMessage.DeliveryTime.Second.ToString();
					string sentBlock = string.Empty;
					sentBlock = sentStartTag + ResourceStrings.GetString(36881) + sentText + sentEndTag;
					html = html.Insert(sentStart, sentBlock);
				}
				catch
				{
				}
				try
				{
					string sentExStartTag = ResourceStrings.GetString(40902);
					string sentExEndTag = ResourceStrings.GetString(40957);
					int sentExStart = html.IndexOf(sentExStartTag, 0);
					int sentExEnd = html.IndexOf(sentExEndTag, sentExStart);
					sentExEnd += sentExEndTag.Length;
					html = html.Remove(sentExStart, sentExEnd - sentExStart);
                    string sentExText = mapiMessage.DeliveryTime.Year.ToString() + ResourceStrings.GetString(15145) + mapiMessage.DeliveryTime.Month.ToString() + ResourceStrings.GetString(15145) + mapiMessage.DeliveryTime.Day.ToString() + ResourceStrings.GetString(32025) + mapiMessage.DeliveryTime.Hour.ToString() + ResourceStrings.GetString(32022) + mapiMessage.DeliveryTime.Minute.ToString() + ResourceStrings.GetString(32022) + mapiMessage.DeliveryTime.Second.ToString();
					string sentExBlock = string.Empty;
					sentExBlock = sentExStartTag + ResourceStrings.GetString(36881) + sentExText + sentExEndTag;
					html = html.Insert(sentExStart, sentExBlock);
				}
				catch
				{
				}
				try
				{
					string dateStartTag = ResourceStrings.GetString(41016);
					string dateEndTag = ResourceStrings.GetString(41063);
					int dateStart = html.IndexOf(dateStartTag, 0);
					int dateEnd = html.IndexOf(dateEndTag, dateStart);
					dateEnd += dateEndTag.Length;
					html = html.Remove(dateStart, dateEnd - dateStart);
                    string dateText = mapiMessage.DeliveryTime.Year.ToString() + ResourceStrings.GetString(15145) + mapiMessage.DeliveryTime.Month.ToString() + ResourceStrings.GetString(15145) + mapiMessage.DeliveryTime.Day.ToString() + ResourceStrings.GetString(32025) + mapiMessage.DeliveryTime.Hour.ToString() + ResourceStrings.GetString(32022) + mapiMessage.DeliveryTime.Minute.ToString() + ResourceStrings.GetString(32022) + mapiMessage.DeliveryTime.Second.ToString();
					string dateBlock = string.Empty;
					dateBlock = dateStartTag + ResourceStrings.GetString(36881) + dateText + dateEndTag;
					html = html.Insert(dateStart, dateBlock);
				}
				catch
				{
				}

				// Only HTML bodies get this step. It replaces the span from resource 41114 to
				// 41157 with those markers around resource 41204.
				if (mapiMessage.BodyType == BodyContentType.Html)
				{
					try
					{
						string editorStartTag = ResourceStrings.GetString(41114);
						string editorEndTag = ResourceStrings.GetString(41157);
						int editorStart = html.IndexOf(editorStartTag, 0);
						int editorEnd = html.IndexOf(editorEndTag, editorStart);
						editorEnd += editorEndTag.Length;
						html = html.Remove(editorStart, editorEnd - editorStart);
						string editorBlock = editorStartTag + ResourceStrings.GetString(41204) + editorEndTag;
						html = html.Insert(editorStart, editorBlock);
					}
					catch
					{
					}
				}

				// The finished string is written as UTF-8 over the copied template. This write
				// sits outside the section handlers, so a failure here reaches the caller.
				File.WriteAllBytes(strSavedEMLPath, Encoding.UTF8.GetBytes(html));
			}
			catch
			{
				// throw without an operand rethrows the original exception with its stack trace.
				// Failures of the copy, read or write therefore surface, while failures of single
				// sections above stay silent.
				throw;
			}
		}
    }
}
