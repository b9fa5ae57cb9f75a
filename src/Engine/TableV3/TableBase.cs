using System.Collections;
using System.Collections.Generic;

namespace Engine.TableV3
{
    /// <summary>
    /// 有資料列的表格父類別
    /// </summary>
    /// <typeparam name="TRow">資料列類別</typeparam>
    public class TableBase<TRow> : ITable, IEnumerable<TRow> where TRow : TableRowBase
    {
        /// <summary>
        /// 以Id索引的資料列
        /// </summary>
        private readonly Dictionary<int, TRow> _rowMap = new Dictionary<int, TRow>();

        /// <summary>
        /// 依表格檔順序的資料列
        /// </summary>
        private readonly List<TRow> _rows = new List<TRow>();

        /// <summary>
        /// 以Id取得資料列, 沒有時回傳null
        /// </summary>
        public TRow this[int id]
        {
            get
            {
                TRow row;
                return _rowMap.TryGetValue(id, out row) ? row : null;
            }
        }

        /// <summary>
        /// 資料列數量
        /// </summary>
        public int Count
        {
            get { return _rows.Count; }
        }

        /// <summary>
        /// 所有資料列 (依表格檔順序)
        /// </summary>
        public IEnumerable<TRow> Rows
        {
            get { return _rows; }
        }

        /// <summary>
        /// 是否有這個Id的資料列
        /// </summary>
        public bool ContainsRow(int id)
        {
            return _rowMap.ContainsKey(id);
        }

        /// <summary>
        /// 加入資料列, Id重複時後者蓋掉前者
        /// </summary>
        public void AddRow(TRow row)
        {
            if (row == null)
            {
                return;
            }

            TRow old;
            if (_rowMap.TryGetValue(row.Id, out old))
            {
                DebugEx.LogWarning("表格[", GetType().Name, "]Id重複: ", row.Id);
                _rows[_rows.IndexOf(old)] = row;
            }
            else
            {
                _rows.Add(row);
            }

            _rowMap[row.Id] = row;
        }

        #region ITable

        ITableRow ITable.this[int id]
        {
            get
            {
                TRow row = this[id];
                return row != null ? (ITableRow)row : NullableRow.Instance;
            }
        }

        void ITable.AddRow(object row)
        {
            AddRow((TRow)row);
        }

        bool ITable.ContainsRow(int id)
        {
            return ContainsRow(id);
        }

        #endregion

        #region IEnumerable

        public IEnumerator<TRow> GetEnumerator()
        {
            return _rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _rows.GetEnumerator();
        }

        #endregion
    }
}
