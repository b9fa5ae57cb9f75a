namespace Engine.Datas
{
    /// <summary>
    /// 資料保存方式 (數值越大保存越久; DatasStorage.Clear(type) 清掉小於等於 type 的資料)
    /// </summary>
    public enum StorageType
    {
        /// <summary>
        /// 不處理保存
        /// </summary>
        None = 0,

        /// <summary>
        /// 不保存
        /// </summary>
        Not = 1,

        /// <summary>
        /// 弱參考保存 (沒人用時可被回收)
        /// </summary>
        WeakSave = 2,

        /// <summary>
        /// 強參考保存
        /// </summary>
        StrongSave = 3,
    }
}
