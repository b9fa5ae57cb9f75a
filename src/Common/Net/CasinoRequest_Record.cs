using Engine.Utility;

namespace Common.Net
{
    /// <summary>
    /// 機台贏分紀錄 (回傳紀錄陣列)
    /// </summary>
    [JsonArray]
    public class SlotWinRecordRequest : CasinoRequest
    {
        /// <param name="type">紀錄種類 (0 起算)</param>
        /// <param name="slotId">機台編號, 0: 所有機台</param>
        public SlotWinRecordRequest(int type, int slotId)
        {
            Type = type;
            SlotId = slotId;
        }

        public override string Method { get { return "slot.win_record"; } }

        [JsonName(0)]
        public int Type { get; private set; }
        [JsonName(1)]
        public int SlotId { get; private set; }
    }

    /// <summary>
    /// 問題回報: 取得回報網頁的網址
    /// </summary>
    public class Sys_ReportRequest : CasinoRequest
    {
        public Sys_ReportRequest()
        {
        }

        public override string Method { get { return "sys.report"; } }
    }
}
