using Common.Net;

namespace Engine.UI
{
    /// <summary>
    /// 快樂轉轉轉: 轉盤領獎 (回傳 d: 連續登入天數, fn: FB好友數, wn: 轉中的格子, get: 獲得的資源)
    /// </summary>
    public class WheelAward_GetRequest : CasinoRequest
    {
        public WheelAward_GetRequest() {}

        public override string Method { get { return "wheel_award.get"; } }
    }
}
