/*
 * Stand-in for the Google People API client library (Google.Apis.PeopleService.v1 is not served
 * here): the wizard only reads the contacts scope name, which it asks for at Google sign-in.
 */
namespace Google.Apis.PeopleService.v1
{
    public class PeopleServiceService
    {
        public class Scope
        {
            public const string Contacts = "https://www.googleapis.com/auth/contacts";
        }
    }
}
