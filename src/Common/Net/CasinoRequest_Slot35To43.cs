namespace Common.Net
{
    public class Slot35_SpinRequest : CasinoRequest
    {
        public Slot35_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot35.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    public class Slot36_SpinRequest : CasinoRequest
    {
        public Slot36_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot36.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    public class Slot37_SpinRequest : CasinoRequest
    {
        public Slot37_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot37.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    public class Slot40_FgSpinRequest : CasinoRequest
    {
        public Slot40_FgSpinRequest()
        {
        }

        public override string Method { get { return "slot40.fgspin"; } }
    }

    public class Slot42_SpinRequest : CasinoRequest
    {
        public Slot42_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot42.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    public class Slot42_FgSpinRequest : CasinoRequest
    {
        public Slot42_FgSpinRequest()
        {
        }

        public override string Method { get { return "slot42.fgspin"; } }
    }

    public class Slot43_SpinRequest : CasinoRequest
    {
        public Slot43_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot43.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }
}
