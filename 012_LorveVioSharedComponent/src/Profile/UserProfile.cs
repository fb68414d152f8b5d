/*
 * Abstract holder for a user name and password, each exposed as a read/write property over a
 * protected field, with Logout left to subclasses.
 */
namespace LorveVio.SharedComponent.Profile
{
    public abstract class UserProfile
    {
        #region Properties

        protected string username;
        protected string password;

        #endregion

        #region Methods
        public abstract void Logout();
        #endregion

        public string Username {
            get { return username; }
            set { username = value; }
        }
        public string Password {
            get { return password; }
            set { password = value; }
        }
    }
}
