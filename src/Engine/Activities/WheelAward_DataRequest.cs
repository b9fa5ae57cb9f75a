using Common.Net;

namespace Engine.Activities
{
    /// <summary>
    /// 快樂轉轉轉: 取得倒數秒數
    /// </summary>
    public class WheelAward_DataRequest : CasinoRequest
    {
        public WheelAward_DataRequest() {}

        public override string Method { get { return "wheel_award.data"; } }
    }
}
