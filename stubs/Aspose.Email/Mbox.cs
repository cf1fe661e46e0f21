/*
 * Stand-in for the Aspose.Email mbox writer (a paid library that is not used here): only the
 * members that the wizard calls. Writes the mboxrd form: each message starts with a
 * "From sender date" line, its MIME text (from MimeKit, LF line ends) follows with every line
 * that matches ">*From " quoted by one more '>', and a blank line ends it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;

namespace Aspose.Email.Storage.Mbox
{
    public class MboxrdStorageWriter : IDisposable
    {
        private readonly FileStream stream;

        /// <param name="append">true adds to an existing file; false starts a new one.</param>
        public MboxrdStorageWriter(string path, bool append)
        {
            stream = new FileStream(path, append ? FileMode.Append : FileMode.Create, FileAccess.Write);
        }

        public void WriteMessage(MailMessage message)
        {
            MimeMessage mime = message.Mime;
            string sender = mime.From.Mailboxes.Select(mailbox => mailbox.Address).FirstOrDefault(address => address.Length > 0 && address.IndexOf(' ') == -1) ?? "MAILER-DAEMON";
            DateTime date = (mime.Date == DateTimeOffset.MinValue ? DateTimeOffset.UtcNow : mime.Date).UtcDateTime;
            string fromLine = "From " + sender + " " + date.ToString("ddd MMM ", CultureInfo.InvariantCulture) + date.Day.ToString(CultureInfo.InvariantCulture).PadLeft(2) + date.ToString(" HH:mm:ss yyyy", CultureInfo.InvariantCulture) + "\n";
            Write(Encoding.ASCII.GetBytes(fromLine));

            byte[] text;
            using (var buffer = new MemoryStream())
            {
                mime.WriteTo(new FormatOptions { NewLineFormat = NewLineFormat.Unix }, buffer);
                text = buffer.ToArray();
            }
            int start = 0;
            while (start < text.Length)
            {
                int end = Array.IndexOf(text, (byte)'\n', start);
                int length = (end == -1 ? text.Length : end + 1) - start;
                if (IsFromLine(text, start, length)) stream.WriteByte((byte)'>');
                stream.Write(text, start, length);
                start += length;
            }
            if (text.Length > 0 && text[text.Length - 1] != '\n') stream.WriteByte((byte)'\n');
            stream.WriteByte((byte)'\n');
            stream.Flush();
        }

        /// <summary>True when the line is any number of '>' followed by "From ".</summary>
        private static bool IsFromLine(byte[] text, int start, int length)
        {
            int index = start;
            while (index < start + length && text[index] == '>') index++;
            const string from = "From ";
            if (start + length - index < from.Length) return false;
            for (int offset = 0; offset < from.Length; offset++)
            {
                if (text[index + offset] != from[offset]) return false;
            }
            return true;
        }

        private void Write(byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            stream.Dispose();
        }
    }
}
