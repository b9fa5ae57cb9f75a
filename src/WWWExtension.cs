/*
 * Reads a WWW response body as text, parsed Json, or decrypted text or Json. Each method returns
 * null when the body is null or empty, so callers must check the result. Parse and decrypt
 * failures are not caught here.
 */
using UnityEngine;
using Cyrevio.Utils;

/// <summary>
/// Unity WWW的扩展方法 类
/// </summary>
public static class WWWExtension
{
    /// <summary>
    /// 获得Json对象
    /// </summary>
    public static Json ExGetJson(this WWW www)
    {
        string str = www.text;
        if (!str.ExIsNullOrEmpty())
        {
            return Json.Parse(str);
        }
        return null;
    }

    /// <summary>
    /// 获得解密后的Json对象
    /// </summary>
    public static Json ExGetDecryptedJson(this WWW www)
    {
        byte[] data = www.bytes;
        if (!data.ExIsNullOrEmpty())
        {
            string str = EncryptionUtils.DecryptText(data);
            return Json.Parse(str);
        }
        return null;
    }

    /// <summary>
    /// 获得解密后的文本
    /// </summary>
    public static string ExGetDecryptedText(this WWW www)
    {
        byte[] data = www.bytes;
        if (!data.ExIsNullOrEmpty())
        {
            string str = EncryptionUtils.DecryptText(data);
            return str;
        }
        return null;
    }
}
