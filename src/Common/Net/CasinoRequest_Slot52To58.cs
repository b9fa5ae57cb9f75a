namespace Common.Net
{
    public class Slot52_SpinRequest : CasinoRequest
    {
        public Slot52_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot52.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    public class Slot55_SpinRequest : CasinoRequest
    {
        public Slot55_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot55.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    public class Slot54_CollectSpinRequest : CasinoRequest
    {
        public Slot54_CollectSpinRequest()
        {
        }

        public override string Method { get { return "slot54.collect_spin"; } }
    }

    public class Slot1001_SpinRequest : CasinoRequest
    {
        public Slot1001_SpinRequest(int betLevel)
        {
            Level = betLevel;
        }

        public override string Method { get { return "slot1001.spin"; } }

        [JsonName("level")]
        public int Level { get; private set; }
    }

    public class Slot54_CollectUnlockRequest : CasinoRequest
    {
        public Slot54_CollectUnlockRequest(int index)
        {
            Index = index;
        }

        public override string Method { get { return "slot54.collect_unlock"; } }

        [JsonName("index")]
        public int Index { get; private set; }
    }
}
