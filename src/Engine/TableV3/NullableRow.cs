namespace Engine.TableV3
{
    /// <summary>
    /// 空的資料列: 表格沒有該Id時由 ITable[id] 回傳, 任何欄位都是null
    /// </summary>
    public class NullableRow : ITableRow
    {
        private static readonly NullableRow _instance = new NullableRow();

        public static NullableRow Instance
        {
            get { return _instance; }
        }

        private NullableRow()
        {
        }

        public object this[string column]
        {
            get { return null; }
        }
    }
}
