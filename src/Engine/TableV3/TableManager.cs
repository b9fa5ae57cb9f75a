using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Engine.Loader;
using Engine.Stage;

namespace Engine.TableV3
{
    /// <summary>
    /// 表格管理員: 從patch server讀取 GameSettings 列出的表格檔, 以表格名稱("#string"、"#slot_025#symbol")取表
    /// </summary>
    /// <remarks>
    /// GameSettings (gamesettings.txt) 裡的表格清單:
    /// {
    ///   "table_path": "tables/",
    ///   "tables": { "string": 1, "fixed": 1, "slot_025": 2 }
    /// }
    /// 表格檔路徑 = table_path(預設 "tables/") + 名稱 + ".txt", 數字是版號.
    /// 表格檔(JSON)格式:
    /// {
    ///   "#fixed": { "columns": ["id", "value"], "rows": [[1, 0.5], [2, 1.5]] },
    ///   "#fixed#sub": [[1, "a"], [2, "b"]]
    /// }
    /// 每張表: "rows" 是資料列陣列, 每列是陣列, 第n格對應資料列類別 [JsonName(n)] 的屬性; "columns"(可省略) 是欄名, 給 row["欄名"] 用.
    /// 表格名稱對應類別: "#slot_025#bet_setting" => Slot025Table 裡的 BetSettingTable
    /// </remarks>
    public class TableManager
    {
        /// <summary>
        /// 同時下載的表格檔數
        /// </summary>
        private const int MaxParallelLoad = 6;

        /// <summary>
        /// 表格檔預設目錄與副檔名
        /// </summary>
        private const string DefaultTablePath = "tables/";
        private const string TableExtension = ".txt";

        /// <summary>
        /// 已讀取的表格
        /// </summary>
        private static readonly Dictionary<string, ITable> _tables = new Dictionary<string, ITable>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// 讀表前就被取用的空表 (呼叫端可能已快取這個物件, 讀表時把資料填進同一個物件)
        /// </summary>
        private static readonly HashSet<string> _placeholders = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// 表格名稱 => 類別
        /// </summary>
        private static readonly Dictionary<string, Type> _tableTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// 所有實作ITable的類別
        /// </summary>
        private static List<Type> _allTableTypes;

        private static string _language;
        private static string _defaultLanguage;

        /// <summary>
        /// 讀表進度 (0~1)
        /// </summary>
        public static event Action<float> OnLoadingProgress;

        /// <summary>
        /// 語系變更 (新語系)
        /// </summary>
        public static event Action<string> OnLanguageChanged;

        /// <summary>
        /// 表格是否讀取完成
        /// </summary>
        public static bool IsLoaded { get; private set; }

        /// <summary>
        /// 預設語系
        /// </summary>
        public static string DefaultLanguage
        {
            get { return _defaultLanguage ?? TableConfig.Instance.Language.Default; }
            set { _defaultLanguage = value; }
        }

        /// <summary>
        /// 目前語系, 未設定時為預設語系
        /// </summary>
        public static string Language
        {
            get { return _language ?? DefaultLanguage; }
            set
            {
                var old = Language;
                _language = value;

                if (old != value && OnLanguageChanged != null)
                {
                    OnLanguageChanged(value);
                }
            }
        }

        public TableManager()
        {
        }

        #region 取表

        /// <summary>
        /// 以名稱取得表格; 沒讀到資料的表格給空表
        /// </summary>
        public static ITable GetTable(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            ITable table;
            if (_tables.TryGetValue(name, out table))
            {
                return table;
            }

            var type = GetTableType(name);
            if (type == null)
            {
                DebugEx.LogWarning("沒有對應的表格類別: ", name);
                return null;
            }

            if (GetRowType(type) != null)
            {
                DebugEx.LogWarning("表格沒有資料: ", name, IsLoaded ? string.Empty : " (表格尚未讀取)");
            }

            table = (ITable)Activator.CreateInstance(type);
            _tables[name] = table;
            _placeholders.Add(name);
            return table;
        }

        #endregion

        #region 讀表

        /// <summary>
        /// 讀取設定檔列出的所有表格檔, 成功後 IsLoaded = true
        /// </summary>
        public static IEnumerator LoadTables(GameSettings settings)
        {
            IsLoaded = false;
            ClearLoadedTables();

            if (settings == null)
            {
                DebugEx.LogError("讀表失敗: 沒有GameSettings");
                yield break;
            }

            var files = GetTableFiles(settings.Data);
            var pending = new Queue<KeyValuePair<string, int>>(files);
            var running = new List<KeyValuePair<LoadRequest, IEnumerator>>();
            int total = files.Count;
            int done = 0;
            bool failed = false;

            ReportProgress(0f);

            while (pending.Count > 0 || running.Count > 0)
            {
                while (!failed && running.Count < MaxParallelLoad && pending.Count > 0)
                {
                    var file = pending.Dequeue();
                    var req = new LoadRequest(LoadType.Download, file.Key, file.Value);
                    running.Add(new KeyValuePair<LoadRequest, IEnumerator>(req, LoaderManager.AddLoadRequest(req)));
                }

                for (int i = running.Count - 1; i >= 0; i--)
                {
                    if (running[i].Value.MoveNext())
                    {
                        continue;
                    }

                    var req = running[i].Key;
                    running.RemoveAt(i);

                    if (req.Data == null)
                    {
                        DebugEx.LogError("讀表失敗: ", req.FileName);
                        failed = true;
                        continue;
                    }

                    try
                    {
                        AddTables(Json.Parse(req.Data.text));
                    }
                    catch (Exception e)
                    {
                        DebugEx.LogError("解析表格檔失敗: ", req.FileName, " ", e);
                        failed = true;
                    }
                    finally
                    {
                        req.Data.Dispose();
                        req.Data = null;
                    }

                    ++done;
                    ReportProgress(total > 0 ? (float)done / total : 1f);
                }

                if (failed)
                {
                    pending.Clear();
                }

                if (running.Count > 0)
                {
                    yield return null;
                }
            }

            if (failed)
            {
                ClearLoadedTables();
                yield break;
            }

            IsLoaded = true;
            if (total == 0)
            {
                ReportProgress(1f);
            }
            DebugEx.Log("表格讀取完成: ", _tables.Count, "張");
        }

        /// <summary>
        /// 加入一個表格檔的所有表格
        /// </summary>
        public static void AddTables(Json tables)
        {
            foreach (KeyValuePair<string, Json> pair in tables)
            {
                var type = GetTableType(pair.Key);
                if (type == null)
                {
                    DebugEx.LogWarning("沒有對應的表格類別: ", pair.Key);
                    continue;
                }

                ITable table = null;
                if (_placeholders.Remove(pair.Key))
                {
                    ITable placeholder;
                    if (_tables.TryGetValue(pair.Key, out placeholder) && placeholder.GetType() == type)
                    {
                        table = placeholder;
                    }
                }

                if (table == null)
                {
                    table = (ITable)Activator.CreateInstance(type);
                }

                var rowType = GetRowType(type);

                if (rowType != null)
                {
                    Json rows;
                    List<string> columns = null;

                    if (pair.Value.IsArray)
                    {
                        rows = pair.Value;
                    }
                    else
                    {
                        rows = pair.Value["rows"];
                        if (pair.Value.ContainsKey("columns"))
                        {
                            var header = pair.Value["columns"];
                            columns = new List<string>();
                            for (int i = 0; i < header.Count; i++)
                            {
                                columns.Add((string)header[i]);
                            }
                        }
                    }

                    var schema = new TableSchema(rowType, columns);
                    int count = rows.Count;
                    for (int i = 0; i < count; i++)
                    {
                        table.AddRow(schema.CreateRow(rows[i]));
                    }
                }

                _tables[pair.Key] = table;
            }
        }

        /// <summary>
        /// 設定檔列出的表格檔 (路徑, 版號)
        /// </summary>
        private static List<KeyValuePair<string, int>> GetTableFiles(Json data)
        {
            var files = new List<KeyValuePair<string, int>>();
            if (ReferenceEquals(data, null) || !data.ContainsKey("tables"))
            {
                DebugEx.LogWarning("設定檔沒有表格清單(tables)");
                return files;
            }

            var tablePath = data.ContainsKey("table_path") ? (string)data["table_path"] : DefaultTablePath;
            foreach (KeyValuePair<string, Json> pair in data["tables"])
            {
                files.Add(new KeyValuePair<string, int>(tablePath + pair.Key + TableExtension, (int)pair.Value));
            }

            return files;
        }

        private static void ReportProgress(float value)
        {
            if (OnLoadingProgress != null)
            {
                OnLoadingProgress(value);
            }
        }

        #endregion

        #region 清除

        /// <summary>
        /// 清除所有表格與子類別快取的表格 (登出時)
        /// </summary>
        protected static void Reset<T>() where T : TableManager
        {
            IsLoaded = false;
            ClearTables();

            // 子類別以靜態屬性/欄位快取表格 (如 CSSettingsV3._string), 一併清掉
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var type = typeof(T);

            foreach (var prop in type.GetProperties(flags))
            {
                if (prop.CanWrite && typeof(ITable).IsAssignableFrom(prop.PropertyType) && prop.GetIndexParameters().Length == 0)
                {
                    prop.SetValue(null, null, null);
                }
            }

            foreach (var field in type.GetFields(flags))
            {
                if (!field.IsLiteral && !field.IsInitOnly && typeof(ITable).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(null, null);
                }
            }
        }

        private static void ClearTables()
        {
            _tables.Clear();
            _placeholders.Clear();
        }

        /// <summary>
        /// 清掉已讀到資料的表格, 留下讀表前被取用的空表
        /// </summary>
        private static void ClearLoadedTables()
        {
            var names = new List<string>(_tables.Keys);
            foreach (var name in names)
            {
                if (!_placeholders.Contains(name))
                {
                    _tables.Remove(name);
                }
            }
        }

        #endregion

        #region 表格類別

        /// <summary>
        /// "#slot_025#bet_setting" => Slot025Table.BetSettingTable
        /// </summary>
        private static Type GetTableType(string name)
        {
            Type type;
            if (_tableTypes.TryGetValue(name, out type))
            {
                return type;
            }

            var parts = name.Split(new[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length > 0)
            {
                var all = GetAllTableTypes();
                var className = TableSchema.ToPascalCase(parts[0]) + "Table";
                type = all.Where(t => !t.IsNested && t.Name == className)
                    .OrderBy(t => (t.Namespace ?? string.Empty).EndsWith(".TablesV3") ? 0 : 1)
                    .FirstOrDefault();

                for (int i = 1; i < parts.Length && type != null; i++)
                {
                    var outer = type;
                    className = TableSchema.ToPascalCase(parts[i]) + "Table";
                    type = outer.GetNestedType(className, BindingFlags.Public | BindingFlags.NonPublic);

                    // 子表格沒有放在主表格類別裡時, 找同命名空間的類別
                    if (type == null)
                    {
                        type = all.FirstOrDefault(t => !t.IsNested && t.Name == className && t.Namespace == outer.Namespace);
                    }
                }
            }

            if (type != null && !typeof(ITable).IsAssignableFrom(type))
            {
                type = null;
            }

            _tableTypes[name] = type;
            return type;
        }

        private static List<Type> GetAllTableTypes()
        {
            if (_allTableTypes != null)
            {
                return _allTableTypes;
            }

            _allTableTypes = new List<Type>();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic)
                {
                    continue;
                }

                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }

                foreach (var t in types)
                {
                    if (t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && typeof(ITable).IsAssignableFrom(t))
                    {
                        _allTableTypes.Add(t);
                    }
                }
            }

            return _allTableTypes;
        }

        /// <summary>
        /// 表格的資料列類別, 容器表格回傳null
        /// </summary>
        private static Type GetRowType(Type tableType)
        {
            for (var t = tableType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(TableBase<>))
                {
                    return t.GetGenericArguments()[0];
                }
            }
            return null;
        }

        #endregion
    }
}
