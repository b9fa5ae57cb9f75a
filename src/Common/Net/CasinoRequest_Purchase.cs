/*
 * Builds the purchase calls. Only two of them carry data: the verify request holds a platform
 * number and a receipt Json under keys "pf" and "r", and the deal request holds a single integer.
 */
namespace Common.Net
{
    public class Purchase_ListRequest : CasinoRequest
    {
        public Purchase_ListRequest()
        {
        }

        public override string Method { get { return "purchase.list"; } }
    }

    public class Purchase_VerifyRequest : CasinoRequest
    {
        /// <summary>
        /// The receipt Json is stored as given and the platform can be any int; neither is checked.
        /// </summary>
        public Purchase_VerifyRequest(int platform, Json receipt)
        {
            Platform = platform;
            Receipt = receipt;
        }

        public override string Method { get { return "purchase.receipt"; } }

        [JsonName("pf")]
        public int Platform { get; private set; }

        [JsonName("r")]
        public Json Receipt { get; private set; }
    }
    public class Purchase_MoneyRequest : CasinoRequest
    {
        public Purchase_MoneyRequest()
        {
        }
        public override string Method { get { return "purchase.money"; } }
    }

    public class Purchase_PackageRequest : CasinoRequest
	{
		public Purchase_PackageRequest()
		{
		}
		public override string Method { get { return "purchase.package"; } }
	}

    public class Purchase_Deal : CasinoRequest
    {
        public Purchase_Deal(int getNew)
        {
            // getNew goes straight into SingleValue with no range check.
            SingleValue = getNew;
        }
        public override string Method { get { return "purchase.deal"; } }
    }
}
