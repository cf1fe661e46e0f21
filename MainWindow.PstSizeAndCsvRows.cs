/*
 * Splits migration output across numbered PST files once the open file passes a size threshold,
 * and turns MAPI messages, calendar items and contacts into comma-separated rows of double-quoted
 * fields. CheckPstSize works on shared form state. It reads currentFilePath, and on rollover it
 * disposes currentStorage, raises folderIndex, creates the next file from basePath and names its
 * store from displayNameBase. It then points pstFolderInfo and the caller's ref folder at the path
 * rebuilt in the new file, so later writes land there. The three row builders use none of that
 * state: each reads one property at a time and writes an empty quoted field when a read throws, so
 * a missing value still fills its column.
 */
using Aspose.Email.Storage.Pst;
using System;
using System.IO;
using System.Windows.Forms;
using MailAuth;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
		/// <summary>
		/// Compares the size of the file at currentFilePath with a threshold and acts only when the
		/// file is larger: it starts the next numbered file and rebuilds strCurrentFolder under a
		/// top folder named after the source file. On return folderInfo_Write points at the deepest
		/// folder of that path in the new file. When no rollover happens, folderInfo_Write is left
		/// untouched. folderInfo supplies the container class for the last path segment. A failure
		/// while adding or finding the folders is swallowed, so the call ends with the folder
		/// reached so far; any other failure, such as the next file not being created after the old
		/// storage was disposed, goes to the caller.
		/// </summary>
		public void CheckPstSize(ref FolderInfo folderInfo_Write, string strTreePath, string strCurrentFolder, FolderInfo folderInfo)
		{
			try
			{
				// Length is read from disk on each call, so the check sees the current size. If
				// the file does not exist, Length throws and the exception goes to the caller.
				FileInfo fileInfo = new FileInfo(this.currentFilePath);
				// Threshold in bytes, chosen by pstSizeLimitIndex: 0 gives 2,147,483,648 (2 GiB), 1
				// gives 5,368,709,120 (5 GiB) and 2 gives 10,737,418,240 (10 GiB). Any other value
				// keeps the 2 GiB default set here.
				long sizeLimit = 2147483648L;
				if (this.pstSizeLimitIndex == 0)
				{
					sizeLimit = 2147483648L;
				}
				else if (this.pstSizeLimitIndex == 1)
				{
					sizeLimit = 5368709120L;
				}
				else if (this.pstSizeLimitIndex == 2)
				{
					sizeLimit = 10737418240L;
				}
				// The test is strictly greater: with pstSizeLimitIndex 0, a file of exactly
				// 2,147,483,648 bytes does not roll over, but one more byte does.
				if (fileInfo.Length > sizeLimit)
				{
					this.isConverting = true;
					// folderIndex numbers the new files, so it is raised before the name is built;
					// if it starts at 0, the first rollover produces number 1.
					this.folderIndex++;
					// The old storage is released before currentStorage is overwritten; otherwise
					// its handle would stay open with no reference left to dispose it.
					this.currentStorage.Dispose();
					string pathToFile = this.basePath;
					// Drops the last four characters of basePath, such as a dot and a three-letter
					// extension; basePath must be at least four characters long.
					pathToFile = pathToFile.Remove(pathToFile.Length - 4, 4);
					// The new name is the trimmed base, then the 8026 text, the index and the
					// 17697 text, e.g. a base ending in mail with index 3 gives mail, the 8026
					// text, 3, then the 17697 text. Each name is built from basePath and not from
					// the previous file, so numbers never stack.
					pathToFile = pathToFile + ResourceStrings.GetString(8026) + this.folderIndex.ToString() + ResourceStrings.GetString(17697);
					// currentFilePath moves to the new file, so the next size check measures that
					// file and not the full one.
					this.currentFilePath = pathToFile;
					this.currentStorage = PersonalStorage.Create(pathToFile, FileFormatVersion.Unicode);
					// The store display name gets the same 8026 text and index appended to
					// displayNameBase, so each file shows a distinct name.
					string displayName = this.displayNameBase + ResourceStrings.GetString(8026) + this.folderIndex.ToString();
					this.currentStorage.Store.ChangeDisplayName(displayName);
					string topFolderName = string.Empty;
					// Takes the source file name after the last backslash and drops its last four
					// characters, e.g. a path ending in \archive.ost yields archive. With no
					// backslash the name stays empty.
					int slashIndex = this.originalFilePath.LastIndexOf('\\');
					if (slashIndex != -1)
					{
						topFolderName = this.originalFilePath.Substring(slashIndex + 1);
						topFolderName = topFolderName.Substring(0, topFolderName.Length - 4);
					}
					// The top folder in the new file is named after the source file, and
					// pstFolderInfo records it. If AddSubFolder throws, folderInfo_Write keeps the
					// value the caller passed and the walk below starts from there.
					try
					{
						folderInfo_Write = this.currentStorage.RootFolder.AddSubFolder(topFolderName);
						this.pstFolderInfo = folderInfo_Write;
					}
					catch
					{
					}
					try
					{
						// Walks strCurrentFolder one backslash-separated segment at a time,
						// reusing a subfolder that already exists and creating it otherwise.
						// Example: for Inbox\Projects\Alpha it finds or adds Inbox, then Projects
						// under Inbox, then handles Alpha as the final segment.
						string remainingPath = strCurrentFolder;
						// Any value other than -1 enters the loop; the first pass sets the real
						// index.
						slashIndex = 1;
						while (slashIndex != -1)
						{
							slashIndex = remainingPath.IndexOf('\\');
							if (slashIndex != -1)
							{
								string segment = remainingPath.Substring(0, slashIndex);
								FolderInfo subFolder = folderInfo_Write.GetSubFolder(segment);
								if (subFolder == null)
								{
									folderInfo_Write = folderInfo_Write.AddSubFolder(segment);
								}
								else
								{
									folderInfo_Write = subFolder;
								}
								// Removes the segment and its backslash, so the next pass sees the
								// rest of the path.
								remainingPath = remainingPath.Remove(0, slashIndex + 1);
							}
							else
							{
								// Final segment: only this folder is given a container class, and
								// the class is taken from the source folder.
								FolderInfo finalSubFolder = folderInfo_Write.GetSubFolder(remainingPath);
								if (finalSubFolder == null)
								{
									// IndexOf(..., 0) == 0 is a prefix test, so any container
									// class beginning with the 31282 text gets that text as its
									// class, while the 31305 text must match exactly. A null
									// ContainerClass throws here, and the catch leaves
									// folderInfo_Write at the parent folder.
									if (folderInfo.ContainerClass.IndexOf(ResourceStrings.GetString(31282), 0) == 0)
									{
										folderInfo_Write = folderInfo_Write.AddSubFolder(remainingPath, ResourceStrings.GetString(31282));
									}
									else if (folderInfo.ContainerClass == ResourceStrings.GetString(31305))
									{
										folderInfo_Write = folderInfo_Write.AddSubFolder(remainingPath, ResourceStrings.GetString(31305));
									}
									else
									{
										// Any container class that matches neither text gets a
										// plain subfolder.
										folderInfo_Write = folderInfo_Write.AddSubFolder(remainingPath);
									}
								}
								else
								{
									folderInfo_Write = finalSubFolder;
								}
								// The loop ends only here; IndexOf returning -1 marks the final
								// segment.
								break;
							}
						}
					}
					catch
					{
					}
				}
			}
			catch
			{
				throw;
			}
		}

        /// <summary>
        /// Builds six fields in this order: delivery time, subject, body, sender address, To
        /// display and Cc display. Each field is quoted and followed by a comma, so the row ends
        /// with a comma. Each property is read in its own try, and a throw writes "" in its place,
        /// so later fields keep their columns. A double quote in the subject is doubled, so it
        /// stays inside its field; a null subject throws at Replace and gives an empty field.
        /// </summary>
        private string BuildMessageRow(Aspose.Email.Mapi.MapiMessage message)
        {
            string row = string.Empty;
            try
            {
                char quote = '"';
                char comma = ',';
                try
                {
                    // DateTime.ToString() without a format uses the current culture, so the date
                    // text depends on the machine's settings.
                    DateTime deliveryTime = message.DeliveryTime;
                    row = string.Concat(new string[]
                    {
                        row,
                        quote.ToString(),
                        deliveryTime.ToString(),
                        quote.ToString(),
                        comma.ToString()
                    });
                }
                catch
                {
                    row = string.Concat(new string[]
                    {
                        row,
                        quote.ToString(),
                        quote.ToString(),
                        comma.ToString()
                    });
                }
                try
                {
                    row = string.Concat(new string[]
                    {
                        row,
                        quote.ToString(),
                        message.Subject.Replace(quote.ToString(), quote.ToString() + quote.ToString()),
                        quote.ToString(),
                        comma.ToString()
                    });
                }
                catch
                {
                    row = string.Concat(new string[]
                    {
                        row,
                        quote.ToString(),
                        quote.ToString(),
                        comma.ToString()
                    });
                }
                try
                {
                    // Every occurrence of the 31618 text is removed from the body, and the body is
                    // cut to its first 32,500 characters: a 40,000-character body keeps characters
                    // 0 to 32,499. A null Body throws at Replace and yields an empty field.
                    string body = message.Body;
                    body = body.Replace(ResourceStrings.GetString(31618), "");
                    if (body.Length > 32500)
                    {
                        body = body.Remove(32500);
                    }
                    row = string.Concat(new string[]
                    {
                        row,
                        quote.ToString(),
                        body,
                        quote.ToString(),
                        comma.ToString()
                    });
                }
                catch
                {
                    row = string.Concat(new string[]
                    {
                        row,
                        quote.ToString(),
                        quote.ToString(),
                        comma.ToString()
                    });
                }
                try
                {
                    string senderEmailAddress = message.SenderEmailAddress;
                    // Sender, To and Cc all get the same cleanup: the 31618 text is removed and
                    // the 31621 text is replaced by the 31624 text. A null value throws at Replace
                    // and gives an empty field.
                    senderEmailAddress = senderEmailAddress.Replace(ResourceStrings.GetString(31618), "");
                    senderEmailAddress = senderEmailAddress.Replace(ResourceStrings.GetString(31621), ResourceStrings.GetString(31624));
                    row = string.Concat(new string[]
                    {
                        row,
                        quote.ToString(),
                        senderEmailAddress,
                        quote.ToString(),
                        comma.ToString()
                    });
                }
                catch
                {
                    row = string.Concat(new string[]
                    {
                        row,
                        quote.ToString(),
                        quote.ToString(),
                        comma.ToString()
                    });
                }
                try
                {
                    string displayTo = message.DisplayTo;
                    displayTo = displayTo.Replace(ResourceStrings.GetString(31618), "");
                    displayTo = displayTo.Replace(ResourceStrings.GetString(31621), ResourceStrings.GetString(31624));
                    row = string.Concat(new string[]
                    {
                        row,
                        quote.ToString(),
                        displayTo,
                        quote.ToString(),
                        comma.ToString()
                    });
                }
                catch
                {
                    row = string.Concat(new string[]
                    {
                        row,
                        quote.ToString(),
                        quote.ToString(),
                        comma.ToString()
                    });
                }
                try
                {
                    string displayCc = message.DisplayCc;
                    displayCc = displayCc.Replace(ResourceStrings.GetString(31618), "");
                    displayCc = displayCc.Replace(ResourceStrings.GetString(31621), ResourceStrings.GetString(31624));
                    row = string.Concat(new string[]
                    {
                        row,
                        quote.ToString(),
                        displayCc,
                        quote.ToString(),
                        comma.ToString()
                    });
                }
                catch
                {
                    row = string.Concat(new string[]
                    {
                        row,
                        quote.ToString(),
                        quote.ToString(),
                        comma.ToString()
                    });
                }
            }
            catch
            {
            }
            // Only a throw inside one of the catch blocks reaches the outer catch; the row built
            // up to that point is returned as it is.
            return row;
        }

		/// <summary>
		/// Builds twelve comma-terminated columns: subject, start, end, all-day flag, reminder
		/// flag, reminder file parameter, two empty unquoted columns, billing, first category,
		/// location and mileage. As with messages, each read sits in its own try, and a throw gives
		/// "".
		/// </summary>
		private string BuildCalendarRow(Aspose.Email.Mapi.MapiCalendar calendar)
		{
			string row = string.Empty;
			try
			{
				char quote = '"';
				char comma = ',';
				try
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						calendar.Subject.Replace(quote.ToString(), quote.ToString() + quote.ToString()),
						quote.ToString(),
						comma.ToString()
					});
				}
				catch
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				try
				{
					// The value goes through Convert.ToDateTime and then the culture-dependent
					// ToString; if the conversion fails, the column is left empty.
					DateTime startDate = Convert.ToDateTime(calendar.StartDate);
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						startDate.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				catch
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				try
				{
					DateTime endDate = Convert.ToDateTime(calendar.EndDate);
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						endDate.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				catch
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				try
				{
					// bool.ToString() writes True or False.
					bool isAllDay = calendar.IsAllDay;
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						isAllDay.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				catch
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				try
				{
					// The reminder flag is written as one of two resource texts, 31627 when the
					// reminder is set and 31632 when it is not, instead of True or False.
					if (calendar.ReminderSet)
					{
						row = string.Concat(new string[]
						{
							row,
							quote.ToString(),
							ResourceStrings.GetString(31627),
							quote.ToString(),
							comma.ToString()
						});
					}
					else
					{
						row = string.Concat(new string[]
						{
							row,
							quote.ToString(),
							ResourceStrings.GetString(31632),
							quote.ToString(),
							comma.ToString()
						});
					}
				}
				catch
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				try
				{
					string reminderFileParameter = calendar.ReminderFileParameter;
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						reminderFileParameter,
						quote.ToString(),
						comma.ToString()
					});
				}
				catch
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				// Two bare commas add the two empty, unquoted columns between the reminder file
				// parameter and billing.
				row += comma.ToString();
				row += comma.ToString();
				try
				{
					string billing = calendar.Billing;
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						billing,
						quote.ToString(),
						comma.ToString()
					});
				}
				catch
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				try
				{
					// Only the first category is kept; a null or empty array throws and gives an
					// empty field.
					string[] categories = calendar.Categories;
					string firstCategory = categories[0];
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						firstCategory,
						quote.ToString(),
						comma.ToString()
					});
				}
				catch
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				try
				{
					string location = calendar.Location.Replace(quote.ToString(), quote.ToString() + quote.ToString());
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						location,
						quote.ToString(),
						comma.ToString()
					});
				}
				catch
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				try
				{
					string mileage = calendar.Mileage;
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						mileage,
						quote.ToString(),
						comma.ToString()
					});
				}
				catch
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
			}
			catch
			{
			}
			return row;
		}
		/// <summary>
		/// Builds a fixed contact row of 78 columns, each ending in a comma. Real values come from
		/// the name, company, work and home address, phones, first e-mail, gender and notes. The
		/// other columns are bare commas or fixed quoted texts, and their positions must not move,
		/// because every later column shifts with them. For example, the first e-mail address is
		/// column 58 and the notes are column 78.
		/// </summary>
		private string BuildContactRow(Aspose.Email.Mapi.MapiContact contact)
		{
			string row = string.Empty;
			try
			{
				char quote = '"';
				char comma = ',';
				try
				{
					// The five name parts share one try, and the catch writes all five empties;
					// that keeps the count right when the throw comes at the first read, such as a
					// null NameInfo. A single null part never reaches the catch, because Concat
					// writes it as empty.
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.NameInfo.DisplayNamePrefix,
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.NameInfo.GivenName,
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.NameInfo.MiddleName,
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.NameInfo.Surname,
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.NameInfo.Generation,
						quote.ToString(),
						comma.ToString()
					});
				}
				catch
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				try
				{
					// Company, department and title fill columns 6 to 8, and the catch writes
					// three empties.
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.ProfessionalInfo.CompanyName,
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.ProfessionalInfo.DepartmentName,
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.ProfessionalInfo.Title,
						quote.ToString(),
						comma.ToString()
					});
				}
				catch
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				try
				{
					// The work street is column 9, and the next two bare commas are columns 10 and
					// 11. City, state or province, postal code and country then fill columns 12 to
					// 15.
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.PhysicalAddresses.WorkAddress.Street,
						quote.ToString(),
						comma.ToString()
					});
				}
				catch
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				row += comma.ToString();
				row += comma.ToString();
				try
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.PhysicalAddresses.WorkAddress.City,
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.PhysicalAddresses.WorkAddress.StateOrProvince,
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.PhysicalAddresses.WorkAddress.PostalCode,
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.PhysicalAddresses.WorkAddress.Country,
						quote.ToString(),
						comma.ToString()
					});
				}
				catch
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				try
				{
					// The home address repeats the work layout: street in column 16, two empties,
					// then city to country in columns 19 to 22.
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.PhysicalAddresses.HomeAddress.Street,
						quote.ToString(),
						comma.ToString()
					});
				}
				catch
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				row += comma.ToString();
				row += comma.ToString();
				try
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.PhysicalAddresses.HomeAddress.City,
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.PhysicalAddresses.HomeAddress.StateOrProvince,
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.PhysicalAddresses.HomeAddress.PostalCode,
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.PhysicalAddresses.HomeAddress.Country,
						quote.ToString(),
						comma.ToString()
					});
				}
				catch
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				// Eight empty columns, 23 to 30, come before the business fax.
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				try
				{
					// Business fax and business phone fill columns 31 and 32, and the two-field
					// catch keeps both columns.
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.ElectronicAddresses.BusinessFax.FaxNumber,
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.Telephones.BusinessTelephoneNumber,
						quote.ToString(),
						comma.ToString()
					});
				}
				catch
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				// Five empties fill columns 33 to 37. The home phone follows in 38, then two
				// empties, then the mobile number in 41.
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				try
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.Telephones.HomeTelephoneNumber,
						quote.ToString(),
						comma.ToString()
					});
				}
				catch
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				row += comma.ToString();
				row += comma.ToString();
				try
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.Telephones.MobileTelephoneNumber,
						quote.ToString(),
						comma.ToString()
					});
				}
				catch
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				// Seven empties fill columns 42 to 48.
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				// Fixed fields need no try: an explicit empty quoted field goes in 49 and the
				// 31639 text in 50. Two empties follow, then the 31639 text again in 53, then four
				// empties up to 57.
				row = string.Concat(new string[]
				{
					row,
					quote.ToString(),
					"",
					quote.ToString(),
					comma.ToString()
				});
				row = string.Concat(new string[]
				{
					row,
					quote.ToString(),
					ResourceStrings.GetString(31639),
					quote.ToString(),
					comma.ToString()
				});
				row += comma.ToString();
				row += comma.ToString();
				row = string.Concat(new string[]
				{
					row,
					quote.ToString(),
					ResourceStrings.GetString(31639),
					quote.ToString(),
					comma.ToString()
				});
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				try
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						contact.ElectronicAddresses.Email1.EmailAddress,
						quote.ToString(),
						comma.ToString()
					});
				}
				catch
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				// After the e-mail address in 58 come the 31652 text in 59 and an empty quoted
				// field in 60, then six empties up to 66.
				row = string.Concat(new string[]
				{
					row,
					quote.ToString(),
					ResourceStrings.GetString(31652),
					quote.ToString(),
					comma.ToString()
				});
				row = string.Concat(new string[]
				{
					row,
					quote.ToString(),
					"",
					quote.ToString(),
					comma.ToString()
				});
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				try
				{
					// The object[] overload of string.Concat calls ToString on each element, so
					// Gender is written as its text form and a null as empty; this is column 67.
					row = string.Concat(new object[]
					{
						row,
						quote.ToString(),
						contact.PersonalInfo.Gender,
						quote.ToString(),
						comma.ToString()
					});
				}
				catch
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
				// Ten empties fill columns 68 to 77, before the notes.
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				row += comma.ToString();
				try
				{
					// Notes get the same cleanup as a message body: the 31618 text is removed,
					// then the text is cut at 32,500 characters. A null value gives an empty field
					// in column 78.
					string notes = contact.PersonalInfo.Notes;
					notes = notes.Replace(ResourceStrings.GetString(31618), "");
					if (notes.Length > 32500)
					{
						notes = notes.Remove(32500);
					}
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						notes,
						quote.ToString(),
						comma.ToString()
					});
				}
				catch
				{
					row = string.Concat(new string[]
					{
						row,
						quote.ToString(),
						quote.ToString(),
						comma.ToString()
					});
				}
			}
			catch
			{
			}
			// A throw outside the per-field blocks returns the partly built row; no exception
			// leaves the method.
			return row;
		}
    }
}
