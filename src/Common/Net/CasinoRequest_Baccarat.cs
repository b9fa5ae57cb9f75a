namespace Common.Net
{
    #region 百家樂

    /// <summary>百家樂目前的狀態、座位上的玩家、桌上與自己的押注</summary>
    public class Baccarat_TableInfoRequest : CasinoRequest
    {
        public Baccarat_TableInfoRequest()
        {
        }

        public override string Method { get { return "baccarat.info"; } }
    }

    /// <summary>押注一個押注區 (type 為 CardBet + 1)</summary>
    public class Baccarat_BetRequest : CasinoRequest
    {
        public Baccarat_BetRequest(CardBet type, float num)
        {
            Type = (int)type + 1;
            Num = num;
        }

        public override string Method { get { return "baccarat.bet"; } }

        [JsonName("type")]
        public int Type { get; private set; }

        [JsonName("num")]
        public float Num { get; private set; }
    }

    /// <summary>取消這局所有押注</summary>
    public class Baccarat_CancelRequest : CasinoRequest
    {
        public Baccarat_CancelRequest()
        {
        }

        public override string Method { get { return "baccarat.cancel"; } }
    }

    /// <summary>照上一局成功的押注再押一次</summary>
    public class Baccarat_ReBetRequest : CasinoRequest
    {
        public Baccarat_ReBetRequest()
        {
        }

        public override string Method { get { return "baccarat.rebet"; } }
    }

    /// <summary>之前每局開出的結果 (每局: 中獎的押注區)</summary>
    public class Baccarat_ResultHistoryRequest : CasinoRequest
    {
        public Baccarat_ResultHistoryRequest()
        {
        }

        public override string Method { get { return "baccarat.result_history"; } }
    }

    /// <summary>GM: 指定下一局依序發出的牌</summary>
    public class Baccarat_GMRequest : CasinoRequest
    {
        public Baccarat_GMRequest(int[] cards)
        {
            Cards = cards;
        }

        public override string Method { get { return "baccarat.gm"; } }

        [JsonName("nums")]
        public int[] Cards { get; private set; }
    }

    #endregion
}
