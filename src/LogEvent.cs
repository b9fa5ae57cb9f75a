using System.Collections.Generic;
using Engine.Facebook;

/// <summary>
/// 遊戲事件記錄 (送到 AppsFlyer 與 Facebook 的事件統計)
/// </summary>
public static class LogEvent
{
    /// <summary>
    /// 送出事件
    /// </summary>
    /// <param name="eventName">事件名稱</param>
    /// <param name="values">事件參數</param>
    public static void Send(string eventName, Dictionary<string, string> values = null)
    {
        if (string.IsNullOrEmpty(eventName))
        {
            return;
        }

        if (values == null)
        {
            values = new Dictionary<string, string>();
        }

        AppsFlyerTrackEvent(eventName, values);

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        foreach (KeyValuePair<string, string> pair in values)
        {
            parameters.Add(pair.Key, pair.Value);
        }
        FacebookManager.LogAppEvent(eventName, null, parameters);
    }

    /// <summary>
    /// 送出Server要求記錄的事件 (ftue.server)，事件名稱如 unlock_5、spinnum_100
    /// </summary>
    /// <param name="type">事件類型</param>
    /// <param name="value">參數 (解鎖的機台、累積的次數)</param>
    public static void Send(ServerEventType type, int value)
    {
        Send(string.Format("{0}_{1}", type.ToString().ToLowerInvariant(), value));
    }

    /// <summary>
    /// 送出 AppsFlyer 事件
    /// </summary>
    /// <param name="eventName">事件名稱</param>
    /// <param name="values">事件參數</param>
    public static void AppsFlyerTrackEvent(string eventName, Dictionary<string, string> values)
    {
        DebugEx.Log("[LogEvent]", eventName);
        AppsFlyer.trackRichEvent(eventName, values ?? new Dictionary<string, string>());
    }
}
