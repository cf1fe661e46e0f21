using Aspose.Email.Clients.Exchange.WebService;
using System;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace PSTConverterWizard
{
	public partial class MainWindow : Form
	{
		private void ResetControls()
		{
			try
			{
				MethodInvoker invoker = null;
				if (!this.c9fec84df0ca718a2def6f782fa30ba36.InvokeRequired)
				{
					c82f13b09cd2bbc0f11894b4454fa6390 = false;
					c7e512d111e2991a86a870d1e69ff3afc = false;
					this.cb55ac5677c4d4b3584f5bd22b55b9f78 = null;
					c2e7fed9ed52f0efeedbaa372be2bff92.Enabled = true;
					cf8fb4afd01cc39f23fde9ada50a77bed.Enabled = true;
					c97333b7723d990c02356e37da5ac8fb4.Visible = false;
					c83962d12c4206271b7e47965dff9ed4e.Visible = false;
					c9e14c7a1405308f67ee1a14c5a5d5d5c.Visible = false;
					cf8fb4afd01cc39f23fde9ada50a77bed.Text = Strings.GetString(15521);
					if (this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(5413) || this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(5434) || this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(5465))
					{
						if (cea79ec64c5b18cda7e00ecfaf805266a.Checked)
						{
							cf8fb4afd01cc39f23fde9ada50a77bed.Text = Strings.GetString(5510);
						}
					}
					this.ca17ee2bbf07161446f20cab9339a630d = false;
					caf62175a4ad3d670d8842f949702bc83.Enabled = true;
					if (this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(6417) || this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(6663) || this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(7021) || this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(7063) || this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(7113) || this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(7197) || this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(7271) || this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(7457))
					{
						c85b0f098433d16c3274830853f9e3753.Enabled = false;
						c85b0f098433d16c3274830853f9e3753.Visible = false;
						this.c6e8e753b348a6b7b009e7451bfbebc2a.Visible = false;
					}
					else
					{
						c85b0f098433d16c3274830853f9e3753.Visible = true;
						this.c6e8e753b348a6b7b009e7451bfbebc2a.Visible = true;
						c85b0f098433d16c3274830853f9e3753.Enabled = true;
					}
					if (this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(5413) || this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(7548) || this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(5434) || this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(5465) || this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(7754) || this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(7804) || this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(7862) || this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(3710) || this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(7949))
					{
						try
						{
							((IDisposable)this.Client).Dispose();
						}
						catch
						{
						}
						this.Client = null;
						this.c73fe6e9f640bc52e8dc08e97b3d36411 = Strings.GetString(8029);
						c85b0f098433d16c3274830853f9e3753.Enabled = false;
						c85b0f098433d16c3274830853f9e3753.Visible = false;
						this.c6e8e753b348a6b7b009e7451bfbebc2a.Visible = false;
						this.c0285cd1ec44cfd232b1bab620e3a484a.Visible = false;
						c656f09304f33742be92604987ceaf0d8.Visible = false;
						this.cc195b4d66c071bca16d9750b84fd138c.Visible = false;
						c50e89e5513c4f4aeff539c62b7ad1bbd.Visible = true;
						c7fb17a63fb1dc7618fbb5429bf817b25.Visible = true;
						if (this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(5413))
						{
							c04fca2044c7b90814f19dee32bd65054.Visible = false;
							c105b7683658a3b81eaa3b31e805ea2dd.Visible = false;
						}
						else
						{
							c04fca2044c7b90814f19dee32bd65054.Visible = true;
							c105b7683658a3b81eaa3b31e805ea2dd.Visible = true;
						}
						c7fb17a63fb1dc7618fbb5429bf817b25.Enabled = true;
						c105b7683658a3b81eaa3b31e805ea2dd.Enabled = true;
						cef112fc3a955b9d4b65bd342f6dafa5f.Enabled = true;
						c9ee25626a9c9bb65ee11fea05ba56e99.Enabled = true;
					}
					if (c20f346c7bb6224197c031ff8360e6825.Checked)
					{
						if (c20f346c7bb6224197c031ff8360e6825.Visible)
						{
							c7fb17a63fb1dc7618fbb5429bf817b25.Visible = false;
							c105b7683658a3b81eaa3b31e805ea2dd.Visible = false;
							c50e89e5513c4f4aeff539c62b7ad1bbd.Visible = false;
							c04fca2044c7b90814f19dee32bd65054.Visible = false;
							if (this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(3710) || this.c501abb9f2c824b1b887a30e83f60fe36 == Strings.GetString(7949))
							{
								cef112fc3a955b9d4b65bd342f6dafa5f.Visible = false;
								c9ee25626a9c9bb65ee11fea05ba56e99.Visible = false;
								c4fc4f10df37cd38b1c001ac4d0d25b8c.Visible = false;
								c9e692fd868b18724d610011f82d6be35.Visible = false;
							}
						}
					}
					c656f09304f33742be92604987ceaf0d8.Enabled = true;
					this.cc195b4d66c071bca16d9750b84fd138c.Enabled = true;
					c7ed9e92d5b69eb181a811d98827579de = false;
					cd2100cd562dc5d8dd268e5459303760f = false;
					this.c287e31ac9b2ec80c88507ab700438c85 = string.Empty;
					this.cf77098715bef22cd443244ec5ea7e941 = 0;
					c656f09304f33742be92604987ceaf0d8.Text = "";
					this.c46d87cfb775232762813f47d24286162 = 0;
					this.c4479f451a449bd92875d90ce9ee79d4f = 0;
					this.c4b4359d92196a456da69e801cc018ac8 = 0;
				}
				else
				{
					invoker = delegate
					{
						ResetControls();
					};
					this.Invoke(invoker, new object[0]);
				}
			}
			catch
			{
			}
		}

		private void StartOffice365Thread()
		{
			try
			{
				MethodInvoker invoker = null;
				if (!this.c9fec84df0ca718a2def6f782fa30ba36.InvokeRequired)
				{
					cf8fb4afd01cc39f23fde9ada50a77bed.Enabled = true;
					this.cb55ac5677c4d4b3584f5bd22b55b9f78 = new Thread(new ThreadStart(this.caac659a01f43e035cba19a42c03381a0));
					if (cb55ac5677c4d4b3584f5bd22b55b9f78 != null)
					{
						cf8fb4afd01cc39f23fde9ada50a77bed.Text = Strings.GetString(5776);
						cc195b4d66c071bca16d9750b84fd138c.Enabled = false;
						c7fb17a63fb1dc7618fbb5429bf817b25.Enabled = false;
						c105b7683658a3b81eaa3b31e805ea2dd.Enabled = false;
					}
					cb55ac5677c4d4b3584f5bd22b55b9f78.Start();
				}
				else
				{
					invoker = delegate
					{
						StartOffice365Thread();
					};
					object obj = this.Invoke(invoker, new object[0]);
				}
			}
			catch
			{
				ResetControls();
			}
		}

		public void ExchangeServerOption()
		{
			bool flag;
			try
			{
				try
				{
					if (c7fb17a63fb1dc7618fbb5429bf817b25.Text.Trim() == string.Empty || c105b7683658a3b81eaa3b31e805ea2dd.Text.Trim() == string.Empty)
					{
						flag = true;
					}
					else
					{
						flag = cef112fc3a955b9d4b65bd342f6dafa5f.Text.Trim() == string.Empty;
					}
					if (flag)
					{
						string str = Strings.GetString(22960);
						MessageBoxButtons oK = MessageBoxButtons.OK;
						DialogResult dialogResult = MessageBox.Show(str, c5263172faefa848d2e40fe1c8477d952, oK, MessageBoxIcon.Exclamation);
						ResetControls();
						return;
					}
					else
					{
						if (cea79ec64c5b18cda7e00ecfaf805266a.Checked)
						{
							c0a7425a3a239d3af0efb0bda1ae3338d(0);
						}
						else
						{
							c2907d9992155cd984b070fc49eaebce6(-1);
						}
						SecurityProtocolType securityProtocol = ServicePointManager.SecurityProtocol;
						try
						{
							if (securityProtocol != SecurityProtocolType.SystemDefault)
							{
								ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
							}
						}
						catch
						{
						}
						string str1 = string.Concat(Strings.GetString(23098), cef112fc3a955b9d4b65bd342f6dafa5f.Text, Strings.GetString(23115));
						int num = c7fb17a63fb1dc7618fbb5429bf817b25.Text.IndexOf(Strings.GetString(4151));
						int num1 = num;
						if (num == -1)
						{
							num1 = c7fb17a63fb1dc7618fbb5429bf817b25.Text.IndexOf(Strings.GetString(23152));
						}
						string empty = string.Empty;
						string str2 = string.Empty;
						if (num1 != -1)
						{
							str2 = c7fb17a63fb1dc7618fbb5429bf817b25.Text.Substring(0, num1);
							empty = c7fb17a63fb1dc7618fbb5429bf817b25.Text.Substring(num1 + 1);
						}
						else
						{
							empty = c7fb17a63fb1dc7618fbb5429bf817b25.Text;
						}
						try
						{
							str2 = str2.Trim();
							empty = empty.Trim();
						}
						catch
						{
						}
						this.Client = EWSClient.GetEWSClient(str1, empty, c105b7683658a3b81eaa3b31e805ea2dd.Text, str2);
						this.Client.UseSlashAsFolderSeparator = true;
						this.c2e04f92975688018ab5844d0ea15ae8f = this.Client.GetMailboxInfo();
						if (this.Client == null)
						{
							string str3 = Strings.GetString(23155);
							MessageBoxButtons oK1 = MessageBoxButtons.OK;
							DialogResult dialogResult1 = MessageBox.Show(str3, c5263172faefa848d2e40fe1c8477d952, oK1, MessageBoxIcon.Exclamation);
							ResetControls();
							return;
						}
						else
						{
							this.cbce129800fd688520796234d9dcfb034 = this.c2e04f92975688018ab5844d0ea15ae8f;
							if (!cea79ec64c5b18cda7e00ecfaf805266a.Checked)
							{
								this.cb002b079856b5feed87b65ced3670488 = false;
							}
							else
							{
								try
								{
									this.cb1fbe99896c401e68407ec5c2fa39110 = this.Client.GetMailboxes();
									this.cb002b079856b5feed87b65ced3670488 = true;
									c0a7425a3a239d3af0efb0bda1ae3338d(1);
									return;
								}
								catch
								{
								}
							}
						}
					}
				}
				catch (Exception)
				{
					if (this.Client == null)
					{
						string str4 = Strings.GetString(23155);
						MessageBoxButtons messageBoxButton = MessageBoxButtons.OK;
						MessageBox.Show(str4, c5263172faefa848d2e40fe1c8477d952, messageBoxButton, MessageBoxIcon.Exclamation);
						ResetControls();
						return;
					}
				}
				StartExchangeThread();
			}
			catch (Exception)
			{
				string str5 = Strings.GetString(23272);
				MessageBoxButtons oK2 = MessageBoxButtons.OK;
				DialogResult dialogResult2 = MessageBox.Show(str5, c5263172faefa848d2e40fe1c8477d952, oK2, MessageBoxIcon.Exclamation);
				ResetControls();
			}
		}

		private void StartExchangeThread()
		{
			try
			{
				MethodInvoker invoker = null;
				if (!this.c9fec84df0ca718a2def6f782fa30ba36.InvokeRequired)
				{
					cf8fb4afd01cc39f23fde9ada50a77bed.Enabled = true;
					this.cb55ac5677c4d4b3584f5bd22b55b9f78 = new Thread(new ThreadStart(this.c5abeb20135b0b105a5f6c2f878f68385));
					if (this.cb55ac5677c4d4b3584f5bd22b55b9f78 != null)
					{
						cf8fb4afd01cc39f23fde9ada50a77bed.Text = Strings.GetString(5776);
						cc195b4d66c071bca16d9750b84fd138c.Enabled = false;
						c7fb17a63fb1dc7618fbb5429bf817b25.Enabled = false;
						c105b7683658a3b81eaa3b31e805ea2dd.Enabled = false;
						cef112fc3a955b9d4b65bd342f6dafa5f.Enabled = false;
					}
					this.cb55ac5677c4d4b3584f5bd22b55b9f78.Start();
				}
				else
				{
					invoker = delegate
					{
						StartExchangeThread();
					};
					this.Invoke(invoker, new object[0]);
				}
			}
			catch
			{
				ResetControls();
			}
		}

		private void OnMappingMenuItemClick(object sender, EventArgs e)
		{
			if (sender is ToolStripItem)
			{
				ToolStripItem toolStripItem = (ToolStripItem)sender;
				if (toolStripItem.Text == Strings.GetString(22945))
				{
					this.c8c694d2d364d901bafb466bc589a7486.Rows[(int)this.cf95bf981e22da4d9072459f5c21adfe9.Tag].Cells[1].Value = "";
				}
				else
				{
					this.c8c694d2d364d901bafb466bc589a7486.Rows[(int)this.cf95bf981e22da4d9072459f5c21adfe9.Tag].Cells[1].Value = toolStripItem.Text;
				}
			}
		}
	}
}
