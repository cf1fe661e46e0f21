/*
 * Stand-in for the Aspose.Email message types (a paid library that is not used here): only the
 * members that the wizard calls. MIME reading and writing is handed on to MimeKit; a .msg file
 * given to MailMessage.Load is read through MapiMessage (MsgReader). License always refuses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;

namespace Aspose.Email
{
    public class MailAddress
    {
        public MailAddress(string address) : this(address, null)
        {
        }

        public MailAddress(string address, string displayName)
        {
            if (address == null) throw new ArgumentNullException(nameof(address));
            if (displayName == null && MailboxAddress.TryParse(address, out MailboxAddress mailbox))
            {
                Address = mailbox.Address;
                DisplayName = mailbox.Name ?? string.Empty;
            }
            else
            {
                Address = address.Trim();
                DisplayName = displayName ?? string.Empty;
            }
        }

        public string Address { get; }

        public string DisplayName { get; }

        /// <summary>The part of the address before the '@'.</summary>
        public string User
        {
            get
            {
                int at = Address.LastIndexOf('@');
                return at == -1 ? Address : Address.Substring(0, at);
            }
        }

        /// <summary>True when the address has the form local@domain.</summary>
        internal bool IsValidSmtp
        {
            get { return Address.IndexOf('@') > 0 && MailboxAddress.TryParse(Address, out _); }
        }

        internal MailboxAddress ToMailbox()
        {
            return new MailboxAddress(DisplayName, Address);
        }

        public override string ToString()
        {
            return DisplayName.Length > 0 ? "\"" + DisplayName + "\" <" + Address + ">" : Address;
        }
    }

    public class MailAddressCollection : List<MailAddress>
    {
        /// <summary>Adds every address of a comma-separated list.</summary>
        public void Add(string addresses)
        {
            if (InternetAddressList.TryParse(addresses, out InternetAddressList list) && list.Mailboxes.Any())
            {
                foreach (MailboxAddress mailbox in list.Mailboxes) Add(new MailAddress(mailbox.Address, mailbox.Name ?? string.Empty));
            }
            else
            {
                Add(new MailAddress(addresses));
            }
        }

        internal static MailAddressCollection From(InternetAddressList list)
        {
            var collection = new MailAddressCollection();
            foreach (MailboxAddress mailbox in list.Mailboxes) collection.Add(new MailAddress(mailbox.Address, mailbox.Name ?? string.Empty));
            return collection;
        }

        public override string ToString()
        {
            return string.Join(", ", this.Select(address => address.ToString()));
        }
    }

    /// <summary>An attachment of a MailMessage: one MIME part.</summary>
    public class Attachment
    {
        private readonly MimePart part;

        internal Attachment(MimePart part)
        {
            this.part = part;
            Name = part.FileName ?? part.ContentType.Name ?? string.Empty;
            try { ContentType = new System.Net.Mime.ContentType(part.ContentType.MimeType); }
            catch (FormatException) { ContentType = new System.Net.Mime.ContentType("application/octet-stream"); }
        }

        public string Name { get; }

        public System.Net.Mime.ContentType ContentType { get; }

        public void Save(string path)
        {
            using (FileStream stream = File.Create(path)) part.Content.DecodeTo(stream);
        }
    }

    /// <summary>An alternative body (for example a text/calendar request) to add to a message.</summary>
    public class AlternateView
    {
        internal AlternateView(TextPart part)
        {
            Part = part;
        }

        internal TextPart Part { get; }
    }

    public class MailMessage : IDisposable
    {
        private readonly MimeMessage mime;
        private readonly MailAddressCollection from, to, cc;
        private readonly string fromLoaded, toLoaded, ccLoaded;

        public MailMessage() : this(new MimeMessage { Body = new TextPart("plain") { Text = string.Empty } })
        {
        }

        internal MailMessage(MimeMessage mime)
        {
            this.mime = mime;
            from = MailAddressCollection.From(mime.From);
            to = MailAddressCollection.From(mime.To);
            cc = MailAddressCollection.From(mime.Cc);
            fromLoaded = from.ToString();
            toLoaded = to.ToString();
            ccLoaded = cc.ToString();
        }

        /// <summary>Reads an .eml (MIME) file, or an Outlook .msg file (recognised by its compound-file signature).</summary>
        public static MailMessage Load(string path)
        {
            if (IsCompoundFile(path)) return Mapi.MapiMessage.Load(path).ToMailMessage();
            return new MailMessage(MimeMessage.Load(path));
        }

        internal static bool IsCompoundFile(string path)
        {
            byte[] signature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };
            var head = new byte[8];
            using (FileStream stream = File.OpenRead(path))
            {
                return stream.Read(head, 0, 8) == 8 && head.SequenceEqual(signature);
            }
        }

        /// <summary>The MIME message, with address changes made through From/To/CC written into it.</summary>
        internal MimeMessage Mime
        {
            get
            {
                Synchronise(from, fromLoaded, mime.From);
                Synchronise(to, toLoaded, mime.To);
                Synchronise(cc, ccLoaded, mime.Cc);
                return mime;
            }
        }

        private static void Synchronise(MailAddressCollection addresses, string loaded, InternetAddressList target)
        {
            if (addresses.ToString() == loaded) return;
            target.Clear();
            foreach (MailAddress address in addresses) target.Add(address.ToMailbox());
        }

        public string Subject
        {
            get { return mime.Subject ?? string.Empty; }
            set { mime.Subject = value; }
        }

        public DateTime Date
        {
            get { return mime.Date == DateTimeOffset.MinValue ? DateTime.MinValue : mime.Date.LocalDateTime; }
            set { mime.Date = new DateTimeOffset(value); }
        }

        public MailAddressCollection From { get { return from; } }

        public MailAddressCollection To { get { return to; } }

        public MailAddressCollection CC { get { return cc; } }

        public List<Attachment> Attachments
        {
            get { return mime.Attachments.OfType<MimePart>().Select(part => new Attachment(part)).ToList(); }
        }

        public void AddAlternateView(AlternateView view)
        {
            AddAlternative(mime, view.Part);
        }

        /// <summary>Puts a part beside the existing body inside a multipart/alternative.</summary>
        internal static void AddAlternative(MimeMessage message, MimeEntity part)
        {
            if (message.Body is Multipart multipart && multipart.ContentType.IsMimeType("multipart", "alternative"))
            {
                multipart.Add(part);
                return;
            }
            var alternative = new Multipart("alternative");
            if (message.Body != null) alternative.Add(message.Body);
            alternative.Add(part);
            message.Body = alternative;
        }

        /// <summary>Writes the message as an .eml (MIME) file.</summary>
        public void Save(string path)
        {
            Mime.WriteTo(path);
        }

        public void Dispose()
        {
            mime.Dispose();
        }
    }

    /// <summary>Licence stand-in: no licence is ever accepted.</summary>
    public class License
    {
        public void SetLicense(Stream stream)
        {
            throw new InvalidOperationException("No licence can be set: this build of Aspose.Email is a stand-in that accepts none.");
        }
    }
}
