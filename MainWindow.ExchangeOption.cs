/*
 * Runs the wizard's mailbox-server step. ExchangeServerOption checks the typed credentials, signs
 * in through Aspose's EWSClient, and then either lists every mailbox or hands off to a worker
 * thread. StartExchangeThread and StartOffice365Thread run MoveToExchangeEx or
 * MigrateRawMailboxFolders on a new thread and lock the credential boxes. ResetControls puts the
 * form back to its idle layout for the current installMode and clears per-run state. Each of these
 * three UI methods re-enters itself through Invoke when called off the UI thread. The Client field
 * is shared: ExchangeServerOption sets it, and ResetControls disposes and nulls it for server
 * modes.
 */
using Aspose.Email.Clients.Exchange.WebService;
using System;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace PSTConverterWizard
{
	public partial class MainWindow : Form
	{
		/// <summary>
		/// Every failure path in this file ends here. Any exception inside is swallowed, so a
		/// failed reset can leave the form partly updated with no notice.
		/// </summary>
		private void ResetControls()
		{
			try
			{
				MethodInvoker invoker = null;
				// InvokeRequired on formatPanel decides thread affinity. Off the UI thread, the
				// else branch runs this same method through Invoke, which blocks the caller until
				// the reset is done.
				if (!this.formatPanel.InvokeRequired)
				{
					c82f13b09cd2bbc0f11894b4454fa6390 = false;
					c7e512d111e2991a86a870d1e69ff3afc = false;
					this.workerThread = null;
					c2e7fed9ed52f0efeedbaa372be2bff92.Enabled = true;
					nextButton.Enabled = true;
					mainProgressBar.Visible = false;
					progressLabel.Visible = false;
					detailLabel.Visible = false;
					// This default button text is replaced below only for modes 5413, 5434 and
					// 5465, and only when all mailboxes are selected.
					nextButton.Text = MailAuth.ResourceStrings.GetString(15521);
					if (this.installMode == MailAuth.ResourceStrings.GetString(5413) || this.installMode == MailAuth.ResourceStrings.GetString(5434) || this.installMode == MailAuth.ResourceStrings.GetString(5465))
					{
						if (allMailboxesCheckBox.Checked)
						{
							nextButton.Text = MailAuth.ResourceStrings.GetString(5510);
						}
					}
					this.isCancelled = false;
					modeComboBox.Enabled = true;
					// These eight modes hide and disable the format picker; every other mode shows
					// and enables it.
					if (this.installMode == MailAuth.ResourceStrings.GetString(6417) || this.installMode == MailAuth.ResourceStrings.GetString(6663) || this.installMode == MailAuth.ResourceStrings.GetString(7021) || this.installMode == MailAuth.ResourceStrings.GetString(7063) || this.installMode == MailAuth.ResourceStrings.GetString(7113) || this.installMode == MailAuth.ResourceStrings.GetString(7197) || this.installMode == MailAuth.ResourceStrings.GetString(7271) || this.installMode == MailAuth.ResourceStrings.GetString(7457))
					{
						formatComboBox.Enabled = false;
						formatComboBox.Visible = false;
						this.formatLabel.Visible = false;
					}
					else
					{
						formatComboBox.Visible = true;
						this.formatLabel.Visible = true;
						formatComboBox.Enabled = true;
					}
					// For server modes the old connection is disposed and dropped, so the next
					// sign-in builds a new one. Dispose errors are ignored, including the one
					// thrown when Client is already null.
					if (this.installMode == MailAuth.ResourceStrings.GetString(5413) || this.installMode == MailAuth.ResourceStrings.GetString(7548) || this.installMode == MailAuth.ResourceStrings.GetString(5434) || this.installMode == MailAuth.ResourceStrings.GetString(5465) || this.installMode == MailAuth.ResourceStrings.GetString(7754) || this.installMode == MailAuth.ResourceStrings.GetString(7804) || this.installMode == MailAuth.ResourceStrings.GetString(7862) || this.installMode == MailAuth.ResourceStrings.GetString(3710) || this.installMode == MailAuth.ResourceStrings.GetString(7949))
					{
						try
						{
							((IDisposable)this.Client).Dispose();
						}
						catch
						{
						}
						this.Client = null;
						this.outputSuffix = MailAuth.ResourceStrings.GetString(8029);
						// This runs after the format block above, so these modes hide the picker
						// even if that block showed it.
						formatComboBox.Enabled = false;
						formatComboBox.Visible = false;
						this.formatLabel.Visible = false;
						this.destinationLabel.Visible = false;
						destinationTextBox.Visible = false;
						this.browseOutputButton.Visible = false;
						userNameLabel.Visible = true;
						userNameTextBox.Visible = true;
						if (this.installMode == MailAuth.ResourceStrings.GetString(5413))
						{
							passwordLabel.Visible = false;
							passwordTextBox.Visible = false;
						}
						else
						{
							passwordLabel.Visible = true;
							passwordTextBox.Visible = true;
						}
						userNameTextBox.Enabled = true;
						passwordTextBox.Enabled = true;
						hostTextBox.Enabled = true;
						portTextBox.Enabled = true;
					}
					// Batch mode overrides the credential visibility just set, but only when the
					// box is both checked and visible. Modes 3710 and 7949 also hide host and
					// port.
					if (batchModeCheckBox.Checked)
					{
						if (batchModeCheckBox.Visible)
						{
							userNameTextBox.Visible = false;
							passwordTextBox.Visible = false;
							userNameLabel.Visible = false;
							passwordLabel.Visible = false;
							if (this.installMode == MailAuth.ResourceStrings.GetString(3710) || this.installMode == MailAuth.ResourceStrings.GetString(7949))
							{
								hostTextBox.Visible = false;
								portTextBox.Visible = false;
								portLabel.Visible = false;
								hostLabel.Visible = false;
							}
						}
					}
					// Per-run state is cleared here, and the destination text is wiped, so a
					// chosen output path does not survive a reset.
					destinationTextBox.Enabled = true;
					this.browseOutputButton.Enabled = true;
					c7ed9e92d5b69eb181a811d98827579de = false;
					cd2100cd562dc5d8dd268e5459303760f = false;
					this.c287e31ac9b2ec80c88507ab700438c85 = string.Empty;
					this.cf77098715bef22cd443244ec5ea7e941 = 0;
					destinationTextBox.Text = "";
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
				if (!this.formatPanel.InvokeRequired)
				{
					nextButton.Enabled = true;
					// nextButton stays enabled with new text (id 5776) while the worker runs. The
					// credential boxes stay locked until ResetControls enables them again.
					this.workerThread = new Thread(new ThreadStart(this.MigrateRawMailboxFolders));
					if (workerThread != null)
					{
						nextButton.Text = MailAuth.ResourceStrings.GetString(5776);
						browseOutputButton.Enabled = false;
						userNameTextBox.Enabled = false;
						passwordTextBox.Enabled = false;
					}
					workerThread.Start();
				}
				else
				{
					invoker = delegate
					{
						StartOffice365Thread();
					};
					this.Invoke(invoker, new object[0]);
				}
			}
			catch
			{
				ResetControls();
			}
		}

		/// <summary>
		/// Ends one of three ways: a message plus ResetControls, a stored mailbox list with
		/// progress step 1 and no worker, or StartExchangeThread.
		/// </summary>
		public void ExchangeServerOption()
		{
			bool blMissingInput;
			try
			{
				try
				{
					// Whitespace-only entries count as missing. Host is checked only when user and
					// password are both filled, and any blank field gives the same message.
					if (userNameTextBox.Text.Trim() == string.Empty || passwordTextBox.Text.Trim() == string.Empty)
					{
						blMissingInput = true;
					}
					else
					{
						blMissingInput = hostTextBox.Text.Trim() == string.Empty;
					}
					if (blMissingInput)
					{
						MessageBox.Show(MailAuth.ResourceStrings.GetString(22960), messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						ResetControls();
						return;
					}
					else
					{
						if (allMailboxesCheckBox.Checked)
						{
							UpdateProgress(0);
						}
						else
						{
							UpdateStatusLabel(-1);
						}
						// This changes ServicePointManager for the whole process, so later HTTPS
						// connections use TLS 1.2 as well. SystemDefault is left as it is.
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
						// The URL is a resource prefix, then the raw host text, then a resource
						// suffix. The host is not trimmed here, although the blank check above
						// trimmed it.
						string strServiceUrl = string.Concat(MailAuth.ResourceStrings.GetString(23098), hostTextBox.Text, MailAuth.ResourceStrings.GetString(23115));
						// The second separator is tried only when the first is absent. Example: a
						// 9-character entry with the separator at index 4 gives domain characters
						// 0-3 and user characters 5-8. With no separator, the whole entry is the
						// user and the domain stays empty.
						int iFirstSeparator = userNameTextBox.Text.IndexOf(MailAuth.ResourceStrings.GetString(4151));
						int iSeparator = iFirstSeparator;
						if (iFirstSeparator == -1)
						{
							iSeparator = userNameTextBox.Text.IndexOf(MailAuth.ResourceStrings.GetString(23152));
						}
						string strUser = string.Empty;
						string strDomain = string.Empty;
						if (iSeparator != -1)
						{
							strDomain = userNameTextBox.Text.Substring(0, iSeparator);
							strUser = userNameTextBox.Text.Substring(iSeparator + 1);
						}
						else
						{
							strUser = userNameTextBox.Text;
						}
						try
						{
							strDomain = strDomain.Trim();
							strUser = strUser.Trim();
						}
						catch
						{
						}
						// The password is passed untrimmed. Any exception from building the client
						// or from GetMailboxInfo goes to the catch below.
						this.Client = EWSClient.GetEWSClient(strServiceUrl, strUser, passwordTextBox.Text, strDomain);
						this.Client.UseSlashAsFolderSeparator = true;
						this.sourceMailbox = this.Client.GetMailboxInfo();
						if (this.Client == null)
						{
							MessageBox.Show(MailAuth.ResourceStrings.GetString(23155), messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							ResetControls();
							return;
						}
						else
						{
							this.targetMailbox = this.sourceMailbox;
							if (!allMailboxesCheckBox.Checked)
							{
								this.hasMailboxList = false;
							}
							else
							{
								// If GetMailboxes succeeds, the list is stored, step 1 is reported
								// and the method returns without a worker. If it throws, the empty
								// catch lets control fall through to StartExchangeThread.
								try
								{
									this.contactList = this.Client.GetMailboxes();
									this.hasMailboxList = true;
									UpdateProgress(1);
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
					// A failed sign-in can leave Client set (made before GetMailboxInfo threw, or
					// kept from an earlier run), so the failure alone decides.
					MessageBox.Show(MailAuth.ResourceStrings.GetString(23155), messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					ResetControls();
					return;
				}
				StartExchangeThread();
			}
			catch (Exception)
			{
				// Reached only by exceptions from outside the inner try block, such as from
				// StartExchangeThread.
				MessageBox.Show(MailAuth.ResourceStrings.GetString(23272), messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				ResetControls();
			}
		}

		/// <summary>
		/// Same pattern as StartOffice365Thread, but this runs MoveToExchangeEx and also locks the
		/// host box.
		/// </summary>
		private void StartExchangeThread()
		{
			try
			{
				MethodInvoker invoker = null;
				if (!this.formatPanel.InvokeRequired)
				{
					nextButton.Enabled = true;
					this.workerThread = new Thread(new ThreadStart(this.MoveToExchangeEx));
					if (this.workerThread != null)
					{
						nextButton.Text = MailAuth.ResourceStrings.GetString(5776);
						browseOutputButton.Enabled = false;
						userNameTextBox.Enabled = false;
						passwordTextBox.Enabled = false;
						hostTextBox.Enabled = false;
					}
					this.workerThread.Start();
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

		/// <summary>
		/// accountsMenu.Tag must hold a boxed int row index, or the cast throws. Column 1 of that
		/// row receives the choice.
		/// </summary>
		private void OnMappingMenuItemClick(object sender, EventArgs e)
		{
			if (sender is ToolStripItem)
			{
				ToolStripItem toolStripItem = (ToolStripItem)sender;
				// The item whose text matches id 22945 clears the cell; any other item's text is
				// copied in as the mapped value.
				if (toolStripItem.Text == MailAuth.ResourceStrings.GetString(22945))
				{
					this.mappingGrid.Rows[(int)this.accountsMenu.Tag].Cells[1].Value = "";
				}
				else
				{
					this.mappingGrid.Rows[(int)this.accountsMenu.Tag].Cells[1].Value = toolStripItem.Text;
				}
			}
		}
	}
}
