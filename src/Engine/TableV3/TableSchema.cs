using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Engine.TableV3
{
    /// <summary>
    /// 一張表格的欄位資訊: 資料列類別的 [JsonName] 屬性 + 表格檔的表頭(columns)
    /// </summary>
    internal class TableSchema
    {
        /// <summary>
        /// 資料列類別的屬性對照 (每個類別只建一次)
        /// </summary>
        private class RowInfo
        {
            public readonly Dictionary<int, PropertyInfo> ByOrder = new Dictionary<int, PropertyInfo>();
            public readonly Dictionary<string, PropertyInfo> ByName = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
            public bool IdByAttribute;
        }

        private static readonly Dictionary<Type, RowInfo> _rowInfos = new Dictionary<Type, RowInfo>();

        /// <summary>
        /// 欄位型別前綴 (表頭欄名如 n_pic_next、str_b_name)
        /// </summary>
        private static readonly string[] _columnPrefixes = { "n_", "b_", "str_", "f_", "l_", "j_" };

        private readonly Type _rowType;
        private readonly RowInfo _info;
        private readonly Dictionary<string, int> _columns = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<int> _warnedOrders = new HashSet<int>();

        public TableSchema(Type rowType, IList<string> columns)
        {
            _rowType = rowType;
            _info = GetRowInfo(rowType);

            if (columns != null)
            {
                for (int i = 0; i < columns.Count; i++)
                {
                    var name = columns[i];
                    if (string.IsNullOrEmpty(name) || _columns.ContainsKey(name))
                    {
                        continue;
                    }
                    _columns.Add(name, i);
                }

                // 去掉型別前綴的別名 (n_pic_next => pic_next)
                for (int i = 0; i < columns.Count; i++)
                {
                    var name = columns[i];
                    if (string.IsNullOrEmpty(name))
                    {
                        continue;
                    }
                    foreach (var prefix in _columnPrefixes)
                    {
                        if (name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && name.Length > prefix.Length)
                        {
                            var alias = name.Substring(prefix.Length);
                            if (!_columns.ContainsKey(alias))
                            {
                                _columns.Add(alias, i);
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 由一列資料(陣列)建立資料列物件
        /// </summary>
        public TableRowBase CreateRow(Json cells)
        {
            var row = (TableRowBase)Activator.CreateInstance(_rowType);
            int count = cells.Count;

            foreach (var pair in _info.ByOrder)
            {
                if (pair.Key >= count)
                {
                    continue;
                }

                try
                {
                    pair.Value.SetValue(row, ConvertCell(cells[pair.Key], pair.Value.PropertyType), null);
                }
                catch (Exception e)
                {
                    if (_warnedOrders.Add(pair.Key))
                    {
                        DebugEx.LogWarning("表格欄位轉換失敗: ", _rowType.FullName, ".", pair.Value.Name, " ", e.Message);
                    }
                }
            }

            if (!_info.IdByAttribute && count > 0)
            {
                try
                {
                    row.Id = (int)ConvertCell(cells[0], typeof(int));
                }
                catch
                {
                }
            }

            row.Schema = this;
            row.Cells = cells;
            return row;
        }

        /// <summary>
        /// 以欄位名稱取值: 先找表頭, 再找屬性名稱
        /// </summary>
        public object GetValue(TableRowBase row, string column)
        {
            if (string.IsNullOrEmpty(column))
            {
                return null;
            }

            int index;
            if (_columns.TryGetValue(column, out index))
            {
                PropertyInfo prop;
                if (_info.ByOrder.TryGetValue(index, out prop))
                {
                    return prop.GetValue(row, null);
                }

                // 類別沒有宣告的欄位, 給原始值
                if (row.Cells != null && index < row.Cells.Count)
                {
                    return row.Cells[index];
                }

                return null;
            }

            return GetPropertyValue(_info, row, column);
        }

        /// <summary>
        /// 沒有表頭時以屬性名稱取值
        /// </summary>
        public static object GetPropertyValue(TableRowBase row, string column)
        {
            if (row == null || string.IsNullOrEmpty(column))
            {
                return null;
            }

            return GetPropertyValue(GetRowInfo(row.GetType()), row, column);
        }

        private static object GetPropertyValue(RowInfo info, TableRowBase row, string column)
        {
            PropertyInfo prop;
            if (info.ByName.TryGetValue(column, out prop))
            {
                return prop.GetValue(row, null);
            }

            return null;
        }

        #region 類別資訊

        private static RowInfo GetRowInfo(Type rowType)
        {
            RowInfo info;
            lock (_rowInfos)
            {
                if (_rowInfos.TryGetValue(rowType, out info))
                {
                    return info;
                }
            }

            info = new RowInfo();

            foreach (var prop in rowType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (prop.GetIndexParameters().Length > 0)
                {
                    continue;
                }

                AddName(info, prop.Name, prop);
                AddName(info, ToSnakeCase(prop.Name), prop);

                var attrs = Attribute.GetCustomAttributes(prop, typeof(JsonNameAttribute), true);
                if (attrs.Length == 0 || !prop.CanWrite)
                {
                    continue;
                }

                var attr = (JsonNameAttribute)attrs[0];
                if (!string.IsNullOrEmpty(attr.Name))
                {
                    AddName(info, attr.Name, prop);
                }

                if (attr.Order >= 0 && !info.ByOrder.ContainsKey(attr.Order))
                {
                    info.ByOrder.Add(attr.Order, prop);
                    if (prop.Name == "Id")
                    {
                        info.IdByAttribute = true;
                    }
                }
            }

            lock (_rowInfos)
            {
                _rowInfos[rowType] = info;
            }

            return info;
        }

        private static void AddName(RowInfo info, string name, PropertyInfo prop)
        {
            if (!info.ByName.ContainsKey(name))
            {
                info.ByName.Add(name, prop);
            }
        }

        /// <summary>
        /// ContinuousPic => continuous_pic, MsgZnTw => msg_zn_tw, BValue => b_value
        /// </summary>
        internal static string ToSnakeCase(string name)
        {
            var sb = new StringBuilder(name.Length + 8);
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (char.IsUpper(c) && i > 0)
                {
                    char prev = name[i - 1];
                    bool nextLower = (i + 1 < name.Length) && char.IsLower(name[i + 1]);
                    if (char.IsLower(prev) || char.IsDigit(prev) || (char.IsUpper(prev) && nextLower))
                    {
                        sb.Append('_');
                    }
                }
                sb.Append(char.ToLowerInvariant(c));
            }
            return sb.ToString();
        }

        /// <summary>
        /// slot_025 => Slot025, string_filter => StringFilter, LanguageIcon => LanguageIcon
        /// </summary>
        internal static string ToPascalCase(string name)
        {
            var sb = new StringBuilder(name.Length);
            bool upper = true;
            foreach (char c in name)
            {
                if (c == '_' || c == '-' || c == ' ')
                {
                    upper = true;
                    continue;
                }
                sb.Append(upper ? char.ToUpperInvariant(c) : c);
                upper = false;
            }
            return sb.ToString();
        }

        #endregion

        #region 轉型

        /// <summary>
        /// 把表格檔的一格轉成屬性型別
        /// </summary>
        internal static object ConvertCell(Json cell, Type type)
        {
            if (type == typeof(Json))
            {
                return cell;
            }

            if (ReferenceEquals(cell, null))
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }

            try
            {
                if (type == typeof(int)) return (int)cell;
                if (type == typeof(long)) return (long)cell;
                if (type == typeof(float)) return (float)cell;
                if (type == typeof(double)) return (double)cell;
                if (type == typeof(bool)) return (bool)cell;
                if (type == typeof(string)) return (string)cell;
                if (type == typeof(ulong)) return (ulong)(long)cell;
                if (type.IsEnum) return Enum.ToObject(type, (int)cell);
            }
            catch (Exception)
            {
                // 例如數字欄位存成字串 "1", 改用文字轉
            }

            return ConvertText(cell.ToString(), type);
        }

        private static object ConvertText(string text, Type type)
        {
            if (text == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }

            text = text.Trim();
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
            {
                text = text.Substring(1, text.Length - 2);
            }

            if (type == typeof(string))
            {
                return text;
            }

            if (text.Length == 0 || text == "null")
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }

            if (type == typeof(bool))
            {
                return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
            }

            if (type.IsEnum)
            {
                int value;
                return int.TryParse(text, out value) ? Enum.ToObject(type, value) : Enum.Parse(type, text, true);
            }

            if (type == typeof(int) || type == typeof(long) || type == typeof(ulong))
            {
                // 整數欄位填了小數時取整
                double number = double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
                return Convert.ChangeType(Math.Truncate(number), type, CultureInfo.InvariantCulture);
            }

            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
