namespace Engine.Stage
{
    /// <summary>
    /// 伺服器狀態 (登入前由 login_statusV2.txt 的 "server" 區段設定)
    /// </summary>
    public static class LoginStatus
    {
        /// <summary>
        /// 版本過低訊息
        /// </summary>
        public static string OldVersionStr { get; private set; }

        /// <summary>
        /// 維護中訊息
        /// </summary>
        public static string ServerMaintenanceStr { get; private set; }

        /// <summary>
        /// 維護中前往網址
        /// </summary>
        public static string ServerMaintenanceGoto { get; private set; }

        /// <summary>
        /// 伺服器關閉(連線失敗)訊息
        /// </summary>
        public static string ServerCloseStr { get; private set; }

        /// <summary>
        /// 伺服器關閉(連線失敗)前往網址
        /// </summary>
        public static string ServerCloseGoto { get; private set; }

        static LoginStatus()
        {
            SetDefault();
        }

        /// <summary>
        /// 設定資料
        /// {"old_version_str":"", "maintenance_str":"", "maintenance_goto":"", "close_str":"", "close_goto":""}
        /// 沒有的欄位使用預設值
        /// </summary>
        public static void SetData(Json data)
        {
            SetDefault();

            if ((object)data == null)
            {
                return;
            }

            OldVersionStr = GetString(data, "old_version_str", OldVersionStr);
            ServerMaintenanceStr = GetString(data, "maintenance_str", ServerMaintenanceStr);
            ServerMaintenanceGoto = GetString(data, "maintenance_goto", ServerMaintenanceGoto);
            ServerCloseStr = GetString(data, "close_str", ServerCloseStr);
            ServerCloseGoto = GetString(data, "close_goto", ServerCloseGoto);
        }

        private static void SetDefault()
        {
            OldVersionStr = DefaultString.Get(4004);
            ServerMaintenanceStr = DefaultString.Get(4005);
            ServerMaintenanceGoto = string.Empty;
            ServerCloseStr = DefaultString.Get(4001);
            ServerCloseGoto = string.Empty;
        }

        private static string GetString(Json data, string key, string defaultValue)
        {
            Json value = data[key];
            if ((object)value == null)
            {
                return defaultValue;
            }

            string str = (string)value;
            return string.IsNullOrEmpty(str) ? defaultValue : str;
        }
    }
}
