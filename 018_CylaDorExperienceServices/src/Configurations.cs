namespace CylaDor.ExperienceServices
{
    using System;
    using System.ServiceModel;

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

        /// <summary>
        /// Base address of the services; every client's endpoint is this plus the service's file
        /// name. The program's appSettings key "ServicesBaseAddress" overrides the default.
        /// </summary>
        public static string ServicesBaseAddress { get; set; } = System.Configuration.ConfigurationManager.AppSettings["ServicesBaseAddress"] ?? "http://portal.example/";

        internal static EndpointAddress ServiceAddress(string service)
        {
            return new EndpointAddress(new Uri(new Uri(ServicesBaseAddress), service));
        }

        /// <summary>
        /// SOAP 1.1 over HTTP. The upload services send their files as streams.
        /// </summary>
        internal static BasicHttpBinding ServiceBinding(bool streamed)
        {
            BasicHttpBinding binding = new BasicHttpBinding(BasicHttpSecurityMode.None);
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.MaxBufferSize = int.MaxValue;
            binding.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
            binding.TransferMode = streamed ? TransferMode.Streamed : TransferMode.Buffered;
            return binding;
        }
    }
}
