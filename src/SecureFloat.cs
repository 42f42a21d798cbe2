using System;
using UnityEngine;

/// <summary>
/// A float kept masked in memory: its bits are stored XOR-ed with a random key of its own instance.
/// </summary>
[Serializable]
public class SecureFloat
{
    [SerializeField]
    private int key;
    [SerializeField]
    private int masked;

    public SecureFloat() : this(0f) { }

    public SecureFloat(float value)
    {
        key = System.Random.Shared.Next(1, int.MaxValue);
        SetValue(value);
    }

    public float GetValue()
    {
        return BitConverter.Int32BitsToSingle(masked ^ key);
    }

    public void SetValue(float value)
    {
        masked = BitConverter.SingleToInt32Bits(value) ^ key;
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
        SetValue(Global.DecryptFloat(s));
    }

    public static SecureFloat operator +(SecureFloat a, SecureFloat b)
    {
        return new SecureFloat(a.GetValue() + b.GetValue());
    }
}
