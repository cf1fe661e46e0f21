/*
 * Converts each selected mail source by rebuilding its relative folder path under the destination
 * folder and then passing that target folder to ReadFolderStructure. MBOXToPST does only this.
 * MBOXToZip also records a "container" folder for sources that sit under a per-account folder,
 * packs each one into a tar.gz with Chilkat and then deletes the loose folders. Both methods share
 * the form's state: isCancelled is checked before each file, strSourceDirectory and srcMboxFiles
 * define the input, and destinationTextBox.Text is the output root. Both end the same way: they
 * save the run result, show the completion messages, and open the log, the output folder and a
 * URL.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;

namespace PSTConverterWizard
{
	public partial class MainWindow : Form
	{
		/// <summary>
		/// Walks srcMboxFiles in order and builds a target folder for each one. Example: source
		/// "C:\src\Box", file "C:\src\Box\Inbox\Sub.mbox", destination "D:\out". The target becomes
		/// "D:\out\Box", then "D:\out\Box\Inbox", then "D:\out\Box\Inbox\Sub.mbox". Each folder is
		/// created as the path is built.
		/// </summary>
		private void MBOXToPST()
		{
			try
			{
				string strMboxPath = string.Empty;
				//Getting length of selected folder path
				int iInputPathLength = strSourceDirectory.Length;

				// Each file has its own try/catch, so a failure on one source is swallowed and the
				// loop goes on to the next.
				for (int iCurrentMboxFile = 0; iCurrentMboxFile < srcMboxFiles.Count; iCurrentMboxFile++)
				{
					try
					{
						// The cancel flag is only read here. A file already being processed runs
						// to the end before the loop stops.
						if (isCancelled == true)
						{
							break;
						}

						string strMBox = string.Empty;
						// strMBox is the file name without its extension (for example "Sub" from
						// "...\Sub.mbox"). Later steps do not read it.
						int iIndex = srcMboxFiles[iCurrentMboxFile].ToString().LastIndexOf("\\");

						if (iIndex != -1)
						{
							strMBox = srcMboxFiles[iCurrentMboxFile].ToString().Substring(iIndex + 1);
							iIndex = strMBox.LastIndexOf(".");

							if (iIndex != -1)
							{
								strMBox = strMBox.Substring(0, iIndex);
							}
						}

						string strCheckPath = string.Empty;
						string strInputPath = string.Empty;
						// The target root is the destination plus the last segment of the source
						// folder. If the source path has no backslash, the destination itself is
						// used and the folder walk below is skipped.
						iIndex = strSourceDirectory.LastIndexOf("\\");

						if (iIndex != -1)
						{
							strInputPath = strSourceDirectory.Substring(iIndex + 1);
							strCheckPath = strInputPath;

							//creating root directory if it's not already exist
							try
							{
								// Errors while creating the root folder are ignored. The path is
								// still used as the base for the subfolders.
								strCheckPath = (destinationTextBox.Text + "\\" + strCheckPath);

								if (!Directory.Exists(strCheckPath))
								{
									Directory.CreateDirectory(strCheckPath);
								}
							}
							catch { }
						}
						else
						{
							strCheckPath = destinationTextBox.Text;
						}
						strMboxPath = string.Empty;
						bool blIMAPSynced1 = false;
						bool blIMAPSynced2 = false;
						bool blPOPSynced1 = false;
						bool blPOPSynced2 = false;
						try
						{
							// A source counts as synced only if it contains one of these marker
							// files and that file is larger than 200 bytes. Such a source is then
							// given a folder even when its name has no mail extension.
							string strPathToIMAPSynced1 = srcMboxFiles[iCurrentMboxFile] + "\\.Imap.synced_uidl";
							if (File.Exists(strPathToIMAPSynced1) && (new FileInfo(strPathToIMAPSynced1).Length > 200))
							{
								blIMAPSynced1 = true;
							}
							string strPathToIMAPSynced2 = srcMboxFiles[iCurrentMboxFile] + "\\.IMAPMail.synced_uidl";
							if (File.Exists(strPathToIMAPSynced2) && (new FileInfo(strPathToIMAPSynced2).Length > 200))
							{
								blIMAPSynced2 = true;
							}
							string strPathToPOPSynced1 = srcMboxFiles[iCurrentMboxFile] + "\\.Pop.synced_uidl";
							if (File.Exists(strPathToPOPSynced1) && (new FileInfo(strPathToPOPSynced1).Length > 200))
							{
								blPOPSynced1 = true;
							}
							string strPathToPOPSynced2 = srcMboxFiles[iCurrentMboxFile] + "\\.POP3Mail.synced_uidl";
							if (File.Exists(strPathToPOPSynced2) && (new FileInfo(strPathToPOPSynced2).Length > 200))
							{
								blPOPSynced2 = true;
							}
						}
						catch
						{

						}
						try
						{
							// Cutting at the source length plus one strips the source folder and
							// its separator, which leaves the relative path. If the file path is
							// no longer than the source folder, Substring throws and the relative
							// path becomes empty.
							strMboxPath = srcMboxFiles[iCurrentMboxFile].ToString().Substring(iInputPathLength + 1);
							if (strMboxPath.Length > 5)
							{
								// Only a trailing "Mail\" triggers this, but Replace then removes
								// every "Mail\" in the relative path, not just the last one.
								if (strMboxPath.Substring(strMboxPath.Length - 5, 5) == @"Mail\")
									strMboxPath = strMboxPath.Replace(@"Mail\", "");
							}
						}
						catch
						{
							strMboxPath = string.Empty;
						}

						// iIndex is reused as the loop control. After this it holds the position
						// of the next backslash in the remaining relative path.
						iIndex = strSourceDirectory.LastIndexOf("\\");
						if (iIndex != -1)
						{
							while (iIndex != -1)
							{
								iIndex = strMboxPath.IndexOf("\\");
								if (iIndex != -1)
								{
									// Each leading segment becomes one folder level under
									// strCheckPath. Whether the folder is created or already
									// exists, strCheckPath moves down into it.
									string strTempDirectory = strMboxPath.Substring(0, iIndex);


									//creating reports directory if it's not already exist
									if (!Directory.Exists(strCheckPath + "\\" + strTempDirectory))
									{
										//creating folder for each mailbox
										strCheckPath = (strCheckPath + "\\" + strTempDirectory);

										Directory.CreateDirectory(strCheckPath);
									}
									else
									{
										strCheckPath = (strCheckPath + "\\" + strTempDirectory);
									}

									// Drops the segment just handled and its backslash, so the
									// next pass sees the following segment.
									strMboxPath = strMboxPath.Remove(0, iIndex + 1);

								}
								else
								{
									// The last segment becomes a folder only if it has one of
									// these mail extensions or a synced marker was found.
									// Otherwise strCheckPath stays at its parent folder.
									if (strMboxPath.ToLower().EndsWith(".mbox") ||
										strMboxPath.ToLower().EndsWith(".mbx") ||
										strMboxPath.ToLower().EndsWith(".mbs") ||
										strMboxPath.ToLower().EndsWith(".dbx") ||
										strMboxPath.ToLower().EndsWith(".mox") ||
										strMboxPath.ToLower().EndsWith(".mb") ||
										strMboxPath.ToLower().EndsWith(".msg") ||
										strMboxPath.ToLower().EndsWith(".thunderbird") ||
										strMboxPath.ToLower().EndsWith(".imap") ||
										strMboxPath.ToLower().EndsWith(".eml") ||
										strMboxPath.ToLower().EndsWith(".emlx") ||
										strMboxPath.ToLower().EndsWith(".mail") || blIMAPSynced1 || blIMAPSynced2 || blPOPSynced1)
									{
										// creating regular folder
										string strTempDirectory = strMboxPath;

										if (!Directory.Exists(strCheckPath + "\\" + strTempDirectory))
										{
											strCheckPath = strCheckPath + "\\" + strTempDirectory;

											Directory.CreateDirectory(strCheckPath);
										}
										else
										{
											strCheckPath = strCheckPath + "\\" + strTempDirectory;
										}
									}
									// This break ends the walk after the last segment. The loop
									// has no other exit, because iIndex is -1 at that point.
									break;
								}
							}
						}
						// Hands over the file index, the built target folder and the full source
						// path. The other arguments are left null or empty for this mode.
						ReadFolderStructure(iCurrentMboxFile, 4, null, null, null, strCheckPath, srcMboxFiles[iCurrentMboxFile].ToString(), "", null, null, null, null);
					}
					catch
					{
					}
				}

				//Disposing Mbox storage
				if (mboxWriter != null)
				{
					// The writer is released after the last file so that a later run starts with a
					// new one.
					mboxWriter.Dispose();
					mboxWriter = null;
				}

				string strMessage;

				if (isCancelled == true)
				{
					// The cancelled text (index 16) or the completed text (index 17) is chosen.
					// The destination path is appended after a blank line.
					strMessage = strMsg[16];
				}
				else
				{
					strMessage = strMsg[17];
				}
				strMessage = strMessage + "\r\n\r\n" + destinationTextBox.Text.Trim();

				try
				{
					// The run log gets a "$testfile-" line with the destination, followed by the
					// same outcome text and the separator. Failures here are ignored.
					SaveRunningResult(@"$testfile-" + destinationTextBox.Text.Trim());
					if (isCancelled == true)
						SaveRunningResult(strMsg[16] + strProcessingSeparator);
					else
						SaveRunningResult(strMsg[17] + strProcessingSeparator);
				}
				catch { }

				// strPath is read before the controls are re-enabled, and it is the folder opened
				// in Explorer below.
				string strPath = destinationTextBox.Text;
				EnableCheckControls();

				TopMostMessageBox.Show(strMessage, messageBoxCaption);

				// A second notice is shown only when hasSourceFolder is set. blFullTrialSaving
				// selects which text is used.
				if (hasSourceFolder == true)
				{
					if (blFullTrialSaving == true)
					{
						strMessage = strMsg[57];
					}
					else
					{
						strMessage = strMsg[46];
					}
					DialogResult dResult2 = TopMostMessageBox.Show(strMessage, messageBoxCaption);
				}

				// The debug log is opened only if the file exists, and likewise the output folder.
				string strLogPath = strInstallationPath + "\\Logs\\Debug.log";
				if (File.Exists(strLogPath))
				{
					Process.Start("explorer.exe", strLogPath);
				}

				if (Directory.Exists(strPath))
				{
					Process.Start("explorer.exe", strPath);
				}

				try
				{
					// The address from GetURL is started through the shell. Any failure to launch
					// it is ignored.
					Process.Start(GetURL(destinationTextBox.Text.Trim()));
				}
				catch
				{

				}
			}
			catch (Exception ex)
			{
				// Only errors outside the per-file block reach this point, for example when
				// strSourceDirectory is null.
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Same folder walk as MBOXToPST, with three additions. Some items are redirected into a
		/// "Common folders" tree. The per-account container folders are tracked. At the end the
		/// output is packed into tar.gz archives and the unpacked folders are deleted.
		/// </summary>
		private void MBOXToZip()
		{
			try
			{
				// strTempList holds container names and strResultList holds the matching folder
				// paths under the destination. The tar step pairs them by index.
				List<string> strTempList = new List<string>();
				List<string> strResultList = new List<string>();

				string strMboxPath = string.Empty;
				//Getting length of selected folder path
				int iInputPathLength = strSourceDirectory.Length;

				string strContainerFolder = string.Empty;
				// strRootFolderName holds the last container that was registered. A run of
				// consecutive files from the same container therefore registers it only once.
				string strRootFolderName = string.Empty;
				// This starts true and turns false the first time a file gives no container
				// anchor. After that, container detection is skipped for all later files.
				bool blSpecialMailFolder = true;
				bool closingDirectory = false;

				for (int iCurrentMboxFile = 0; iCurrentMboxFile < srcMboxFiles.Count; iCurrentMboxFile++)
				{
					try
					{
						if (isCancelled == true)
						{
							break;
						}

						string strMBox = string.Empty;
						int iIndex = srcMboxFiles[iCurrentMboxFile].ToString().LastIndexOf("\\");

						if (iIndex != -1)
						{
							strMBox = srcMboxFiles[iCurrentMboxFile].ToString().Substring(iIndex + 1);
							iIndex = strMBox.LastIndexOf(".");

							if (iIndex != -1)
							{
								strMBox = strMBox.Substring(0, iIndex);
							}
						}

						string strCheckPath = string.Empty;
						string strInputPath = string.Empty;
						iIndex = strSourceDirectory.LastIndexOf("\\");

						if (iIndex != -1)
						{
							strInputPath = strSourceDirectory.Substring(iIndex + 1);
							strCheckPath = strInputPath;

							//creating root directory if it's not already exist
							try
							{
								strCheckPath = (destinationTextBox.Text + "\\" + strCheckPath);

								if (!Directory.Exists(strCheckPath))
								{
									Directory.CreateDirectory(strCheckPath);
								}
							}
							catch { }
						}
						else
						{
							strCheckPath = destinationTextBox.Text;
						}
						strMboxPath = string.Empty;
						bool blIMAPSynced1 = false;
						bool blIMAPSynced2 = false;
						bool blPOPSynced1 = false;
						bool blPOPSynced2 = false;
						try
						{
							string strPathToIMAPSynced1 = srcMboxFiles[iCurrentMboxFile] + "\\.Imap.synced_uidl";
							if (File.Exists(strPathToIMAPSynced1) && (new FileInfo(strPathToIMAPSynced1).Length > 200))
							{
								blIMAPSynced1 = true;
							}
							string strPathToIMAPSynced2 = srcMboxFiles[iCurrentMboxFile] + "\\.IMAPMail.synced_uidl";
							if (File.Exists(strPathToIMAPSynced2) && (new FileInfo(strPathToIMAPSynced2).Length > 200))
							{
								blIMAPSynced2 = true;
							}
							string strPathToPOPSynced1 = srcMboxFiles[iCurrentMboxFile] + "\\.Pop.synced_uidl";
							if (File.Exists(strPathToPOPSynced1) && (new FileInfo(strPathToPOPSynced1).Length > 200))
							{
								blPOPSynced1 = true;
							}
							string strPathToPOPSynced2 = srcMboxFiles[iCurrentMboxFile] + "\\.POP3Mail.synced_uidl";
							if (File.Exists(strPathToPOPSynced2) && (new FileInfo(strPathToPOPSynced2).Length > 200))
							{
								blPOPSynced2 = true;
							}
						}
						catch
						{

						}
						try
						{
							strMboxPath = srcMboxFiles[iCurrentMboxFile].ToString().Substring(iInputPathLength + 1);
							if (strMboxPath.Length > 5)
							{
								if (strMboxPath.Substring(strMboxPath.Length - 5, 5) == @"Mail\")
									strMboxPath = strMboxPath.Replace(@"Mail\", "");
							}
						}
						catch
						{
							strMboxPath = string.Empty;
						}

						iIndex = strSourceDirectory.LastIndexOf("\\");

						// selecting execptional case (for example /backup/name@domain.tld/Mail)
						try
						{
							// If the relative path's parent ends in ".emlx" or ".mail", or a POP
							// marker was found, the last segment is dropped and the item is placed
							// in its parent folder. If there is no backslash, the parent is empty,
							// so with the POP flag the relative path becomes empty and no folders
							// are built.
							string strMboxParentPath = string.Empty;

							int iLastSlash = strMboxPath.LastIndexOf("\\");
							if (iLastSlash != -1)
							{
								strMboxParentPath = strMboxPath.Substring(0, iLastSlash);
							}

							if ((strMboxParentPath.ToLower().EndsWith(".emlx") ||
							 	 strMboxParentPath.ToLower().EndsWith(".mail")) ||
								 blPOPSynced1)
							{
								strMboxPath = strMboxParentPath;
							}
						}
						catch
						{

						}

						// Keeps the relative path before the walk below consumes it. The "Common
						// folders" redirect needs the full value.
						string strOriginalBeginPart = strMboxPath;

						if (iIndex != -1)
						{
							while (iIndex != -1)
							{
								iIndex = strMboxPath.IndexOf("\\");
								if (iIndex != -1)
								{
									string strTempDirectory = strMboxPath.Substring(0, iIndex);
									strTempDirectory = strTempDirectory.Replace(@"Mail\", "");

									//creating reports directory if it's not already exist
									if (!Directory.Exists(strCheckPath + "\\" + strTempDirectory))
									{
										//creating folder for each mailbox
										strCheckPath = (strCheckPath + "\\" + strTempDirectory);

										Directory.CreateDirectory(strCheckPath);
									}
									else
									{
										strCheckPath = (strCheckPath + "\\" + strTempDirectory);
									}

									strMboxPath = strMboxPath.Remove(0, iIndex + 1);

								}
								else
								{
									if (strMboxPath.ToLower().EndsWith(".mbox") ||
										strMboxPath.ToLower().EndsWith(".mbx") ||
										strMboxPath.ToLower().EndsWith(".mbs") ||
										strMboxPath.ToLower().EndsWith(".dbx") ||
										strMboxPath.ToLower().EndsWith(".mox") ||
										strMboxPath.ToLower().EndsWith(".mb") ||
										strMboxPath.ToLower().EndsWith(".msg") ||
										strMboxPath.ToLower().EndsWith(".thunderbird") ||
										strMboxPath.ToLower().EndsWith(".imap") ||
										strMboxPath.ToLower().EndsWith(".eml") ||
										strMboxPath.ToLower().EndsWith(".emlx") ||
										strMboxPath.ToLower().EndsWith(".mail") || blIMAPSynced1 || blIMAPSynced2 || blPOPSynced1)
									{
										//creating reports directory if it's not already exist
										string strTempDirectory = strMboxPath;
										strTempDirectory = strTempDirectory.Replace(@"Mail\", "");

										if (!Directory.Exists(strCheckPath + "\\" + strTempDirectory))
										{
											strCheckPath = strCheckPath + "\\" + strTempDirectory;

											Directory.CreateDirectory(strCheckPath);
										}
										else
										{
											strCheckPath = strCheckPath + "\\" + strTempDirectory;
										}
									}
									// For these extensions the folder just built is left in place,
									// but the target is switched to destination\Common
									// folders\<original relative path>. Example: "Acc\x.eml" goes
									// to "D:\out\Common folders\Acc\x.eml".
									if (strMboxPath.ToLower().EndsWith(".msg") ||
										strMboxPath.ToLower().EndsWith(".thunderbird") ||
										strMboxPath.ToLower().EndsWith(".imap") ||
										strMboxPath.ToLower().EndsWith(".eml"))
									{
										//creating reports directory if it's not already exist
										strCheckPath = (destinationTextBox.Text + @"\Common folders");

										strCheckPath = strCheckPath + "\\" + strOriginalBeginPart;
										if (!Directory.Exists(strCheckPath))
										{
											Directory.CreateDirectory(strCheckPath);
										}
									}
									break;
								}
							}
						}
						try
						{
							closingDirectory = false;

							// Additional code into this project, which skips special non nesessary folders
							if (saveToFolderCheckBox.Checked && blSpecialMailFolder)
							{
								iInputPathLength = strSourceDirectory.Length;
								bool blToAppend = false;
								int iMailIndex = -1;

								if (hasUserSubfolders)
								{
									iMailIndex = srcMboxFiles[iCurrentMboxFile].ToString().IndexOf("\\", strSourceDirectory.Length, StringComparison.CurrentCultureIgnoreCase);

									int iMboxIndex = srcMboxFiles[iCurrentMboxFile].ToString().IndexOf("\\", iMailIndex + 1, StringComparison.CurrentCultureIgnoreCase);
									if (iMboxIndex != -1)
									{
										closingDirectory = true;
										iInputPathLength = iMboxIndex;
									}
									else
									{
										closingDirectory = true;
										iInputPathLength = srcMboxFiles[iCurrentMboxFile].ToString().Length;
									}

									if (iMailIndex != -1)
										iMailIndex = iMailIndex + 1;
								}
								else
								{
									// Without user subfolders, the code first looks for "\Mail"
									// anywhere in the path (case-insensitive). IndexOf from that
									// position returns the same backslash, and blToAppend then
									// routes the name extraction through the skip-ahead branch.
									iMailIndex = srcMboxFiles[iCurrentMboxFile].ToString().IndexOf("\\Mail", 0, StringComparison.CurrentCultureIgnoreCase);

									if (iMailIndex != -1)
									{
										iMailIndex = srcMboxFiles[iCurrentMboxFile].ToString().IndexOf("\\", iMailIndex, StringComparison.CurrentCultureIgnoreCase);
									}

									if (iMailIndex == -1)
									{
										// When "\Mail" is absent, "\Local" is tried next. If that
										// is absent too, the separator after the source folder is
										// used.
										iMailIndex = srcMboxFiles[iCurrentMboxFile].ToString().IndexOf("\\Local", 0, StringComparison.CurrentCultureIgnoreCase);

										if (iMailIndex == -1)
											iMailIndex = srcMboxFiles[iCurrentMboxFile].ToString().IndexOf("\\", strSourceDirectory.Length, StringComparison.CurrentCultureIgnoreCase);
										else
										{
											iMailIndex = srcMboxFiles[iCurrentMboxFile].ToString().IndexOf("\\", iMailIndex, StringComparison.CurrentCultureIgnoreCase);

											if (iMailIndex != -1)
											{
												int iMboxIndex = srcMboxFiles[iCurrentMboxFile].ToString().IndexOf("\\", iMailIndex + 1, StringComparison.CurrentCultureIgnoreCase);
												if (iMboxIndex != -1)
												{
													closingDirectory = true;
													iInputPathLength = iMboxIndex;
												}
											}
										}
										if (iMailIndex != -1)
											iMailIndex = iMailIndex + 1;
										else
										{
											// Without any anchor, detection is turned off for the
											// rest of the run.
											blSpecialMailFolder = false;
											iInputPathLength = strSourceDirectory.Length;
										}
									}
									else
									{
										blToAppend = true;
									}
								}


								if (iMailIndex != -1)
								{
									if (blToAppend == false)
									{
										// The container name runs from iMailIndex to the next
										// backslash, or to the end of the path when there is none.
										int iMboxIndex = srcMboxFiles[iCurrentMboxFile].ToString().IndexOf("\\", iMailIndex);

										if (iMboxIndex != -1)
										{
											strContainerFolder = srcMboxFiles[iCurrentMboxFile].ToString().Substring(iMailIndex, iMboxIndex - iMailIndex);
										}
										else
										{
											strContainerFolder = srcMboxFiles[iCurrentMboxFile].ToString().Substring(iMailIndex, srcMboxFiles[iCurrentMboxFile].ToString().Length - iMailIndex);
										}
									}
									else
									{
										// Moves 8 characters past the matched backslash, finds the
										// next backslash, and takes the segment after it as the
										// container name.
										iMailIndex = iMailIndex + 8;
										int iMboxIndex2 = srcMboxFiles[iCurrentMboxFile].ToString().IndexOf("\\", iMailIndex);

										if (iMboxIndex2 != -1)
										{
											iMboxIndex2 = iMboxIndex2 + 1;
											int iMboxIndex = srcMboxFiles[iCurrentMboxFile].ToString().IndexOf("\\", iMboxIndex2);

											if (iMboxIndex != -1)
											{
												closingDirectory = true;
												strContainerFolder = srcMboxFiles[iCurrentMboxFile].ToString().Substring(iMboxIndex2, iMboxIndex - iMboxIndex2);
												iInputPathLength = iMboxIndex2 + iMboxIndex - iMboxIndex2;
											}
											else
											{
												strContainerFolder = srcMboxFiles[iCurrentMboxFile].ToString().Substring(iMboxIndex2, srcMboxFiles[iCurrentMboxFile].ToString().Length - iMboxIndex2);
											}
										}
									}
								}

								// Here we are determining container folder and storing it as a name for top level directory
								if (strRootFolderName != strContainerFolder && strContainerFolder.Length > 0)
								{
									strRootFolderName = strContainerFolder;
									strTempList.Add(strContainerFolder);
									string strTempCheckPath = strCheckPath;
									int iStart = strCheckPath.IndexOf(destinationTextBox.Text, 0, StringComparison.OrdinalIgnoreCase);
									if (iStart != -1)
									{
										int iEnd = strCheckPath.IndexOf(strContainerFolder, iStart, StringComparison.OrdinalIgnoreCase);
										if (iEnd != -1)
										{
											strTempCheckPath = strTempCheckPath.Substring(0, iEnd + strContainerFolder.Length);
											strResultList.Add(strTempCheckPath);
										}
									}
								}
							}
						}
						catch { }

						// This part of code adds a container directory which has not been registered yet
						try
						{
							// When the two lists differ in length, this tries again to add the
							// path for the current container, skipping duplicates.
							if (saveToFolderCheckBox.Checked && !(strResultList.Count == strTempList.Count))
							{
								string strTempCheckPath = strCheckPath;
								int iStart = strCheckPath.IndexOf(destinationTextBox.Text, 0, StringComparison.OrdinalIgnoreCase);
								if (iStart != -1)
								{
									int iEnd = strCheckPath.IndexOf(strContainerFolder, iStart, StringComparison.OrdinalIgnoreCase);
									if (iEnd != -1)
									{
										strTempCheckPath = strTempCheckPath.Substring(0, iEnd + strContainerFolder.Length);
										if (!strResultList.Contains(strTempCheckPath))
											strResultList.Add(strTempCheckPath);
									}
								}
							}
						}
						catch
						{

						}
						// Restores the cut length so that the next file's relative path is again
						// measured from the source folder.
						iInputPathLength = strSourceDirectory.Length;
						ReadFolderStructure(iCurrentMboxFile, 9, null, null, null, strCheckPath, srcMboxFiles[iCurrentMboxFile].ToString(), "", null, null, null, null);
					}
					catch
					{

					}
				}

				// creating tar container for all commonly folders
				try
				{
					// The label is updated with -1 before packing and with -2 after each
					// successful write.
					SetLabelTextSafely(-1);
					Chilkat.Tar tar = new Chilkat.Tar();
					// If unlocking fails, nothing is packed and all created folders stay on disk.
					bool success = tar.UnlockComponent("CHILKAT_UNLOCK_CODE");
					if (success)
					{
						tar.WriteFormat = "targz";
						if (strResultList.Count > 0)
						{
							try
							{
								for (int k = 0; k < strResultList.Count; k++)
								{
									try
									{
										SetLabelTextSafely(-1);

										string strTarContainerFolder = strResultList[k];
										// Each archive is named <container>_COMMON_MAIL.tar.gz and
										// placed in the destination with every "\Temp" removed
										// from that path.
										string strPathToSave = destinationTextBox.Text.Trim().Replace("\\Temp", "") + "\\" + strTempList[k] + "_COMMON_MAIL.tar.gz";
										// Clearing the roots first ensures that each archive holds
										// only its own container folder.
										tar.ClearDirRootsAndFiles();
										success = tar.AddDirRoot(strTarContainerFolder);
										if (success)
										{
											success = tar.WriteTarGz(strPathToSave);
											if (success)
											{
												SetLabelTextSafely(-2);
												// A container folder is deleted only after its
												// archive has been written.
												Directory.Delete(strTarContainerFolder, true);
											}
										}
									}
									catch
									{ }
								}
								string strTarcontainer = destinationTextBox.Text;
								SetLabelTextSafely(-2);
								// After all containers are handled, the whole destination folder
								// is deleted recursively, including anything that was not
								// archived.
								Directory.Delete(strTarcontainer, true);
							}
							catch
							{ }
						}
						else
						{
							// Without containers, the entire destination is packed into tarGzPath
							// and deleted only if the write succeeds.
							string strTarContainerFolder = destinationTextBox.Text;
							success = tar.AddDirRoot(strTarContainerFolder);

							if (success)
							{
								success = tar.WriteTarGz(tarGzPath);

								if (success)
								{
									SetLabelTextSafely(-2);
									Directory.Delete(strTarContainerFolder, true);
								}
							}
						}
					}
				}
				catch
				{ }

				string strMessage;

				if (isCancelled == true)
				{
					strMessage = strMsg[16];
				}
				else
				{
					strMessage = strMsg[17];
				}
				// The reported and opened location is the destination with "\Temp" removed, which
				// is where the archives were written.
				string strPath = destinationTextBox.Text.Trim();
				strPath = strPath.Replace("\\Temp", "");
				strMessage = strMessage + "\r\n\r\n" + strPath;

				try
				{
					SaveRunningResult(@"$testfile-" + strPath);
					if (isCancelled == true)
						SaveRunningResult(strMsg[16] + strProcessingSeparator);
					else
						SaveRunningResult(strMsg[17] + strProcessingSeparator);
				}
				catch { }

				EnableCheckControls();

				TopMostMessageBox.Show(strMessage, messageBoxCaption);

				if (hasSourceFolder == true)
				{
					if (blFullTrialSaving == true)
					{
						strMessage = strMsg[57];
					}
					else
					{
						strMessage = strMsg[46];
					}
					DialogResult dResult2 = TopMostMessageBox.Show(strMessage, messageBoxCaption);
				}

				string strLogPath = strInstallationPath + "\\Logs\\Debug.log";
				if (File.Exists(strLogPath))
				{
					Process.Start("explorer.exe", strLogPath);
				}

				if (Directory.Exists(strPath))
				{
					Process.Start("explorer.exe", strPath);
				}

				try
				{
					Process.Start(GetURL(strPath));
				}
				catch
				{

				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
	}
}
