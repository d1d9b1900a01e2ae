// Small working replacement for the anti-cheat plug-in's ObscuredPrefs, written from its callers: keys and values encoded on PlayerPrefs, each value with a check.
using System;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        static string cryptoKey = "e806f6";

        /// <summary>Raised when a stored value fails its check; the read then gives the default.</summary>
        public static Action onAlterationDetected;
        public static bool readForeignSaves;

        public static void SetNewCryptoKey(string newKey) { cryptoKey = newKey; }

        static byte[] Xor(byte[] data, string key)
        {
            byte[] k = Encoding.UTF8.GetBytes(key.Length == 0 ? "-" : key);
            for (int i = 0; i < data.Length; i++) data[i] ^= k[i % k.Length];
            return data;
        }

        static uint Check(string text)
        {
            uint h = 2166136261;
            foreach (char c in text) h = (h ^ c) * 16777619;
            return h;
        }

        public static string EncryptKey(string key) { return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(key), cryptoKey)); }
        public static string DecryptKey(string encryptedKey) { return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(encryptedKey), cryptoKey)); }

        /// <summary>The value with a check of key and value, xor-ed with the crypto key and the key, in Base64.</summary>
        public static string EncryptValue(string value, string key)
        {
            string text = Check(key + ":" + value).ToString("x8") + value;
            return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text), cryptoKey + key));
        }

        /// <summary>Throws FormatException when the value was not written by EncryptValue for this key.</summary>
        public static string DecryptValue(string encryptedValue, string key)
        {
            string text = Encoding.UTF8.GetString(Xor(Convert.FromBase64String(encryptedValue), cryptoKey + key));
            if (text.Length < 8 || text.Substring(0, 8) != Check(key + ":" + text.Substring(8)).ToString("x8"))
                throw new FormatException("Altered value for " + key);
            return text.Substring(8);
        }

        static string Read(string key)
        {
            string stored = PlayerPrefs.GetString(EncryptKey(key));
            try { return DecryptValue(stored, key); }
            catch (FormatException)
            {
                if (onAlterationDetected != null) onAlterationDetected();
                return null;
            }
        }

        public static bool HasKey(string key) { return PlayerPrefs.HasKey(EncryptKey(key)); }
        public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(EncryptKey(key)); }
        public static void DeleteAll() { PlayerPrefs.DeleteAll(); }

        public static void SetString(string key, string value) { PlayerPrefs.SetString(EncryptKey(key), EncryptValue(value, key)); }
        public static string GetString(string key, string defaultValue = "")
        {
            return HasKey(key) ? Read(key) ?? defaultValue : defaultValue;
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return int.TryParse(GetString(key, null), out v) ? v : defaultValue;
        }
    }
}
