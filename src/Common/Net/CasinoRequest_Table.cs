using System.Collections.Generic;

namespace Common.Net
{
    #region 桌檯共用

    /// <summary>進桌後畫面準備好了: 開始收到桌上的廣播</summary>
    public class Table_ReadyRequest : CasinoRequest
    {
        public Table_ReadyRequest()
        {
        }

        public override string Method { get { return "table.ready"; } }
    }

    /// <summary>離開桌檯 (未開獎的押注退回)</summary>
    public class Table_OutRequest : CasinoRequest
    {
        public Table_OutRequest()
        {
        }

        public override string Method { get { return "table.out"; } }
    }

    /// <summary>發送表情給同桌玩家</summary>
    public class Table_EmojiRequest : CasinoRequest
    {
        public Table_EmojiRequest(int emoji)
        {
            Emoji = emoji;
        }

        public override string Method { get { return "table.emoji"; } }

        [JsonName("emoji")]
        public int Emoji { get; private set; }
    }

    #endregion

    #region 輪盤

    /// <summary>輪盤目前的狀態、座位上的玩家、桌上與自己的押注</summary>
    public class Roulette_InfoRequest : CasinoRequest
    {
        public Roulette_InfoRequest()
        {
        }

        public override string Method { get { return "roulette.info"; } }
    }

    /// <summary>押注一個押注區</summary>
    public class Roulette_BetRequest : CasinoRequest
    {
        public Roulette_BetRequest(RouletteBet type, float num)
        {
            Type = (int)type;
            Num = num;
        }

        public override string Method { get { return "roulette.bet"; } }

        [JsonName("type")]
        public int Type { get; private set; }

        [JsonName("num")]
        public float Num { get; private set; }
    }

    /// <summary>取消押注: 押注區 → 取消的金額</summary>
    public class Roulette_CancelBetRequest : CasinoRequest
    {
        public Roulette_CancelBetRequest(Dictionary<int, double> bets)
        {
            Json data = new Json();
            foreach (KeyValuePair<int, double> bet in bets)
            {
                data[bet.Key.ToString()] = bet.Value;
            }
            SingleValue = data;
        }

        public override string Method { get { return "roulette.cancel_bet"; } }
    }

    /// <summary>取消這局所有押注</summary>
    public class Roulette_CancelAllRequest : CasinoRequest
    {
        public Roulette_CancelAllRequest()
        {
        }

        public override string Method { get { return "roulette.cancel_all"; } }
    }

    /// <summary>照上一局成功的押注再押一次</summary>
    public class Roulette_ReBetRequest : CasinoRequest
    {
        public Roulette_ReBetRequest()
        {
        }

        public override string Method { get { return "roulette.rebet"; } }
    }

    /// <summary>之前開出的號碼</summary>
    public class Roulette_ResultHistoryRequest : CasinoRequest
    {
        public Roulette_ResultHistoryRequest()
        {
        }

        public override string Method { get { return "roulette.result_history"; } }
    }

    /// <summary>GM: 指定下一局開出的號碼</summary>
    public class Roulette_GMRequest : CasinoRequest
    {
        public Roulette_GMRequest(int[] nums)
        {
            Nums = nums;
        }

        public override string Method { get { return "roulette.gm"; } }

        [JsonName("nums")]
        public int[] Nums { get; private set; }
    }

    #endregion
}
