using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// PlayerPrefs with encrypted values. Keys stay readable; each value is AES-encrypted with a key
/// derived from the game's secret, a fresh IV is stored in front of the cipher text, and the
/// result is kept as Base64. PlayerPrefs is saved after every write.
/// </summary>
public static class EncryptedPlayerPrefs
{
    private const string Secret = "Pelnevia.Downhill/usr/9f3c6a1e";
    private const string Salt = "lmd-prefs-salt";
    private const int Iterations = 1000;

    private static byte[] s_key;

    private static byte[] Key
    {
        get
        {
            if (s_key == null)
            {
                s_key = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(Secret), Encoding.UTF8.GetBytes(Salt), Iterations, HashAlgorithmName.SHA256, 32);
            }
            return s_key;
        }
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, Encrypt(value ?? string.Empty));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns the default when the key is missing or its value cannot be decrypted.
    /// </summary>
    public static string GetString(string key, string defaultValue)
    {
        string stored = PlayerPrefs.GetString(key, string.Empty);
        if (string.IsNullOrEmpty(stored))
        {
            return defaultValue;
        }
        try
        {
            return Decrypt(stored);
        }
        catch (Exception e)
        {
            Debug.LogWarning("EncryptedPlayerPrefs: value of '" + key + "' cannot be read (" + e.Message + ").");
            return defaultValue;
        }
    }

    private static string Encrypt(string plainText)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = Key;
            aes.GenerateIV();
            byte[] plain = Encoding.UTF8.GetBytes(plainText);
            byte[] cipher = aes.EncryptCbc(plain, aes.IV);
            byte[] stored = new byte[aes.IV.Length + cipher.Length];
            Buffer.BlockCopy(aes.IV, 0, stored, 0, aes.IV.Length);
            Buffer.BlockCopy(cipher, 0, stored, aes.IV.Length, cipher.Length);
            return Convert.ToBase64String(stored);
        }
    }

    private static string Decrypt(string storedText)
    {
        byte[] stored = Convert.FromBase64String(storedText);
        using (Aes aes = Aes.Create())
        {
            aes.Key = Key;
            int ivLength = aes.BlockSize / 8;
            if (stored.Length < ivLength)
            {
                throw new CryptographicException("Stored value is too short.");
            }
            byte[] iv = new byte[ivLength];
            Buffer.BlockCopy(stored, 0, iv, 0, ivLength);
            byte[] cipher = new byte[stored.Length - ivLength];
            Buffer.BlockCopy(stored, ivLength, cipher, 0, cipher.Length);
            return Encoding.UTF8.GetString(aes.DecryptCbc(cipher, iv));
        }
    }
}
