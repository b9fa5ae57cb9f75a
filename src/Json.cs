using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using NJ = Newtonsoft.Json;

/// <summary>
/// 工作室的動態 JSON 值 (物件 / 陣列 / 字串 / 數字 / 布林).
/// 文字的解析與輸出交給 Newtonsoft.Json; 物件與 Json 之間的轉換依 [JsonName] / [JsonIgnore] / [JsonArray].
/// </summary>
/// <remarks>
/// - 以字串或索引取值, 不存在時回傳 null (json["a"] == null);
/// - 以索引取物件時, 以索引的字串當 key ({1:-315} 可用 json[1] 取值);
/// - (int)json / (string)json ... 顯式轉型, null 轉成預設值;
/// - 走訪時每一項都是 KeyValuePair&lt;string, Json&gt; (陣列的 key 為索引字串).
/// </remarks>
public class Json : IEnumerable<KeyValuePair<string, Json>>
{
    /// <summary>
    /// ToString 的輸出格式
    /// </summary>
    public enum FormatType
    {
        JSON_Formatting_None,
        JSON_Formatting_Indented,
    }

    /// <summary>
    /// 值的種類
    /// </summary>
    public enum JsonType
    {
        Null,
        Object,
        Array,
        String,
        Integer,
        Float,
        Boolean,
    }

    #region Fields

    private JsonType _type;
    private object _value;                      // string / long / double / bool
    private List<Json> _list;                   // Array
    private Dictionary<string, Json> _dict;     // Object
    private List<string> _keys;                 // Object 的 key 順序

    #endregion

    #region Constructors

    /// <summary>
    /// 空的物件 {}
    /// </summary>
    public Json()
    {
        SetObject();
    }

    /// <summary>
    /// 由任意值建立 (Json 會被複製一份, 一般物件依屬性轉換)
    /// </summary>
    public Json(object value)
    {
        var json = value as Json;
        CopyFrom(json != null ? json.Clone() : FromObject(value));
    }

    /// <summary>
    /// isArray 為 true 時建立陣列, items 為陣列內容; 否則 items 為 key, value, key, value ...
    /// </summary>
    public Json(bool isArray, params object[] items)
    {
        if (isArray)
        {
            SetArray();
            if (items != null)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    _list.Add(FromObject(items[i]));
                }
            }
        }
        else
        {
            SetObject();
            AddPairs(items);
        }
    }

    /// <summary>
    /// 物件, 參數為 key, value, key, value ...
    /// </summary>
    public Json(params object[] keyValues)
    {
        SetObject();
        AddPairs(keyValues);
    }

    private void AddPairs(object[] keyValues)
    {
        if (keyValues == null)
        {
            return;
        }

        for (int i = 0; i + 1 < keyValues.Length; i += 2)
        {
            string key = Convert.ToString(keyValues[i], CultureInfo.InvariantCulture);
            this[key] = FromObject(keyValues[i + 1]);
        }
    }

    private static Json Primitive(JsonType type, object value)
    {
        var json = new Json(JsonType.Null);
        json._type = type;
        json._value = value;
        return json;
    }

    // 指定種類的空值 (物件 / 陣列 / null)
    private Json(JsonType type)
    {
        if (type == JsonType.Object)
        {
            SetObject();
        }
        else if (type == JsonType.Array)
        {
            SetArray();
        }
        else
        {
            _type = JsonType.Null;
        }
    }

    #endregion

    #region Parse

    /// <summary>
    /// 解析 JSON 文字. 空字串回傳 null, 格式錯誤丟出例外.
    /// 允許不加引號的 key ({pay:[1,2]}、{1:-315}).
    /// </summary>
    public static Json Parse(string text)
    {
        if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
        {
            return null;
        }

        using (var reader = new NJ.JsonTextReader(new StringReader(text)))
        {
            reader.DateParseHandling = NJ.DateParseHandling.None;
            reader.FloatParseHandling = NJ.FloatParseHandling.Double;

            if (!ReadSkipComments(reader))
            {
                return null;
            }

            Json result = ReadValue(reader);

            if (ReadSkipComments(reader))
            {
                throw new FormatException("Json.Parse : 多餘的內容 [" + reader.TokenType + "] line " + reader.LineNumber + " position " + reader.LinePosition);
            }

            return result;
        }
    }

    /// <summary>
    /// 將物件轉成 Json (依 [JsonName] / [JsonIgnore] / [JsonArray]); 字串視為 JSON 文字解析.
    /// </summary>
    public static Json Parse(object obj)
    {
        if (obj == null)
        {
            return null;
        }

        var text = obj as string;
        if (text != null)
        {
            try
            {
                return Parse(text);
            }
            catch (Exception)
            {
                return Primitive(JsonType.String, text);
            }
        }

        return FromObject(obj);
    }

    private static bool ReadSkipComments(NJ.JsonReader reader)
    {
        while (reader.Read())
        {
            if (reader.TokenType != NJ.JsonToken.Comment)
            {
                return true;
            }
        }
        return false;
    }

    private static Json ReadValue(NJ.JsonReader reader)
    {
        switch (reader.TokenType)
        {
            case NJ.JsonToken.StartObject:
                {
                    var obj = new Json();
                    while (ReadSkipComments(reader))
                    {
                        if (reader.TokenType == NJ.JsonToken.EndObject)
                        {
                            return obj;
                        }
                        if (reader.TokenType != NJ.JsonToken.PropertyName)
                        {
                            throw new FormatException("Json.Parse : 預期 key, 卻是 " + reader.TokenType);
                        }
                        string key = Convert.ToString(reader.Value, CultureInfo.InvariantCulture);
                        if (!ReadSkipComments(reader))
                        {
                            break;
                        }
                        obj.SetKey(key, ReadValue(reader));
                    }
                    throw new FormatException("Json.Parse : 物件未結束");
                }
            case NJ.JsonToken.StartArray:
                {
                    var array = new Json(JsonType.Array);
                    while (ReadSkipComments(reader))
                    {
                        if (reader.TokenType == NJ.JsonToken.EndArray)
                        {
                            return array;
                        }
                        array._list.Add(ReadValue(reader));
                    }
                    throw new FormatException("Json.Parse : 陣列未結束");
                }
            case NJ.JsonToken.Integer:
                if (reader.Value is long)
                {
                    return Primitive(JsonType.Integer, (long)reader.Value);
                }
                // 超出 long 的整數
                return Primitive(JsonType.Float, Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture));
            case NJ.JsonToken.Float:
                return Primitive(JsonType.Float, Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture));
            case NJ.JsonToken.String:
                return Primitive(JsonType.String, (string)reader.Value);
            case NJ.JsonToken.Boolean:
                return Primitive(JsonType.Boolean, (bool)reader.Value);
            case NJ.JsonToken.Date:
                return Primitive(JsonType.String, Convert.ToString(reader.Value, CultureInfo.InvariantCulture));
            case NJ.JsonToken.Bytes:
                return Primitive(JsonType.String, Convert.ToBase64String((byte[])reader.Value));
            case NJ.JsonToken.Null:
            case NJ.JsonToken.Undefined:
                return null;
            default:
                throw new FormatException("Json.Parse : 無法解析的內容 " + reader.TokenType);
        }
    }

    #endregion

    #region Type

    /// <summary>
    /// 值的種類
    /// </summary>
    public JsonType Type
    {
        get { return _type; }
    }

    /// <summary>
    /// 是否為陣列. 設為 true 時物件轉為陣列(保留值的順序), 設為 false 時陣列轉為物件(索引當 key).
    /// </summary>
    public bool IsArray
    {
        get { return _type == JsonType.Array; }
        set
        {
            if (value == IsArray)
            {
                if (!value && _type != JsonType.Object)
                {
                    SetObject();
                }
                return;
            }

            if (value)
            {
                List<Json> items = new List<Json>();
                if (_type == JsonType.Object)
                {
                    for (int i = 0; i < _keys.Count; i++)
                    {
                        items.Add(_dict[_keys[i]]);
                    }
                }
                SetArray();
                _list.AddRange(items);
            }
            else
            {
                List<Json> items = _list;
                SetObject();
                for (int i = 0; i < items.Count; i++)
                {
                    SetKey(i.ToString(CultureInfo.InvariantCulture), items[i]);
                }
            }
        }
    }

    public bool IsObject { get { return _type == JsonType.Object; } }
    public bool IsNull { get { return _type == JsonType.Null; } }
    public bool IsString { get { return _type == JsonType.String; } }
    public bool IsNumber { get { return _type == JsonType.Integer || _type == JsonType.Float; } }
    public bool IsBoolean { get { return _type == JsonType.Boolean; } }

    private void SetObject()
    {
        _type = JsonType.Object;
        _value = null;
        _list = null;
        _dict = new Dictionary<string, Json>();
        _keys = new List<string>();
    }

    private void SetArray()
    {
        _type = JsonType.Array;
        _value = null;
        _dict = null;
        _keys = null;
        _list = new List<Json>();
    }

    private void CopyFrom(Json other)
    {
        if (other == null)
        {
            _type = JsonType.Null;
            _value = null;
            _list = null;
            _dict = null;
            _keys = null;
            return;
        }

        _type = other._type;
        _value = other._value;
        _list = other._list;
        _dict = other._dict;
        _keys = other._keys;
    }

    #endregion

    #region Indexers & Collection

    /// <summary>
    /// 以 key 取值, 不存在時為 null. 陣列可用索引字串取值.
    /// </summary>
    public Json this[string key]
    {
        get
        {
            if (key == null)
            {
                return null;
            }

            if (_type == JsonType.Object)
            {
                Json value;
                return _dict.TryGetValue(key, out value) ? value : null;
            }

            if (_type == JsonType.Array)
            {
                int index;
                if (int.TryParse(key, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
                {
                    return this[index];
                }
            }

            return null;
        }
        set
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            if (_type == JsonType.Array)
            {
                int index;
                if (int.TryParse(key, NumberStyles.Integer, CultureInfo.InvariantCulture, out index) && index >= 0)
                {
                    this[index] = value;
                    return;
                }
                IsArray = false;
            }
            else if (_type != JsonType.Object)
            {
                SetObject();
            }

            SetKey(key, value);
        }
    }

    /// <summary>
    /// 以索引取值, 超出範圍時為 null. 物件以索引字串當 key.
    /// 設值時陣列會自動延長; 空物件會先轉成陣列.
    /// </summary>
    public Json this[int index]
    {
        get
        {
            if (_type == JsonType.Array)
            {
                return (index >= 0 && index < _list.Count) ? _list[index] : null;
            }

            if (_type == JsonType.Object)
            {
                Json value;
                return _dict.TryGetValue(index.ToString(CultureInfo.InvariantCulture), out value) ? value : null;
            }

            return null;
        }
        set
        {
            if (_type == JsonType.Object && _keys.Count > 0)
            {
                SetKey(index.ToString(CultureInfo.InvariantCulture), value);
                return;
            }

            if (_type != JsonType.Array)
            {
                SetArray();
            }

            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            while (_list.Count <= index)
            {
                _list.Add(null);
            }
            _list[index] = value;
        }
    }

    private void SetKey(string key, Json value)
    {
        if (!_dict.ContainsKey(key))
        {
            _keys.Add(key);
        }
        _dict[key] = value;
    }

    /// <summary>
    /// 物件的 key 數 / 陣列長度; 其他為 0
    /// </summary>
    public int Count
    {
        get
        {
            switch (_type)
            {
                case JsonType.Object: return _keys.Count;
                case JsonType.Array: return _list.Count;
                default: return 0;
            }
        }
    }

    /// <summary>
    /// 物件的 key (陣列為索引字串)
    /// </summary>
    public string[] Keys
    {
        get
        {
            if (_type == JsonType.Object)
            {
                return _keys.ToArray();
            }

            var keys = new string[Count];
            for (int i = 0; i < keys.Length; i++)
            {
                keys[i] = i.ToString(CultureInfo.InvariantCulture);
            }
            return keys;
        }
    }

    /// <summary>
    /// 物件或陣列的值
    /// </summary>
    public Json[] Values
    {
        get
        {
            if (_type == JsonType.Array)
            {
                return _list.ToArray();
            }

            if (_type == JsonType.Object)
            {
                var values = new Json[_keys.Count];
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = _dict[_keys[i]];
                }
                return values;
            }

            return new Json[0];
        }
    }

    public bool ContainsKey(string key)
    {
        if (key == null)
        {
            return false;
        }

        if (_type == JsonType.Object)
        {
            return _dict.ContainsKey(key);
        }

        if (_type == JsonType.Array)
        {
            int index;
            return int.TryParse(key, NumberStyles.Integer, CultureInfo.InvariantCulture, out index) && index >= 0 && index < _list.Count && _list[index] != null;
        }

        return false;
    }

    /// <summary>
    /// 陣列: 索引在範圍內且有值 (以整數索引填的物件會成為中間留空的陣列); 物件: 有索引字串這個 key.
    /// </summary>
    public bool ContainsKey(int index)
    {
        return ContainsKey(index.ToString(CultureInfo.InvariantCulture));
    }

    public bool TryGetValue(string key, out Json value)
    {
        if (ContainsKey(key))
        {
            value = this[key];
            return true;
        }

        value = null;
        return false;
    }

    /// <summary>
    /// 加入陣列的一項 (空物件會先轉成陣列)
    /// </summary>
    public Json AddItem(Json item)
    {
        if (_type == JsonType.Object && _keys.Count > 0)
        {
            SetKey(_keys.Count.ToString(CultureInfo.InvariantCulture), item);
            return this;
        }

        if (_type != JsonType.Array)
        {
            SetArray();
        }

        _list.Add(item);
        return this;
    }

    /// <summary>
    /// 加入陣列的一項, 任意值先轉成 Json
    /// </summary>
    public Json AddItem(object item)
    {
        return AddItem(FromObject(item));
    }

    public void Add(Json item)
    {
        AddItem(item);
    }

    public void Add(string key, Json value)
    {
        this[key] = value;
    }

    public bool Remove(string key)
    {
        if (key == null)
        {
            return false;
        }

        if (_type == JsonType.Object)
        {
            if (_dict.Remove(key))
            {
                _keys.Remove(key);
                return true;
            }
            return false;
        }

        if (_type == JsonType.Array)
        {
            int index;
            if (int.TryParse(key, NumberStyles.Integer, CultureInfo.InvariantCulture, out index) && index >= 0 && index < _list.Count)
            {
                _list.RemoveAt(index);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 以索引移除 (陣列: 移除該項; 物件: 移除索引字串這個 key)
    /// </summary>
    public bool Remove(int index)
    {
        return Remove(index.ToString(CultureInfo.InvariantCulture));
    }

    public void RemoveAt(int index)
    {
        if (_type == JsonType.Array)
        {
            if (index >= 0 && index < _list.Count)
            {
                _list.RemoveAt(index);
            }
        }
        else if (_type == JsonType.Object)
        {
            if (index >= 0 && index < _keys.Count)
            {
                _dict.Remove(_keys[index]);
                _keys.RemoveAt(index);
            }
        }
    }

    public void Clear()
    {
        if (_type == JsonType.Array)
        {
            _list.Clear();
        }
        else if (_type == JsonType.Object)
        {
            _dict.Clear();
            _keys.Clear();
        }
    }

    /// <summary>
    /// 深層複製
    /// </summary>
    public Json Clone()
    {
        var json = new Json(JsonType.Null);
        json._type = _type;
        json._value = _value;

        if (_type == JsonType.Array)
        {
            json._list = new List<Json>(_list.Count);
            for (int i = 0; i < _list.Count; i++)
            {
                json._list.Add(_list[i] != null ? _list[i].Clone() : null);
            }
        }
        else if (_type == JsonType.Object)
        {
            json._dict = new Dictionary<string, Json>();
            json._keys = new List<string>(_keys);
            for (int i = 0; i < _keys.Count; i++)
            {
                var v = _dict[_keys[i]];
                json._dict[_keys[i]] = v != null ? v.Clone() : null;
            }
        }

        return json;
    }

    public IEnumerator<KeyValuePair<string, Json>> GetEnumerator()
    {
        if (_type == JsonType.Array)
        {
            var items = _list.ToArray();
            for (int i = 0; i < items.Length; i++)
            {
                yield return new KeyValuePair<string, Json>(i.ToString(CultureInfo.InvariantCulture), items[i]);
            }
        }
        else if (_type == JsonType.Object)
        {
            var keys = _keys.ToArray();
            for (int i = 0; i < keys.Length; i++)
            {
                Json value;
                if (_dict.TryGetValue(keys[i], out value))
                {
                    yield return new KeyValuePair<string, Json>(keys[i], value);
                }
            }
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    #endregion

    #region Values

    public int IntValue { get { return unchecked((int)LongValue); } }

    public long LongValue
    {
        get
        {
            switch (_type)
            {
                case JsonType.Integer: return (long)_value;
                case JsonType.Float: return DoubleToLong((double)_value);
                case JsonType.Boolean: return (bool)_value ? 1 : 0;
                case JsonType.String:
                    {
                        long l;
                        var s = ((string)_value).Trim();
                        if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                        {
                            return l;
                        }
                        double d;
                        if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                        {
                            return DoubleToLong(d);
                        }
                        return 0;
                    }
                default: return 0;
            }
        }
    }

    public float FloatValue { get { return (float)DoubleValue; } }

    public double DoubleValue
    {
        get
        {
            switch (_type)
            {
                case JsonType.Integer: return (long)_value;
                case JsonType.Float: return (double)_value;
                case JsonType.Boolean: return (bool)_value ? 1 : 0;
                case JsonType.String:
                    {
                        double d;
                        return double.TryParse(((string)_value).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
                    }
                default: return 0;
            }
        }
    }

    public bool BoolValue
    {
        get
        {
            switch (_type)
            {
                case JsonType.Boolean: return (bool)_value;
                case JsonType.Integer: return (long)_value != 0;
                case JsonType.Float: return (double)_value != 0;
                case JsonType.String:
                    {
                        var s = ((string)_value).Trim();
                        bool b;
                        if (bool.TryParse(s, out b))
                        {
                            return b;
                        }
                        double d;
                        return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) && d != 0;
                    }
                case JsonType.Null: return false;
                default: return true;
            }
        }
    }

    /// <summary>
    /// 原始值 (string / long / double / bool; 物件, 陣列與null時為null)
    /// </summary>
    public object Value { get { return _value; } }

    /// <summary>
    /// 字串值; 非字串時為 ToString() 的結果
    /// </summary>
    public string StringValue
    {
        get
        {
            if (_type == JsonType.String)
            {
                return (string)_value;
            }
            if (_type == JsonType.Null)
            {
                return null;
            }
            return ToString();
        }
    }

    private static long DoubleToLong(double d)
    {
        if (double.IsNaN(d))
        {
            return 0;
        }
        if (d >= long.MaxValue)
        {
            return long.MaxValue;
        }
        if (d <= long.MinValue)
        {
            return long.MinValue;
        }
        return (long)d;
    }

    #endregion

    #region Conversions

    public static implicit operator Json(int value) { return Primitive(JsonType.Integer, (long)value); }
    public static implicit operator Json(long value) { return Primitive(JsonType.Integer, value); }
    public static implicit operator Json(float value) { return Primitive(JsonType.Float, (double)value); }
    public static implicit operator Json(double value) { return Primitive(JsonType.Float, value); }
    public static implicit operator Json(bool value) { return Primitive(JsonType.Boolean, value); }
    public static implicit operator Json(string value) { return value == null ? null : Primitive(JsonType.String, value); }

    /// <summary>
    /// 參數陣列轉成 Json 陣列 ((Json)param)
    /// </summary>
    public static explicit operator Json(object[] values)
    {
        return values == null ? null : FromObject(values);
    }

    public static implicit operator Json(Dictionary<string, object> values)
    {
        return values == null ? null : FromObject(values);
    }

    public static explicit operator Json(List<int> values)
    {
        return values == null ? null : FromObject(values);
    }

    // 取值的轉型可隱式使用: int x = json; if (json) ...; double d = json;
    public static implicit operator int(Json json) { return json == null ? 0 : json.IntValue; }
    public static implicit operator long(Json json) { return json == null ? 0 : json.LongValue; }
    public static implicit operator float(Json json) { return json == null ? 0 : json.FloatValue; }
    public static implicit operator double(Json json) { return json == null ? 0 : json.DoubleValue; }
    public static implicit operator bool(Json json) { return json != null && json.BoolValue; }
    public static implicit operator string(Json json) { return json == null ? null : json.StringValue; }

    public static explicit operator uint(Json json) { return json == null ? 0 : unchecked((uint)json.LongValue); }
    public static explicit operator short(Json json) { return json == null ? (short)0 : unchecked((short)json.LongValue); }
    public static explicit operator byte(Json json) { return json == null ? (byte)0 : unchecked((byte)json.LongValue); }
    public static explicit operator ulong(Json json) { return json == null ? 0 : unchecked((ulong)json.LongValue); }
    public static explicit operator decimal(Json json) { return json == null ? 0 : (json._type == JsonType.Integer ? (decimal)(long)json._value : (decimal)json.DoubleValue); }

    #endregion

    #region Equality

    /// <summary>
    /// 數字、字串、布林依值比較 (json["a"] == 1), 物件與陣列依參照比較, null 只等於 null
    /// </summary>
    public static bool operator ==(Json a, Json b)
    {
        if (ReferenceEquals(a, b))
        {
            return true;
        }
        if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
        {
            return false;
        }
        return a.ValueEquals(b);
    }

    public static bool operator !=(Json a, Json b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        var other = obj as Json;
        return !ReferenceEquals(other, null) && (ReferenceEquals(this, other) || ValueEquals(other));
    }

    public override int GetHashCode()
    {
        switch (_type)
        {
            case JsonType.String: return _value.GetHashCode();
            case JsonType.Integer:
            case JsonType.Float: return DoubleValue.GetHashCode();
            case JsonType.Boolean: return _value.GetHashCode();
            case JsonType.Null: return 0;
            default: return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }
    }

    private bool ValueEquals(Json other)
    {
        switch (_type)
        {
            case JsonType.Integer:
                if (other._type == JsonType.Integer)
                {
                    return (long)_value == (long)other._value;
                }
                return other.IsNumber && DoubleValue == other.DoubleValue;
            case JsonType.Float:
                return other.IsNumber && DoubleValue == other.DoubleValue;
            case JsonType.String:
                return other._type == JsonType.String && (string)_value == (string)other._value;
            case JsonType.Boolean:
                return other._type == JsonType.Boolean && (bool)_value == (bool)other._value;
            case JsonType.Null:
                return other._type == JsonType.Null;
            default:
                return false;
        }
    }

    #endregion

    #region ToString

    /// <summary>
    /// 物件與陣列輸出 JSON 文字(不縮排); 字串輸出原字串, 數字與布林輸出其文字.
    /// </summary>
    public override string ToString()
    {
        switch (_type)
        {
            case JsonType.String: return (string)_value;
            case JsonType.Integer: return ((long)_value).ToString(CultureInfo.InvariantCulture);
            case JsonType.Float: return ((double)_value).ToString("R", CultureInfo.InvariantCulture);
            case JsonType.Boolean: return (bool)_value ? "true" : "false";
            case JsonType.Null: return "null";
            default: return ToString(FormatType.JSON_Formatting_None);
        }
    }

    /// <summary>
    /// 輸出 JSON 文字
    /// </summary>
    public string ToString(FormatType format)
    {
        var sb = new StringBuilder();
        using (var sw = new StringWriter(sb, CultureInfo.InvariantCulture))
        using (var writer = new NJ.JsonTextWriter(sw))
        {
            writer.Formatting = format == FormatType.JSON_Formatting_Indented ? NJ.Formatting.Indented : NJ.Formatting.None;
            Write(writer, this);
        }
        return sb.ToString();
    }

    private static void Write(NJ.JsonWriter writer, Json json)
    {
        if (json == null)
        {
            writer.WriteNull();
            return;
        }

        switch (json._type)
        {
            case JsonType.Object:
                writer.WriteStartObject();
                for (int i = 0; i < json._keys.Count; i++)
                {
                    writer.WritePropertyName(json._keys[i]);
                    Write(writer, json._dict[json._keys[i]]);
                }
                writer.WriteEndObject();
                break;
            case JsonType.Array:
                writer.WriteStartArray();
                for (int i = 0; i < json._list.Count; i++)
                {
                    Write(writer, json._list[i]);
                }
                writer.WriteEndArray();
                break;
            case JsonType.String: writer.WriteValue((string)json._value); break;
            case JsonType.Integer: writer.WriteValue((long)json._value); break;
            case JsonType.Float: writer.WriteValue((double)json._value); break;
            case JsonType.Boolean: writer.WriteValue((bool)json._value); break;
            default: writer.WriteNull(); break;
        }
    }

    #endregion

    #region Object <-> Json

    /// <summary>
    /// 轉成指定型別 (List&lt;int&gt;、Dictionary&lt;string, T&gt;、標了 [JsonName] 的類別 ...). 失敗時回傳 defaultValue.
    /// </summary>
    public T ConvertTo<T>(T defaultValue = default(T))
    {
        try
        {
            object result = ToObject(this, typeof(T), 0);
            return result == null ? defaultValue : (T)result;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogWarning("Json.ConvertTo<" + typeof(T).Name + "> : " + e.Message);
            return defaultValue;
        }
    }

    /// <summary>
    /// 轉成指定型別, 失敗時丟出例外.
    /// </summary>
    public object ConvertTo(Type type)
    {
        if (type == null)
        {
            throw new ArgumentNullException("type");
        }
        return ToObject(this, type, 0);
    }

    private const int MaxDepth = 64;

    /// <summary>
    /// 任意值轉成 Json
    /// </summary>
    private static Json FromObject(object obj)
    {
        return FromObject(obj, 0);
    }

    private static Json FromObject(object obj, int depth)
    {
        if (obj == null || obj is DBNull)
        {
            return null;
        }

        var json = obj as Json;
        if (json != null)
        {
            return json;
        }

        if (depth > MaxDepth)
        {
            throw new InvalidOperationException("Json : 物件層數過深 (循環參照?) " + obj.GetType());
        }

        var str = obj as string;
        if (str != null)
        {
            return Primitive(JsonType.String, str);
        }

        Type type = obj.GetType();

        if (type.IsEnum)
        {
            return Primitive(JsonType.String, obj.ToString());
        }

        switch (System.Type.GetTypeCode(type))
        {
            case TypeCode.Boolean: return Primitive(JsonType.Boolean, (bool)obj);
            case TypeCode.Char: return Primitive(JsonType.String, obj.ToString());
            case TypeCode.SByte:
            case TypeCode.Byte:
            case TypeCode.Int16:
            case TypeCode.UInt16:
            case TypeCode.Int32:
            case TypeCode.UInt32:
            case TypeCode.Int64:
                return Primitive(JsonType.Integer, Convert.ToInt64(obj, CultureInfo.InvariantCulture));
            case TypeCode.UInt64:
                {
                    ulong u = (ulong)obj;
                    if (u <= long.MaxValue)
                    {
                        return Primitive(JsonType.Integer, (long)u);
                    }
                    return Primitive(JsonType.Float, (double)u);
                }
            case TypeCode.Single:
            case TypeCode.Double:
            case TypeCode.Decimal:
                return Primitive(JsonType.Float, Convert.ToDouble(obj, CultureInfo.InvariantCulture));
            case TypeCode.DateTime:
                return Primitive(JsonType.String, ((DateTime)obj).ToString("o", CultureInfo.InvariantCulture));
        }

        if (obj is Guid || obj is TimeSpan || obj is Type)
        {
            return Primitive(JsonType.String, obj.ToString());
        }

        var dictionary = obj as IDictionary;
        if (dictionary != null)
        {
            var result = new Json();
            foreach (DictionaryEntry entry in dictionary)
            {
                result.SetKey(Convert.ToString(entry.Key, CultureInfo.InvariantCulture), FromObject(entry.Value, depth + 1));
            }
            return result;
        }

        var enumerable = obj as IEnumerable;
        if (enumerable != null)
        {
            var result = new Json(JsonType.Array);
            foreach (var item in enumerable)
            {
                result._list.Add(FromObject(item, depth + 1));
            }
            return result;
        }

        var unityObject = obj as UnityEngine.Object;
        if (unityObject != null && !(obj is UnityEngine.ScriptableObject))
        {
            // 場景物件只輸出名稱
            return Primitive(JsonType.String, unityObject.name);
        }

        var map = JsonMemberMap.Get(type);

        if (map.IsArray)
        {
            var result = new Json(JsonType.Array);
            for (int i = 0; i < map.Indexed.Length; i++)
            {
                var member = map.Indexed[i];
                object value;
                if (!member.TryGet(obj, out value))
                {
                    continue;
                }
                result[member.Order] = FromObject(value, depth + 1);
            }
            return result;
        }
        else
        {
            var result = new Json();
            for (int i = 0; i < map.Members.Count; i++)
            {
                var member = map.Members[i];
                object value;
                if (!member.TryGet(obj, out value))
                {
                    continue;
                }
                result.SetKey(member.Name, FromObject(value, depth + 1));
            }
            return result;
        }
    }

    private static object DefaultOf(Type type)
    {
        return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
    }

    private static object ToObject(Json json, Type type, int depth)
    {
        if (type == typeof(Json))
        {
            return json;
        }

        if (json == null || json._type == JsonType.Null)
        {
            return DefaultOf(type);
        }

        if (depth > MaxDepth)
        {
            throw new InvalidOperationException("Json : 物件層數過深 " + type);
        }

        Type underlying = Nullable.GetUnderlyingType(type);
        if (underlying != null)
        {
            return ToObject(json, underlying, depth);
        }

        if (type == typeof(object))
        {
            switch (json._type)
            {
                case JsonType.String:
                case JsonType.Integer:
                case JsonType.Float:
                case JsonType.Boolean:
                    return json._value;
                default:
                    return json;
            }
        }

        if (type == typeof(string))
        {
            return json.StringValue;
        }

        if (type.IsEnum)
        {
            if (json._type == JsonType.String)
            {
                var s = ((string)json._value).Trim();
                long number;
                if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                {
                    return Enum.ToObject(type, number);
                }
                return Enum.Parse(type, s, true);
            }
            return Enum.ToObject(type, json.LongValue);
        }

        switch (System.Type.GetTypeCode(type))
        {
            case TypeCode.Boolean: return json.BoolValue;
            case TypeCode.Char:
                {
                    var s = json.StringValue;
                    return string.IsNullOrEmpty(s) ? '\0' : s[0];
                }
            case TypeCode.SByte: return unchecked((sbyte)json.LongValue);
            case TypeCode.Byte: return unchecked((byte)json.LongValue);
            case TypeCode.Int16: return unchecked((short)json.LongValue);
            case TypeCode.UInt16: return unchecked((ushort)json.LongValue);
            case TypeCode.Int32: return json.IntValue;
            case TypeCode.UInt32: return unchecked((uint)json.LongValue);
            case TypeCode.Int64: return json.LongValue;
            case TypeCode.UInt64: return json._type == JsonType.Float ? (ulong)json.DoubleValue : unchecked((ulong)json.LongValue);
            case TypeCode.Single: return json.FloatValue;
            case TypeCode.Double: return json.DoubleValue;
            case TypeCode.Decimal: return (decimal)json;
            case TypeCode.DateTime: return DateTime.Parse(json.StringValue, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        if (type.IsArray)
        {
            Type elementType = type.GetElementType();
            Json[] values = json.Values;
            Array array = Array.CreateInstance(elementType, values.Length);
            for (int i = 0; i < values.Length; i++)
            {
                array.SetValue(ToObject(values[i], elementType, depth + 1), i);
            }
            return array;
        }

        if (type.IsGenericType)
        {
            Type definition = type.GetGenericTypeDefinition();
            Type[] args = type.GetGenericArguments();

            if (args.Length == 2 &&
                (definition == typeof(Dictionary<,>) || definition == typeof(IDictionary<,>) || definition == typeof(SortedDictionary<,>)
                 || definition == typeof(IReadOnlyDictionary<,>)))
            {
                Type concrete = type.IsInterface ? typeof(Dictionary<,>).MakeGenericType(args) : type;
                var dictionary = (IDictionary)Activator.CreateInstance(concrete);
                foreach (var pair in json)
                {
                    dictionary[ConvertKey(pair.Key, args[0])] = ToObject(pair.Value, args[1], depth + 1);
                }
                return dictionary;
            }

            if (args.Length == 1 &&
                (definition == typeof(List<>) || definition == typeof(IList<>) || definition == typeof(ICollection<>)
                 || definition == typeof(IEnumerable<>) || definition == typeof(IReadOnlyList<>) || definition == typeof(IReadOnlyCollection<>)
                 || definition == typeof(HashSet<>) || definition == typeof(Queue<>) || definition == typeof(Stack<>)))
            {
                Type listType = typeof(List<>).MakeGenericType(args);
                var list = (IList)Activator.CreateInstance(listType);
                foreach (var value in json.Values)
                {
                    list.Add(ToObject(value, args[0], depth + 1));
                }
                if (type.IsAssignableFrom(listType))
                {
                    return list;
                }
                return Activator.CreateInstance(type, list);
            }
        }

        if (type.IsInterface || type.IsAbstract)
        {
            throw new InvalidOperationException("Json : 無法建立 " + type);
        }

        object instance = CreateInstance(type);
        var map = JsonMemberMap.Get(type);

        if (json._type == JsonType.Array)
        {
            for (int i = 0; i < map.Indexed.Length; i++)
            {
                var member = map.Indexed[i];
                if (member.Order < json._list.Count && member.CanWrite)
                {
                    member.Set(instance, ToObject(json._list[member.Order], member.Type, depth + 1));
                }
            }
        }
        else if (json._type == JsonType.Object)
        {
            for (int i = 0; i < map.Members.Count; i++)
            {
                var member = map.Members[i];
                if (!member.CanWrite)
                {
                    continue;
                }

                Json value;
                if (json._dict.TryGetValue(member.Name, out value) || member.TryFindIgnoreCase(json, out value))
                {
                    member.Set(instance, ToObject(value, member.Type, depth + 1));
                }
            }
        }
        else
        {
            throw new InvalidOperationException("Json : 無法將 " + json._type + " 轉成 " + type);
        }

        return instance;
    }

    private static object ConvertKey(string key, Type keyType)
    {
        if (keyType == typeof(string) || keyType == typeof(object))
        {
            return key;
        }
        if (keyType.IsEnum)
        {
            long number;
            if (long.TryParse(key, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                return Enum.ToObject(keyType, number);
            }
            return Enum.Parse(keyType, key, true);
        }
        return Convert.ChangeType(key, keyType, CultureInfo.InvariantCulture);
    }

    private static object CreateInstance(Type type)
    {
        if (type.IsValueType)
        {
            return Activator.CreateInstance(type);
        }

        var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
        if (ctor != null)
        {
            return ctor.Invoke(null);
        }

        return System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
    }

    #endregion

    #region Member map

    /// <summary>
    /// 類別中參與轉換的成員: 公開的屬性與欄位 (不含 [JsonIgnore]), 以及標了 [JsonName] 的非公開成員.
    /// </summary>
    private sealed class JsonMemberMap
    {
        private static readonly Dictionary<Type, JsonMemberMap> _cache = new Dictionary<Type, JsonMemberMap>();

        public readonly List<JsonMember> Members = new List<JsonMember>();
        public JsonMember[] Indexed;
        public bool IsArray;

        public static JsonMemberMap Get(Type type)
        {
            lock (_cache)
            {
                JsonMemberMap map;
                if (!_cache.TryGetValue(type, out map))
                {
                    map = new JsonMemberMap(type);
                    _cache[type] = map;
                }
                return map;
            }
        }

        private JsonMemberMap(Type type)
        {
            IsArray = Attribute.IsDefined(type, typeof(JsonArrayAttribute), true);

            // Unity 的結構 (Vector3, Color ...) 只取欄位
            bool fieldsOnly = type.Namespace != null && type.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);

            var names = new HashSet<string>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

            if (!fieldsOnly)
            {
                foreach (var property in type.GetProperties(flags))
                {
                    if (property.GetIndexParameters().Length > 0)
                    {
                        continue;
                    }

                    var member = JsonMember.Create(property);
                    if (member != null && names.Add(property.Name))
                    {
                        Members.Add(member);
                    }
                }
            }

            foreach (var field in type.GetFields(flags))
            {
                if (field.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
                {
                    continue;
                }

                var member = JsonMember.Create(field);
                if (member != null && names.Add(field.Name))
                {
                    Members.Add(member);
                }
            }

            var indexed = Members.FindAll(m => m.Order >= 0);
            indexed.Sort((a, b) => a.Order.CompareTo(b.Order));
            Indexed = indexed.ToArray();
        }
    }

    private sealed class JsonMember
    {
        public string Name;
        public int Order = -1;
        public Type Type;
        public bool CanRead;
        public bool CanWrite;

        private PropertyInfo _property;
        private FieldInfo _field;

        public static JsonMember Create(PropertyInfo property)
        {
            if (Attribute.IsDefined(property, typeof(JsonIgnoreAttribute), true))
            {
                return null;
            }

            var jsonName = (JsonNameAttribute)Attribute.GetCustomAttribute(property, typeof(JsonNameAttribute), true);
            MethodInfo getter = property.GetGetMethod(true);
            bool isPublic = getter != null && getter.IsPublic;

            if ((getter == null || !isPublic) && jsonName == null)
            {
                return null;
            }
            if (getter != null && getter.IsStatic)
            {
                return null;
            }

            var member = new JsonMember();
            member._property = property;
            member.Type = property.PropertyType;
            member.SetName(property.Name, jsonName);
            member.CanRead = getter != null;

            if (property.GetSetMethod(true) != null)
            {
                member.CanWrite = true;
            }
            else
            {
                // 唯讀的自動屬性: 寫入其背後的欄位
                var backing = property.DeclaringType.GetField("<" + property.Name + ">k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic);
                if (backing != null)
                {
                    member._field = backing;
                    member.CanWrite = true;
                }
            }

            return member;
        }

        public static JsonMember Create(FieldInfo field)
        {
            if (field.IsStatic || Attribute.IsDefined(field, typeof(JsonIgnoreAttribute), true)
                || field.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return null;
            }

            var jsonName = (JsonNameAttribute)Attribute.GetCustomAttribute(field, typeof(JsonNameAttribute), true);
            if (!field.IsPublic && jsonName == null)
            {
                return null;
            }

            var member = new JsonMember();
            member._field = field;
            member.Type = field.FieldType;
            member.SetName(field.Name, jsonName);
            member.CanRead = true;
            member.CanWrite = !field.IsLiteral;
            return member;
        }

        private void SetName(string memberName, JsonNameAttribute jsonName)
        {
            Name = memberName;
            if (jsonName != null)
            {
                if (!string.IsNullOrEmpty(jsonName.Name))
                {
                    Name = jsonName.Name;
                }
                Order = jsonName.Order;
            }
        }

        public bool TryGet(object target, out object value)
        {
            value = null;
            if (!CanRead)
            {
                return false;
            }

            try
            {
                value = _property != null ? _property.GetValue(target, null) : _field.GetValue(target);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Set(object target, object value)
        {
            if (_property != null && _property.GetSetMethod(true) != null)
            {
                _property.SetValue(target, value, null);
            }
            else if (_field != null)
            {
                _field.SetValue(target, value);
            }
        }

        public bool TryFindIgnoreCase(Json json, out Json value)
        {
            for (int i = 0; i < json._keys.Count; i++)
            {
                if (string.Equals(json._keys[i], Name, StringComparison.OrdinalIgnoreCase))
                {
                    value = json._dict[json._keys[i]];
                    return true;
                }
            }
            value = null;
            return false;
        }
    }

    #endregion
}
