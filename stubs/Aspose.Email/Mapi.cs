/*
 * Stand-in for the Aspose.Email MAPI message types (a paid library that is not used here): only
 * the members that the wizard calls. .msg files are read with MsgReader and written with MsgKit;
 * FromMailMessage / ToMailMessage convert to and from MimeKit messages. A text/calendar or vCard
 * body makes the message a calendar item or a contact (see MapiCalendar.cs, MapiContact.cs).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;
using MsgReader.Outlook;
using OutlookStorage = MsgReader.Outlook.Storage;

namespace Aspose.Email.Mapi
{
    public enum BodyContentType
    {
        PlainText,
        Html,
    }

    public enum MapiRecipientType
    {
        MAPI_TO = 1,
        MAPI_CC = 2,
        MAPI_BCC = 3,
    }

    /// <summary>Property tags of the MAPI specification that callers look up on attachments.</summary>
    public static class MapiPropertyTag
    {
        public const long PR_ATTACH_CONTENT_ID = 0x3712001E;
        public const long PR_ATTACH_CONTENT_ID_W = 0x3712001F;
    }

    public class MapiConversionOptions
    {
        public static MapiConversionOptions UnicodeFormat { get { return new MapiConversionOptions(); } }
    }

    public class MapiProperty
    {
        private readonly string value;

        internal MapiProperty(string value)
        {
            this.value = value;
        }

        public string GetString()
        {
            return value;
        }
    }

    public class MapiRecipient
    {
        internal MapiRecipient(string emailAddress, string displayName, MapiRecipientType recipientType)
        {
            EmailAddress = emailAddress ?? string.Empty;
            DisplayName = string.IsNullOrEmpty(displayName) ? EmailAddress : displayName;
            RecipientType = recipientType;
        }

        public string EmailAddress { get; }

        public string DisplayName { get; }

        public MapiRecipientType RecipientType { get; }
    }

    public class MapiRecipientCollection : List<MapiRecipient>
    {
        public void Add(string emailAddress, string displayName, MapiRecipientType recipientType)
        {
            Add(new MapiRecipient(emailAddress, displayName, recipientType));
        }
    }

    public class MapiAttachment
    {
        internal MapiAttachment(string name, byte[] data, string mimeTag, string contentId)
        {
            LongFileName = name;
            DisplayName = name;
            FileName = name;
            Data = data;
            MimeTag = string.IsNullOrEmpty(mimeTag) ? MimeTypes.GetMimeType(name ?? string.Empty) : mimeTag;
            if (!string.IsNullOrEmpty(contentId)) Properties[MapiPropertyTag.PR_ATTACH_CONTENT_ID_W] = new MapiProperty(contentId);
        }

        public string LongFileName { get; }

        public string DisplayName { get; }

        public string FileName { get; }

        /// <summary>The extension with its dot, as MAPI keeps it; null when the name has none.</summary>
        public string Extension
        {
            get
            {
                string extension = Path.GetExtension(LongFileName ?? string.Empty);
                return extension.Length == 0 ? null : extension;
            }
        }

        public string MimeTag { get; }

        public Dictionary<long, MapiProperty> Properties { get; } = new Dictionary<long, MapiProperty>();

        internal byte[] Data { get; }

        internal string ContentId
        {
            get { return Properties.TryGetValue(MapiPropertyTag.PR_ATTACH_CONTENT_ID_W, out MapiProperty property) ? property.GetString() : null; }
        }

        public void Save(string path)
        {
            File.WriteAllBytes(path, Data);
        }
    }

    public class MapiAttachmentCollection : List<MapiAttachment>
    {
        public void Add(string name, byte[] data)
        {
            Add(new MapiAttachment(name, data, null, null));
        }
    }

    /// <summary>What messages, calendar items and contacts have in common.</summary>
    public abstract class MapiMessageItemBase
    {
        public string Subject { get; set; } = string.Empty;

        public string Body { get; set; } = string.Empty;

        public string BodyHtml { get; set; } = string.Empty;

        public BodyContentType BodyType
        {
            // BodyType here is only PlainText or Html, chosen by whether BodyHtml is empty.
            // Aspose.Email's BodyContentType also has Rtf, which it reports for a message whose
            // body is stored as RTF.
            get { return string.IsNullOrEmpty(BodyHtml) ? BodyContentType.PlainText : BodyContentType.Html; }
        }

        public MapiAttachmentCollection Attachments { get; internal set; } = new MapiAttachmentCollection();
    }

    public class MapiMessage : MapiMessageItemBase
    {
        private MapiMessageItemBase item;

        public string MessageClass { get; set; } = "IPM.Note";

        public string SenderName { get; set; } = string.Empty;

        public string SenderEmailAddress { get; set; } = string.Empty;

        public DateTime DeliveryTime { get; set; }

        public MapiRecipientCollection Recipients { get; } = new MapiRecipientCollection();

        public string DisplayTo { get { return Display(MapiRecipientType.MAPI_TO); } }

        public string DisplayCc { get { return Display(MapiRecipientType.MAPI_CC); } }

        private string Display(MapiRecipientType type)
        {
            return string.Join("; ", Recipients.Where(recipient => recipient.RecipientType == type).Select(recipient => recipient.DisplayName));
        }

        /// <summary>The calendar item or contact that the message carries, else the message itself.</summary>
        public MapiMessageItemBase ToMapiMessageItem()
        {
            // Only contacts and calendar items get their own item here. A message loaded as
            // IPM.Task or IPM.StickyNote returns itself, whereas Aspose.Email gives a task or note
            // object for those classes.
            return item ?? this;
        }

        public static MapiMessage FromMailMessage(MailMessage mailMessage)
        {
            return FromMailMessage(mailMessage, MapiConversionOptions.UnicodeFormat);
        }

        public static MapiMessage FromMailMessage(MailMessage mailMessage, MapiConversionOptions options)
        {
            // The options argument is ignored, so every conversion comes out the same. In
            // Aspose.Email these options choose how the MAPI message is built, for example with
            // Unicode string properties.
            MimeMessage mime = mailMessage.Mime;
            var message = new MapiMessage
            {
                Subject = mime.Subject ?? string.Empty,
                Body = mime.TextBody ?? string.Empty,
                BodyHtml = mime.HtmlBody ?? string.Empty,
                DeliveryTime = mailMessage.Date,
            };
            MailboxAddress sender = mime.From.Mailboxes.FirstOrDefault();
            if (sender != null)
            {
                message.SenderName = sender.Name ?? string.Empty;
                message.SenderEmailAddress = sender.Address;
            }
            AddRecipients(message, mime.To, MapiRecipientType.MAPI_TO);
            AddRecipients(message, mime.Cc, MapiRecipientType.MAPI_CC);
            AddRecipients(message, mime.Bcc, MapiRecipientType.MAPI_BCC);
            foreach (MimePart part in mime.BodyParts.OfType<MimePart>())
            {
                if (!part.IsAttachment && part is TextPart text)
                {
                    if (part.ContentType.IsMimeType("text", "calendar"))
                    {
                        message.item = MapiCalendar.FromIcs(text.Text, message);
                        message.MessageClass = "IPM.Appointment";
                    }
                    else if (part.ContentType.IsMimeType("text", "vcard") || part.ContentType.IsMimeType("text", "x-vcard") || part.ContentType.IsMimeType("text", "directory"))
                    {
                        message.item = MapiContact.FromVCard(text.Text, message);
                        message.MessageClass = "IPM.Contact";
                    }
                    continue;
                }
                using (var data = new MemoryStream())
                {
                    part.Content?.DecodeTo(data);
                    message.Attachments.Add(new MapiAttachment(part.FileName ?? part.ContentType.Name ?? "attachment", data.ToArray(), part.ContentType.MimeType, part.ContentId));
                }
            }
            return message;
        }

        private static void AddRecipients(MapiMessage message, InternetAddressList list, MapiRecipientType type)
        {
            foreach (MailboxAddress mailbox in list.Mailboxes) message.Recipients.Add(mailbox.Address, mailbox.Name, type);
        }

        /// <summary>Reads an Outlook .msg file.</summary>
        public static MapiMessage Load(string path)
        {
            using (var outlookMessage = new OutlookStorage.Message(path, FileAccess.Read))
            {
                var message = new MapiMessage
                {
                    Subject = outlookMessage.Subject ?? string.Empty,
                    Body = outlookMessage.BodyText ?? string.Empty,
                    BodyHtml = outlookMessage.BodyHtml ?? string.Empty,
                    SenderName = outlookMessage.Sender?.DisplayName ?? string.Empty,
                    SenderEmailAddress = outlookMessage.Sender?.Email ?? string.Empty,
                    DeliveryTime = (outlookMessage.ReceivedOn ?? outlookMessage.SentOn)?.LocalDateTime ?? DateTime.MinValue,
                };
                foreach (OutlookStorage.Recipient recipient in outlookMessage.Recipients)
                {
                    MapiRecipientType type = recipient.Type == RecipientType.Cc ? MapiRecipientType.MAPI_CC
                        : recipient.Type == RecipientType.Bcc ? MapiRecipientType.MAPI_BCC : MapiRecipientType.MAPI_TO;
                    message.Recipients.Add(recipient.Email, recipient.DisplayName, type);
                }
                foreach (object attachment in outlookMessage.Attachments)
                {
                    if (attachment is OutlookStorage.Attachment file)
                    {
                        message.Attachments.Add(new MapiAttachment(file.FileName, file.Data, file.MimeType, file.ContentId));
                    }
                    else if (attachment is OutlookStorage.Message embedded)
                    {
                        using (var data = new MemoryStream())
                        {
                            embedded.Save(data);
                            message.Attachments.Add(new MapiAttachment((embedded.Subject ?? "message") + ".msg", data.ToArray(), "application/vnd.ms-outlook", null));
                        }
                    }
                }
                // MessageClass is not read from the file. It stays IPM.Note or takes one of four
                // fixed values picked from MsgReader's message type. Aspose.Email returns the
                // class string stored in the .msg, so a meeting request, for example, keeps its
                // own class.
                string typeName = outlookMessage.Type.ToString();
                if (outlookMessage.Type == MessageType.Contact && outlookMessage.Contact != null)
                {
                    message.MessageClass = "IPM.Contact";
                    message.item = MapiContact.FromMsg(outlookMessage.Contact, message);
                }
                else if (typeName.StartsWith("Appointment") && outlookMessage.Appointment != null)
                {
                    message.MessageClass = "IPM.Appointment";
                    message.item = MapiCalendar.FromMsg(outlookMessage.Appointment, outlookMessage.Categories?.ToArray(), message);
                }
                else if (typeName.StartsWith("Task"))
                {
                    message.MessageClass = "IPM.Task";
                }
                else if (outlookMessage.Type == MessageType.StickyNote)
                {
                    message.MessageClass = "IPM.StickyNote";
                }
                return message;
            }
        }

        public static MapiMessage FromFile(string path)
        {
            return Load(path);
        }

        /// <summary>Writes the message as an Outlook .msg file (through MsgKit).</summary>
        public void Save(string path)
        {
            using (FileStream stream = File.Create(path)) Save(stream);
        }

        internal void Save(Stream stream)
        {
            // MsgKit writes a plain e-mail from the sender, subject, recipients, bodies, date and
            // attachments. MessageClass, any calendar or contact item, and attachment MIME tags
            // are not written. Aspose.Email's Save keeps the message's class and properties in the
            // .msg.
            using (var email = new MsgKit.Email(new MsgKit.Sender(SenderEmailAddress, SenderName), Subject))
            {
                foreach (MapiRecipient recipient in Recipients)
                {
                    if (recipient.RecipientType == MapiRecipientType.MAPI_CC) email.Recipients.AddCc(recipient.EmailAddress, recipient.DisplayName);
                    else if (recipient.RecipientType == MapiRecipientType.MAPI_BCC) email.Recipients.AddBcc(recipient.EmailAddress, recipient.DisplayName);
                    else email.Recipients.AddTo(recipient.EmailAddress, recipient.DisplayName);
                }
                email.BodyText = Body;
                if (!string.IsNullOrEmpty(BodyHtml)) email.BodyHtml = BodyHtml;
                if (DeliveryTime != DateTime.MinValue) email.SentOn = DeliveryTime.ToUniversalTime();
                foreach (MapiAttachment attachment in Attachments)
                {
                    string contentId = attachment.ContentId;
                    email.Attachments.Add(new MemoryStream(attachment.Data), attachment.LongFileName ?? "attachment", -1, !string.IsNullOrEmpty(contentId), contentId ?? string.Empty);
                }
                email.Save(stream);
            }
        }

        /// <summary>Builds the MIME form of the message; a calendar item or contact goes along as a text/calendar or text/vcard alternative.</summary>
        public MailMessage ToMailMessage()
        {
            var builder = new BodyBuilder { TextBody = Body };
            if (!string.IsNullOrEmpty(BodyHtml)) builder.HtmlBody = BodyHtml;
            foreach (MapiAttachment attachment in Attachments)
            {
                string contentId = attachment.ContentId;
                ContentType contentType = ContentType.TryParse(attachment.MimeTag ?? string.Empty, out ContentType parsed) ? parsed : new ContentType("application", "octet-stream");
                MimeEntity entity = string.IsNullOrEmpty(contentId)
                    ? builder.Attachments.Add(attachment.LongFileName ?? "attachment", attachment.Data, contentType)
                    : builder.LinkedResources.Add(attachment.LongFileName ?? "attachment", attachment.Data, contentType);
                if (!string.IsNullOrEmpty(contentId)) entity.ContentId = contentId;
            }
            var mime = new MimeMessage { Subject = Subject, Body = builder.ToMessageBody() };
            if (DeliveryTime != DateTime.MinValue) mime.Date = new DateTimeOffset(DeliveryTime);
            // An address that is not an SMTP address (for example an Exchange X.500 one) has no MIME form and is left out.
            if (MailboxAddress.TryParse(SenderEmailAddress ?? string.Empty, out MailboxAddress sender)) mime.From.Add(new MailboxAddress(SenderName ?? string.Empty, sender.Address));
            foreach (MapiRecipient recipient in Recipients)
            {
                if (!MailboxAddress.TryParse(recipient.EmailAddress, out MailboxAddress mailbox)) continue;
                InternetAddressList list = recipient.RecipientType == MapiRecipientType.MAPI_CC ? mime.Cc : recipient.RecipientType == MapiRecipientType.MAPI_BCC ? mime.Bcc : mime.To;
                list.Add(new MailboxAddress(recipient.DisplayName, mailbox.Address));
            }
            if (item is MapiCalendar calendar) MailMessage.AddAlternative(mime, new TextPart("calendar") { Text = calendar.ToIcs("PUBLISH") });
            if (item is MapiContact contact) MailMessage.AddAlternative(mime, new TextPart("vcard") { Text = contact.ToVCard() });
            return new MailMessage(mime);
        }
    }
}
