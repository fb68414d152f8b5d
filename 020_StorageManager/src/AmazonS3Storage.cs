/*
 * Stores and fetches named objects through a ThreeSharp wrapper built from the two keys passed to
 * Initialize, so Initialize must run before any other call. String objects are written to and read
 * from one bucket, and file objects another. Every name is URL-encoded first, so callers pass the
 * plain name and the same encoding applies on both the write and the read side.
 */
using System;
using System.Linq;
using System.Web;
using Affirma.ThreeSharp.Query;
using Affirma.ThreeSharp.Model;
using Affirma.ThreeSharp;
using Affirma.ThreeSharp.Wrapper;

using log4net;

namespace StorageManager
{
    public class AmazonS3Storage : Storage
    {
        /// <summary>
        /// Null until Initialize runs, and every other method dereferences it.
        /// </summary>
        private ThreeSharpWrapper service;
        private string SpacesBucketName = "colliseumspace";

        private string MediaBucketName = "mordortest";
        private string ContentBucketName = "";

        public AmazonS3Storage()
        {
        }

        /// <summary>
        /// The service URL is not used here; only the two keys reach the wrapper.
        /// </summary>
        internal override void Initialize(string userid, string pass, Uri serviceurl)
        {
            _UserKey = userid;
            _PasswordKey = pass;
            service = new ThreeSharpWrapper(_UserKey, _PasswordKey);    //web service initialization
        }

        public override void AddStringObject(string filename, string stringobj)
        {
            
            //encode the name so it can be used in the URL
            filename = HttpUtility.UrlEncode(filename);
            service.AddStringObject(SpacesBucketName, filename, stringobj);
        }

        public override void AddFileObject(string filename, string location)
        {
            // This matches the encoding in GetFileObject, so a name such as "a b.jpg" is stored
            // and fetched under the key "a+b.jpg".
            filename = HttpUtility.UrlEncode(filename);
            log.Debug("Upload file" + filename + " into bucket " + MediaBucketName+" at location"+location);
            service.AddFileObject(MediaBucketName, filename, location);
        }

        public override string GetStringObject(string filename)
        {
            filename = HttpUtility.UrlEncode(filename);
            return service.GetStringObject(SpacesBucketName, filename);
        }

        public override bool GetFileObject(string filename, string location)
        {
            filename = HttpUtility.UrlEncode(filename);
            log.Debug("Download file" + filename + " from bucket " + MediaBucketName + " at location" + location);
            service.GetFileObject(MediaBucketName, filename, location);
            //errors are reported through exceptions, so reaching this point means success
            return true;
        }

        //just incase someone need the URL directly
        public string GetUrl(string filename)
        {
            filename = HttpUtility.UrlEncode(filename);
            // This points into the string-object bucket, not the file bucket, so the URL only
            // addresses objects written by AddStringObject.
            return service.GetUrl(SpacesBucketName, filename);
        }
    }
}
