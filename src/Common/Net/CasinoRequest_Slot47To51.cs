namespace Common.Net
{
    public class Slot47_SpinRequest : CasinoRequest
    {
        public Slot47_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot47.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    public class Slot47_FgSpinRequest : CasinoRequest
    {
        public Slot47_FgSpinRequest()
        {
        }

        public override string Method { get { return "slot47.fgspin"; } }
    }

    public class Slot48_SpinRequest : CasinoRequest
    {
        public Slot48_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot48.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    public class Slot48_FgSpinRequest : CasinoRequest
    {
        public Slot48_FgSpinRequest()
        {
        }

        public override string Method { get { return "slot48.fgspin"; } }
    }

    public class Slot50_SpinRequest : CasinoRequest
    {
        public Slot50_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot50.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    public class Slot50_FgSpinRequest : CasinoRequest
    {
        public Slot50_FgSpinRequest()
        {
        }

        public override string Method { get { return "slot50.fgspin"; } }
    }

    public class Slot51_SpinRequest : CasinoRequest
    {
        public Slot51_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot51.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    public class Slot51_FgSpinRequest : CasinoRequest
    {
        public Slot51_FgSpinRequest()
        {
        }

        public override string Method { get { return "slot51.fgspin"; } }
    }
}
