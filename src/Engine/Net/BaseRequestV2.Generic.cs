/*
 * Typed request that uses positions instead of keys. The outgoing packet puts Rid at index 0 and
 * the payload at index 1. The reply is read as an indexed Json with status at index 1 and data at
 * index 2, and the data is converted into ResultClass. RequestBuf.SetResult matches each reply by
 * the rid at index 0 before handing it in. IsResultCorrect gives callers a single check after
 * waiting on the request.
 */
namespace Engine.Net
{
    /// <summary>
    /// 有指定ResultClass型別.
    /// </summary>
    /// <typeparam name="ResultClass"></typeparam>
    public abstract class BaseRequestV2<ResultClass> : INetRequest where ResultClass : class, new()
    {
        protected BaseRequestV2()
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
            json[0] = Rid;

            if (SingleValue == null)
            {
                json[1] = Json.Parse(this);
            }
            else
            {
                json[1] = SingleValue;
            }

            return json;
        }

        public void SetResultData(Json result)
        {
            // Index 0 of the reply holds the rid, which RequestBuf has already used for matching,
            // so reading starts at index 1.
            Status = result[1].IntValue;
            Result = result[2].ConvertTo<ResultClass>();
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
        /// 方便CSharp 端使用
        /// </summary>
        /// <returns></returns>
        public bool IsResultCorrect()
        {
            // Only a null Result counts as failure; a non-zero Status is logged and still returns
            // true.
            if (Result == null)
            {
                DebugEx.LogError("Rid[", Rid, "] Result is Null");
                return false;
            }

            DebugEx.Log("收到Rid[", Rid, "]回傳資料 status : ", Status, ", data : ", Result.ToString());
            return true;
        }

        public virtual Json GetDebugData()
        {
            DebugEx.LogError("[Error] the function GetDebugData in request id [" + Rid + "] must be override.");
            return null;
        }
    }
}
