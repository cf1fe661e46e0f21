/*
 * Stand-in for the Chilkat IMAP client (a commercial library that cannot be had here): only the
 * members that the wizard calls, handed on to MailKit, which speaks real IMAP. UnlockComponent is
 * Chilkat's licence check: this stand-in accepts no unlock code and always refuses.
 */
using System;
using MailKit.Net.Imap;
using MailKit.Security;

namespace Chilkat
{
    public class Imap
    {
        private ImapClient client;

        public bool Ssl { get; set; }
        public int Port { get; set; } = 143;

        public bool UnlockComponent(string unlockCode)
        {
            return false;
        }

        public bool Connect(string hostname)
        {
            try
            {
                Disconnect();
                client = new ImapClient();
                client.Connect(hostname, Port, Ssl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None);
                return true;
            }
            catch (Exception)
            {
                client = null;
                return false;
            }
        }

        public bool Login(string login, string password)
        {
            try
            {
                client.Authenticate(login, password);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool DeleteMailbox(string mailbox)
        {
            try
            {
                client.GetFolder(mailbox).Delete();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Disconnect()
        {
            if (client == null)
                return true;
            try
            {
                if (client.IsConnected)
                    client.Disconnect(true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                client.Dispose();
                client = null;
            }
        }
    }
}
