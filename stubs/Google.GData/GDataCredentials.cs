// Stand-in for Google GData (Google.GData.Client.GDataCredentials): the account name and password
// given in the sign-in window.
namespace Google.GData.Client
{
    public class GDataCredentials
    {
        public GDataCredentials(string username, string password)
        {
            Username = username;
            Password = password;
        }

        public string Username { get; private set; }

        public string Password { get; private set; }
    }
}
