/*
 * Serializable license record holding two expiry dates, a trial flag, a feature value, offline and
 * expiry day counts, a name, and a cached activation code and key.
 */
using System;

namespace LorveVio.SharedComponent.Model
{
    [Serializable]
    public class LicenseToken
    {
        public DateTime AlnoRaExpiryDate { get; set; }
        public DateTime BribeNorExpiryDate { get; set; }
        public bool Trial { get; set; }
        public ulong Feature { get; set; }
        public int DaysOffline { get; set; }
        public int NumberDaysExpiry { get; set; }
        public string LicenseName { get; set; }
        public string CacheActivationCode { get; set; }

        /// <summary>
        /// Starts as an empty array, so a new token's key is never null until a caller assigns
        /// null.
        /// </summary>
        byte[] _cacheActivationKey = new byte[] {};
        public byte[] CacheActivationKey
        {
            get { return _cacheActivationKey; }
            set { _cacheActivationKey = value; }
        }
    }
}
