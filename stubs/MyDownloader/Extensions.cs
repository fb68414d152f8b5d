// Stand-in for the MyDownloader library's extensions: 007's adapter creates the core and the
// HTTP/FTP protocol extensions and keeps them in a list. Downloader does its own HTTP work, so
// the extensions carry only their names.
namespace MyDownloader.Core.Extensions
{
    public interface IExtension
    {
        string Name { get; }
    }
}

namespace MyDownloader.Extension
{
    using MyDownloader.Core.Extensions;

    public class CoreExtention : IExtension
    {
        public string Name
        {
            get { return "Core"; }
        }
    }
}

namespace MyDownloader.Extension.Protocols
{
    using MyDownloader.Core.Extensions;

    public class HttpFtpProtocolExtension : IExtension
    {
        public string Name
        {
            get { return "HTTP/FTP"; }
        }
    }
}

// 007's adapter imports this namespace and uses no type from it. A namespace exists in an
// assembly only through a type, so it holds an empty internal marker class.
namespace MyDownloader.Core.UI
{
    internal static class NamespaceMarker
    {
    }
}
