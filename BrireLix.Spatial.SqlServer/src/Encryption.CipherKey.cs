using System;
using System.Security.Cryptography;
using System.Text;

namespace BrireLix.Spatial.SqlServer
{
    public static partial class Encryption
    {
        sealed partial class CipherKey
        {
            public string GetName() { return _name; }

            public byte[] GetKey() { return _Key; }

            public ICryptoTransform CreateEncryptor() { return _Alg.CreateEncryptor(_Key, _IV); }

            public ICryptoTransform CreateDecryptor() { return _Alg.CreateDecryptor(_Key, _IV); }
        }

        /// <summary>
        /// Key material of the largest legal size, taken from the SHA-256 hash of the password
        /// (repeated where more bytes are needed).
        /// </summary>
        static byte[] computeKey(string password, KeySizes[] sizes)
        {
            int bits = 0;
            foreach (KeySizes k in sizes) bits = Math.Max(bits, k.MaxSize);
            byte[] hash, key = new byte[bits / 8];
            using (SHA256 sha = SHA256.Create()) hash = sha.ComputeHash(Encoding.UTF8.GetBytes(password));
            for (int i = 0; i < key.Length; i++) key[i] = hash[i % hash.Length];
            return key;
        }
    }
}
