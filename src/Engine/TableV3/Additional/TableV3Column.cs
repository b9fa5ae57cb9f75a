using System;
using System.Globalization;

namespace Engine.TableV3.Additional
{
    /// <summary>
    /// 在Inspector指定的表格欄位: 表格名稱 + Id + 欄名, value 取該格的值
    /// </summary>
    [Serializable]
    public class TableV3Column
    {
        /// <summary>
        /// 表格名稱, 如 "#sound"
        /// </summary>
        public string table;

        /// <summary>
        /// 資料列Id
        /// </summary>
        public int id;

        /// <summary>
        /// 欄名
        /// </summary>
        public string column;

        /// <summary>
        /// 該格的值(字串), 沒有時為null
        /// </summary>
        public object value
        {
            get
            {
                if (string.IsNullOrEmpty(table) || string.IsNullOrEmpty(column) || !TableManager.IsLoaded)
                {
                    return null;
                }

                var t = TableManager.GetTable(table);
                if (t == null || !t.ContainsRow(id))
                {
                    return null;
                }

                // 呼叫端以字串使用 (value as string), 數字欄位也轉成字串
                var v = t[id][column];
                return v == null ? null : Convert.ToString(v, CultureInfo.InvariantCulture);
            }
        }
    }
}
