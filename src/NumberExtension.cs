using System;
using System.Globalization;

/// <summary>
/// 數字的擴充方法 類: 千分位、K/M/B 縮寫、時間格式、取整
/// </summary>
public static class NumberExtension
{
    private static readonly string[] BMKUnits = { "", "K", "M", "B", "T" };

    #region 千分位

    /// <summary>
    /// 加上千分位 1234567 => "1,234,567"
    /// </summary>
    public static string ExFormatNumberWithComma(this long num)
    {
        return num.ToString("#,0", CultureInfo.InvariantCulture);
    }

    public static string ExFormatNumberWithComma(this int num)
    {
        return ((long)num).ExFormatNumberWithComma();
    }

    public static string ExFormatNumberWithComma(this ulong num)
    {
        return num.ToString("#,0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// 加上千分位, 小數最多兩位 1234.5 => "1,234.5"
    /// </summary>
    public static string ExFormatNumberWithComma(this double num)
    {
        return num.ToString("#,0.##", CultureInfo.InvariantCulture);
    }

    public static string ExFormatNumberWithComma(this float num)
    {
        return ((double)num).ExFormatNumberWithComma();
    }

    public static string ExFormatNumberWithComma(this decimal num)
    {
        return num.ToString("#,0.##", CultureInfo.InvariantCulture);
    }

    #endregion

    #region K / M / B

    /// <summary>
    /// 以 K / M / B / T 縮寫: 數字部分最多 digit 位 (至少 3 位), 超過才縮寫, 小數無條件捨去.
    /// 999 => "999", 1234 => "1.23K", 12345678 => "12.3M", 5000000000 => "5B"; digit 為 5 時 12345 => "12345".
    /// </summary>
    public static string ExTransferToBMK(this long num, int digit = 3)
    {
        if (digit < 3)
        {
            digit = 3;
        }

        bool negative = num < 0;
        decimal value = Math.Abs((decimal)num);
        int unit = 0;

        while (unit < BMKUnits.Length - 1 && DigitCount(value) > digit)
        {
            value /= 1000m;
            unit++;
        }

        string text;
        if (unit == 0)
        {
            text = value.ToString("0", CultureInfo.InvariantCulture);
        }
        else
        {
            int decimals = Math.Max(0, digit - DigitCount(value));
            decimal scale = (decimal)Math.Pow(10, decimals);
            value = Math.Floor(value * scale) / scale;
            text = value.ToString("0." + new string('#', Math.Max(1, decimals)), CultureInfo.InvariantCulture);
        }

        return (negative ? "-" : "") + text + BMKUnits[unit];
    }

    public static string ExTransferToBMK(this int num, int digit = 3)
    {
        return ((long)num).ExTransferToBMK(digit);
    }

    public static string ExTransferToBMK(this float num, int digit = 3)
    {
        return ((double)num).ExTransferToBMK(digit);
    }

    public static string ExTransferToBMK(this double num, int digit = 3)
    {
        return ((long)Math.Floor(num)).ExTransferToBMK(digit);
    }

    private static int DigitCount(decimal value)
    {
        decimal integer = Math.Floor(value);
        int count = 1;
        while (integer >= 10)
        {
            integer = Math.Floor(integer / 10);
            count++;
        }
        return count;
    }

    #endregion

    #region 時間 (秒)

    /// <summary>
    /// 秒數 => "HH:MM:SS" (時數可超過 24)
    /// </summary>
    public static string ExFormatTimeHHMMSS(this long seconds)
    {
        seconds = Math.Max(0, seconds);
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }

    public static string ExFormatTimeHHMMSS(this int seconds)
    {
        return ((long)seconds).ExFormatTimeHHMMSS();
    }

    public static string ExFormatTimeHHMMSS(this float seconds)
    {
        return ((double)seconds).ExFormatTimeHHMMSS();
    }

    public static string ExFormatTimeHHMMSS(this double seconds)
    {
        return ToSeconds(seconds).ExFormatTimeHHMMSS();
    }

    /// <summary>
    /// 秒數 => "MM:SS" (分鐘數可超過 60)
    /// </summary>
    public static string ExFormatTimeMMSS(this long seconds)
    {
        seconds = Math.Max(0, seconds);
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    public static string ExFormatTimeMMSS(this int seconds)
    {
        return ((long)seconds).ExFormatTimeMMSS();
    }

    public static string ExFormatTimeMMSS(this float seconds)
    {
        return ((double)seconds).ExFormatTimeMMSS();
    }

    public static string ExFormatTimeMMSS(this double seconds)
    {
        return ToSeconds(seconds).ExFormatTimeMMSS();
    }

    /// <summary>
    /// 秒數 => "HH:MM"
    /// </summary>
    public static string ExFormatTimeHHMM(this long seconds)
    {
        seconds = Math.Max(0, seconds);
        return string.Format("{0:D2}:{1:D2}", seconds / 3600, seconds / 60 % 60);
    }

    public static string ExFormatTimeHHMM(this int seconds)
    {
        return ((long)seconds).ExFormatTimeHHMM();
    }

    public static string ExFormatTimeHHMM(this float seconds)
    {
        return ((double)seconds).ExFormatTimeHHMM();
    }

    public static string ExFormatTimeHHMM(this double seconds)
    {
        return ToSeconds(seconds).ExFormatTimeHHMM();
    }

    /// <summary>
    /// 秒數 => 依 format 輸出天/時/分 ({0}天{1}時{2}分); format 為空時 "D:HH:MM"
    /// </summary>
    public static string ExFormatTimeDDHHMM(this long seconds, string format = null)
    {
        seconds = Math.Max(0, seconds);
        if (string.IsNullOrEmpty(format))
        {
            format = "{0}:{1:D2}:{2:D2}";
        }
        return string.Format(format, seconds / 86400, seconds / 3600 % 24, seconds / 60 % 60);
    }

    public static string ExFormatTimeDDHHMM(this int seconds, string format = null)
    {
        return ((long)seconds).ExFormatTimeDDHHMM(format);
    }

    public static string ExFormatTimeDDHHMM(this float seconds, string format = null)
    {
        return ((double)seconds).ExFormatTimeDDHHMM(format);
    }

    public static string ExFormatTimeDDHHMM(this double seconds, string format = null)
    {
        return ToSeconds(seconds).ExFormatTimeDDHHMM(format);
    }

    /// <summary>
    /// 秒數 => 依 format 輸出天/時/分/秒 ({0}天{1}時{2}分{3}秒); format 為空時 "D:HH:MM:SS"
    /// </summary>
    public static string ExFormatTimeDDHHMMSS(this long seconds, string format = null)
    {
        seconds = Math.Max(0, seconds);
        if (string.IsNullOrEmpty(format))
        {
            format = "{0}:{1:D2}:{2:D2}:{3:D2}";
        }
        return string.Format(format, seconds / 86400, seconds / 3600 % 24, seconds / 60 % 60, seconds % 60);
    }

    public static string ExFormatTimeDDHHMMSS(this int seconds, string format = null)
    {
        return ((long)seconds).ExFormatTimeDDHHMMSS(format);
    }

    public static string ExFormatTimeDDHHMMSS(this float seconds, string format = null)
    {
        return ((double)seconds).ExFormatTimeDDHHMMSS(format);
    }

    public static string ExFormatTimeDDHHMMSS(this double seconds, string format = null)
    {
        return ToSeconds(seconds).ExFormatTimeDDHHMMSS(format);
    }

    private static long ToSeconds(double seconds)
    {
        if (double.IsNaN(seconds) || seconds <= 0)
        {
            return 0;
        }
        return (long)Math.Ceiling(seconds);
    }

    #endregion

    #region 取整

    /// <summary>
    /// 四捨五入
    /// </summary>
    public static int ExRound(this float num)
    {
        return (int)Math.Round(num, MidpointRounding.AwayFromZero);
    }

    public static long ExRound(this double num)
    {
        return (long)Math.Round(num, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// 無條件進位
    /// </summary>
    public static int ExCeiling(this float num)
    {
        return (int)Math.Ceiling(num);
    }

    public static long ExCeiling(this double num)
    {
        return (long)Math.Ceiling(num);
    }

    #endregion
}
