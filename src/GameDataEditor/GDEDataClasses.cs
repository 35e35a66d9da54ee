/*
 * Declares an abstract base for records that carry a key and load either from a dictionary or from
 * saved data. It also declares a serializable helper that turns cipher bytes back into UTF-8 text.
 * Decrypt derives its key from Pass and Salt and decrypts with IV in CBC mode. On any exception it
 * logs the error and returns the text built so far, which stays empty unless decoding was reached.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using UnityEngine;

namespace GameDataEditor
{
    /// <summary>
    /// Base of every generated record. recordKey holds the record's key, and every saved name is
    /// built from it.
    /// </summary>
    public abstract class IGDEData
    {
        protected string recordKey;
        public string Key
        {
            get { return recordKey; }
            private set { recordKey = value; }
        }
        public abstract void LoadFromDict(string key, Dictionary<string, object> dict);
        public abstract void LoadFromSavedData(string key);
    }

    [Serializable]
    public class GDECrypto
    {
        /// <summary>
        /// Key size in bits; Decrypt requests KEY_LENGTH/8 = 32 bytes from the key derivation.
        /// </summary>
        public const int KEY_LENGTH = 256;

        public byte[] Salt;
        public byte[] IV;
        public string Pass;
        
        public string Decrypt(byte[] cipherTextBytes) {
        
            string text = string.Empty;
        
            try {
                var keyBytes = new Rfc2898DeriveBytes(Pass, Salt).GetBytes(KEY_LENGTH/8);
                    
                var bytes = new byte[cipherTextBytes.Length];
        
                using (RijndaelManaged rijndaelManaged = new RijndaelManaged()) {
                    rijndaelManaged.Mode = CipherMode.CBC;
                    using (ICryptoTransform decryptor = rijndaelManaged.CreateDecryptor(keyBytes, IV)) {
                        using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes)) {
                            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read)) {
                                // With throwOnEndOfStream false the read stops at stream end, and
                                // padding removal leaves the plaintext shorter than the
                                // ciphertext, so count, not bytes.Length, is the text length; for
                                // example, 32 cipher bytes holding 20 text bytes give count 20.
                                int count = cryptoStream.ReadAtLeast(bytes, bytes.Length, false);
                                text = Encoding.UTF8.GetString(bytes, 0, count);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                Debug.LogException(ex);
            }
            return text;
        }
    }
}
