namespace Engine.Extensions
{
    /// <summary>
    /// Server API 的定義
    /// </summary>
    public static class Server
    {
        public static class API
        {
            /// <summary>
            /// API 回應的狀態碼 (CasinoResponse.Status)
            /// </summary>
            public enum ResultCode
            {
                /// <summary>推廣: 邀請碼是自己的 / 沒有可領的點數</summary>
                PopularizeERRCODE1 = 51,
                /// <summary>推廣: 已經輸入過邀請碼 / 點數已達上限</summary>
                PopularizeERRCODE2 = 52,
                /// <summary>推廣: 沒有這個邀請碼</summary>
                PopularizeERRCODE3 = 53,
                /// <summary>推廣: 已經推廣成功</summary>
                PopularizeERRCODE4 = 54,
                /// <summary>推廣: 活動已結束</summary>
                PopularizeERRCODE5 = 55,
                /// <summary>推廣: 邀請碼的帳號不比自己早綁定</summary>
                PopularizeERRCODE6 = 56,
            }
        }
    }
}
