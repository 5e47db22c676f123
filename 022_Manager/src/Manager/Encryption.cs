/*
 * Performs RSA encryption and decryption of text with a 1024-bit provider. The key comes from an
 * RSA XML key string, and OAEP padding is used. Encrypt turns UTF-8 bytes into Base64 ciphertext,
 * and Decrypt reverses that. Each method returns null instead of throwing when its RSA or Base64
 * work fails. PersistKeyInCsp is cleared in a finally block so the provider's key is not kept in
 * the system key container after disposal.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Manager
{
    class Encryption
    {
        public static string Encrypt(string strText, string key)
        {
            try
            {
                byte[] bytes = UTF8Encoding.UTF8.GetBytes(strText);

                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(1024))
                {
                    try
                    {
                        // client encrypting data with public key issued by server

                        rsa.FromXmlString(key);

                        // The true argument selects OAEP padding, which Decrypt must also use.
                        var encryptedData = rsa.Encrypt(bytes, true);

                        var base64Encrypted = Convert.ToBase64String(encryptedData);

                        return base64Encrypted;
                    }
                    finally
                    {
                        rsa.PersistKeyInCsp = false;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, including an invalid key string or input too long for one RSA
                // block, yields null.
                return null;
            }
        }

        public static string Decrypt(string strText, string key)
        {
            // Runs outside the try block, so a null strText throws here instead of returning null.
            UTF8Encoding.UTF8.GetBytes(strText);

            string encodedText = strText;

            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(1024))
            {
                try
                {
                    rsa.FromXmlString(key);
                    
                    byte[] bytes_encrpyted = Convert.FromBase64String(encodedText);

                    // Needs the private key in the XML string, and OAEP padding to match Encrypt.
                    var encryptedData = rsa.Decrypt(bytes_encrpyted, true);
                    
                    var str = UTF8Encoding.UTF8.GetString(encryptedData).ToString();

                    return str;
                }
                catch (Exception)
                {
                    return null;
                }
                finally
                {
                    rsa.PersistKeyInCsp = false;
                }

            }
        }

    }
}
