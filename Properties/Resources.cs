/*
 * The readable resources that the IMAP and Gmail options (MainWindow.ImapGmailOptions.cs) show and
 * use. The Chilkat unlock key is a licence and stays empty, so the unlock is refused.
 */
namespace PSTConverterWizard.Properties
{
    /// <summary>
    /// Each member is an expression-bodied property that returns a string literal, so every read
    /// gives the same fixed text and nothing is looked up per culture.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The trailing forward slash is part of the returned text.
        /// </summary>
        internal static string ALL_EMAILS => "All Emails/";
        internal static string CHECK_CONNECTION => "Could not connect. Please check the connection and try again.";
        internal static string Chilkat_Unlock_Failure => "The IMAP component could not be unlocked.";
        internal static string Chilkat_Unlock_key => string.Empty;
        internal static string GMAIL_CREDENTIALS_REQUIRED => "Please enter the Gmail address and password.";
        /// <summary>
        /// GMAIL_EMAIL_DOMAIN and IMAP_GMAIL_FIELD return identical text but are separate literals,
        /// so both must be edited to keep them in step.
        /// </summary>
        internal static string GMAIL_EMAIL_DOMAIN => "@gmail.com";
        internal static string GMAIL_EMAIL_REQUIRED => "Please enter the Gmail address.";
        internal static string IMAP_CREDENTIALS_REQUIRED => "Please enter the e-mail address and password.";
        internal static string IMAP_GMAIL_FIELD => "@gmail.com";
        /// <summary>
        /// IMAP_GMAIL_SERVER and IMAP_YAHOO_SERVER hold bare host names, with no scheme or port in
        /// the string.
        /// </summary>
        internal static string IMAP_GMAIL_SERVER => "imap.gmail.com";
        internal static string IMAP_NOT_ENABLED => "IMAP access is not enabled for this account, or the sign-in failed.";
        internal static string IMAP_PORT => "Please enter the IMAP port.";
        internal static string IMAP_SERVER_NAME => "Please enter the IMAP server name.";
        internal static string IMAP_YAHOO_FIELD => "@yahoo.com";
        internal static string IMAP_YAHOO_SERVER => "imap.mail.yahoo.com";
        internal static string OFFICE365_CREDENTIALS_REQUIRED => "Please enter the e-mail address and password.";
        internal static string OTHER_IMAP_NOT_ENABLED => "Could not sign in to the IMAP server.";
        internal static string PROCESSING => "Processing...";
        internal static string Website_Yahoo_API => string.Empty;
        internal static string YAHOOMAIL_CREDENTIALS_REQUIRED => "Please enter the Yahoo address and password.";
        internal static string YAHOO_IMAP_NOT_ENABLED => "IMAP access is not enabled for this Yahoo account.";
    }
}
