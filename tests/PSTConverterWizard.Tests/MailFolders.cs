/*
 * Builds a throwaway mailbox tree in a temp folder named with a new GUID, so tests never share
 * sources. Make lays out Inbox (two .eml files), Inbox/Projects (one .eml and one .msg), Sent (one
 * .eml) and Empty (a .txt only), which gives four messages under Inbox.
 */
using System;
using System.IO;

namespace PSTConverterWizard.Tests
{
    /// <summary>
    /// A source folder made for a test: nested mail folders holding .eml and .msg files.
    /// </summary>
    static class MailFolders
    {
        public static string Make()
        {
            string root = Path.Combine(Path.GetTempPath(), "wizard-" + Guid.NewGuid().ToString("N"), "Mailbox");
            // The dates differ per message, and none falls on 7 March 2024, which the date-range
            // test relies on.
            Eml(Path.Combine(root, "Inbox", "one.eml"), "Quarterly report", "alice@example.com", new DateTime(2024, 3, 5));
            Eml(Path.Combine(root, "Inbox", "two.eml"), "Lunch plans", "bob@example.com", new DateTime(2024, 6, 1));
            Eml(Path.Combine(root, "Inbox", "Projects", "three.eml"), "Project kickoff", "carol@example.com", new DateTime(2024, 7, 9));
            // An Outlook .msg beside the .eml files, made from MIME by the MSG writer the program uses.
            string msg = Path.Combine(root, "Inbox", "Projects", "five.msg");
            Eml(msg + ".eml", "Budget review", "dave@example.com", new DateTime(2024, 8, 2));
            // The .msg is made by loading a temporary .eml and saving its MAPI form beside it.
            using (var mail = Aspose.Email.MailMessage.Load(msg + ".eml")) Aspose.Email.Mapi.MapiMessage.FromMailMessage(mail).Save(msg);
            // The temporary .eml is deleted so that Projects holds exactly one .eml and one .msg.
            File.Delete(msg + ".eml");
            Eml(Path.Combine(root, "Sent", "four.eml"), "Re: Quarterly report", "me@example.com", new DateTime(2024, 3, 6));
            Directory.CreateDirectory(Path.Combine(root, "Empty"));
            File.WriteAllText(Path.Combine(root, "Empty", "notes.txt"), "not mail");
            return root;
        }

        public static void Eml(string path, string subject, string from, DateTime date)
        {
            // File.WriteAllText does not create folders, so the parent path is made first.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Writes a minimal plain-text MIME message with an RFC 1123 date ("r") and a fresh
            // Message-ID, so that no two calls produce duplicate IDs.
            File.WriteAllText(path,
                "From: " + from + "\r\nTo: team@example.com\r\nSubject: " + subject + "\r\nDate: " + date.ToString("r") +
                "\r\nMessage-ID: <" + Guid.NewGuid().ToString("N") + "@example.com>\r\nContent-Type: text/plain; charset=utf-8\r\n\r\nBody of " + subject + "\r\n");
        }
    }
}
