/*
 * Base classes for request packets keyed by name. A subclass supplies Rid and either its own
 * properties or a prebuilt SingleValue. GetRequestPacketProtocol wraps that payload as {"rid",
 * "data"} for sending. SetResultData later copies the reply's "status" and "data" back onto the
 * same object. The non-generic class keeps the reply data as Json; the generic one in
 * Engine.Net.Generic converts it to ResultClass. Rid must be overridden, because the base getter
 * throws and both GetRequestPacketProtocol and GetRequestId read it.
 */
namespace Engine.Net
{
    public abstract class BaseRequest : INetRequest
    {
        protected BaseRequest()
        {
        }

        /// <summary>
        /// Net Request ID.
        /// </summary>
        /// <returns></returns>
        [JsonIgnore]
        public virtual int Rid => throw new System.NotImplementedException("繼承BaseRequest必須覆寫Rid");

        /// <summary>
        /// When set, SingleValue replaces the serialized request object as the packet's data, so a
        /// subclass can send any Json shape, such as an array; when null, Json.Parse(this) builds
        /// the data from the request itself.
        /// </summary>
        [JsonIgnore]
        public Json SingleValue { get; set; }

        /// <summary>
        /// 封包回傳結果級別.
        /// </summary>
        [JsonIgnore]
        public int Status { get; set; }

        /// <summary>
        /// 封包 json 格式的資料..
        /// </summary>
        [JsonIgnore]
        public Json Result { get; set; }

        public Json GetRequestPacketProtocol()
        {
            Json json = new Json();
            json["rid"] = Rid;

            if (SingleValue == null)
            {
                json["data"] = Json.Parse(this);
            }
            else
            {
                json["data"] = SingleValue;
            }

            return json;
        }

        public void SetResultData(Json result)
        {
            // A null result would fail here; WaitForRequest only forwards non-null results, so a
            // failed exchange leaves Status and Result as they were.
            Status = result["status"].IntValue;
            Result = result["data"];
        }

        /// <summary>
        /// Request ID..
        /// </summary>
        /// <returns></returns>
        public int GetRequestId()
        {
            return Rid;
        }

        /// <summary>
        /// Overrides build a fake reply with the same status and data keys that SetResultData
        /// reads; the base only logs and returns null.
        /// </summary>
        public virtual Json GetDebugData()
        {
            DebugEx.LogError("[Error] the function GetDebugData in request id [" + Rid + "] must be override.");
            return null;
        }
    }
}

namespace Engine.Net.Generic
{
    /// <summary>
    /// 有指定ResultClass型別(GM版).
    /// </summary>
    /// <typeparam name="ResultClass"></typeparam>
    public abstract class BaseRequest<ResultClass> : INetRequest where ResultClass : class, new()
    {
        protected BaseRequest()
        {
        }

        /// <summary>
        /// Net Request ID.
        /// </summary>
        /// <returns></returns>
        [JsonIgnore]
        public virtual int Rid => throw new System.NotImplementedException("繼承BaseRequest必須覆寫Rid");

        [JsonIgnore]
        public Json SingleValue { get; set; }

        /// <summary>
        /// 封包回傳結果級別.
        /// </summary>
        [JsonIgnore]
        public int Status { get; set; }

        /// <summary>
        /// 封包 json 格式的資料..
        /// </summary>
        [JsonIgnore]
        public ResultClass Result { get; set; }

        public Json GetRequestPacketProtocol()
        {
            Json json = new Json();
            json["rid"] = Rid;

            if (SingleValue == null)
            {
                json["data"] = Json.Parse(this);
            }
            else
            {
                json["data"] = SingleValue;
            }

            return json;
        }

        /// <summary>
        /// 將封包回傳轉換成 ResultClass 型態. 方便封包使用.
        /// </summary>
        /// <param name="result"></param>
        public void SetResultData(Json result)
        {
            Status = result["status"].IntValue;

            var data = result["data"];
            // When the data entry is null, the ?. leaves Result null instead of calling ConvertTo,
            // so callers can test Result == null.
            Result = data?.ConvertTo<ResultClass>();
        }

        /// <summary>
        /// Request ID..
        /// </summary>
        /// <returns></returns>
        public int GetRequestId()
        {
            return Rid;
        }

        public virtual Json GetDebugData()
        {
            DebugEx.LogError("[Error] the function GetDebugData in request id [" + Rid + "] must be override.");
            return null;
        }
    }
}
