using System;
using UnityEngine;

/// <summary>
/// An int kept masked in memory: it is stored XOR-ed with a random key of its own instance.
/// </summary>
[Serializable]
public class SecureInt
{
    [SerializeField]
    private int key;
    [SerializeField]
    private int masked;

    public SecureInt() : this(0) { }

    public SecureInt(int value)
    {
        key = System.Random.Shared.Next(1, int.MaxValue);
        SetValue(value);
    }

    public int GetValue()
    {
        return masked ^ key;
    }

    public void SetValue(int value)
    {
        masked = value ^ key;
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
        SetValue(Global.DecryptInt(s));
    }

    public static SecureInt operator +(SecureInt a, SecureInt b)
    {
        return new SecureInt(a.GetValue() + b.GetValue());
    }

    public static SecureInt operator +(SecureInt a, int b)
    {
        return new SecureInt(a.GetValue() + b);
    }

    public static SecureInt operator -(SecureInt a, int b)
    {
        return new SecureInt(a.GetValue() - b);
    }
}
