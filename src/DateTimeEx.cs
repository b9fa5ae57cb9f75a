using System;

/// <summary>
/// 時間的工具
/// </summary>
public static class DateTimeEx
{
    private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// 伺服器的時間戳記(秒, 1970-01-01 UTC 起)轉成 UTC 時間
    /// </summary>
    public static DateTime GetUTCByTimeStamp(long timeStamp)
    {
        return UnixEpoch.AddSeconds(timeStamp);
    }
}
