// Stand-in for the RC4 script: the RC4 stream cipher over UTF-8 text; Encrypt gives Base64 text
// that PlayerPrefs can hold, Decrypt reverses it.
using System;
using System.Text;

public class RC4
{
    public static string Encrypt(string key, string text)
    {
        return Convert.ToBase64String(Crypt(key, Encoding.UTF8.GetBytes(text)));
    }

    public static string Decrypt(string key, string data)
    {
        return Encoding.UTF8.GetString(Crypt(key, Convert.FromBase64String(data)));
    }

    static byte[] Crypt(string key, byte[] data)
    {
        byte[] k = Encoding.UTF8.GetBytes(key);
        byte[] s = new byte[256];
        for (int i = 0; i < 256; i++) s[i] = (byte)i;
        for (int i = 0, j = 0; i < 256; i++)
        {
            j = (j + s[i] + k[i % k.Length]) & 255;
            (s[i], s[j]) = (s[j], s[i]);
        }
        byte[] result = new byte[data.Length];
        for (int n = 0, i = 0, j = 0; n < data.Length; n++)
        {
            i = (i + 1) & 255;
            j = (j + s[i]) & 255;
            (s[i], s[j]) = (s[j], s[i]);
            result[n] = (byte)(data[n] ^ s[(s[i] + s[j]) & 255]);
        }
        return result;
    }
}
