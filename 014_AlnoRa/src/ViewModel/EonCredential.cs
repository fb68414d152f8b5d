/*
 * An empty base EonCredential with two subclasses: one holds a username and password, the other a
 * single social ID.
 */
namespace AlnoRa.ViewModel
{
    internal class EonCredential
    {
    }

    internal class LorveVioCredential : EonCredential
    {
        public string Username;
        public string Password;
    }

    internal class SocialAccountCredential : EonCredential
    {
        public string SocialID;
    }
}
