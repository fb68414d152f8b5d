/*
 * Defines the contract each backend fills. Initialize is internal, so outside code reaches it
 * through StorageDirector.Construct; only after that can the add and get methods move strings and
 * files by name.
 */
using System;
using System.Security.Cryptography.X509Certificates;

using System.Xml.Serialization;
using log4net;
using System.Reflection;
using System.Web;

namespace StorageManager
{
    /*
     *  Begin Storage Manager Code
     */
    public abstract class Storage
    {
        /// <summary>
        /// One logger is shared by all subclasses, and it is named after Storage rather than the
        /// concrete class.
        /// </summary>
        protected static readonly ILog log = LogManager.GetLogger
                (MethodBase.GetCurrentMethod().DeclaringType);
        
        protected string _UserKey;
        protected string _PasswordKey;
        
        abstract internal void Initialize(string userid, string pass, Uri serviceurl);
        abstract public void AddStringObject(string filename, string stringobj);
        abstract public void AddFileObject(string filename, string location);
        abstract public string GetStringObject(string filename);
        abstract public bool GetFileObject(string filename, string location);
    }
}
