using System;

namespace Apps.Tests
{
    /// <summary>
    /// Where the servers the tests talk to listen. .ci/run sets these when it starts the servers;
    /// the defaults name this machine.
    /// </summary>
    public static class TestSettings
    {
        public static string Host { get { return Get("APPS_TEST_HOST", "localhost"); } }

        public static string FtpUri { get { return Get("APPS_FTP_URI", "ftp://" + Host + ":2121/"); } }

        public static string FtpUser { get { return Get("APPS_FTP_USER", "apps"); } }

        public static string FtpPassword { get { return Get("APPS_FTP_PASSWORD", "apps"); } }

        public static string S3Url { get { return Get("APPS_S3_URL", "http://" + Host + ":4568"); } }

        public static string S3AccessKey { get { return Get("APPS_S3_KEY", "S3RVER"); } }

        public static string S3SecretKey { get { return Get("APPS_S3_SECRET", "S3RVER"); } }

        public static string ServicesUrl { get { return Get("APPS_SERVICES_URL", "http://" + Host + ":8731/"); } }

        private static string Get(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }
}
