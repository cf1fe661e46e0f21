/*
 * Signs a Google user in through the browser consent flow and returns a Gmail API service bound to
 * that credential. Tokens are cached in a FileDataStore at tokenStorePath, which is used as a full
 * path. On success the token and credential are also handed back through the ref parameters. On
 * any failure it returns null and leaves them unchanged.
 */
using System.Threading;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Gmail.v1;
using Google.Apis.Services;
using Google.Apis.Util.Store;
using Google.Apis.PeopleService.v1;

namespace MailAuth
{
    internal class GmailServiceFactory
    {
        #region[Gmail]
            public static GmailService CreateGmailService(string applicationName, string clientId, string clientSecret, string authUri, string userName, string installationPath, string tokenUri, ref string accessToken, ref UserCredential credential, string tokenStorePath)
            {
                try
                {
                    // A People API contacts scope is requested together with the Gmail scopes, so
                    // one consent covers both.
                    string[] Scopes = { GmailService.Scope.GmailReadonly, GmailService.Scope.GmailLabels, GmailService.Scope.GmailInsert, PeopleServiceService.Scope.Contacts };
                    // .Result blocks the calling thread until the user finishes or abandons the
                    // consent flow.
                    credential = GoogleWebAuthorizationBroker.AuthorizeAsync(new ClientSecrets
                    {
                        ClientId = clientId,
                        ClientSecret = clientSecret
                    }, Scopes, userName, CancellationToken.None, new FileDataStore(tokenStorePath, true), null).Result;
                    accessToken = credential.Token.AccessToken;
                    return new GmailService(new BaseClientService.Initializer { HttpClientInitializer = credential, ApplicationName = applicationName });
                }
                catch
                {
                    return null;
                }
            }
        #endregion
    }
}
