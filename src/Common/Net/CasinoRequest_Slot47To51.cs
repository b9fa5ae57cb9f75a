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
}
