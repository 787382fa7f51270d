/*
 * Encrypts and decrypts password strings with Windows DPAPI at machine scope, so only the same
 * computer can reverse them. Text goes through UTF-16 bytes and the protected bytes travel as
 * Base64. Empty input passes through unchanged both ways.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Torritix.SccmPlugin.AMTPlugin.Utils.Encryption
{
    public static class Cryptor
    {
        public static string ProtectPassword(string password)
        {
            if (String.Equals(password, ""))
            {
                return "";
            }
            byte[] passwordBytes = Encoding.Unicode.GetBytes(password);
            byte[] protectedPasswordBytes = ProtectedData.Protect(passwordBytes, null, DataProtectionScope.LocalMachine);
            return Convert.ToBase64String(protectedPasswordBytes);
        }

        public static string UnprotectPassword(string protectedPassword)
        {
            if (String.Equals(protectedPassword, ""))
            {
                return "";
            }
            // Input that is not Base64 throws here, and Unprotect throws for data protected on
            // another machine.
            byte[] protectedPasswordBytes = Convert.FromBase64String(protectedPassword);
            byte[] passwordBytes = ProtectedData.Unprotect(protectedPasswordBytes, null, DataProtectionScope.LocalMachine);
            return Encoding.Unicode.GetString(passwordBytes);
        }
    }
}
