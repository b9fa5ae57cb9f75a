namespace Engine.TableV3
{
    /// <summary>
    /// 資料列介面
    /// </summary>
    public interface ITableRow
    {
        /// <summary>
        /// 以欄位名稱取值 (表頭欄名 "continuous_pic"、屬性名 "BValue" 皆可), 沒有這個欄位時回傳null
        /// </summary>
        object this[string column] { get; }
    }
}
