using System.Text;
using UnityEngine;

/// <summary>
/// 輸出 Log: 參數依序串接成一行後交給 UnityEngine.Debug.
/// DebugEx.Log("Start", "[", type, "] Load [", fileName, "]");
/// </summary>
public static class DebugEx
{
    /// <summary>
    /// 是否輸出一般 Log (Warning 與 Error 一律輸出)
    /// </summary>
    public static bool EnableLog = true;

    public static void Log(params object[] messages)
    {
        if (!EnableLog)
        {
            return;
        }
        Debug.Log(Combine(messages));
    }

    public static void LogWarning(params object[] messages)
    {
        Debug.LogWarning(Combine(messages));
    }

    public static void LogError(params object[] messages)
    {
        Debug.LogError(Combine(messages));
    }

    #region 字串的擴充寫法 "訊息".LogWarning()

    public static void Log(this string message)
    {
        if (!EnableLog)
        {
            return;
        }
        Debug.Log(message ?? "null");
    }

    public static void LogWarning(this string message)
    {
        Debug.LogWarning(message ?? "null");
    }

    public static void LogError(this string message)
    {
        Debug.LogError(message ?? "null");
    }

    #endregion

    private static string Combine(object[] messages)
    {
        if (messages == null)
        {
            return "null";
        }

        if (messages.Length == 1)
        {
            return messages[0] != null ? messages[0].ToString() : "null";
        }

        var sb = new StringBuilder();
        for (int i = 0; i < messages.Length; i++)
        {
            sb.Append(messages[i] != null ? messages[i].ToString() : "null");
        }
        return sb.ToString();
    }
}
