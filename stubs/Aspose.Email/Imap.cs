/*
 * Stand-in for the Aspose.Email IMAP client (a paid library that is not used here): only the
 * members that the wizard calls, handed on to MailKit. It speaks IMAP to the given host and
 * port (TLS on connect for port 993, STARTTLS where offered otherwise), connecting and logging
 * in on the first call that needs the server.
 */
using System;
using System.Linq;
using MailKit;
using MailKit.Security;

namespace Aspose.Email.Clients.Imap
{
    public class ImapClient : IDisposable
    {
        private readonly MailKit.Net.Imap.ImapClient client = new MailKit.Net.Imap.ImapClient();
        private readonly string host;
        private readonly int port;
        private readonly string userName;
        private readonly string password;

        public ImapClient(string host, int port, string userName, string password)
        {
            this.host = host;
            this.port = port;
            this.userName = userName;
            this.password = password;
        }

        /// <summary>Time limit of each server operation, in milliseconds.</summary>
        public int Timeout
        {
            get { return client.Timeout; }
            set { client.Timeout = value; }
        }

        private MailKit.Net.Imap.ImapClient Connected()
        {
            if (!client.IsConnected) client.Connect(host, port, SecureSocketOptions.Auto);
            if (!client.IsAuthenticated) client.Authenticate(userName, password);
            return client;
        }

        /// <summary>Opens the folder's status on the server; throws when the folder does not exist.</summary>
        public void GetFolderInfo(string folderName)
        {
            Connected().GetFolder(folderName).Status(StatusItems.Count);
        }

        public bool ExistFolder(string folderName)
        {
            try
            {
                return Connected().GetFolder(folderName).Exists;
            }
            catch (FolderNotFoundException)
            {
                return false;
            }
        }

        /// <summary>Creates the folder, and any missing parent, under the personal namespace.</summary>
        public void CreateFolder(string folderName)
        {
            MailKit.Net.Imap.ImapClient imap = Connected();
            FolderNamespace personal = imap.PersonalNamespaces.FirstOrDefault();
            IMailFolder folder = personal != null ? imap.GetFolder(personal) : imap.Inbox.ParentFolder;
            char separator = folder.DirectorySeparator != '\0' ? folder.DirectorySeparator : '/';
            foreach (string level in folderName.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries))
            {
                IMailFolder child = folder.GetSubfolders(false).FirstOrDefault(subfolder => subfolder.Name == level);
                folder = child ?? folder.Create(level, true);
            }
        }

        public void DeleteFolder(string folderName)
        {
            Connected().GetFolder(folderName).Delete();
        }

        /// <summary>Appends the message's MIME text to the folder on the server.</summary>
        public void AppendMessage(string folderName, MailMessage message)
        {
            Connected().GetFolder(folderName).Append(new AppendRequest(message.Mime, MessageFlags.None));
        }

        public void Dispose()
        {
            if (client.IsConnected)
            {
                try { client.Disconnect(true); }
                catch (Exception exception) when (exception is System.IO.IOException || exception is ProtocolException) { }
            }
            client.Dispose();
        }
    }
}
