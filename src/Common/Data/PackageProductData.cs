/*
 * Product data for store packages. SetData reads counts, availability seconds, delivered days and
 * gold amounts from the store info, and the purchase and package types from ShopPackage settings.
 * It may also start an availability countdown. Purchases update the counters and recompute
 * IsBuyable.
 */
namespace Common.Data {
using Engine.GameDatas;

public class PackageProductData : ProductData {

	private const int PACKAGE_EVERY_DAY = 1;

	public int BuyableNum = 0;

	private int _availableSec = 0;
	/// <summary>
	/// Seconds left while the countdown runs; _availableSec keeps the value SetData received.
	/// </summary>
	public int AvailableSec = 0;

	public PurchaseType PurchaseType;
	public int MailType = 0;

	public PackageType PackageType;
	public int PackageDay = -1;

	private bool _isBuyable;

	public PackageProductData(Engine.IAP.IAPProductStruct productStruct) : base(productStruct) {
	}

	public override PaymentType Type {
		get { return PaymentType.Package; }
	}

	public bool IsAvailable { get; private set; }

	public bool IsBuyable {
		get { return _isBuyable; }
	}

	public int PurchaseParam { get; private set; }

	public bool IsNewbie { get; private set; }

	public int SortPiority { get; private set; }

	public double FirstGoldNum { get; private set; }

	public double DayGoldNum { get; private set; }

	public void SetData(Json info) {
		BuyableNum = (int)info[1];
		_availableSec = (int)info[2];
		MailType = (int)info[3];
		IsNewbie = (bool)info[4];
		FirstGoldNum = (double)info[5][0];

		var data = Common.Settings.CSSettingsV3.Shop.ShopPackage[ID];
		PurchaseType = (PurchaseType)data.PurchaseType;
		this.PurchaseParam = data.PurchaseParameter;
		this.SortPiority = data.Sort;

		PackageType = (PackageType)data.PackageType;
		if(PackageType == PackageType.Everyday || PackageType == PackageType.EverydayV2) {
			PackageDay = (int)data.PackageMail[0];
			DayGoldNum = (double)info[5][1];
		}

		AvailableSec = _availableSec;
		// A positive value counts down and marks the package unavailable when the countdown ends.
		// -1 means available with no timer. 0 or any other negative leaves IsAvailable unchanged,
		// which is false on a new object.
		if(_availableSec > 0) {
			IsAvailable = true;
			TimerEx.Countdown(this, _availableSec).On1Second(t => {
				AvailableSec = (int)t;
			}).OnCompleted(x => {
				AvailableSec = 0;
				IsAvailable = false;
			}).Start();
		} else if(_availableSec == -1) {
			IsAvailable = true;
		}
		RefreshBuyable();
	}

	/// <summary>
	/// CountDays stays buyable while MailType is below PurchaseParam, e.g. MailType 3 with
	/// PurchaseParam 7.
	/// </summary>
	public void RefreshBuyable() {
		switch(PurchaseType) {
			case PurchaseType.CountDays:
				_isBuyable = MailType < PurchaseParam;
				break;
			case PurchaseType.LimitByDay:
				_isBuyable = BuyableNum > 0 && BuyableNum != -1;
				break;
			case PurchaseType.Limit:
				_isBuyable = BuyableNum > 0 && BuyableNum != -1;
				break;
			default:
				_isBuyable = true;
				break;
		}
	}

	/// <summary>
	/// For everyday packages MailType grows by PackageDay per purchase, except that 0 becomes
	/// PackageDay - 1. With PackageDay 30, 0 becomes 29 and then 59. A negative MailType is left
	/// unchanged.
	/// </summary>
	public override void OnPurchaseComplete() {
		if(BuyableNum > 0)
			BuyableNum--;
		if(PackageType == PackageType.Everyday || PackageType == PackageType.EverydayV2) {
			if(MailType > 0)
				MailType += PackageDay;
			else if(MailType == 0) {
				MailType = PackageDay - 1;
			}
		}
		RefreshBuyable();
	}

	/// <summary>
	/// Applies the same update as OnPurchaseComplete, so each call counts one more purchase.
	/// </summary>
	public void UpdateDataAfterBought() {
		if(BuyableNum > 0)
			BuyableNum--;
		if(PackageType == PackageType.Everyday || PackageType == PackageType.EverydayV2) {
			if(MailType > 0)
				MailType += PackageDay;
			else if(MailType == 0) {
				MailType = PackageDay - 1;
			}
		}
		RefreshBuyable();
	}
}
}
