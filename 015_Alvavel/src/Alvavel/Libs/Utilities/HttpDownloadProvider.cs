using System;
using System.IO;
using System.Net;

namespace Alvavel.Libs.Utilities
{
    /// <summary>
    /// Opens HTTP download streams: the whole file with its size, or the rest of it from an offset
    /// (ranged GET) to resume a download.
    /// </summary>
    public class HttpDownloadProvider
    {
        private static readonly HttpDownloadProvider instance = new HttpDownloadProvider();

        public static HttpDownloadProvider Instance { get { return instance; } }

        private HttpDownloadProvider()
        {
        }

        public void GetFileInfo(string url, out Stream stream, out long size)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            size = response.ContentLength;
            stream = response.GetResponseStream();
        }

        public Stream CreateStream(string url, long offset, long size)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            if (size > 0)
            {
                request.AddRange(offset, size - 1);
            }
            else
            {
                request.AddRange(offset);
            }
            return request.GetResponse().GetResponseStream();
        }
    }
}
