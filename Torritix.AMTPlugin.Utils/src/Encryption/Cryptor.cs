/*
 * Turns passwords into Base64 strings protected with Windows DPAPI at machine scope, and turns
 * them back. The empty string passes through unchanged in both directions.
 */
namespace Torritix.AMTPlugin.Utils.Encryption
{
   using System;
   using System.Security.Cryptography;
   using System.Text;
   using Torritix.AMTPlugin.Utils.Logging;

   public static class Cryptor
   {
      /// <summary>
      /// Encodes the password as UTF-16 before protecting it, so UnprotectPassword must decode the
      /// same way. Machine scope lets any account on this computer reverse the result, but not
      /// another computer.
      /// </summary>
      public static string ProtectPassword(string password)
      {
         Log.write(LogLevel.DEBUG, "ENCRPT-PPD1: Entering ");
         if (password == "")
         {
            return "";
         }
         byte[] plainText = Encoding.Unicode.GetBytes(password);

         byte[] encrypted = ProtectedData.Protect(plainText, null, DataProtectionScope.LocalMachine);

         return Convert.ToBase64String(encrypted);
      }

      public static string UnprotectPassword(string protectedPassword)
      {
         Log.write(LogLevel.DEBUG, "ENCRPT-UPD1: Entering ");
         if (protectedPassword == "")
         {
            return "";
         }
         // Throws FormatException for input that is not Base64, and CryptographicException when
         // the blob came from another machine or was altered.
         byte[] encrypted = Convert.FromBase64String(protectedPassword);

         byte[] plainText = ProtectedData.Unprotect(encrypted, null, DataProtectionScope.LocalMachine);

         return Encoding.Unicode.GetString(plainText);
      }
   }
}
