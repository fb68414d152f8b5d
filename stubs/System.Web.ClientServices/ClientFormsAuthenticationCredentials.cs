// Stand-in for System.Web.ClientServices.Providers.ClientFormsAuthenticationCredentials: the user
// name, password and remember-me choice a credentials provider hands back.
namespace System.Web.ClientServices.Providers
{
    public class ClientFormsAuthenticationCredentials
    {
        public ClientFormsAuthenticationCredentials(string username, string password, bool rememberMe)
        {
            this.UserName = username;
            this.Password = password;
            this.RememberMe = rememberMe;
        }

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool RememberMe { get; set; }
    }
}
