/*
 * Converts each listed source file into a destination folder under the path typed in
 * destinationTextBox, creating folders as it goes, and then passes the file index and that folder
 * to ReadFolderStructure with a mode number: 22 in actocsv and 2 in btopst. Both methods walk
 * srcMboxFiles in order, stop early once isCancelled is set, and swallow per-file exceptions so
 * the remaining files still run. Subfolders mirror each file's path relative to
 * strSourceDirectory, which is cut off the front by length, so every listed path is expected to
 * start with that directory. After the loop, actocsv also runs cleanup steps through
 * del_duplicate_email_id, FMove and MoveFiles2Other. Both methods then report the outcome through
 * sendFileName and top-most message boxes, and start external processes for the report and output
 * path.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace PSTConverterWizard
{
	public partial class MainWindow : Form
	{
		/// <summary>
		/// Chooses one of three destination layouts per file from two flags, reads the file with
		/// mode 22, and then moves and deletes the helper data under the destination before
		/// reporting.
		/// </summary>
		private void actocsv()
		{
			try
			{
				// Adding one skips the separator after the root, so root C:\Data (7 chars) and
				// file C:\Data\A\B.act give the relative path A\B.act starting at index 8.
				int iInputPathLength = this.strSourceDirectory.Length;
				string strMessage;
				string folderpath;
				string strReportPath;
				int i = 0;
				while (i < this.srcMboxFiles.Count)
				{
					try
					{
						// Cancellation is checked only before each file, so work already handed to
						// ReadFolderStructure is not undone.
						if (this.isCancelled)
						{
							break;
						}
						string strBaseName = string.Empty;
						// The name after the last backslash, minus its last extension, becomes the
						// base name, so C:\Data\A\Contact.act gives Contact; a path with no
						// backslash leaves it empty.
						int iIndex = this.srcMboxFiles[i].ToString().LastIndexOf('\\');
						if (iIndex != -1)
						{
							strBaseName = this.srcMboxFiles[i].ToString().Substring(iIndex + 1);
							iIndex = strBaseName.LastIndexOf('.');
							if (iIndex != -1)
							{
								strBaseName = strBaseName.Substring(0, iIndex);
							}
						}
						// With neither flag set, the default layout applies: Output under the
						// destination, then the source folder's name, then the mirrored relative
						// folders.
						bool blToConverterFolder = false;
						bool blToOutputSubfolder = false;
						try
						{
							if (strBaseName.ToLower().EndsWith("Products*.act") || strBaseName.ToLower().EndsWith("Slices*.act") || strBaseName.ToLower().EndsWith("Diary*.act") || strBaseName.ToLower().EndsWith("Groups Data*.act"))
							{
								blToOutputSubfolder = true;
							}
							else if (strBaseName.ToLower().EndsWith("Contact*.act") || strBaseName.ToLower().EndsWith("Contact2*.act") || strBaseName.ToLower().EndsWith("Opportunity*.act") || strBaseName.ToLower().EndsWith("Company*.act") || strBaseName.ToLower().EndsWith("Troubles & RMAs*.act") || strBaseName.ToLower().EndsWith("Default*.act"))
							{
								blToConverterFolder = true;
							}
						}
						catch
						{
						}
						string strDestination = string.Empty;
						string strSubfolder = string.Empty;
						// Only the last segment of the source root is kept, so C:\Data gives Data;
						// a root with no backslash falls through to the bare destination text.
						iIndex = this.strSourceDirectory.LastIndexOf('\\');
						if (iIndex != -1)
						{
							strSubfolder = this.strSourceDirectory.Substring(iIndex + 1);
							strDestination = strSubfolder;
							// Folder-creation failures are swallowed here, and the computed path
							// is still passed on to ReadFolderStructure.
							try
							{
								if (blToConverterFolder)
								{
									// Every file in this group shares one flat folder, with no
									// mirrored subfolders.
									strDestination = this.destinationTextBox.Text + "\\Outlook ACT to CSV Converter";
									if (!Directory.Exists(strDestination))
									{
										Directory.CreateDirectory(strDestination);
									}
								}
								else if (blToOutputSubfolder)
								{
									string strRelativePath = string.Empty;
									try
									{
										// For relative path A\B\Diary.act this yields A\B\Diary; a
										// failed cut leaves it empty.
										strRelativePath = this.srcMboxFiles[i].ToString().Substring(iInputPathLength + 1);
										if (strRelativePath.Length > 5)
										{
											if (strRelativePath.Substring(strRelativePath.Length - 4, 4) == ".act")
											{
												strRelativePath = strRelativePath.Replace(".act", "");
											}
										}
									}
									catch
									{
										strRelativePath = string.Empty;
									}
									try
									{
										string strParentPath = string.Empty;
										// Only the parent part is kept, so A\B\Diary becomes A\B;
										// a file directly in the root gives an empty string, and
										// the destination ends in Output\ with a trailing
										// separator.
										int iLastSlash = strRelativePath.LastIndexOf('\\');
										if (iLastSlash != -1)
										{
											strParentPath = strRelativePath.Substring(0, iLastSlash);
										}
										strRelativePath = strParentPath;
									}
									catch
									{
									}
									strSubfolder = strRelativePath;
									strDestination = this.destinationTextBox.Text + "\\Output";
									strDestination = strDestination + "\\" + strSubfolder;
									if (!Directory.Exists(strDestination))
									{
										Directory.CreateDirectory(strDestination);
									}
								}
								else
								{
									// For destination D:\Out and source C:\Data, this gives
									// D:\Out\Output\Data.
									strDestination = this.destinationTextBox.Text + "\\Output\\" + strDestination;
									if (!Directory.Exists(strDestination))
									{
										Directory.CreateDirectory(strDestination);
									}
								}
							}
							catch
							{
							}
						}
						else
						{
							strDestination = this.destinationTextBox.Text;
						}
						// Only the default layout appends mirrored folders; the two flagged
						// layouts already have their final path.
						if (!blToConverterFolder && !blToOutputSubfolder)
						{
							string strRelativePath = string.Empty;
							try
							{
								strRelativePath = this.srcMboxFiles[i].ToString().Substring(iInputPathLength + 1);
								if (strRelativePath.Length > 5)
								{
									if (strRelativePath.Substring(strRelativePath.Length - 4, 4) == ".act")
									{
										strRelativePath = strRelativePath.Replace(".act", "");
									}
								}
							}
							catch
							{
								strRelativePath = string.Empty;
							}
							// iIndex is reused as the loop condition: the root's backslash only
							// lets the loop start, and inside the loop it holds the next backslash
							// in the remaining relative path.
							iIndex = this.strSourceDirectory.LastIndexOf('\\');
							if (iIndex != -1)
							{
								while (iIndex != -1)
								{
									// Tracing A\B\Contact: the first pass appends A, the second
									// appends B, and Contact is left for the final branch; both
									// branches append the folder name, and only the missing-folder
									// branch creates it.
									iIndex = strRelativePath.IndexOf('\\');
									if (iIndex != -1)
									{
										string strFolderName = strRelativePath.Substring(0, iIndex);
										if (!Directory.Exists(strDestination + "\\" + strFolderName))
										{
											strDestination = strDestination + "\\" + strFolderName;
											Directory.CreateDirectory(strDestination);
										}
										else
										{
											strDestination = strDestination + "\\" + strFolderName;
										}
										strRelativePath = strRelativePath.Remove(0, iIndex + 1);
									}
									else
									{
										if (strRelativePath.ToLower().EndsWith("Products*.act") || strRelativePath.ToLower().EndsWith("Slices*.act") || strRelativePath.ToLower().EndsWith("Diary*.act") || strRelativePath.ToLower().EndsWith("Groups Data*.act") || strRelativePath.ToLower().EndsWith("Contact*.act") || strRelativePath.ToLower().EndsWith("Contact2*.act") || strRelativePath.ToLower().EndsWith("Opportunity*.act") || strRelativePath.ToLower().EndsWith("Company*.act") || strRelativePath.ToLower().EndsWith("Troubles & RMAs*.act") || strRelativePath.ToLower().EndsWith("Default*.act") || strRelativePath.ToLower().EndsWith(""))
										{
											// The file's own name, without .act, becomes the
											// innermost folder, so C:\Data\A\Contact.act ends at
											// D:\Out\Output\Data\A\Contact.
											string strFolderName = strRelativePath;
											if (!Directory.Exists(strDestination + "\\" + strFolderName))
											{
												strDestination = strDestination + "\\" + strFolderName;
												Directory.CreateDirectory(strDestination);
											}
											else
											{
												strDestination = strDestination + "\\" + strFolderName;
											}
										}
										// Leaving after the last segment ends the walk; without it
										// the loop would repeat on a path that has no backslash
										// left.
										break;
									}
								}
							}
						}
						// Only the index, the computed folder and the source path are passed;
						// every other argument is null or empty.
						this.ReadFolderStructure(i, 22, null, null, null, strDestination, this.srcMboxFiles[i].ToString(), "", null, null, null, null);
					}
					catch
					{
					}
					// The counter is outside the per-file try, so a file that throws is skipped
					// rather than retried.
					i++;
				}
				try
				{
					// Each cleanup step has its own try, so a failure in one does not stop the
					// later ones.
					this.del_duplicate_email_id(-3);
					string sourceFileName = this.destinationTextBox.Text + "\\_emails_database";
					string destFileName = this.destinationTextBox.Text + "\\_emails_database_source";
					this.FMove(sourceFileName, destFileName);
				}
				catch
				{
				}
				try
				{
					string strTimestamp = DateTime.Now.ToString("dd_MM_yyyy_hh_mm_ss");
					// The folder name is recoveredfiles_ followed by the local time as
					// day_month_year_hour_minute_second, ending in a backslash.
					string strRecoveredFolderName = "recoveredfiles_" + strTimestamp + "\\";
					string strRecoveredPath = this.destinationTextBox.Text + "\\" + strRecoveredFolderName;
					this.MoveFiles2Other(this.destinationTextBox.Text, strRecoveredPath);
				}
				catch
				{
				}
				try
				{
					string path = this.destinationTextBox.Text + "\\" + "_emails_database_source";
					// This call comes before the recursive delete, while the moved source folder
					// still exists.
					this.del_duplicate_email_id(-2);
					Directory.Delete(path, true);
				}
				catch
				{
				}
				// The wording reflects isCancelled as it stands after the loop, whether the loop
				// finished or stopped early.
				if (this.isCancelled)
				{
					strMessage = "\tConversion Stopped Successfully.";
				}
				else
				{
					strMessage = "\tConversion Done Successfully.";
				}
				// Trim here only tidies the displayed path; the folders above were built from the
				// untrimmed text.
				strMessage = strMessage + "\n\nYour data has been saved at:\n\n" + this.destinationTextBox.Text.Trim();
				try
				{
					string strCsvNote = "\tNote: Please click below-mentioned Output Folder Path to check converted CSV files. The CSV files will only appear in the Output Folder Directory.\n \n" + this.destinationTextBox.Text.Trim();
					this.sendFileName(strCsvNote);
					if (this.isCancelled)
					{
						this.sendFileName("\tConversion Stopped Successfully.\n\n");
					}
					else
					{
						this.sendFileName("\tConversion Done Successfully.\n\n");
					}
				}
				catch
				{
				}
				// folderpath is captured after the cleanup steps, from the same text box used for
				// every destination.
				folderpath = this.destinationTextBox.Text;
				this.adddomino();
				MainWindow.TopMostMessageBox.Show(strMessage, this.messageBoxCaption);
				// An extra notice follows the result box only when hasSourceFolder is set, and
				// blFullTrialSaving picks which of two limitation notices is shown.
				if (this.hasSourceFolder)
				{
					if (this.blFullTrialSaving)
					{
						strMessage = "\tNote: You have purchased 10 Accounts FULL TRIAL VERSION. So, you need to purchase the FULL VERSION for unlimited Account migration between Domino Mailboxes. Please contact sales@vendor.example for further information.\n\nRegards,\nSoftware Admin";
					}
					else
					{
						strMessage = "\tThe converter is currently running the DEMO version, which contains several limitations.\n\t-- Only 50 emails will be converted per folder/label.\n\t-- Only 3 folders/labels will be exported.\n\t-- Attachments will not be exported.\n\nIn addition, we apologize for any inconvenience this might cause. Please contact sales@vendor.example if you want to purchase a full version license.\n\nRegards,\nSoftware Admin";
					}
					MainWindow.TopMostMessageBox.Show(strMessage, this.messageBoxCaption);
				}
				// The report in the installation folder is opened only if it exists.
				strReportPath = this.strInstallationPath + "\\Converter_Report.txt";
				if (File.Exists(strReportPath))
				{
					Process.Start("notepad", strReportPath);
				}
				if (Directory.Exists(folderpath))
				{
					Process.Start("notepad", folderpath);
				}
				try
				{
					// Whatever path chkfile returns is started as a process; any failure is
					// ignored.
					Process.Start(this.chkfile(this.destinationTextBox.Text.Trim()));
				}
				catch
				{
				}
			}
			catch (Exception ex)
			{
				// Anything thrown outside the inner try blocks ends up here, such as a null
				// strSourceDirectory at the first line or a failing Process.Start, and only its
				// message is shown.
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Places every file under the destination folder named after the source root, plus the
		/// mirrored relative path. It reads each file with mode 2 and reports without running any
		/// cleanup steps.
		/// </summary>
		private void btopst()
		{
			try
			{
				int iInputPathLength = this.strSourceDirectory.Length;
				string strMessage;
				string folderpath;
				string strReportPath;
				int i = 0;
				while (i < this.srcMboxFiles.Count)
				{
					try
					{
						if (this.isCancelled)
						{
							break;
						}
						string strDestination = string.Empty;
						string strRootSource = string.Empty;
						int iIndex = this.strSourceDirectory.LastIndexOf('\\');
						if (iIndex != -1)
						{
							strRootSource = this.strSourceDirectory.Substring(iIndex + 1);
							strDestination = strRootSource;
							try
							{
								// A trailing .act on the combined path is removed, so source
								// C:\Data\Box.act with destination D:\Out gives D:\Out\Box; it is
								// checked only when the path is longer than five characters.
								strDestination = this.destinationTextBox.Text + "\\" + strDestination;
								if (strDestination.Length > 5)
								{
									if (strDestination.Substring(strDestination.Length - 4, 4) == ".act")
									{
										strDestination = strDestination.Replace(".act", "");
									}
								}
								if (!Directory.Exists(strDestination))
								{
									Directory.CreateDirectory(strDestination);
								}
							}
							catch
							{
							}
						}
						else
						{
							strDestination = this.destinationTextBox.Text;
						}
						string strRelativePath = string.Empty;
						bool flag = false;
						bool flag2 = false;
						bool flag3 = false;
						// Each flag turns true only when its probed path exists as a file larger
						// than 200 bytes; any probe that throws leaves the remaining flags false.
						try
						{
							string path = string.Concat(this.srcMboxFiles[i], "\\", "");
							if (File.Exists(path) && new FileInfo(path).Length > 200L)
							{
								flag = true;
							}
							string path3 = string.Concat(this.srcMboxFiles[i], "\\", "");
							if (File.Exists(path3) && new FileInfo(path3).Length > 200L)
							{
								flag2 = true;
							}
							string path4 = string.Concat(this.srcMboxFiles[i], "\\", "");
							if (File.Exists(path4) && new FileInfo(path4).Length > 200L)
							{
								flag3 = true;
							}
						}
						catch
						{
						}
						try
						{
							// The relative path is derived as in actocsv: the root prefix and its
							// separator are cut, and .act is removed from the end.
							strRelativePath = this.srcMboxFiles[i].ToString().Substring(iInputPathLength + 1);
							if (strRelativePath.Length > 5)
							{
								if (strRelativePath.Substring(strRelativePath.Length - 4, 4) == ".act")
								{
									strRelativePath = strRelativePath.Replace(".act", "");
								}
							}
						}
						catch
						{
							strRelativePath = string.Empty;
						}
						iIndex = this.strSourceDirectory.LastIndexOf('\\');
						if (iIndex != -1)
						{
							// The same folder walk as in actocsv builds one folder per path
							// segment under the root-named destination.
							while (iIndex != -1)
							{
								iIndex = strRelativePath.IndexOf('\\');
								if (iIndex != -1)
								{
									string strFolderName = strRelativePath.Substring(0, iIndex);
									if (!Directory.Exists(strDestination + "\\" + strFolderName))
									{
										strDestination = strDestination + "\\" + strFolderName;
										Directory.CreateDirectory(strDestination);
									}
									else
									{
										strDestination = strDestination + "\\" + strFolderName;
									}
									strRelativePath = strRelativePath.Remove(0, iIndex + 1);
								}
								else
								{
									if (strRelativePath.ToLower().EndsWith("Products*.act") || strRelativePath.ToLower().EndsWith("Slices*.act") || strRelativePath.ToLower().EndsWith("Diary*.act") || strRelativePath.ToLower().EndsWith("Groups Data*.act") || strRelativePath.ToLower().EndsWith("Contact*.act") || strRelativePath.ToLower().EndsWith("Contact2*.act") || strRelativePath.ToLower().EndsWith("Opportunity*.act") || strRelativePath.ToLower().EndsWith("Company*.act") || strRelativePath.ToLower().EndsWith("Troubles & RMAs*.act") || strRelativePath.ToLower().EndsWith("Default*.act") || strRelativePath.ToLower().EndsWith("") || flag || flag2 || flag3)
									{
										string strFolderName = strRelativePath;
										if (!Directory.Exists(strDestination + "\\" + strFolderName))
										{
											strDestination = strDestination + "\\" + strFolderName;
											Directory.CreateDirectory(strDestination);
										}
										else
										{
											strDestination = strDestination + "\\" + strFolderName;
										}
									}
									// Ends the walk once the last segment has been handled.
									break;
								}
							}
						}
						// Mode 2 distinguishes this read from the mode 22 used by actocsv.
						this.ReadFolderStructure(i, 2, null, null, null, strDestination, this.srcMboxFiles[i].ToString(), "", null, null, null, null);
					}
					catch
					{
					}
					i++;
				}
				// Reporting starts right after the loop, with no duplicate removal, move or delete
				// of the helper data.
				if (this.isCancelled)
				{
					strMessage = "\tConversion Stopped Successfully.";
				}
				else
				{
					strMessage = "\tConversion Done Successfully.";
				}
				strMessage = strMessage + "\n\nYour data has been saved at:\n\n" + this.destinationTextBox.Text.Trim();
				try
				{
					string strCsvNote = "\tNote: Please click below-mentioned Output Folder Path to check converted CSV files. The CSV files will only appear in the Output Folder Directory.\n \n" + this.destinationTextBox.Text.Trim();
					this.sendFileName(strCsvNote);
					if (this.isCancelled)
					{
						this.sendFileName("\tConversion Stopped Successfully.\n\n");
					}
					else
					{
						this.sendFileName("\tConversion Done Successfully.\n\n");
					}
				}
				catch
				{
				}
				folderpath = this.destinationTextBox.Text;
				this.adddomino();
				MainWindow.TopMostMessageBox.Show(strMessage, this.messageBoxCaption);
				if (this.hasSourceFolder)
				{
					if (this.blFullTrialSaving)
					{
						strMessage = "\tNote: You have purchased 10 Accounts FULL TRIAL VERSION. So, you need to purchase the FULL VERSION for unlimited Account migration between Domino Mailboxes. Please contact sales@vendor.example for further information.\n\nRegards,\nSoftware Admin";
					}
					else
					{
						strMessage = "\tThe converter is currently running the DEMO version, which contains several limitations.\n\t-- Only 50 emails will be converted per folder/label.\n\t-- Only 3 folders/labels will be exported.\n\t-- Attachments will not be exported.\n\nIn addition, we apologize for any inconvenience this might cause. Please contact sales@vendor.example if you want to purchase a full version license.\n\nRegards,\nSoftware Admin";
					}
					MainWindow.TopMostMessageBox.Show(strMessage, this.messageBoxCaption);
				}
				// The report and output-path steps match actocsv, and a missing report file is
				// skipped.
				strReportPath = this.strInstallationPath + "\\Converter_Report.txt";
				if (File.Exists(strReportPath))
				{
					Process.Start("notepad", strReportPath);
				}
				if (Directory.Exists(folderpath))
				{
					Process.Start("notepad", folderpath);
				}
				try
				{
					Process.Start(this.chkfile(this.destinationTextBox.Text.Trim()));
				}
				catch
				{
				}
			}
			catch (Exception ex)
			{
				// Errors outside the per-file and reporting try blocks are shown as a plain
				// message box.
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}
	}
}
