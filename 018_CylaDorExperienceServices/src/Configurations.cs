namespace CylaDor.ExperienceServices
{
    /// <summary>
    /// Service account credentials applied to every creator service client before its first call.
    /// </summary>
    public class Configurations
    {
        public static string Username
        {
            get
            {
                return "<service-user>";
            }
        }

        public static string Password
        {
            get
            {
                return "<service-password>";
            }
        }

        public static int DefaultUserid
        {
            get
            {
                return 1;
            }
        }
    }
}
