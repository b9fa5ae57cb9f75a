using System.Collections;

namespace Engine.Net
{
    /// <summary>
    /// 不連線的控制器: 請求的結果由請求自己的 GetDebugData 給 (BaseRequest / BaseRequestV2)
    /// </summary>
    public class NetDebugControl : NetBaseControl
    {
        public NetDebugControl(string path) : base(path)
        {
        }

        public override bool IsConnect()
        {
            return true;
        }

        public override IEnumerator SendLoginRequests(RequestBuf buffer)
        {
            return SendGameRequests(buffer);
        }

        public override IEnumerator SendGameRequests(RequestBuf buffer)
        {
            yield return null;

            foreach (var request in new System.Collections.Generic.List<WaitForRequest>(buffer.queue.Values))
            {
                Json data = GetDebugData(request.Request);
                Json result = new Json();
                result["status"] = 0;
                result["data"] = data;
                if (request.Request is BaseRequestV2 || IsGenericV2(request.Request))
                {
                    result = new Json(true, request.Rid, 0, data);
                }
                request.SetResultData(result);
            }
            buffer.queue.Clear();
        }

        private static Json GetDebugData(INetRequest request)
        {
            var method = request.GetType().GetMethod("GetDebugData", System.Type.EmptyTypes);
            return method == null ? null : method.Invoke(request, null) as Json;
        }

        private static bool IsGenericV2(INetRequest request)
        {
            for (var type = request.GetType(); type != null; type = type.BaseType)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(BaseRequestV2<>))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
