/*
 * Abstract base for a signed-in user profile. On construction it records a snapshot of the machine
 * in a DravaLio object for subclasses: host and domain name, every adapter's MAC address, a
 * hardware-based id and this assembly's version. Subclasses supply Authenticate and, through
 * UserProfile, Logout. They also get symmetric string encryption helpers and GeneratePassword,
 * which derives a 16-character passphrase from the current user and machine names. With that
 * passphrase, EncryptString and DecryptString round-trip for the same account on the same machine.
 */
using System;
using System.Security.Cryptography;
using CylaDor.ExperienceServices.CreatorServices;
using LorveVio.SharedComponent.Profile;
using System.Net.NetworkInformation;
using System.Text;
using System.Reflection;

namespace LorveVio.SharedComponent.Model
{
    public abstract class LorveVioUserProfile : UserProfile
    {
        /// <summary>
        /// Filled once by the constructor; it is not refreshed if the network adapters change
        /// later.
        /// </summary>
        protected DravaLio currentMachineInformation;

        public abstract bool Authenticate(string _username, string _password, bool IsRememberMe);


        public LorveVioUserProfile()
        {
            this.currentMachineInformation = CollectMachineInformation();
        }

        /// <summary>
        /// MacAddresses gets one slot per interface in the order GetAllNetworkInterfaces returns
        /// them, so loopback and tunnel adapters appear too, and some entries may be empty strings.
        /// MachineID comes from Globals.GenerateMachineID, which adds WMI and adapter queries to
        /// construction time.
        /// </summary>
        private DravaLio CollectMachineInformation()
        {
            var newEUserLogInformation = new DravaLio();
            var ipProperties = IPGlobalProperties.GetIPGlobalProperties();
            var interfaces = NetworkInterface.GetAllNetworkInterfaces();
            newEUserLogInformation.MachineName = ipProperties.HostName;
            newEUserLogInformation.MachineDomainName = ipProperties.DomainName;
            newEUserLogInformation.MacAddresses = new string[interfaces.Length];
            newEUserLogInformation.ApplicationName = "AlnoRa";
            newEUserLogInformation.ApplicationBuild = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            newEUserLogInformation.MachineID = Globals.GenerateMachineID();
            int i = 0;
            foreach (var adapter in interfaces)
            {
                var adapterProperties = adapter.GetIPProperties();
                newEUserLogInformation.MacAddresses[i] = adapter.GetPhysicalAddress().ToString();
                i++;
            }
            return newEUserLogInformation;
        }

        /// <summary>
        /// The key is the 16-byte MD5 hash of the UTF-8 passphrase, which TripleDES uses as a
        /// two-key key. ECB mode needs no IV, so the same message and passphrase always produce the
        /// same Base64 text. Example: a 5-byte message is padded by PKCS7 to one 8-byte block,
        /// giving 12 Base64 characters.
        /// </summary>
        protected string EncryptString(string Message, string Passphrase)
        {
            byte[] Results;
            UTF8Encoding UTF8 = new UTF8Encoding();
            MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
            byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(Passphrase));
            TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();
            TDESAlgorithm.Key = TDESKey;
            TDESAlgorithm.Mode = CipherMode.ECB;
            TDESAlgorithm.Padding = PaddingMode.PKCS7;
            byte[] DataToEncrypt = UTF8.GetBytes(Message);
            try
            {
                ICryptoTransform Encryptor = TDESAlgorithm.CreateEncryptor();
                Results = Encryptor.TransformFinalBlock(DataToEncrypt, 0, DataToEncrypt.Length);
            }
            finally
            {
                // Runs even when the transform throws, so the key material is cleared on every
                // path.
                TDESAlgorithm.Clear();
                HashProvider.Clear();
            }
            return Convert.ToBase64String(Results);
        }

        /// <summary>
        /// Reverses EncryptString: Base64 decode, then decrypt with the same MD5-derived key in ECB
        /// mode and strip the PKCS7 padding. Input that isn't valid Base64 throws FormatException
        /// before the try; a wrong passphrase usually surfaces as a CryptographicException during
        /// unpadding.
        /// </summary>
        protected string DecryptString(string Message, string Passphrase)
        {
            byte[] Results;
            UTF8Encoding UTF8 = new UTF8Encoding();
            MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
            byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(Passphrase));
            TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();
            TDESAlgorithm.Key = TDESKey;
            TDESAlgorithm.Mode = CipherMode.ECB;
            TDESAlgorithm.Padding = PaddingMode.PKCS7;
            byte[] DataToDecrypt = Convert.FromBase64String(Message);
            try
            {
                ICryptoTransform Decryptor = TDESAlgorithm.CreateDecryptor();
                Results = Decryptor.TransformFinalBlock(DataToDecrypt, 0, DataToDecrypt.Length);
            }
            finally
            {
                TDESAlgorithm.Clear();
                HashProvider.Clear();
            }

            // An empty original message round-trips to null, not to an empty string.
            if (Results.Length == 0)
                return null;
            return UTF8.GetString(Results);
        }

        /// <summary>
        /// Example: user name "user" and machine "PC1" give "userPC1", 7 characters, which is
        /// padded to "userPC1*********"; a 20-character combination is cut to its first 16.
        /// </summary>
        protected static string GeneratePassword()
        {
            string safeString = Environment.UserName + Environment.MachineName;
            if (safeString.Length > 16)
                safeString = safeString.Substring(0, 16);
            else
            {
                //Pad password with * to have 16 chars without spaces
                for (int numOfSpaces = 16 - safeString.Length; numOfSpaces > 0; numOfSpaces--)
                {
                    safeString += "*";
                }
            }
            return safeString;
        }
    }
}
