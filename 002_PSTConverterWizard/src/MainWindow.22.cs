using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange.WebService;
using Microsoft.Identity.Client;
namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        private void RefreshEwsConnection()
        {
            try
            {
                try { Client.Dispose(); } catch { }
                string[] scopes = { "https://outlook.office365.com/EWS.AccessAsUser.All" };
                var accounts = c3abb617e2617f20616fc0fd0e33e116d.GetAccountsAsync().Result;
                var result = c3abb617e2617f20616fc0fd0e33e116d.AcquireTokenSilent(scopes, accounts.FirstOrDefault()).WithForceRefresh(true).ExecuteAsync().Result;
                string accessToken = result.AccessToken;
                c10f48ab00302b0fcfddb2c5ef992d430 = new OAuthNetworkCredential(accessToken);
                if(c10f48ab00302b0fcfddb2c5ef992d430 != null)
                    Client = EWSClient.GetEWSClient(cf011a66089c3005283f8e7898afe9aa8, c10f48ab00302b0fcfddb2c5ef992d430);
                else
                    Client = EWSClient.GetEWSClient(cf011a66089c3005283f8e7898afe9aa8, c7fb17a63fb1dc7618fbb5429bf817b25.Text, c105b7683658a3b81eaa3b31e805ea2dd.Text);
                Client.UseSlashAsFolderSeparator = true;
                c2e04f92975688018ab5844d0ea15ae8f = Client.GetMailboxInfo(c7fb17a63fb1dc7618fbb5429bf817b25.Text);
            }
            catch { }
        }
    }
}
