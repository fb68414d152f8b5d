/*
 * Uploads and downloads text and binary files over FTP with FtpWebRequest, building each URL from
 * the stored host and port plus a fixed folder: text goes under /Spaces/ and files under /Media/.
 * Every method reads the host, port, username and password fields, so the properties must be set
 * before any call. Text uses ASCII-mode transfers encoded as UTF-8, while files move in 2048-byte
 * chunks in binary mode. Each call makes a new request and closes its streams and response before
 * returning.
 */
using System;
using System.Text;
using System.Net;
using System.IO;

namespace FTPWrapper
{
    /// <summary>
    /// No constructor fills the connection fields, so callers assign the four properties before
    /// calling any transfer method.
    /// </summary>
    public class FTPService : IFTPService
    {
        private string hostname;
        private int port;
        private string username;
        private string password;

        public void AddStringObject(string filename, string stringobj)
        {
            Uri uri = new Uri("ftp://" + hostname + ":" + port.ToString() + "/Spaces/" + filename);
            FtpWebRequest ftpReq = (FtpWebRequest)WebRequest.Create(uri);
            ftpReq.Method = WebRequestMethods.Ftp.UploadFile;
            ftpReq.Credentials = new NetworkCredential(username, password);
            // ASCII mode lets the server translate line endings for text content.
            ftpReq.UseBinary = false;

            // Text is encoded as UTF-8 without a byte order mark, so non-English text round-trips.
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding(false);
            byte[] bytes = encoding.GetBytes(stringobj);

            // ContentLength takes the encoded byte count, not the string length, because
            // multi-byte characters make them differ: "é" is one char but two bytes.
            ftpReq.ContentLength = bytes.Length;
            Stream contentStream = ftpReq.GetRequestStream();
            contentStream.Write(bytes, 0, bytes.Length);
            contentStream.Close();

            // The upload only completes once the response is fetched, and FTP errors surface here
            // as a WebException.
            FtpWebResponse response = (FtpWebResponse)ftpReq.GetResponse();
            response.Close();
            
        }

        public void AddFileObject(string filename, string location)
        {
            Uri uri = new Uri("ftp://" + hostname + ":" + port.ToString() + "/Media/" + filename);
            // The file length fills ContentLength, and reading Length throws if no file exists at
            // location.
            FileInfo info = new FileInfo(location);

            FtpWebRequest ftpReq = (FtpWebRequest)WebRequest.Create(uri);
            ftpReq.Method = WebRequestMethods.Ftp.UploadFile;
            ftpReq.Credentials = new NetworkCredential(username, password);
            ftpReq.UseBinary = true;
            // With KeepAlive off, the control connection closes after this single upload.
            ftpReq.KeepAlive = false;
            ftpReq.ContentLength = info.Length;

            //2KB file chunks
            int ChunkSize = 2048;
            byte[] bytes = new byte[ChunkSize];

            FileStream fStream = info.OpenRead();
            try
            {
                Stream uploadStream = ftpReq.GetRequestStream();
                // Read returns 0 only at end of file, so a 5000-byte file is sent as 2048, 2048
                // and 904 bytes.
                int bytesinblock = fStream.Read(bytes, 0, ChunkSize);

                //Now we read the data until the EOF is reached
                while (bytesinblock != 0)
                {
                    uploadStream.Write(bytes, 0, bytesinblock);
                    bytesinblock = fStream.Read(bytes, 0, ChunkSize);
                }

                uploadStream.Close();

                FtpWebResponse response = (FtpWebResponse)ftpReq.GetResponse();
                response.Close();
            }
            catch (Exception)
            {
                // Rethrows the original exception unchanged after the finally block closes the
                // local file.
                throw;
            }
            finally
            {
                fStream.Close();
            }
        }

        public string GetStringObject(string filename)
        {
            Uri uri = new Uri("ftp://" + hostname + ":" + port.ToString() + "/Spaces/" + filename);
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri);
            request.Method = WebRequestMethods.Ftp.DownloadFile;
            request.Credentials = new NetworkCredential(username, password);
            request.UseBinary = false;

            FtpWebResponse response = (FtpWebResponse)request.GetResponse();
            Stream responseStream = response.GetResponseStream();
            // StreamReader decodes as UTF-8 by default, which matches how AddStringObject encodes
            // text.
            StreamReader reader = new StreamReader(responseStream);

            string stringresponse = reader.ReadToEnd();

            // Closing the reader also closes the response stream before the response itself is
            // closed.
            reader.Close();
            response.Close();

            return stringresponse;
        }

        public bool GetFileObject(string filename, string location)
        {
            Uri uri = new Uri("ftp://" + hostname + ":" + port.ToString() + "/Media/" + filename);

            FtpWebRequest ftpReq = (FtpWebRequest)WebRequest.Create(uri);
            ftpReq.Method = WebRequestMethods.Ftp.DownloadFile;
            ftpReq.Credentials = new NetworkCredential(username, password);
            ftpReq.UseBinary = true;
            ftpReq.UsePassive = true;

            FtpWebResponse response = ftpReq.GetResponse() as FtpWebResponse;
            Stream responseStream = response.GetResponseStream();
            // The whole download is buffered in memory before the local file is touched, so a
            // failed transfer leaves location untouched but memory use grows with file size.
            MemoryStream mStream = new MemoryStream();

            byte[] bytes = new byte[2048];
            while (true)
            {
                int bytesRead = responseStream.Read(bytes, 0, bytes.Length);
                if (bytesRead == 0)
                {
                    break;
                }
                mStream.Write(bytes, 0, bytesRead);
            }

            // File.Create overwrites any existing file at location.
            FileStream writeStream = File.Create(location);
            mStream.WriteTo(writeStream);
            writeStream.Flush();
            writeStream.Close();

            responseStream.Close();
            mStream.Close();
            response.Close();

            // The method only ever returns true, because failures throw instead.
            return true;
        }

        /// <summary>
        /// The accessors do no validation, and new values apply from the next transfer call.
        /// </summary>
        public string Hostname
        {
            get { return hostname; }
            set { hostname = value; }
        }

        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        public string Username
        {
            get { return username; }
            set { username = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

    }
}
