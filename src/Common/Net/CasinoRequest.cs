namespace Common.Net
{
    /// <summary>
    /// Casino 的 RPC 請求. 子類別給 Method, 資料放在標了 [JsonName] 的屬性 (類別標 [JsonArray] 時依順序成陣列),
    /// 或直接放 SingleValue. 伺服器回答後 Result 會被設好.
    /// </summary>
    public abstract class CasinoRequest
    {
        /// <summary>RPC 方法, 例如 "account.login"</summary>
        [JsonIgnore]
        public abstract string Method { get; }

        /// <summary>回答所用的方法名 (大多與 Method 相同)</summary>
        [JsonIgnore]
        public virtual string MethodBack { get { return Method; } }

        /// <summary>有設時直接當作請求的資料</summary>
        [JsonIgnore]
        public Json SingleValue { get; set; }

        /// <summary>伺服器的回答 (送出前為 null; 連線失敗時為 IsValid false 的回答)</summary>
        [JsonIgnore]
        public CasinoResponse Result { get; set; }

        /// <summary>
        /// 請求的資料: SingleValue, 否則由 [JsonName] 的成員組成.
        /// </summary>
        public Json GetData()
        {
            if (SingleValue != null)
            {
                return SingleValue;
            }
            return Json.Parse(this);
        }

        public override string ToString()
        {
            Json data = GetData();
            return string.Format("{0} {1}", Method, data == null ? "null" : data.ToString(Json.FormatType.JSON_Formatting_None));
        }
    }
}
