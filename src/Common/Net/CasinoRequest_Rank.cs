/*
 * Four parameterless requests that differ only in the fixed method string they return under the
 * rank prefix. None of them sets SingleValue or any tagged property, so the call name is their
 * whole content.
 */
namespace Common.Net
{
    public class RankMoney_DataRequest : CasinoRequest
    {
        public RankMoney_DataRequest()
        {
        }

        public override string Method { get { return "rank.money"; } }
    }

    public class RankHighestWinNowMonth_GetRequest : CasinoRequest
    {
        public RankHighestWinNowMonth_GetRequest()
        {
        }
        public override string Method { get { return "rank.now_win"; } }
    }

    public class RankHighestWinLastMonth_GetRequest : CasinoRequest
    {
        public RankHighestWinLastMonth_GetRequest()
        {
        }
        public override string Method { get { return "rank.last_win"; } }
    }

    public class RankAchievement_GetRequest : CasinoRequest
    {
        public RankAchievement_GetRequest()
        {
        }
        public override string Method { get { return "rank.achievement"; } }
    }
}
