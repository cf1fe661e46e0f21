using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace PSTConverterWizard
{
	public partial class MainWindow : Form
	{
		private void actocsv()
		{
			try
			{
				int num = this.strSourceDirectory.Length;
				string text14;
				string folderpath;
				string str;
				int i = 0;
				while (i < this.srcMboxFiles.Count)
				{
					try
					{
						if (this.isCancelled)
						{
							break;
						}
						string text2 = string.Empty;
						int num2 = this.srcMboxFiles[i].ToString().LastIndexOf('\\');
						if (num2 != -1)
						{
							text2 = this.srcMboxFiles[i].ToString().Substring(num2 + 1);
							num2 = text2.LastIndexOf('.');
							if (num2 != -1)
							{
								text2 = text2.Substring(0, num2);
							}
						}
						bool flag2 = false;
						bool flag3 = false;
						try
						{
							if (text2.ToLower().EndsWith("Products*.act") || text2.ToLower().EndsWith("Slices*.act") || text2.ToLower().EndsWith("Diary*.act") || text2.ToLower().EndsWith("Groups Data*.act"))
							{
								flag3 = true;
							}
							else if (text2.ToLower().EndsWith("Contact*.act") || text2.ToLower().EndsWith("Contact2*.act") || text2.ToLower().EndsWith("Opportunity*.act") || text2.ToLower().EndsWith("Company*.act") || text2.ToLower().EndsWith("Troubles & RMAs*.act") || text2.ToLower().EndsWith("Default*.act"))
							{
								flag2 = true;
							}
						}
						catch
						{
						}
						string text3 = string.Empty;
						string text3s = string.Empty;
						num2 = this.strSourceDirectory.LastIndexOf('\\');
						if (num2 != -1)
						{
							text3s = this.strSourceDirectory.Substring(num2 + 1);
							text3 = text3s;
							try
							{
								if (flag2)
								{
									text3 = this.destinationTextBox.Text + "\\Outlook ACT to CSV Converter";
									if (!Directory.Exists(text3))
									{
										Directory.CreateDirectory(text3);
									}
								}
								else if (flag3)
								{
									string text4 = string.Empty;
									try
									{
										text4 = this.srcMboxFiles[i].ToString().Substring(num + 1);
										if (text4.Length > 5)
										{
											if (text4.Substring(text4.Length - 4, 4) == ".act")
											{
												text4 = text4.Replace(".act", "");
											}
										}
									}
									catch
									{
										text4 = string.Empty;
									}
									try
									{
										string text5 = string.Empty;
										int num3 = text4.LastIndexOf('\\');
										if (num3 != -1)
										{
											text5 = text4.Substring(0, num3);
										}
										text4 = text5;
									}
									catch
									{
									}
									text3s = text4;
									text3 = this.destinationTextBox.Text + "\\Output";
									text3 = text3 + "\\" + text3s;
									if (!Directory.Exists(text3))
									{
										Directory.CreateDirectory(text3);
									}
								}
								else
								{
									text3 = this.destinationTextBox.Text + "\\Output\\" + text3;
									if (!Directory.Exists(text3))
									{
										Directory.CreateDirectory(text3);
									}
								}
							}
							catch
							{
							}
						}
						else
						{
							text3 = this.destinationTextBox.Text;
						}
						if (!flag2 && !flag3)
						{
							string text9 = string.Empty;
							try
							{
								text9 = this.srcMboxFiles[i].ToString().Substring(num + 1);
								if (text9.Length > 5)
								{
									if (text9.Substring(text9.Length - 4, 4) == ".act")
									{
										text9 = text9.Replace(".act", "");
									}
								}
							}
							catch
							{
								text9 = string.Empty;
							}
							num2 = this.strSourceDirectory.LastIndexOf('\\');
							if (num2 != -1)
							{
								while (num2 != -1)
								{
									num2 = text9.IndexOf('\\');
									if (num2 != -1)
									{
										string text10 = text9.Substring(0, num2);
										if (!Directory.Exists(text3 + "\\" + text10))
										{
											text3 = text3 + "\\" + text10;
											Directory.CreateDirectory(text3);
										}
										else
										{
											text3 = text3 + "\\" + text10;
										}
										text9 = text9.Remove(0, num2 + 1);
									}
									else
									{
										if (text9.ToLower().EndsWith("Products*.act") || text9.ToLower().EndsWith("Slices*.act") || text9.ToLower().EndsWith("Diary*.act") || text9.ToLower().EndsWith("Groups Data*.act") || text9.ToLower().EndsWith("Contact*.act") || text9.ToLower().EndsWith("Contact2*.act") || text9.ToLower().EndsWith("Opportunity*.act") || text9.ToLower().EndsWith("Company*.act") || text9.ToLower().EndsWith("Troubles & RMAs*.act") || text9.ToLower().EndsWith("Default*.act") || text9.ToLower().EndsWith(""))
										{
											string text11 = text9;
											if (!Directory.Exists(text3 + "\\" + text11))
											{
												text3 = text3 + "\\" + text11;
												Directory.CreateDirectory(text3);
											}
											else
											{
												text3 = text3 + "\\" + text11;
											}
										}
										break;
									}
								}
							}
						}
						this.ReadFolderStructure(i, 22, null, null, null, text3, this.srcMboxFiles[i].ToString(), "", null, null, null, null);
					}
					catch
					{
					}
					i++;
				}
				try
				{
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
					string text12 = DateTime.Now.ToString("dd_MM_yyyy_hh_mm_ss");
					string text13 = "recoveredfiles_" + text12 + "\\";
					string profilePath = this.destinationTextBox.Text + "\\" + text13;
					this.MoveFiles2Other(this.destinationTextBox.Text, profilePath);
				}
				catch
				{
				}
				try
				{
					string path = this.destinationTextBox.Text + "\\" + "_emails_database_source";
					this.del_duplicate_email_id(-2);
					Directory.Delete(path, true);
				}
				catch
				{
				}
				if (this.isCancelled)
				{
					text14 = "\tConversion Stopped Successfully.";
				}
				else
				{
					text14 = "\tConversion Done Successfully.";
				}
				text14 = text14 + "\n\nYour data has been saved at:\n\n" + this.destinationTextBox.Text.Trim();
				try
				{
					string csvFileNamef = "\tNote: Please click below-mentioned Output Folder Path to check converted CSV files. The CSV files will only appear in the Output Folder Directory.\n \n" + this.destinationTextBox.Text.Trim();
					this.sendFileName(csvFileNamef);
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
				MainWindow.TopMostMessageBox.Show(text14, this.messageBoxCaption);
				if (this.hasSourceFolder)
				{
					if (this.blFullTrialSaving)
					{
						text14 = "\tNote: You have purchased 10 Accounts FULL TRIAL VERSION. So, you need to purchase the FULL VERSION for unlimited Account migration between Domino Mailboxes. Please contact sales@vendor.example for further information.\n\nRegards,\nSoftware Admin";
					}
					else
					{
						text14 = "\tThe converter is currently running the DEMO version, which contains several limitations.\n\t-- Only 50 emails will be converted per folder/label.\n\t-- Only 3 folders/labels will be exported.\n\t-- Attachments will not be exported.\n\nIn addition, we apologize for any inconvenience this might cause. Please contact sales@vendor.example if you want to purchase a full version license.\n\nRegards,\nSoftware Admin";
					}
					MainWindow.TopMostMessageBox.Show(text14, this.messageBoxCaption);
				}
				str = this.strInstallationPath + "\\Converter_Report.txt";
				if (File.Exists(str))
				{
					Process.Start("notepad", str);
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
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}

		private void btopst()
		{
			try
			{
				int num = this.strSourceDirectory.Length;
				string text8;
				string folderpath;
				string path2;
				int i = 0;
				while (i < this.srcMboxFiles.Count)
				{
					try
					{
						if (this.isCancelled)
						{
							break;
						}
						string text3 = string.Empty;
						string text3s = string.Empty;
						int num2 = this.strSourceDirectory.LastIndexOf('\\');
						if (num2 != -1)
						{
							text3s = this.strSourceDirectory.Substring(num2 + 1);
							text3 = text3s;
							try
							{
								text3 = this.destinationTextBox.Text + "\\" + text3;
								if (text3.Length > 5)
								{
									if (text3.Substring(text3.Length - 4, 4) == ".act")
									{
										text3 = text3.Replace(".act", "");
									}
								}
								if (!Directory.Exists(text3))
								{
									Directory.CreateDirectory(text3);
								}
							}
							catch
							{
							}
						}
						else
						{
							text3 = this.destinationTextBox.Text;
						}
						string str = string.Empty;
						bool flag = false;
						bool flag2 = false;
						bool flag3 = false;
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
							str = this.srcMboxFiles[i].ToString().Substring(num + 1);
							if (str.Length > 5)
							{
								if (str.Substring(str.Length - 4, 4) == ".act")
								{
									str = str.Replace(".act", "");
								}
							}
						}
						catch
						{
							str = string.Empty;
						}
						num2 = this.strSourceDirectory.LastIndexOf('\\');
						if (num2 != -1)
						{
							while (num2 != -1)
							{
								num2 = str.IndexOf('\\');
								if (num2 != -1)
								{
									string text4 = str.Substring(0, num2);
									if (!Directory.Exists(text3 + "\\" + text4))
									{
										text3 = text3 + "\\" + text4;
										Directory.CreateDirectory(text3);
									}
									else
									{
										text3 = text3 + "\\" + text4;
									}
									str = str.Remove(0, num2 + 1);
								}
								else
								{
									if (str.ToLower().EndsWith("Products*.act") || str.ToLower().EndsWith("Slices*.act") || str.ToLower().EndsWith("Diary*.act") || str.ToLower().EndsWith("Groups Data*.act") || str.ToLower().EndsWith("Contact*.act") || str.ToLower().EndsWith("Contact2*.act") || str.ToLower().EndsWith("Opportunity*.act") || str.ToLower().EndsWith("Company*.act") || str.ToLower().EndsWith("Troubles & RMAs*.act") || str.ToLower().EndsWith("Default*.act") || str.ToLower().EndsWith("") || flag || flag2 || flag3)
									{
										string text5 = str;
										if (!Directory.Exists(text3 + "\\" + text5))
										{
											text3 = text3 + "\\" + text5;
											Directory.CreateDirectory(text3);
										}
										else
										{
											text3 = text3 + "\\" + text5;
										}
									}
									break;
								}
							}
						}
						this.ReadFolderStructure(i, 2, null, null, null, text3, this.srcMboxFiles[i].ToString(), "", null, null, null, null);
					}
					catch
					{
					}
					i++;
				}
				if (this.isCancelled)
				{
					text8 = "\tConversion Stopped Successfully.";
				}
				else
				{
					text8 = "\tConversion Done Successfully.";
				}
				text8 = text8 + "\n\nYour data has been saved at:\n\n" + this.destinationTextBox.Text.Trim();
				try
				{
					string csvFileNamef = "\tNote: Please click below-mentioned Output Folder Path to check converted CSV files. The CSV files will only appear in the Output Folder Directory.\n \n" + this.destinationTextBox.Text.Trim();
					this.sendFileName(csvFileNamef);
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
				MainWindow.TopMostMessageBox.Show(text8, this.messageBoxCaption);
				if (this.hasSourceFolder)
				{
					if (this.blFullTrialSaving)
					{
						text8 = "\tNote: You have purchased 10 Accounts FULL TRIAL VERSION. So, you need to purchase the FULL VERSION for unlimited Account migration between Domino Mailboxes. Please contact sales@vendor.example for further information.\n\nRegards,\nSoftware Admin";
					}
					else
					{
						text8 = "\tThe converter is currently running the DEMO version, which contains several limitations.\n\t-- Only 50 emails will be converted per folder/label.\n\t-- Only 3 folders/labels will be exported.\n\t-- Attachments will not be exported.\n\nIn addition, we apologize for any inconvenience this might cause. Please contact sales@vendor.example if you want to purchase a full version license.\n\nRegards,\nSoftware Admin";
					}
					MainWindow.TopMostMessageBox.Show(text8, this.messageBoxCaption);
				}
				path2 = this.strInstallationPath + "\\Converter_Report.txt";
				if (File.Exists(path2))
				{
					Process.Start("notepad", path2);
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
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}
	}
}
