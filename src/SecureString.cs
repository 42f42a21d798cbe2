using System;
using UnityEngine;

/// <summary>
/// A string kept masked in memory: each char is stored XOR-ed with a random key of its own
/// instance (shifted by the char's index).
/// </summary>
[Serializable]
public class SecureString
{
    [SerializeField]
    private int key;
    [SerializeField]
    private string masked;

    public SecureString() : this(string.Empty) { }

    public SecureString(string value)
    {
        key = System.Random.Shared.Next(1, 0x10000);
        SetValue(value);
    }

    public string GetValue()
    {
        return Mask(masked);
    }

    public void SetValue(string value)
    {
        masked = Mask(value);
    }

    // XOR is its own inverse, so the same pass masks and unmasks.
    private string Mask(string s)
    {
        if (s == null)
            return null;
        char[] chars = s.ToCharArray();
        for (int i = 0; i < chars.Length; i++)
            chars[i] = (char)(chars[i] ^ ((key + i) & 0xFFFF));
        return new string(chars);
    }

    /// <summary>
    /// The value encrypted with the current global key (as stored in UserApp).
    /// </summary>
    public string GetEncryptValue()
    {
        return Global.Encrypt(GetValue());
    }

    public void SetValueEncrypt(string s)
    {
        SetValue(Global.Decrypt(s));
    }
}
