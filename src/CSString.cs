/// <summary>
/// 程式用到的字串表(#string)編號
/// </summary>
public static class CSString
{
    public static class Strings
    {
        /// <summary>
        /// GM面板: 請輸入資料
        /// </summary>
        public const int GMPANEL_NULL_PLEASEENTER = 90001;

        /// <summary>
        /// 推廣: 沒有輸入邀請碼
        /// </summary>
        public const int POPULARNOTYPECODE = 20866;

        /// <summary>
        /// 推廣: 輸入邀請碼成功
        /// </summary>
        public const int POPULARSUCCESS = 20867;

        /// <summary>
        /// 推廣: 不能輸入自己的邀請碼
        /// </summary>
        public const int POPULARSELF = 20868;

        /// <summary>
        /// 推廣: 已經輸入過邀請碼
        /// </summary>
        public const int POPULARINPUTED = 20869;

        /// <summary>
        /// 推廣: 沒有這個邀請碼
        /// </summary>
        public const int POPULARNOCODE = 20870;

        /// <summary>
        /// 推廣: 已經推廣成功
        /// </summary>
        public const int POPULARSUCCESSED = 20871;

        /// <summary>
        /// 推廣: 活動已結束
        /// </summary>
        public const int POPULARCLOSED = 20872;

        /// <summary>
        /// 推廣: 邀請碼的帳號要比自己早綁定
        /// </summary>
        public const int POPULARNOTBIGGERTHANWHATISBINDED = 20873;

        /// <summary>
        /// 推廣成員: 登入天數
        /// </summary>
        public const int PROPULARIZEMEMBERDAY = 20874;

        /// <summary>
        /// 推廣成員: 累積點數
        /// </summary>
        public const int PROPULARIZEACCUMLATE = 20875;

        /// <summary>
        /// 推廣成員: 已達每日點數
        /// </summary>
        public const int PROPULARIZEMEMBERMORE = 20876;

        /// <summary>
        /// 推廣成員: 未達每日點數
        /// </summary>
        public const int PROPULARIZEMEMBERLESS = 20877;

        /// <summary>
        /// 推廣說明: 目前推廣人數
        /// </summary>
        public const int POPULARMIDTXT = 20878;

        /// <summary>
        /// 推廣: 沒有可領取的點數
        /// </summary>
        public const int PROTRIZEPOINTNULL = 20879;

        /// <summary>
        /// 推廣: 點數已達上限
        /// </summary>
        public const int PROTRIZEPOINTMAX = 20880;
    }
}
