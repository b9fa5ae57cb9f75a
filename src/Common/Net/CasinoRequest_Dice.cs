namespace Common.Net
{
    #region 骰寶

    /// <summary>骰寶目前的狀態、座位上的玩家、桌上與自己的押注</summary>
    public class Dice_InfoRequest : CasinoRequest
    {
        public Dice_InfoRequest()
        {
        }

        public override string Method { get { return "sicbo.info"; } }
    }

    /// <summary>押注一個押注區</summary>
    public class Dice_BetRequest : CasinoRequest
    {
        public Dice_BetRequest(DiceBet type, float num)
        {
            Type = (int)type;
            Num = num;
        }

        public override string Method { get { return "sicbo.bet"; } }

        [JsonName("type")]
        public int Type { get; private set; }

        [JsonName("num")]
        public float Num { get; private set; }
    }

    /// <summary>取消這局所有押注</summary>
    public class Dice_CancelRequest : CasinoRequest
    {
        public Dice_CancelRequest()
        {
        }

        public override string Method { get { return "sicbo.cancel"; } }
    }

    /// <summary>照上一局成功的押注再押一次</summary>
    public class Dice_ReBetRequest : CasinoRequest
    {
        public Dice_ReBetRequest()
        {
        }

        public override string Method { get { return "sicbo.rebet"; } }
    }

    /// <summary>之前開出的骰子與距離上次圍骰的局數</summary>
    public class Dice_ResultHistoryRequest : CasinoRequest
    {
        public Dice_ResultHistoryRequest()
        {
        }

        public override string Method { get { return "sicbo.result_history"; } }
    }

    /// <summary>GM: 指定下一局開出的三顆骰子</summary>
    public class Dice_GMRequest : CasinoRequest
    {
        public Dice_GMRequest(int[] nums)
        {
            Nums = nums;
        }

        public override string Method { get { return "sicbo.gm"; } }

        [JsonName("nums")]
        public int[] Nums { get; private set; }
    }

    #endregion
}
