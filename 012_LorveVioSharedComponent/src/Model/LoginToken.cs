/*
 * Serializable record holding only the date of the last login.
 */
using System;

namespace LorveVio.SharedComponent.Model
{
    [Serializable]
    public class LoginToken
    {
        public DateTime LastLoginDate { get; set; }
        
    }
}
