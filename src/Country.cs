using System;
using System.Collections.Generic;

/// <summary>
/// 國家資料: 名稱字串轉換, 國名, 電話國碼
/// </summary>
public static class Country
{
    // 國家 => { 國名, 電話國碼 }
    private static readonly Dictionary<CountryType, string[]> _infos = new Dictionary<CountryType, string[]>
    {
        { CountryType.CASINO, new[] { "Casino", "" } },
        { CountryType.TW, new[] { "Taiwan", "+886" } },
        { CountryType.HK, new[] { "Hong Kong", "+852" } },
        { CountryType.MO, new[] { "Macau", "+853" } },
        { CountryType.CN, new[] { "China", "+86" } },
        { CountryType.JP, new[] { "Japan", "+81" } },
        { CountryType.KR, new[] { "South Korea", "+82" } },
        { CountryType.SG, new[] { "Singapore", "+65" } },
        { CountryType.MY, new[] { "Malaysia", "+60" } },
        { CountryType.TH, new[] { "Thailand", "+66" } },
        { CountryType.VN, new[] { "Vietnam", "+84" } },
        { CountryType.PH, new[] { "Philippines", "+63" } },
        { CountryType.ID, new[] { "Indonesia", "+62" } },
        { CountryType.MM, new[] { "Myanmar", "+95" } },
        { CountryType.KH, new[] { "Cambodia", "+855" } },
        { CountryType.LA, new[] { "Laos", "+856" } },
        { CountryType.BN, new[] { "Brunei", "+673" } },
        { CountryType.MN, new[] { "Mongolia", "+976" } },
        { CountryType.IN, new[] { "India", "+91" } },
        { CountryType.PK, new[] { "Pakistan", "+92" } },
        { CountryType.BD, new[] { "Bangladesh", "+880" } },
        { CountryType.LK, new[] { "Sri Lanka", "+94" } },
        { CountryType.NP, new[] { "Nepal", "+977" } },
        { CountryType.AU, new[] { "Australia", "+61" } },
        { CountryType.NZ, new[] { "New Zealand", "+64" } },
        { CountryType.US, new[] { "United States", "+1" } },
        { CountryType.CA, new[] { "Canada", "+1" } },
        { CountryType.MX, new[] { "Mexico", "+52" } },
        { CountryType.BR, new[] { "Brazil", "+55" } },
        { CountryType.AR, new[] { "Argentina", "+54" } },
        { CountryType.CL, new[] { "Chile", "+56" } },
        { CountryType.CO, new[] { "Colombia", "+57" } },
        { CountryType.PE, new[] { "Peru", "+51" } },
        { CountryType.VE, new[] { "Venezuela", "+58" } },
        { CountryType.GB, new[] { "United Kingdom", "+44" } },
        { CountryType.IE, new[] { "Ireland", "+353" } },
        { CountryType.FR, new[] { "France", "+33" } },
        { CountryType.DE, new[] { "Germany", "+49" } },
        { CountryType.IT, new[] { "Italy", "+39" } },
        { CountryType.ES, new[] { "Spain", "+34" } },
        { CountryType.PT, new[] { "Portugal", "+351" } },
        { CountryType.NL, new[] { "Netherlands", "+31" } },
        { CountryType.BE, new[] { "Belgium", "+32" } },
        { CountryType.LU, new[] { "Luxembourg", "+352" } },
        { CountryType.CH, new[] { "Switzerland", "+41" } },
        { CountryType.AT, new[] { "Austria", "+43" } },
        { CountryType.DK, new[] { "Denmark", "+45" } },
        { CountryType.SE, new[] { "Sweden", "+46" } },
        { CountryType.NO, new[] { "Norway", "+47" } },
        { CountryType.FI, new[] { "Finland", "+358" } },
        { CountryType.IS, new[] { "Iceland", "+354" } },
        { CountryType.PL, new[] { "Poland", "+48" } },
        { CountryType.CZ, new[] { "Czech Republic", "+420" } },
        { CountryType.SK, new[] { "Slovakia", "+421" } },
        { CountryType.HU, new[] { "Hungary", "+36" } },
        { CountryType.RO, new[] { "Romania", "+40" } },
        { CountryType.BG, new[] { "Bulgaria", "+359" } },
        { CountryType.GR, new[] { "Greece", "+30" } },
        { CountryType.TR, new[] { "Turkey", "+90" } },
        { CountryType.RU, new[] { "Russia", "+7" } },
        { CountryType.UA, new[] { "Ukraine", "+380" } },
        { CountryType.IL, new[] { "Israel", "+972" } },
        { CountryType.AE, new[] { "United Arab Emirates", "+971" } },
        { CountryType.SA, new[] { "Saudi Arabia", "+966" } },
        { CountryType.QA, new[] { "Qatar", "+974" } },
        { CountryType.KW, new[] { "Kuwait", "+965" } },
        { CountryType.EG, new[] { "Egypt", "+20" } },
        { CountryType.ZA, new[] { "South Africa", "+27" } },
        { CountryType.NG, new[] { "Nigeria", "+234" } },
        { CountryType.KE, new[] { "Kenya", "+254" } },
        { CountryType.MA, new[] { "Morocco", "+212" } },
    };

    /// <summary>
    /// 名稱字串 (例 "TW") 轉國家, 無法辨識時回傳 defaultType
    /// </summary>
    /// <param name="name"></param>
    /// <param name="defaultType"></param>
    /// <returns></returns>
    public static CountryType Parse(string name, CountryType defaultType)
    {
        if (string.IsNullOrEmpty(name))
        {
            return defaultType;
        }

        name = name.Trim();

        // 數值字串不算 (Enum.TryParse 會接受)
        int number;
        if (int.TryParse(name, out number))
        {
            return defaultType;
        }

        CountryType type;
        if (Enum.TryParse(name, true, out type) && Enum.IsDefined(typeof(CountryType), type))
        {
            return type;
        }

        return defaultType;
    }

    /// <summary>
    /// 國名
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string GetName(CountryType type)
    {
        string[] info;
        return _infos.TryGetValue(type, out info) ? info[0] : type.ToString();
    }

    /// <summary>
    /// 電話國碼 (例 "+886")
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string GetPhoneCode(CountryType type)
    {
        string[] info;
        return _infos.TryGetValue(type, out info) ? info[1] : string.Empty;
    }
}
