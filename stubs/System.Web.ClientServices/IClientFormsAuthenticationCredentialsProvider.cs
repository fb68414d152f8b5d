// Stand-in for System.Web.ClientServices.Providers.IClientFormsAuthenticationCredentialsProvider:
// something (here a login window) that asks the user for credentials.
namespace System.Web.ClientServices.Providers
{
    public interface IClientFormsAuthenticationCredentialsProvider
    {
        ClientFormsAuthenticationCredentials GetCredentials();
    }
}
