/*
 * Holds a fixed table of UI strings, with each id mapped to one text per language, and returns the
 * text for a given language. The one-argument Get reads the current language from the LoginData
 * held by GameDatasManager and passes it to the two-argument Get. That overload casts the language
 * to an array index. Texts are returned exactly as stored, with Unity rich-text size and color
 * tags, \n line breaks and any {0} placeholders left in place. An unknown id, or a language beyond
 * an entry's array, yields the literal text "Null" rather than a null reference.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Data;
using Engine.GameDatas;
/// <summary>
/// Has no instance members. All lookups go through the static Get overloads and the shared _str
/// table, which is built by the static field initializer when the class is first used.
/// </summary>
public class DefaultString
{
    /// <summary>
    /// Reads the language on every call instead of caching it, so a change to LoginData.Language
    /// applies to the next lookup with no reset needed.
    /// </summary>
    public static string Get(int id)
    {
        // This overload needs GameDatasManager to supply a LoginData. The two-argument overload
        // takes the language explicitly and touches only the static table, so it suits code that
        // already knows the language.
        return Get(GameDatasManager.Get<LoginData>().Language, id);
    }
    /// <summary>
    /// The language value is used directly as the column index: 0 selects the first string of each
    /// array (the Traditional Chinese text), 1 the English text and 2 the Simplified Chinese text.
    /// For example, Get((Language)1, 2) returns "&lt;size=30&gt;Cancel&lt;/size&gt;".
    /// </summary>
    public static string Get(Language language, int id)
    {
        // The enum is converted once, so the bounds check and the indexer below use the same
        // integer.
        int _Language = (int)language;
        // Both tests are needed. ContainsKey guards against unknown ids, and the length test
        // guards against entries with fewer columns than the requested index. Id 4114 is the only
        // entry with four strings, so index 3 resolves only for it, returning its fourth
        // Simplified Chinese text. Every other entry has three strings and gives "Null" for index
        // 3.
        if (_str.ContainsKey(id) && _str[id].Length > _Language)
        {
            // Get does no formatting. For id 2019 with index 1, the result is "Resend ({0}s)", and
            // the caller must fill {0} itself, for instance with string.Format.
            return _str[id][_Language];
        }
        else
        {
            // Callers receive a visible placeholder word instead of null, so a missing id or
            // column appears as that word wherever the text is shown.
            return "Null";
        }
    }

    /// <summary>
    /// Ids are grouped in numbered blocks by screen. 1 to 7 are generic dialog buttons and titles,
    /// and 1001 to 1011 cover the start screen and the download prompt. 2001 to 2019 cover login
    /// choice and verification codes, and 3003 to 3067 cover email, phone and account input with
    /// their validation messages. 4001 to 4008 are connection and login failures, and 4101 to 4116
    /// are Facebook, guest and account-switch confirmations. Gaps such as 3060 are absent keys and
    /// return "Null". Each array keeps the column order Traditional Chinese, English, Simplified
    /// Chinese. Language-name entries such as 1003, 1004 and 1010 repeat the same text in every
    /// column, so each name shows in its own script whatever language is selected.
    /// </summary>
    static System.Collections.Generic.Dictionary<int, string[]> _str = new Dictionary<int, string[]>{
    {1,new string[3]{"<size=30>確定</size>","<size=30>OK</size>","<size=30>确定</size>"}},
    {2,new string[3]{"<size=30>取消</size>","<size=30>Cancel</size>","<size=30>取消</size>"}},
    {3,new string[3]{"<size=40>系統訊息</size>","<size=40>Message</size>","<size=40>系统讯息</size>"}},
    {4,new string[3]{"設定檔載入失敗\n請確認網路連線正常後再重試","Load Fail\nPlease Check Your Network","设定档载入失败\\n请确认网路连线正常后再重试"}},
    {5,new string[3]{"前往","Go Now","前往"}},
    {6,new string[3]{"<size=30>下載</size>","<size=30>Download</size>","<size=30>下载</size>"}},
    {7,new string[3]{"<size=40>下載確認</size>","<size=40>Download Confirmation</size>","<size=40>下载确认</size>"}},

    {1001,new string[3]{"<size=30>直接玩</size>","<size=30>PLAY</size>","<size=30>直接玩</size>"}},
    {1002,new string[3]{"切換帳號","Switch to","切换帐号"}},

    {1003,new string[3]{"<size=28>正體中文</size>","<size=28>正體中文</size>","<size=28>正體中文</size>"}},
    {1004,new string[3]{"<size=28>English</size>","<size=28>English</size>","<size=28>English</size>"}},
    
    {1005,new string[3]{"<size=30>訪客登入</size>","<size=30>GUEST</size>","<size=30>访客登入</size>"}},
    {1006,new string[3]{"<size=30>FACEBOOK登入</size>"," FACEBOOK SIGN IN","<size=30>FACEBOOK登入</size>"}},
    {1007,new string[3]{"送10,000金幣","10,000 coins","送10,000金币"}},
    {1008,new string[3]{"手機簡訊登入","SMS SIGN IN","手机简讯登入"}},
    {1009,new string[3]{"<size=34>免費領取</size>\n<size=44>{0}金幣</size>\n<size=24><color='#000000FF'>綁定手機簡訊認證立即登入</color></size>","<size=38>GET {0}\nFREE COINS</size>\n<size=26><color='#000000FF'>For signing in with SMS</color></size>","<size=34>免费领取</size>\n<size=44>{0}金币</size>\n<size=24><color='#000000FF'>绑定手机简讯认证立即登入</color></size>"}},
    {1010,new string[3]{"<size=28>简体中文</size>","<size=28>简体中文</size>","<size=28>简体中文</size>"}},

    {1011,new string[3]{"<size=36>下載檔案約{0}MB\n建議使用wifi下載</size>","<size=34>File size is {0}MB.\nSuggestion: Download via Wi-Fi</size>","<size=36>下载档案约{0}MB\n建议使用的WiFi下载</size>"}},    

    {2001,new string[3]{"舊帳號登入","LOGIN","旧帐号登入"}},
    {2002,new string[3]{"已經有帳號？\n請選擇登入方式","Select an option","已经有帐号？\n请选择登入方式"}},
    {2003,new string[3]{"電子信箱","E-Mail","电子信箱"}},
    {2004,new string[3]{"FB帳號登入","FACEBOOK","FB帐号登入"}},
    {2005,new string[3]{"手機簡訊","SMS","手机简讯"}},
    {2006,new string[3]{"下一步","Next","下一步"}},
    {2007,new string[3]{"請輸入E-MAIL信箱","Please enter E-mail address","请输入E-MAIL信箱"}},
    {2008,new string[3]{"認證碼","<size=24>Verification\nCode</size>","认证码"}},
    {2009,new string[3]{"確定","<size=22>OK</size>","确定"}},
    {2010,new string[3]{"E-MAIL","E-MAIL","E-MAIL"}},
    {2011,new string[3]{"手機號碼","Phone number","手机号码"}},
    {2012,new string[3]{"請輸入手機號碼","Please enter phone number","请输入手机号码"}},
    {2013,new string[3]{"請輸入手機號碼","Please enter phone number","请输入手机号码"}},
    {2014,new string[3]{"隱私條款","Privacy Policy","隐私条款"}},
    {2015,new string[3]{"帳號登入","Login","帐号登入"}},
    {2016,new string[3]{"發送認證碼","Send","发送认证码"}},
    {2017,new string[3]{"驗證碼已發送至{0}\n請輸入驗證碼","Enter the verification code\n( {0})","验证码已发送至{0}\n请输入验证码"}},
    {2018,new string[3]{"({0}後驗證碼失效)","<size=26>(Code expires in {0})</size>","({0}后验证码失效)"}},
    {2019,new string[3]{"重新發送({0}s)","Resend ({0}s)","重新发送({0}s)"}},

    {3003,new string[3]{"輸入信箱","Email address","输入信箱"}},
    {3004,new string[3]{"輸入手機","Phone number","输入手机"}},
    {3005,new string[3]{"輸入認證碼","Verification code","输入认证码"}},
    {3006,new string[3]{"輸入...","Enter...","输入..."}},
    {3007,new string[3]{"註冊信箱","Email registration","注册信箱"}},
    {3008,new string[3]{"信箱登入","Login with Email","信箱登入"}},
    {3009,new string[3]{"手機驗證","Phone Verification","手机验证"}},
    {3010,new string[3]{"手機登入","Phone Number Login","手机登入"}},
    {3011,new string[3]{"此信箱已註冊過","The email address \nis already registered.","此信箱已注册过"}},
    {3012,new string[3]{"驗證碼錯誤","Invalid verification code.","验证码错误"}},
    {3013,new string[3]{"未請求驗證碼或驗證碼到期","No verification request \nor verification code expired.","未请求验证码或验证码到期"}},
    {3014,new string[3]{"此信箱已被綁定","The email address is already bound.","此信箱已被绑定"}},
    {3015,new string[3]{"綁定失敗","Binding Failure.","绑定失败"}},
    {3016,new string[3]{"您所輸入的手機號碼已認證過\n請重新確認","The phone number you entered \n is verified.\nPlease reconfirm.","您所输入的手机号码已认证过\n请重新确认"}},
    {3017,new string[3]{"手機不可為空","Phone number field is empty.","手机不可为空"}},
    {3018,new string[3]{"不符合信箱格式","Invalid Email Format.","不符合信箱格式"}},
    {3019,new string[3]{"手機號碼需全為數字","Please Enter Numbers.","手机号码需全为数字"}},
    {3020,new string[3]{"信箱錯誤","Incorrect Email Address.","信箱错误"}},
    {3021,new string[3]{"手機號碼格式錯誤\n請重新確認","Invalid Phone Number Format.\nPlease reconfirm.","手机号码格式错误\n请重新确认"}},
    {3022,new string[3]{"國碼不可為空","Country code field is empty.","国码不可为空"}},
    {3023,new string[3]{"認證碼不可為空","Verification code field is empty.","认证码不可为空"}},

    {3024,new string[3]{"信箱不可為空","Email address field is empty.","信箱不可为空"}},
    {3025,new string[3]{"請輸入","Please Enter","请输入"}},
    {3026,new string[3]{"國碼選擇表"," Country code list","国码选择表"}},
    {3027,new string[3]{"自行輸入國碼","Enter country code","自行输入国码"}},
    {3028,new string[3]{"請選擇國碼","Select country","请选择国码"}},
    {3029,new string[3]{"輸入國碼(例+886)","Enter the country code (e.g. +1)","输入国码(例+886)"}},
    {3030,new string[3]{"驗證碼輸入錯誤已達上限，\n請5分鐘後再試","You have reached maximum \nfailed attempts. \nPlease try again in 5 minutes.","验证码输入错误已达上限，\n请5分钟后再试"}},
    {3031,new string[3]{"信箱錯誤","Invalid Email Address.","信箱错误"}},
    {3032,new string[3]{"您的帳號5分鐘內\n只能對1組手機進行驗證"," You can only verify a single phone\nnumber within 5 minutes.","您的帐号5分钟内\n只能对1组手机进行验证"}},
    {3033,new string[3]{"您的IP於1小時內\n只能進行3組手機驗證","You can only verify three (3) \nphone numbers \nwith your IP address within 1 hour.","您的IP于1小时内\n只能进行3组手机验证"}},
    {3034,new string[3]{"手機錯誤","Incorrect Phone Number.","手机错误"}},
    {3035,new string[3]{"此手機未綁定","The phone number is not registered.","此手机未绑定"}},
    {3036,new string[3]{"還在CD中","Request failed.\nPlease try again later.","还在CD中"}},
    {3037,new string[3]{"重送次數已達上限","Requests failed due to \nmaximum attempts.\nPlease try again later.","重送次数已达上限"}},

    {3051,new string[3]{"帳號綁定","Account and Password","帐号绑定"}},
    {3052,new string[3]{"帳號","Account","帐号"}},
    {3053,new string[3]{"密碼","Password","密码"}},
    {3054,new string[3]{"確認密碼","Confirm\npassword","确认密码"}},
    {3055,new string[3]{"※切換行動裝置登入時\n可使用帳密找回資料","*You may retrive account information \nby logging in on a mobile device.","※切换行动装置登入时\n可使用帐密找回资料"}},
    {3056,new string[3]{"下一步","Next","下一步"}},

    {3057,new string[3]{"帳號(6-10個字元)","Account(6-10 character)","帐号(6-10个字元)"}},
    {3058,new string[3]{"密碼(6-10個字元)","Password(6-10 character)","密码(6-10个字元)"}},
    {3059,new string[3]{"帳號登入","Login","帐号登入"}},
    {3061,new string[3]{"帳號名稱重複！請重新輸入","The account name is taken. \nPlease try another one.","帐号名称重複！请重新输入"}},
    {3062,new string[3]{"密碼與確認密碼不符！請重新輸入！","The password and the confirmation \nyou typed do not match.\nPlease retype your information.","密码与确认密码不符！请重新输入！"}},
    {3063,new string[3]{"帳號密碼不可為空！","Account and Password is empty.","帐号密码不可为空！"}},
    {3064,new string[3]{"帳號密碼不可使用特殊字元\n(6-10個字元)","Special characters are not supported.","帐号密码不可使用特殊字元\n(6-10个字元)"}},
    {3065,new string[3]{"輸入錯誤已達上限，請5分鐘後再試","You have reached maximum \nfailed attempts. \nPlease try again in 5 minutes.","输入错误已达上限，请5分钟后再试"}},
    {3066,new string[3]{"帳號或密碼錯誤","Incorrect  Account or Password.","帐号或密码错误"}},
    {3067,new string[3]{"此帳號已註冊過","The account is already registered.","此帐号已注册过"}},


    {4001,new string[3]{"連線中斷...","Disconnected...","连线中断..."}},
    {4002,new string[3]{"帳號重複登入。","Duplicate login.","帐号重複登入。"}},
    {4003,new string[3]{"登入失敗。","Login failed.","登入失败。"}},
    {4004,new string[3]{"版本過低。","Outdated version.","版本过低。"}},
    {4005,new string[3]{"維護中。","Under maintenance.","维护中。"}},
    {4006,new string[3]{"帳戶已被鎖定。","The account is locked.","帐户已被锁定。"}},
    {4007,new string[3]{"機器維護中...","SLOT machine is \nundergoing maintenance.","机器维护中..."}},
    {4008,new string[3]{"系統錯誤[{0}]","System error [{0}]","系统错误[{0}]"}},
	
	
	{4101,new string[3]{"<size=32>您目前使用的FB帳號是\n<color=#FF0000><size=40>{0}</size></color>\n確定要以這個帳號進行登入嗎？</size>","<size=32>Your current FB account is \n<color=#FF0000><size=40>{0}</size></color>\nAre you sure you want to \nlogin with this accoount？</size>","<size=32>您目前使用的FB帐号是\n<color=#FF0000><size=40>{0}</size></color>\n确定要以这个帐号进行登入吗？</size>"}},
    {4102,new string[3]{"FB出現錯誤。(編號：1001)","FB error.(Number:1001)","FB出现错误。(编号：1001)"}},
    {4103,new string[3]{"FB出現錯誤。(編號：1002)","FB error.(Number:1002)","FB出现错误。(编号：1002)"}},
    {4104,new string[3]{"FB出現錯誤。(編號：1003)","FB error.(Number:1003)","FB出现错误。(编号：1003)"}},
    {4105,new string[3]{"FB出現錯誤。(編號：1004)","FB error.(Number:1004)","FB出现错误。(编号：1004)"}},
    {4106,new string[3]{"FB出現錯誤。(編號：1005)","FB error.(Number:1005)","FB出现错误。(编号：1005)"}},
    {4107,new string[3]{"FB出現錯誤。(編號：1006)","FB error.(Number:1006)","FB出现错误。(编号：1006)"}},
    {4108,new string[3]{"Facebook 帳號登入失敗。","Facebook account login failed.","Facebook 帐号登入失败。"}},
    {4109,new string[3]{"<size=32>您目前使用的FB帳號是\n<color=#ff0000><size=40>{0}</size></color>\n確定要以這個帳號進行綁定嗎？</size>"," <size=32>Your current FB account is\n<color=#ff0000><size=40>{0}</size></color>\n\nAre you sure you want to\nbind the account?</size>","<size=32>您目前使用的FB帐号是\n<color=#ff0000><size=40>{0}</size></color>\n确定要以这个帐号进行绑定吗？</size>"}},
    {4110,new string[3]{"FB綁定失敗。"," <size=32>Binding Failure.</size>","FB绑定失败。"}},
    {4111,new string[3]{"該FB帳號已經註冊。"," <size=32>The FB account is registered.</size>","该FB帐号已经注册。"}},
    {4112,new string[3]{"目前已有遊戲帳號\n是否將該帳號綁定FB？\n\n您目前使用的FB帳號是\n<color=#FF0000>{0}</color>\n確定要以這個帳號進行登入嗎？"," <size=32>Would you like to bind FB \naccount to the game account?\n\nYour current FB account is \n<color=#ff0000><size=40>{0}</size></color>\nAre you sure you want to login \nwith this accoount？</size>","目前已有游戏帐号\n是否将该帐号绑定FB？\n\n您目前使用的FB帐号是\n<color=#FF0000>{0}</color>\n确定要以这个帐号进行登入吗？"}},
    {4113,new string[3]{"<size=32>您目前選擇了 <color=#FEA201FF>訪客登入</color>\n若刪除應用程式，帳號資料將無法保留\n確定使用訪客登入嗎？</size>\n\n<size=28>（日後可在遊戲內進行帳號綁定）</size>","<size=28>You are choosing guest login.\nOnce the application is removed,\nthis account would be lost.\nAre you sure you want to log in as a guest?</size>\n\n<size=26>(You can connect your account in the game</size>)","<size=32>您目前选择了 <color=#FEA201FF>访客登入</color>\n若删除应用程式，帐号资料将无法保留\n确定使用访客登入吗？</size>\n\n<size=28>（日后可在游戏内进行帐号绑定）</size>"}},
    {4114,new string[4]{"<size=30>切換帳號將 <color=#FEA201FF>覆蓋目前遊玩的帳號</color>\n若該帳號尚未綁定，帳號資料將無法保留\n\n確定要切換帳號嗎？</size>","<size=30>As a result of switching account,\nthis account will be replaced.\nIf your account has not connected yet,\nthe game data will not remain.\n\nAre you sure you want to switch account?</size>","<size=30>切换帐号将 <color=#FEA201FF>复盖目前游玩的帐号</color>\n若该帐号尚未绑定，帐号资料将无法保留\n\n确定要切换帐号吗？</size>","您所输入的手机已有帐号\n\n切换帐号将 <color=#FEA201FF>复盖目前游玩的帐号</color>\n若该帐号尚未绑定，帐号资料将无法保留\n\n确定要切换帐号吗？"}},
    {4115,new string[3]{"<size=32>目前已有遊戲帳號\n是否將該帳號直接綁定手機？</size>"," <size=32>You already have the game account,\nwould you like to bind it with \nphone number?</size>","<size=32>目前已有游戏帐号\n是否将该帐号直接绑定手机？</size>"}},
    {4116,new string[3]{"您所輸入的手機已有帳號\n\n切換帳號將 <color=#FEA201FF>覆蓋目前遊玩的帳號</color>\n若該帳號尚未綁定，帳號資料將無法保留\n\n確定要切換帳號嗎？"," <size=30>The phone number you entered is \nalready bound to an account. \n\n<color=#FEA201FF>After switching account, \nthis account will be replaced.</color>\nIf your account has not been bound yet,\nthe game data won't be retained.\nAre you sure you want to switch account?</size>","您所输入的手机已有帐号\n\n切换帐号将<color=#FEA201FF>覆盖目前游玩的帐号</color>\n若该帐号尚未绑定，帐号资料将无法保留\n\n确定要切换帐号吗？"}},
    };
}
