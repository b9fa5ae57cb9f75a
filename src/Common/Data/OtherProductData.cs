/*
 * Product data for items configured in ShopOther. SetData reads the buyable count and type
 * parameter from the store info, then the purchase type and other type from settings, and computes
 * IsBuyable.
 */
namespace Common.Data {
using Engine.GameDatas;

public class OtherProductData : ProductData {

	public int BuyableNum = 0;

	public PurchaseType PurchaseType;

	public OtherType OtherType;

	private bool _isBuyable;

	public OtherProductData(Engine.IAP.IAPProductStruct productStruct) : base(productStruct) {
	}

	public override PaymentType Type {
		get { return PaymentType.Other; }
	}

	public bool IsBuyable {
		get { return _isBuyable; }
	}

	public int PurchaseParam { get; private set; }

	public Json TypeParameter { get; private set; }

	public void SetData(Json info) {
		BuyableNum = (int)info[1];
		TypeParameter = info[2];

		var data = Common.Settings.CSSettingsV3.Shop.ShopOther[ID];
		PurchaseType = (PurchaseType)data.PurchaseType;
		OtherType = (OtherType)data.OtherType;
		PurchaseParam = data.PurchaseParameter;
		RefreshBuyable();
	}

	/// <summary>
	/// Limited types need a positive BuyableNum, so 0 and -1 are not buyable. CountDays is never
	/// buyable here, and any other type is always buyable.
	/// </summary>
	public void RefreshBuyable() {
		switch(PurchaseType) {
			case PurchaseType.LimitByDay:
				_isBuyable = BuyableNum > 0 && BuyableNum != -1;
				break;
			case PurchaseType.Limit:
				_isBuyable = BuyableNum > 0 && BuyableNum != -1;
				break;
			case PurchaseType.CountDays:
				_isBuyable = false;
				DebugEx.LogWarning(new object[]{"其他品項目前沒有累積天數購買的商品"});
				break;
			default:
				_isBuyable = true;
				break;
		}
	}

	/// <summary>
	/// E.g. BuyableNum 1 under Limit drops to 0 and IsBuyable turns false. Non-positive counts stay
	/// as they are.
	/// </summary>
	public void UpdateDataAfterBought() {
		if(BuyableNum > 0)
			BuyableNum--;
		RefreshBuyable();
	}
}
}
