namespace Engine.TableV3
{
    /// <summary>
    /// 表格設定
    /// </summary>
    public class TableConfig
    {
        /// <summary>
        /// 語系設定
        /// </summary>
        public class LanguageConfig
        {
            /// <summary>
            /// 預設語系 (Language 列舉名稱)
            /// </summary>
            public string Default { get; set; }
        }

        private static TableConfig _instance;

        public static TableConfig Instance
        {
            get { return _instance ?? (_instance = new TableConfig()); }
        }

        public LanguageConfig Language { get; private set; }

        public TableConfig()
        {
            Language = new LanguageConfig { Default = "en" };
        }
    }
}
