using System;
using System.Text;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// Light encryption: the UTF-8 bytes of the text XOR-ed with the key's bytes, as Base64.
    /// </summary>
    public static class B64X
    {
        public static string Encrypt(string word, string key)
        {
            return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(word), key));
        }

        public static string Decrypt(string word, string key)
        {
            return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(word), key));
        }

        private static byte[] Xor(byte[] data, string key)
        {
            byte[] k = Encoding.UTF8.GetBytes(key);
            for (int i = 0; i < data.Length; i++)
                data[i] ^= k[i % k.Length];
            return data;
        }
    }
}
