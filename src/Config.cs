/*
 * Holds the client's build constants and the server-driven settings that SetConfig copies from a
 * Json payload into static fields and properties. StorePath, FanPage, IsNewVersion and the
 * server-driven properties have nothing to read until SetConfig has run. Per-environment addresses
 * come from switch lookups on ServerType. Each lookup has a default branch for any type without
 * its own case. IsNewVersion links the two halves by comparing the server-supplied version with
 * the compiled Version constant.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config
{
    /// <summary>
    /// Only SetConfig assigns this field, and StorePath returns it unchanged.
    /// </summary>
    private static string _urlAndroidMarket;
    private static string _urlAppleStore;
    /// <summary>
    /// Json map keyed by Language names. FanPage indexes it with lan.ToString(), so the keys must
    /// match the enum member names exactly.
    /// </summary>
    private static Json _urlFBFan;
    /// <summary>
    /// Json object whose "android" entry holds the dotted version string that IsNewVersion reads.
    /// </summary>
    private static Json _newVersion;


    /// <summary>
    /// 資料塞GameObject都塞左下角 0:false(關圖) 1:true(開圖) ... 最多10個物件 第N+1個對應至下一個index即N+2 以此類推
    /// </summary>
    public static Json BoddyBottomObjCloseList { get; private set; }

    /// <summary>
    /// 顯示綁定手機通知國別名單
    /// </summary>
    public static List<CountryType> ShowBindPhoneNotification { get; private set; }

    /// <summary>
    /// 綁定手機獲得金幣
    /// </summary>
    public static int PhoneAward { get; private set; }

    //登入前預先載入的profileID.
    public static Json LoginPreloadIds { get; private set; }

    //為ios軟更控制.
    public static int IOS_packageAD { get; private set; }

    public static string StorePath
    {
        get
        {
            return _urlAndroidMarket;
        }
    }

    public static string FanPage(Language lan)
    {
        return (string)_urlFBFan[lan.ToString()];
    }

    /// <summary>
    /// Returns true when the compiled Version is equal to or later than the server's "android"
    /// version. Returns false when the server's version is later, or when the two strings have a
    /// different number of dot-separated parts. Parts are compared left to right as integers, and
    /// the first unequal pair decides. Server "1.14.0" against client "1.13.2" stops at 14 &gt; 13
    /// and gives false. "1.13.2" against "1.13.2" passes every part and gives true. Convert.ToInt32
    /// throws FormatException on a non-numeric part.
    /// </summary>
    public static bool IsNewVersion
    {
        get
        {
            string newVersion = (string)_newVersion["android"];
            string[] newVersions = newVersion.Split('.');
            string[] clientVersions = Version.Split('.');

            if (newVersions.Length != clientVersions.Length)
            {
                return false;
            }

            for (int i = 0; i < newVersions.Length; i++)
            {
                int newNumber = System.Convert.ToInt32(newVersions[i]);
                int clientNumber = System.Convert.ToInt32(clientVersions[i]);

                if (newNumber > clientNumber)
                {
                    return false;
                }

                if (newNumber < clientNumber)
                {
                    return true;
                }
            }

            return true;
        }
    }

    public static string AdUnitId
    {
        get
        {
            return "YOUR_AD_UNIT_ID";
        }
    }
    public static bool IosPassFlag { get; set; }
    /// <summary>
    /// IsNewVersion splits and compares this value part by part, so it must stay as dot-separated
    /// integers.
    /// </summary>
    public static readonly string Version = "1.13.2";
    public static readonly DevicePlatform Platform = DevicePlatform.Google;
    public static readonly int ScreenWidth = 1422;
    public static readonly int ScreenHeight = 800;
    public static readonly Engine.Net.NetMode NetMode = Engine.Net.NetMode.Version2;
    public static readonly int GameFps = 30;
    public static readonly int SleepTimeOut = -1;

    /// <summary>
    /// The default branch returns the same path as the Internal case.
    /// </summary>
    public static string PatchPath(ServerType type)
    {
        switch (type)
        {
            case ServerType.Out: return "http://dl.gamehost.example/casino/bc/web/";
            case ServerType.Submit: return "http://dl.gamehost.example/casino/bc2/web/";
            case ServerType.Internal: return "http://203.0.113.1/public/bonus_casino/web/";
            case ServerType.Test: return "http://203.0.113.1/public/bc_release/web/";
            case ServerType.Local: return "http://127.0.0.1:8080/";
            default: return "http://203.0.113.1/public/bonus_casino/web/";
        }
    }

    /// <summary>
    /// Types without a case, Gray among them, fall to the default host. RpcPort does have a case
    /// for Gray, so Gray pairs the default host with port 8030.
    /// </summary>
    public static string RpcIp(ServerType type)
    {
        switch (type)
        {
            case ServerType.Out: return "gs.bc.gamehost.example";
            case ServerType.Submit: return "gs.bc2.gamehost.example";
            case ServerType.Internal: return "203.0.113.1";
            case ServerType.Lai: return "192.168.7.134";
            case ServerType.Rain: return "192.168.7.165";
            case ServerType.FISH: return "192.168.7.165";
            case ServerType.Danny: return "192.168.7.138";
            case ServerType.Doudou: return "192.168.7.89";
            case ServerType.Test: return "203.0.113.1";
            case ServerType.Local: return "127.0.0.1";
            default: return "192.168.7.139";
        }
    }

    /// <summary>
    /// Only Test, FISH and Gray get ports other than 9030. Every other type, listed here or not,
    /// returns 9030.
    /// </summary>
    public static int RpcPort(ServerType type)
    {
        switch (type)
        {
            case ServerType.Out: return 9030;
            case ServerType.Submit: return 9030;
            case ServerType.Internal: return 9030;
            case ServerType.Test: return 19030;
            case ServerType.FISH: return 9031;
            case ServerType.Gray: return 8030;
            default: return 9030;
        }
    }

    /// <summary>
    /// Internal has no case here, so like any unlisted type it gets the default announcement path.
    /// </summary>
    public static string AnnouncementPath(ServerType type)
    {
        switch (type)
        {
            case ServerType.Out: return "http://dl.gamehost.example/casino/bc/announce/";
            case ServerType.Submit: return "http://dl.gamehost.example/casino/bc2/announce/";
            case ServerType.Test: return "http://203.0.113.1/public/bc_release/admin/application/upload/announce/";
            case ServerType.Local: return "http://127.0.0.1:8080/announce/";
            default: return "http://203.0.113.1/public/bonus_casino/admin/application/upload/announce/";
        }
    }

    /// <summary>
    /// Reads every key unconditionally, so the payload must carry all of them. The (int) and
    /// (string) conversions rely on Json's own cast operators. Calling it again replaces each
    /// value, and the country list is rebuilt from scratch rather than appended to.
    /// </summary>
    public static void SetConfig(Json data)
    {
        Config.BoddyBottomObjCloseList = data["bottom_banner_remove"];
        _urlAndroidMarket = (string)data["android_store"];
        _urlAppleStore = (string)data["apple_store"];
        _urlFBFan = data["fb_fan"];
        _newVersion = data["new_version"];
        Config.PhoneAward = (int)data["phone_award"];
        Config.LoginPreloadIds = data["login_preload"];
        Config.IOS_packageAD = (int)data["ios_packageAD"];
        
        //解析顯示綁定手機通知國別名單
        ShowBindPhoneNotification = new List<CountryType>();
        // Only the entry values are used and the keys are ignored. The Contains check keeps a
        // single copy when two entries parse to the same CountryType.
        foreach (KeyValuePair<string, Json> pair in data["show_bind_phone_notification"])
        {
            CountryType country = Country.Parse((string)pair.Value, CountryType.CASINO);
            if (!ShowBindPhoneNotification.Contains(country))
            {
                ShowBindPhoneNotification.Add(country);
            }
        }
    }
}
