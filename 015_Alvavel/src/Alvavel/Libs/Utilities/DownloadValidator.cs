/*
 * Verifies a downloaded file against a SHA-1 checksum published at the same URL with ".sh1"
 * appended, and remembers the verdict per URL in a static dictionary. ValidateChecksum saves the
 * remote checksum beside the local file, hashes the local file and compares the two. When no
 * checksum can be fetched or found locally, the file is accepted. A verdict stays cached until
 * RemoveChecksumCache or ClearChecksumCache drops it, so a file replaced under the same URL is not
 * rechecked before then.
 */
using System;
using System.Net;
using System.IO;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Reflection;
using log4net;

namespace Alvavel.Libs.Utilities
{
    public class DownloadValidator
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public const string CHECKSUMEXT = ".sh1";
        private static Dictionary<string, bool> _checksumcache = new Dictionary<string, bool>();
        public static void ClearChecksumCache()
        {
            _checksumcache.Clear();
        }

        public static bool RemoveChecksumCache(string key)
        {
            return _checksumcache.Remove(key);
        }

        public static bool ValidateChecksum(string inputfilepath, string inputfileurl)
        {
            // A cache hit returns the earlier verdict without touching the network or the file.
            if (_checksumcache.ContainsKey(inputfileurl))
            {
                return _checksumcache[inputfileurl];
            }
            string localfilepath = inputfilepath + CHECKSUMEXT;
            string remotechecksumurl = inputfileurl + CHECKSUMEXT;
            bool localexists;
            using (WebClient wc = new WebClient())
            {
                try
                {
                    wc.DownloadFile(remotechecksumurl, localfilepath);
                    localexists = true;
                }
                catch (Exception ex)
                {
                    log.Error("Unable to retrieve checksum for " + inputfileurl, ex);
                    // A failed fetch deletes a cached checksum file, so look for it afterwards.
                    localexists = File.Exists(localfilepath);
                }
            }
            if (localexists)
            {
                string localfilehash = "";
                string hashstringvalue = "";
                byte[] data = File.ReadAllBytes(inputfilepath);
                byte[] hash = SHA1.Create().ComputeHash(data);
                // Each byte becomes two lowercase hex digits: 0x0A gives "a", which is padded to
                // "0a", while 0xFF gives "ff".
                foreach (byte b in hash)
                {
                    hashstringvalue = b.ToString("X").ToLower();
                    localfilehash += (hashstringvalue.Length == 1 ? "0" : "") + hashstringvalue;
                }
                using (TextReader tr = new StreamReader(localfilepath))
                {
                    if (string.Compare(tr.ReadToEnd().Trim(), localfilehash, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        try
                        {
                            // Dictionary.Add throws if the URL is already a key, and the empty
                            // catch keeps the verdict being returned.
                            _checksumcache.Add(inputfileurl, false);
                        }
                        catch
                        { 
                        }
                        return false;
                    }
                    try
                    {
                        _checksumcache.Add(inputfileurl, true);
                    }
                    catch
                    { 
                        
                    }
                    return true;
                }
            }
            // Reached only when no checksum file exists, so the file is accepted and cached as
            // valid.
            try
            {
                _checksumcache.Add(inputfileurl, true);
            }
            catch
            { 
                
            }
            return true;
        }
    }
}
