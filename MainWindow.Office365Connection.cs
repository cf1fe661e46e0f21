/*
 * Connects the wizard to an Exchange Web Services server and records what it found.
 * ConnectToServer checks the typed input, then builds one of two credentials. When installMode
 * equals resource string 5413, it gets an interactive MSAL token; otherwise it uses the address
 * and password. It tries a fixed list of endpoints in order, keeps the first client that connects,
 * and reads the mailbox details. Depending on allMailboxesCheckBox, it either lists every mailbox or
 * finishes through StartOffice365Thread. Form fields carry the outcome to other code: Client,
 * apiEndpoint, oauthCredential, msalClient, sourceMailbox, targetMailbox, contactList and
 * hasMailboxList. TopMostMessageBox shows a message box whose owner is a tiny top-most form,
 * so the box cannot open behind other windows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange.WebService;
using Microsoft.Identity.Client;
using MailAuth;

namespace PSTConverterWizard
{
    /// <summary>
    /// Summary description for MainWindow.
    /// </summary>
    public partial class MainWindow : System.Windows.Forms.Form
    {
        public delegate void _FillTree();
        public delegate void Add(TreeNode treeNodes, string strSource, int iImage, int yImage);

        #region[Block Count Message popup from opening behind diaolog box of My Application]
        public static partial class TopMostMessageBox
        {
            /// <summary>
            /// Uses a single OK button by passing the call on to the three-argument overload.
            /// </summary>
            public static DialogResult Show(string message, string title)
            {
                return TopMostMessageBox.Show(message, title, MessageBoxButtons.OK);
            }

            public static DialogResult Show(string message, string title,
                          MessageBoxButtons buttons)
            {
                // The throwaway 1x1 owner form uses manual start position, so the Location set
                // below is honoured.
                Form fakeParent = new Form()
                {
                    Size = new Size(1, 1),
                    StartPosition = FormStartPosition.Manual
                };
                var rect = SystemInformation.VirtualScreen;
                fakeParent.Location = new Point(rect.Bottom + 10, rect.Right + 10);
                fakeParent.Show();
                fakeParent.Focus();
                fakeParent.BringToFront();
                // The message box is modal to this owner, and the owner is top-most, so the box
                // opens above other windows.
                fakeParent.TopMost = true;
                DialogResult result = MessageBox.Show(fakeParent, message,
                                                title, buttons);
                // The owner form only exists while the box is open and is disposed once the user
                // answers.
                fakeParent.Dispose();
                return result;
            }
        }
        #endregion[Block Count Message popup from opening behind diaolog box of My Application]

        #region Nested Types

        private delegate void StopHandler();

        private delegate void ProgressUpdateDelegate(int Total);

        private delegate void CompleteHandler();
        private delegate void StateUpdateDelegate(int Total);

        private delegate void StatusUpdateDelegate(int Total);

        private delegate void RefreshHandler();

        private delegate void StartHandler();

        private delegate void CloseHandler();

        private delegate void DataVisibilityHandler(string strData, bool blHide);

        private delegate void LoadPathHandler(string strPath);

        private delegate void ResetHandler();

        private delegate void ShowScreenHandler(int iScreenNo);

        /// <summary>
        /// These are composite bit values; for example Unread1 is 48, which is 32 | 16, and unread
        /// is 49, which is 48 | undo.
        /// </summary>
        [Flags]
        public enum MozillaMessageFlags : long
        {
            unknown = 0,
            undo = 1,
            Unread = 32,
            Unread1 = 48,
            Unread2 = 40,
            Unread3 = 104,
            Unread4 = 96,
            Unread5 = 56,
            Unread6 = 112,
            unread7 = 48,
            unread8 = 176,
            unread9 = 160,
            unread = 49,
        }
        #endregion Nested Types

        /// <summary>
        /// Because this is async void, the caller cannot await it or see its exceptions, so every
        /// failure is handled inside. If connectOnly is true, StartOffice365Thread is never called.
        /// The mailbox-listing path also returns before StartOffice365Thread whatever connectOnly is.
        /// </summary>
        private async void ConnectToServer(bool connectOnly)
        {
            try
            {
                // The interactive-login mode needs only the address field, since the password is
                // entered in the Microsoft sign-in window.
                if (installMode == ResourceStrings.GetString(5413) && userNameTextBox.Text.Trim() == string.Empty)
                {
                    MessageBox.Show(ResourceStrings.GetString(58134), messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    ResetControls();
                    return;
                }
                // The password mode needs both fields. Each validation failure shows a message,
                // calls ResetControls and stops before any network work.
                if (installMode != ResourceStrings.GetString(5413) && (userNameTextBox.Text.Trim() == string.Empty || passwordTextBox.Text.Trim() == string.Empty))
                {
                    MessageBox.Show(ResourceStrings.GetString(58187), messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    ResetControls();
                    return;
                }
                try
                {
                    if (allMailboxesCheckBox.Checked) UpdateProgress(0);
                    else UpdateStatusLabel(-1);

                    NetworkCredential credential = null;

                    // A value of 0 is SecurityProtocolType.SystemDefault, which is left alone; any
                    // explicit protocol setting is replaced with TLS 1.2 only.
                    SecurityProtocolType protocolBefore = ServicePointManager.SecurityProtocol;
                    if (protocolBefore != SecurityProtocolType.SystemDefault)
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    }
                    if (installMode == ResourceStrings.GetString(5413))
                    {
                        // msalClientId is passed as the MSAL client ID. The authority is the
                        // public Azure cloud, with authority validation turned on.
                        var clientApp = PublicClientApplicationBuilder.Create(msalClientId)
                        .WithRedirectUri(ResourceStrings.GetString(58262))
                        .WithAuthority(AzureCloudInstance.AzurePublic, ResourceStrings.GetString(58301), true)
                        .Build();

                        string[] scopes = new[] { ResourceStrings.GetString(44153) };

                        // This opens the Microsoft sign-in window. In Windows Forms the await
                        // resumes on the UI thread, so the control access afterwards stays on that
                        // thread.
                        AuthenticationResult authResult = await clientApp.AcquireTokenInteractive(scopes).ExecuteAsync();

                        string accessToken = authResult.AccessToken;

                        // The token is wrapped as a credential for EWSClient, and the MSAL
                        // application is kept in msalClient for later use.
                        oauthCredential = new OAuthNetworkCredential(accessToken);
                        msalClient = clientApp;
                    }
                    else
                    {
                        credential = new NetworkCredential(userNameTextBox.Text, passwordTextBox.Text, "");
                    }

                    // Endpoints are tried in list order, and the first one whose GetEWSClient call
                    // succeeds is used. Failures are swallowed so that the next one is tried. Client
                    // is cleared first, so if all fail it stays null and the check below reports
                    // the failure.
                    List<string> hostCandidates = new List<string>();
                    hostCandidates.Add(ResourceStrings.GetString(53368));
                    hostCandidates.Add(ResourceStrings.GetString(58314));
                    hostCandidates.Add(ResourceStrings.GetString(58401));
                    hostCandidates.Add(ResourceStrings.GetString(58490));
                    hostCandidates.Add(ResourceStrings.GetString(58591));
                    hostCandidates.Add(ResourceStrings.GetString(58684));
                    Client = null;
                    for (int index = 0; index < hostCandidates.Count; index++)
                    {
                        try
                        {
                            if (installMode == ResourceStrings.GetString(5413))
                                Client = EWSClient.GetEWSClient(hostCandidates[index], oauthCredential);
                            else
                                Client = EWSClient.GetEWSClient(hostCandidates[index], credential);

                            // apiEndpoint records which candidate actually connected.
                            apiEndpoint = hostCandidates[index];
                            break;
                        }
                        catch
                        {
                        }
                    }

                    if (Client == null)
                    {
                        MessageBox.Show(ResourceStrings.GetString(58769), messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        ResetControls();
                        return;
                    }

                    // Uses '/' as the separator in folder paths for later folder operations on
                    // this client.
                    Client.UseSlashAsFolderSeparator = true;
                    sourceMailbox = Client.GetMailboxInfo(userNameTextBox.Text);

                    // Source and target start out as the same mailbox.
                    targetMailbox = sourceMailbox;
                    if (allMailboxesCheckBox.Checked)
                    {
                        try
                        {
                            // Lists all mailboxes on the server and signals completion through
                            // UpdateProgress(1). If this call throws, flow falls through to
                            // StartOffice365Thread instead.
                            contactList = Client.GetMailboxes();
                            hasMailboxList = true;
                            UpdateProgress(1);
                            return;
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        hasMailboxList = false;
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show(ResourceStrings.GetString(58769), messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    ResetControls();
                    return;
                }

                if (!connectOnly)
                {
                    StartOffice365Thread();
                }
            }
            catch (Exception)
            {
                MessageBox.Show(ResourceStrings.GetString(23272), messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                ResetControls();
            }
        }
    }
}
