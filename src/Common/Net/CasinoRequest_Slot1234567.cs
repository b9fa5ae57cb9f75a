/*
 * Gives each numbered slot its own spin request, and many of them also a parameterless fgspin
 * request, with the slot number written into a fixed method string. Every spin class stores the
 * bet it is given as Pay under key "pay" without checking it, so zero, negative or NaN values pass
 * through unchanged. The fgspin classes carry nothing but their method string. The numbered names
 * match what the generic Slot_SpinRequest and Slot_FgSpinRequest compose, so either form produces
 * the same call name.
 */
namespace Common.Net
{
    /// <summary>
    /// Matches Slot_SpinRequest(1, bet): method "slot1.spin", with the bet under "pay".
    /// </summary>
    public class Slot1_SpinRequest : CasinoRequest
    {
        public Slot1_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot1.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    /// <summary>
    /// Gives the same method string as Slot_FgSpinRequest(1) and sets no payload.
    /// </summary>
    public class Slot1_FgSpinRequest : CasinoRequest
    {
        public Slot1_FgSpinRequest()
        {
        }

        public override string Method { get { return "slot1.fgspin"; } }
    }

    /// <summary>
    /// Matches Slot_SpinRequest(2, bet); a bet of 0 is stored as given.
    /// </summary>
    public class Slot2_SpinRequest : CasinoRequest
    {
        public Slot2_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot2.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    /// <summary>
    /// Matches Slot_SpinRequest(3, bet): "slot3.spin", with the bet under "pay".
    /// </summary>
    public class Slot3_SpinRequest : CasinoRequest
    {
        public Slot3_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot3.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    /// <summary>
    /// Matches Slot_SpinRequest(4, bet); a bet of 2.5 is stored as pay 2.5.
    /// </summary>
    public class Slot4_SpinRequest : CasinoRequest
    {
        public Slot4_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot4.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

	/// <summary>
	/// Gives the same method string as Slot_FgSpinRequest(4) and sets no payload.
	/// </summary>
	public class Slot4_FgSpinRequest : CasinoRequest
	{
		public Slot4_FgSpinRequest()
		{
		}
		
		public override string Method { get { return "slot4.fgspin"; } }
	}

	/// <summary>
	/// Matches Slot_SpinRequest(5, bet): "slot5.spin", with the bet under "pay".
	/// </summary>
	public class Slot5_SpinRequest : CasinoRequest
	{
		public Slot5_SpinRequest(double totalBet)
		{
			Pay = totalBet;
		}
		
		public override string Method { get { return "slot5.spin"; } }
		
		[JsonName("pay")]
		public double Pay { get; private set; }
	}

	/// <summary>
	/// Produces the same name as Slot_FgSpinRequest(5) and carries nothing else.
	/// </summary>
	public class Slot5_FgSpinRequest : CasinoRequest
	{
		public Slot5_FgSpinRequest()
		{
		}
		
		public override string Method { get { return "slot5.fgspin"; } }
	}

	/// <summary>
	/// Matches Slot_SpinRequest(6, bet); negative bets are kept unchanged.
	/// </summary>
	public class Slot6_SpinRequest : CasinoRequest
	{
		public Slot6_SpinRequest(double totalBet)
		{
			Pay = totalBet;
		}
		
		public override string Method { get { return "slot6.spin"; } }
		
		[JsonName("pay")]
		public double Pay { get; private set; }
	}

	/// <summary>
	/// Gives the same method string as Slot_FgSpinRequest(6) and sets no payload.
	/// </summary>
	public class Slot6_FgSpinRequest : CasinoRequest
	{
		public Slot6_FgSpinRequest()
		{
		}
		
		public override string Method { get { return "slot6.fgspin"; } }
	}

	/// <summary>
	/// Matches Slot_SpinRequest(7, bet): "slot7.spin", with the bet under "pay".
	/// </summary>
	public class Slot7_SpinRequest : CasinoRequest
	{
		public Slot7_SpinRequest(double totalBet)
		{
			Pay = totalBet;
		}
		
		public override string Method { get { return "slot7.spin"; } }
		
		[JsonName("pay")]
		public double Pay { get; private set; }
	}

	/// <summary>
	/// Produces the same name as Slot_FgSpinRequest(7) and carries nothing else.
	/// </summary>
	public class Slot7_FgSpinRequest : CasinoRequest
	{
		public Slot7_FgSpinRequest()
		{
		}
		
		public override string Method { get { return "slot7.fgspin"; } }
	}

    /// <summary>
    /// Matches Slot_SpinRequest(8, bet); the double is stored without rounding.
    /// </summary>
    public class Slot8_SpinRequest : CasinoRequest
    {
        public Slot8_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot8.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    /// <summary>
    /// Gives the same method string as Slot_FgSpinRequest(8) and sets no payload.
    /// </summary>
    public class Slot8_FgSpinRequest : CasinoRequest
    {
        public Slot8_FgSpinRequest()
        {
        }

        public override string Method { get { return "slot8.fgspin"; } }
    }


    /// <summary>
    /// Matches Slot_SpinRequest(9, bet): "slot9.spin", with the bet under "pay".
    /// </summary>
    public class Slot9_SpinRequest : CasinoRequest
    {
        public Slot9_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot9.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    /// <summary>
    /// Produces the same name as Slot_FgSpinRequest(9) and carries nothing else.
    /// </summary>
    public class Slot9_FgSpinRequest : CasinoRequest
    {
        public Slot9_FgSpinRequest()
        {
        }

        public override string Method { get { return "slot9.fgspin"; } }
    }


    /// <summary>
    /// Matches Slot_SpinRequest(10, bet); two-digit numbers follow the same pattern.
    /// </summary>
    public class Slot10_SpinRequest : CasinoRequest
    {
        public Slot10_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot10.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    /// <summary>
    /// Gives the same method string as Slot_FgSpinRequest(10) and sets no payload.
    /// </summary>
    public class Slot10_FgSpinRequest : CasinoRequest
    {
        public Slot10_FgSpinRequest()
        {
        }

        public override string Method { get { return "slot10.fgspin"; } }
    }


    /// <summary>
    /// Matches Slot_SpinRequest(11, bet): "slot11.spin", with the bet under "pay".
    /// </summary>
    public class Slot11_SpinRequest : CasinoRequest
    {
        public Slot11_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot11.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    /// <summary>
    /// Produces the same name as Slot_FgSpinRequest(11) and carries nothing else.
    /// </summary>
    public class Slot11_FgSpinRequest : CasinoRequest
    {
        public Slot11_FgSpinRequest()
        {
        }

        public override string Method { get { return "slot11.fgspin"; } }
    }


    /// <summary>
    /// Matches Slot_SpinRequest(12, bet); the bet is stored exactly as passed.
    /// </summary>
    public class Slot12_SpinRequest : CasinoRequest
    {
        public Slot12_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot12.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    /// <summary>
    /// Gives the same method string as Slot_FgSpinRequest(12) and sets no payload.
    /// </summary>
    public class Slot12_FgSpinRequest : CasinoRequest
    {
        public Slot12_FgSpinRequest()
        {
        }

        public override string Method { get { return "slot12.fgspin"; } }
    }


    /// <summary>
    /// Matches Slot_SpinRequest(13, bet): "slot13.spin", with the bet under "pay".
    /// </summary>
    public class Slot13_SpinRequest : CasinoRequest
    {
        public Slot13_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot13.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    /// <summary>
    /// Produces the same name as Slot_FgSpinRequest(13) and carries nothing else.
    /// </summary>
    public class Slot13_FgSpinRequest : CasinoRequest
    {
        public Slot13_FgSpinRequest()
        {
        }

        public override string Method { get { return "slot13.fgspin"; } }
    }


    /// <summary>
    /// Matches Slot_SpinRequest(14, bet): "slot14.spin", with the bet under "pay".
    /// </summary>
    public class Slot14_SpinRequest : CasinoRequest
    {
        public Slot14_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot14.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    /// <summary>
    /// Matches Slot_SpinRequest(15, bet); the bet is stored exactly as passed.
    /// </summary>
    public class Slot15_SpinRequest : CasinoRequest
    {
        public Slot15_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot15.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    /// <summary>
    /// Gives the same method string as Slot_FgSpinRequest(15) and sets no payload.
    /// </summary>
    public class Slot15_FgSpinRequest : CasinoRequest
    {
        public Slot15_FgSpinRequest()
        {
        }

        public override string Method { get { return "slot15.fgspin"; } }
    }

    /// <summary>
    /// Matches Slot_SpinRequest(16, bet): "slot16.spin", with the bet under "pay".
    /// </summary>
    public class Slot16_SpinRequest : CasinoRequest
    {
        public Slot16_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot16.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    /// <summary>
    /// Produces the same name as Slot_FgSpinRequest(16) and carries nothing else.
    /// </summary>
    public class Slot16_FgSpinRequest : CasinoRequest
    {
        public Slot16_FgSpinRequest()
        {
        }

        public override string Method { get { return "slot16.fgspin"; } }
    }
    
    /// <summary>
    /// Matches Slot_SpinRequest(17, bet); NaN or infinite bets are not rejected.
    /// </summary>
    public class Slot17_SpinRequest : CasinoRequest
	{
		public Slot17_SpinRequest(double totalBet)
		{
			Pay = totalBet;
		}
		
		public override string Method { get { return "slot17.spin"; } }
		
		[JsonName("pay")]
		public double Pay { get; private set; }
	}
	
	/// <summary>
	/// Gives the same method string as Slot_FgSpinRequest(17) and sets no payload.
	/// </summary>
	public class Slot17_FgSpinRequest : CasinoRequest
	{
		public Slot17_FgSpinRequest()
		{
		}
		
		public override string Method { get { return "slot17.fgspin"; } }
	}

    /// <summary>
    /// Matches Slot_SpinRequest(18, bet): "slot18.spin", with the bet under "pay".
    /// </summary>
    public class Slot18_SpinRequest : CasinoRequest
    {
        public Slot18_SpinRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot18.spin"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    /// <summary>
    /// Produces the same name as Slot_FgSpinRequest(18) and carries nothing else.
    /// </summary>
    public class Slot18_FgSpinRequest : CasinoRequest
    {
        public Slot18_FgSpinRequest()
        {
        }

        public override string Method { get { return "slot18.fgspin"; } }
    }

    /// <summary>
    /// Shaped like Slot18_SpinRequest, with the bet under "pay", but its method string ends in
    /// ".rank", which neither generic request composes.
    /// </summary>
    public class Slot18_RankRequest : CasinoRequest
    {
        public Slot18_RankRequest(double totalBet)
        {
            Pay = totalBet;
        }

        public override string Method { get { return "slot18.rank"; } }

        [JsonName("pay")]
        public double Pay { get; private set; }
    }

    /// <summary>
    /// Matches Slot_SpinRequest(19, bet); the bet is stored exactly as passed.
    /// </summary>
    public class Slot19_SpinRequest : CasinoRequest
	{
		public Slot19_SpinRequest(double totalBet)
		{
			Pay = totalBet;
		}
		
		public override string Method { get { return "slot19.spin"; } }
		
		[JsonName("pay")]
		public double Pay { get; private set; }
	}
	
	/// <summary>
	/// Gives the same method string as Slot_FgSpinRequest(19) and sets no payload.
	/// </summary>
	public class Slot19_FgSpinRequest : CasinoRequest
	{
		public Slot19_FgSpinRequest()
		{
		}
		
		public override string Method { get { return "slot19.fgspin"; } }
	}

	/// <summary>
	/// Matches Slot_SpinRequest(20, bet): "slot20.spin", with the bet under "pay".
	/// </summary>
	public class Slot20_SpinRequest : CasinoRequest
	{
		public Slot20_SpinRequest(double totalBet)
		{
			Pay = totalBet;
		}
		
		public override string Method { get { return "slot20.spin"; } }
		
		[JsonName("pay")]
		public double Pay { get; private set; }
	}
	
	/// <summary>
	/// Produces the same name as Slot_FgSpinRequest(20) and carries nothing else.
	/// </summary>
	public class Slot20_FgSpinRequest : CasinoRequest
	{
		public Slot20_FgSpinRequest()
		{
		}
		
		public override string Method { get { return "slot20.fgspin"; } }
	}

	/// <summary>
	/// Matches Slot_SpinRequest(21, bet); negative bets are kept unchanged.
	/// </summary>
	public class Slot21_SpinRequest : CasinoRequest
	{
		public Slot21_SpinRequest(double totalBet)
		{
			Pay = totalBet;
		}
		
		public override string Method { get { return "slot21.spin"; } }
		
		[JsonName("pay")]
		public double Pay { get; private set; }
	}
	
	/// <summary>
	/// Gives the same method string as Slot_FgSpinRequest(21) and sets no payload.
	/// </summary>
	public class Slot21_FgSpinRequest : CasinoRequest
	{
		public Slot21_FgSpinRequest()
		{
		}
		
		public override string Method { get { return "slot21.fgspin"; } }
	}

	/// <summary>
	/// Matches Slot_SpinRequest(22, bet): "slot22.spin", with the bet under "pay".
	/// </summary>
	public class Slot22_SpinRequest : CasinoRequest
	{
		public Slot22_SpinRequest(double totalBet)
		{
			Pay = totalBet;
		}
		
		public override string Method { get { return "slot22.spin"; } }
		
		[JsonName("pay")]
		public double Pay { get; private set; }
	}
	
	/// <summary>
	/// Produces the same name as Slot_FgSpinRequest(22) and carries nothing else.
	/// </summary>
	public class Slot22_FgSpinRequest : CasinoRequest
	{
		public Slot22_FgSpinRequest()
		{
		}
		
		public override string Method { get { return "slot22.fgspin"; } }
	}
	
	/// <summary>
	/// Matches Slot_SpinRequest(23, bet); the double is stored without rounding.
	/// </summary>
	public class Slot23_SpinRequest : CasinoRequest
	{
		public Slot23_SpinRequest(double totalBet)
		{
			Pay = totalBet;
		}
		
		public override string Method { get { return "slot23.spin"; } }
		
		[JsonName("pay")]
		public double Pay { get; private set; }
	}
	
	/// <summary>
	/// Gives the same method string as Slot_FgSpinRequest(23) and sets no payload.
	/// </summary>
	public class Slot23_FgSpinRequest : CasinoRequest
	{
		public Slot23_FgSpinRequest()
		{
		}
		
		public override string Method { get { return "slot23.fgspin"; } }
	}
	
	/// <summary>
	/// Matches Slot_SpinRequest(24, bet): "slot24.spin", with the bet under "pay".
	/// </summary>
	public class Slot24_SpinRequest : CasinoRequest
	{
		public Slot24_SpinRequest(double totalBet)
		{
			Pay = totalBet;
		}
		
		public override string Method { get { return "slot24.spin"; } }
		
		[JsonName("pay")]
		public double Pay { get; private set; }
	}
	
	/// <summary>
	/// Produces the same name as Slot_FgSpinRequest(24) and carries nothing else.
	/// </summary>
	public class Slot24_FgSpinRequest : CasinoRequest
	{
		public Slot24_FgSpinRequest()
		{
		}
		
		public override string Method { get { return "slot24.fgspin"; } }
	}
	
	/// <summary>
	/// Matches Slot_SpinRequest(25, bet); a bet of 0 is stored as given.
	/// </summary>
	public class Slot25_SpinRequest : CasinoRequest
	{
		public Slot25_SpinRequest(double totalBet)
		{
			Pay = totalBet;
		}
		
		public override string Method { get { return "slot25.spin"; } }
		
		[JsonName("pay")]
		public double Pay { get; private set; }
	}
	
	/// <summary>
	/// Gives the same method string as Slot_FgSpinRequest(25) and sets no payload.
	/// </summary>
	public class Slot25_FgSpinRequest : CasinoRequest
	{
		public Slot25_FgSpinRequest()
		{
		}
		
		public override string Method { get { return "slot25.fgspin"; } }
	}
	
	/// <summary>
	/// Matches Slot_SpinRequest(26, bet): "slot26.spin", with the bet under "pay".
	/// </summary>
	public class Slot26_SpinRequest : CasinoRequest
	{
		public Slot26_SpinRequest(double totalBet)
		{
			Pay = totalBet;
		}
		
		public override string Method { get { return "slot26.spin"; } }
		
		[JsonName("pay")]
		public double Pay { get; private set; }
	}
	
	/// <summary>
	/// Produces the same name as Slot_FgSpinRequest(26) and carries nothing else.
	/// </summary>
	public class Slot26_FgSpinRequest : CasinoRequest
	{
		public Slot26_FgSpinRequest()
		{
		}
		
		public override string Method { get { return "slot26.fgspin"; } }
	}
	
	/// <summary>
	/// Matches Slot_SpinRequest(27, bet); the bet is stored exactly as passed.
	/// </summary>
	public class Slot27_SpinRequest : CasinoRequest
	{
		public Slot27_SpinRequest(double totalBet)
		{
			Pay = totalBet;
		}
		
		public override string Method { get { return "slot27.spin"; } }
		
		[JsonName("pay")]
		public double Pay { get; private set; }
	}
	
	/// <summary>
	/// Gives the same method string as Slot_FgSpinRequest(27) and sets no payload.
	/// </summary>
	public class Slot27_FgSpinRequest : CasinoRequest
	{
		public Slot27_FgSpinRequest()
		{
		}
		
		public override string Method { get { return "slot27.fgspin"; } }
	}
	
	/// <summary>
	/// Matches Slot_SpinRequest(28, bet): "slot28.spin", with the bet under "pay".
	/// </summary>
	public class Slot28_SpinRequest : CasinoRequest
	{
		public Slot28_SpinRequest(double totalBet)
		{
			Pay = totalBet;
		}
		
		public override string Method { get { return "slot28.spin"; } }
		
		[JsonName("pay")]
		public double Pay { get; private set; }
	}
	
	/// <summary>
	/// Produces the same name as Slot_FgSpinRequest(28) and carries nothing else.
	/// </summary>
	public class Slot28_FgSpinRequest : CasinoRequest
	{
		public Slot28_FgSpinRequest()
		{
		}
		
		public override string Method { get { return "slot28.fgspin"; } }
	}
	
	/// <summary>
	/// Matches Slot_SpinRequest(29, bet): "slot29.spin", with the bet under "pay".
	/// </summary>
	public class Slot29_SpinRequest : CasinoRequest
	{
		public Slot29_SpinRequest(double totalBet)
		{
			Pay = totalBet;
		}
		
		public override string Method { get { return "slot29.spin"; } }
		
		[JsonName("pay")]
		public double Pay { get; private set; }
	}
	
	/// <summary>
	/// Matches Slot_SpinRequest(30, bet); NaN or infinite bets are not rejected.
	/// </summary>
	public class Slot30_SpinRequest : CasinoRequest
	{
		public Slot30_SpinRequest(double totalBet)
		{
			Pay = totalBet;
		}
		
		public override string Method { get { return "slot30.spin"; } }
		
		[JsonName("pay")]
		public double Pay { get; private set; }
	}
	
	/// <summary>
	/// Matches Slot_SpinRequest(31, bet): "slot31.spin", with the bet under "pay".
	/// </summary>
	public class Slot31_SpinRequest : CasinoRequest
	{
		public Slot31_SpinRequest(double totalBet)
		{
			Pay = totalBet;
		}
		
		public override string Method { get { return "slot31.spin"; } }
		
		[JsonName("pay")]
		public double Pay { get; private set; }
	}
	
	/// <summary>
	/// Matches Slot_SpinRequest(32, bet); the bet is stored exactly as passed.
	/// </summary>
	public class Slot32_SpinRequest : CasinoRequest
	{
		public Slot32_SpinRequest(double totalBet)
		{
			Pay = totalBet;
		}
		
		public override string Method { get { return "slot32.spin"; } }
		
		[JsonName("pay")]
		public double Pay { get; private set; }
	}
	
	/// <summary>
	/// Gives the same method string as Slot_FgSpinRequest(32) and sets no payload.
	/// </summary>
	public class Slot32_FgSpinRequest : CasinoRequest
	{
		public Slot32_FgSpinRequest()
		{
		}
		
		public override string Method { get { return "slot32.fgspin"; } }
	}
	
	/// <summary>
	/// Matches Slot_SpinRequest(33, bet): "slot33.spin", with the bet under "pay".
	/// </summary>
	public class Slot33_SpinRequest : CasinoRequest
	{
		public Slot33_SpinRequest(double totalBet)
		{
			Pay = totalBet;
		}
		
		public override string Method { get { return "slot33.spin"; } }
		
		[JsonName("pay")]
		public double Pay { get; private set; }
	}
	
	/// <summary>
	/// Produces the same name as Slot_FgSpinRequest(33) and carries nothing else.
	/// </summary>
	public class Slot33_FgSpinRequest : CasinoRequest
	{
		public Slot33_FgSpinRequest()
		{
		}
		
		public override string Method { get { return "slot33.fgspin"; } }
	}
}
