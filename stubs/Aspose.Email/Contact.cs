/*
 * Stand-in for the Aspose.Email contact type (a paid library that is not used here): only the
 * members that the wizard calls. IEWSClient.GetMailboxes returns one per mailbox of its store.
 */
namespace Aspose.Email.PersonalInfo
{
    public class Contact
    {
        public string DisplayName { get; set; }

        public MailAddressCollection EmailAddresses { get; } = new MailAddressCollection();
    }
}
