using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Script.LoginFolder
{
    /// <summary>
    /// A login screen's server: raises OnErrorOccurred when a request to the backend fails, so the error board can show.
    /// </summary>
    public abstract class Server : MonoBehaviour
    {
        public event Action OnErrorOccurred;

        protected void RaiseError()
        {
            OnErrorOccurred?.Invoke();
        }

        /// <summary>
        /// A remembered password is kept AES-encrypted with a key made from this device's identifier, as base64 of the IV
        /// and the cipher text, so the preferences never hold it as plain text.
        /// </summary>
        protected static string EncryptPassword(string pass)
        {
            using Aes aes = PasswordCipher();
            byte[] plain = Encoding.UTF8.GetBytes(pass);
            using ICryptoTransform encryptor = aes.CreateEncryptor();
            byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
            byte[] stored = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(stored, 0);
            cipher.CopyTo(stored, aes.IV.Length);
            return Convert.ToBase64String(stored);
        }

        /// <summary>The remembered password, or "" when the stored value is not one this device encrypted.</summary>
        protected static string DecryptPassword(string stored)
        {
            try
            {
                byte[] bytes = Convert.FromBase64String(stored);
                using Aes aes = PasswordCipher();
                using ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, bytes.AsSpan(0, 16).ToArray());
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 16, bytes.Length - 16));
            }
            catch (Exception e) when (e is FormatException || e is CryptographicException || e is ArgumentException)
            {
                return "";
            }
        }

        private static Aes PasswordCipher()
        {
            Aes aes = Aes.Create();
            using SHA256 sha = SHA256.Create();
            aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier));
            return aes;
        }
    }
}
