/*
 * Stores and fetches named objects on an FTP server through an FTPWrapper service. Initialize
 * builds that service from the host and port of the service URL plus the two keys, so it must be
 * called before any other method. Names are passed through unencoded.
 */
using System;

namespace StorageManager
{
    public class FTPStorage : Storage
    {
        private FTPWrapper.FTPService service;

        public FTPStorage()
        {
        }

        internal override void Initialize(string userid, string pass, Uri serviceurl)
        {
            _UserKey = userid;
            _PasswordKey = pass;
            service = new FTPWrapper.FTPService();
            //set all ftp logon details
            service.Hostname = serviceurl.Host;
            service.Password = _PasswordKey;
            service.Port = serviceurl.Port;
            service.Username = _UserKey;
        }

        public override void AddStringObject(string filename, string stringobj)
        {
            service.AddStringObject(filename, stringobj);
        }

        public override void AddFileObject(string filename, string location)
        {
            service.AddFileObject(filename, location);
        }

        public override string GetStringObject(string filename)
        {
            return service.GetStringObject(filename);
        }

        public override bool GetFileObject(string filename, string location)
        {
            return service.GetFileObject(filename, location);
        }
    }
}
