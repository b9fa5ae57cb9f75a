namespace Common.Net
{
    public class Slot49_SpinRequest : CasinoRequest
    {
        public Slot49_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot49.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    public class Slot49_FgSpinRequest : CasinoRequest
    {
        public Slot49_FgSpinRequest()
        {
        }

        public override string Method { get { return "slot49.fgspin"; } }
    }
}
