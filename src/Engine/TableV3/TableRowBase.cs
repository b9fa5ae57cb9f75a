namespace Engine.TableV3
{
    /// <summary>
    /// 資料列父類別
    /// </summary>
    /// <remarks>
    /// 子類別以 [JsonName(n)] 標記屬性, n 是該欄在表格檔資料列(陣列)中的位置; Id 通常是第0欄
    /// </remarks>
    public class TableRowBase : ITableRow
    {
        /// <summary>
        /// 資料列Id
        /// </summary>
        public virtual int Id { get; set; }

        /// <summary>
        /// 所屬表格的欄位資訊 (讀表時設定)
        /// </summary>
        internal TableSchema Schema { get; set; }

        /// <summary>
        /// 原始資料列 (讀表時設定)
        /// </summary>
        internal Json Cells { get; set; }

        /// <summary>
        /// 以欄位名稱取值, 沒有這個欄位時回傳null
        /// </summary>
        public object this[string column]
        {
            get
            {
                return Schema != null ? Schema.GetValue(this, column) : TableSchema.GetPropertyValue(this, column);
            }
        }

        /// <summary>
        /// 以欄位名稱取值, 沒有這個欄位時回傳false
        /// </summary>
        public bool TryGetValue(string column, out object value)
        {
            value = this[column];
            return value != null;
        }
    }
}
