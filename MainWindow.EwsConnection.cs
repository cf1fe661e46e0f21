/*
 * Rebuilds the EWS client after disposing the old one: a fresh access token is fetched from the
 * MSAL client's first cached account, and the new client loads the mailbox info for the entered
 * user name.
 */
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange.WebService;
namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        private void RefreshEwsConnection()
        {
            // Any failure sets Client to null before rethrowing, so callers never keep the
            // disposed client.
            try
            {
                try { Client.Dispose(); } catch { }
                string[] scopes = { "https://outlook.office365.com/EWS.AccessAsUser.All" };
                var accounts = msalClient.GetAccountsAsync().Result;
                // WithForceRefresh(true) skips the cached token, and each .Result blocks the
                // calling thread until MSAL answers.
                var result = msalClient.AcquireTokenSilent(scopes, accounts.FirstOrDefault()).WithForceRefresh(true).ExecuteAsync().Result;
                oauthCredential = new OAuthNetworkCredential(result.AccessToken);
                if(oauthCredential != null)
                    Client = EWSClient.GetEWSClient(apiEndpoint, oauthCredential);
                else
                    Client = EWSClient.GetEWSClient(apiEndpoint, userNameTextBox.Text, passwordTextBox.Text);
                Client.UseSlashAsFolderSeparator = true;
                sourceMailbox = Client.GetMailboxInfo(userNameTextBox.Text);
            }
            catch { Client = null; throw; }
        }
    }
}
