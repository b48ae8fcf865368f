using System;
using System.Text;

/// <summary>
/// Encodes the saved level count as Base64 text, so the stored value is not a plain number.
/// An empty string (nothing saved yet) decodes to 0.
/// </summary>
public static class EncryptionHandler64
{
    public static string Encrypt(string plainText)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText));
    }

    public static long Decrypt(string encodedText)
    {
        if (string.IsNullOrEmpty(encodedText))
        {
            return 0;
        }
        return long.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(encodedText)));
    }
}
