namespace Engine.TableV3
{
    /// <summary>
    /// 表格介面
    /// </summary>
    /// <remarks>
    /// 有資料列的表格繼承 <see cref="TableBase{TRow}"/>; 只放子表格的容器表格(如 Slot025Table)自己實作這三個成員
    /// </remarks>
    public interface ITable
    {
        /// <summary>
        /// 以Id取得資料列, 沒有時回傳 <see cref="NullableRow.Instance"/>
        /// </summary>
        ITableRow this[int id] { get; }

        /// <summary>
        /// 加入資料列 (讀表時由 TableManager 呼叫)
        /// </summary>
        void AddRow(object row);

        /// <summary>
        /// 是否有這個Id的資料列
        /// </summary>
        bool ContainsRow(int id);
    }
}
