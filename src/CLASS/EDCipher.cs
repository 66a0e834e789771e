/*
 * Encrypts a string with AES and returns it as Base64. The key and IV both come from one PBKDF2
 * stream over a key phrase, a fixed salt and 1000 iterations. Each of the five public wrappers
 * passes its own fixed phrase, so the same text gives a different result per wrapper but the same
 * result on every call.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace SALEMERCHANT.CLASS
{
    /// <summary>
    /// The one routine behind EDLicense, EDEncryptEnroll, EDPassword, EDDate and EDIActive:
    /// AES over the UTF-8 text, with key and IV derived from the caller's key phrase, as Base64.
    /// </summary>
    internal static class EDCipher
    {
        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("SALEMERCHANT.CLASS");

        internal static string Encrypt(string text, string keyPhrase)
        {
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(keyPhrase, Salt, 1000))
            using (Aes aes = Aes.Create())
            {
                // The key and IV are read in this order from one derivation stream: the first 32
                // bytes are the key and the next 16 are the IV. Swapping the two calls changes
                // every output.
                aes.Key = derive.GetBytes(32);
                aes.IV = derive.GetBytes(16);
                // A null text throws ArgumentNullException here.
                byte[] plain = Encoding.UTF8.GetBytes(text);
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    // With the Aes defaults (CBC, PKCS7 padding), the ciphertext is the UTF-8
                    // length rounded up to the next 16 bytes. For example, 5 bytes become 16 and
                    // 16 bytes become 32, which Base64 turns into 24 or 44 characters.
                    return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
                }
            }
        }
    }

    public static class EDLicense
    {
        public static string Encrypt(string text) { return EDCipher.Encrypt(text, "EDLicense"); }
    }

    public static class EDEncryptEnroll
    {
        public static string Encrypt(string text) { return EDCipher.Encrypt(text, "EDEncryptEnroll"); }
    }

    public static class EDPassword
    {
        public static string Encrypt(string text) { return EDCipher.Encrypt(text, "EDPassword"); }
    }

    public static class EDDate
    {
        public static string Encrypt(string text) { return EDCipher.Encrypt(text, "EDDate"); }
    }

    public static class EDIActive
    {
        public static string Encrypt(string text) { return EDCipher.Encrypt(text, "EDIActive"); }
    }
}
