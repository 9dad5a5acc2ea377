/*
 * Converts strings to and from DES ciphertext carried as base64, using a fixed key and IV derived
 * once when the class loads. Encrypt writes UTF-8 text through an encrypting CryptoStream into
 * memory and base64-encodes the bytes. Decrypt reverses this, so only text produced with the same
 * key and IV round-trips. Null or empty input gives an empty string in both directions.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace com.dormetro.windows.license.utils {
    public static class DesEncrypt {
        private const string key = "<DES-KEY>";
        private const string iv = "<DES-IV>";

        /// <summary>
        /// Only the first 8 characters are used, as ASCII bytes, matching DES's 8-byte key size; a
        /// shorter constant makes type initialization fail.
        /// </summary>
        private static readonly byte[] _rgbKey =
          Encoding.ASCII.GetBytes(key.Substring(0, 8));

        /// <summary>
        /// The IV is the constant with w prepended and cut to 8 characters, so only its first 7
        /// characters are used.
        /// </summary>
        private static readonly byte[] _rgbIV =
          Encoding.ASCII.GetBytes(iv.Insert(0, "w").Substring(0, 8));

        public static string Encrypt(string text) {
            if (string.IsNullOrEmpty(text)) {
                return string.Empty;
            }

            DESCryptoServiceProvider desProvider = null;
            MemoryStream memoryStream = null;
            CryptoStream cryptoStream = null;
            StreamWriter streamWriter = null;

            try {
                desProvider = new DESCryptoServiceProvider();
                memoryStream = new MemoryStream();
                cryptoStream = new CryptoStream(memoryStream, desProvider.CreateEncryptor(_rgbKey, _rgbIV), CryptoStreamMode.Write);
                // StreamWriter defaults to UTF-8 without a byte order mark, which matches the
                // UTF-8 decoding in Decrypt.
                streamWriter = new StreamWriter(cryptoStream);

                streamWriter.Write(text);

                // Ensure all data is written and flushed
                streamWriter.Close();
                streamWriter = null;
                // Closing the crypto stream writes the final padded block, so the buffer is
                // complete only after this. The nulled references keep finally from disposing them
                // twice.
                cryptoStream.Close();
                cryptoStream = null;

                // ToArray still works after the crypto stream has closed the memory stream.
                var result = Convert.ToBase64String(memoryStream.ToArray());
                return result;
            } finally {
                // Ensure all resources are properly disposed
                streamWriter?.Dispose();
                cryptoStream?.Dispose();
                memoryStream?.Dispose();
                desProvider?.Dispose();
            }
        }

        public static string Decrypt(string encryptText) {
            if (string.IsNullOrEmpty(encryptText)) {
                return string.Empty;
            }

            DESCryptoServiceProvider desProvider = null;
            MemoryStream memoryStream = null;
            CryptoStream cryptoStream = null;

            try {
                var inputByteArray = Convert.FromBase64String(encryptText);
                desProvider = new DESCryptoServiceProvider();
                memoryStream = new MemoryStream();
                cryptoStream = new CryptoStream(memoryStream, desProvider.CreateDecryptor(_rgbKey, _rgbIV), CryptoStreamMode.Write);

                cryptoStream.Write(inputByteArray, 0, inputByteArray.Length);

                // Ensure all data is written and flushed before converting to string
                cryptoStream.Close();
                cryptoStream = null;

                // A padding failure from a wrong key or corrupted input is raised by the Close
                // above, inside the try, so the catch below wraps it.
                var result = Encoding.UTF8.GetString(memoryStream.ToArray());
                return result;
            } catch (FormatException) {
                // Input that is not valid base64 is reported as an argument error on encryptText.
                throw new System.ArgumentException("The input string is not a valid Base64 string.", nameof(encryptText));
            } catch (CryptographicException ex) {
                throw new CryptographicException("Failed to decrypt the string. The input might be corrupted or using different key/IV.", ex);
            } finally {
                // Ensure all resources are properly disposed
                cryptoStream?.Dispose();
                memoryStream?.Dispose();
                desProvider?.Dispose();
            }
        }
    }
}
