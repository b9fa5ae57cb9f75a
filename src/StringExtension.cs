using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// 字串的擴充方法 類
/// </summary>
public static class StringExtension
{
    private static readonly Regex EmailRegex = new Regex(@"^[A-Za-z0-9._%+\-]+@[A-Za-z0-9\-]+(\.[A-Za-z0-9\-]+)*\.[A-Za-z]{2,}$");

    public static bool ExIsNullOrEmpty(this string str)
    {
        return string.IsNullOrEmpty(str);
    }

    /// <summary>
    /// 陣列 / 集合是否為 null 或沒有內容
    /// </summary>
    public static bool ExIsNullOrEmpty(this ICollection collection)
    {
        return collection == null || collection.Count == 0;
    }

    /// <summary>
    /// 以換行接上另一段文字 (本身為空時直接回傳另一段)
    /// </summary>
    public static string ExComboWithBreak(this string str, string other)
    {
        if (string.IsNullOrEmpty(str))
        {
            return other ?? string.Empty;
        }
        if (string.IsNullOrEmpty(other))
        {
            return str;
        }
        return str + "\n" + other;
    }

    /// <summary>
    /// 接上另一段文字; 本身含 {0} 時當作格式字串
    /// </summary>
    public static string ExCombineString(this string str, params object[] others)
    {
        if (str == null)
        {
            str = string.Empty;
        }
        if (others == null || others.Length == 0)
        {
            return str;
        }
        if (str.Contains("{0}"))
        {
            return string.Format(str, others);
        }
        return str + string.Concat(others);
    }

    /// <summary>
    /// string.Format 的擴充寫法 "{0}%".ExFormat(50)
    /// </summary>
    public static string ExFormat(this string format, params object[] args)
    {
        if (format == null)
        {
            return null;
        }
        return string.Format(format, args);
    }

    /// <summary>
    /// 去掉副檔名 "a/b/c.png" => "a/b/c"
    /// </summary>
    public static string ExRemoveExtension(this string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return path;
        }

        int dot = path.LastIndexOf('.');
        int slash = Math.Max(path.LastIndexOf('/'), path.LastIndexOf('\\'));
        return dot > slash ? path.Substring(0, dot) : path;
    }

    /// <summary>
    /// 取得副檔名 (含 ".") "a/b/c.png" => ".png"; 沒有時為空字串
    /// </summary>
    public static string GetExtension(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return string.Empty;
        }

        int dot = path.LastIndexOf('.');
        int slash = Math.Max(path.LastIndexOf('/'), path.LastIndexOf('\\'));
        return dot > slash ? path.Substring(dot) : string.Empty;
    }

    /// <summary>
    /// 是否全為數字 (0-9)
    /// </summary>
    public static bool ExIsNum(this string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return false;
        }

        for (int i = 0; i < str.Length; i++)
        {
            if (str[i] < '0' || str[i] > '9')
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 全形轉半形
    /// </summary>
    public static string ExToDBC(this string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return str;
        }

        char[] chars = str.ToCharArray();
        for (int i = 0; i < chars.Length; i++)
        {
            if (chars[i] == '\u3000')
            {
                chars[i] = ' ';
            }
            else if (chars[i] >= '\uFF01' && chars[i] <= '\uFF5E')
            {
                chars[i] = (char)(chars[i] - 0xFEE0);
            }
        }
        return new string(chars);
    }

    /// <summary>
    /// MD5 (UTF-8, 小寫 16 進位)
    /// </summary>
    public static string ExMd5Sum(this string str)
    {
        using (var md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str ?? string.Empty));
            var sb = new StringBuilder(hash.Length * 2);
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// 是否為有效的 Email 格式
    /// </summary>
    public static bool ExIsValidEmail(this string str)
    {
        return !string.IsNullOrEmpty(str) && EmailRegex.IsMatch(str.Trim());
    }

    /// <summary>
    /// 字元長度: 半形字元算 1, 全形 (中日韓等) 字元算 2
    /// </summary>
    public static int ExGetCharLen(this string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return 0;
        }

        int len = 0;
        for (int i = 0; i < str.Length; i++)
        {
            char c = str[i];
            if (char.IsLowSurrogate(c))
            {
                continue;
            }
            len += (c < 0x80 || (c >= '\uFF61' && c <= '\uFFDC')) ? 1 : 2;
        }
        return len;
    }
}
