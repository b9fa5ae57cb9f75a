namespace Common.Net
{
	public class Slot34_SpinRequest : CasinoRequest
	{
		public Slot34_SpinRequest(double totalBet)
		{
			Pay = totalBet;
		}
		
		public override string Method { get { return "slot34.spin"; } }
		
		[JsonName("pay")]
		public double Pay { get; private set; }
	}
	
	public class Slot34_FgSpinRequest : CasinoRequest
	{
		public Slot34_FgSpinRequest()
		{
		}
		
		public override string Method { get { return "slot34.fgspin"; } }
	}
}
