/*
 * Holds the store's in-app product list and runs buying and restoring through IAPManager. The
 * static GetProductData coroutine fetches the store list and passes it to SetData. SetData builds
 * typed product objects sorted by ID and starts a timer that marks the list stale again.
 * GetProductDataByServer refetches a stale list and then asks the game server which product IDs to
 * show. Purchase runs one store transaction, reports each step through the Ftue_IapRequest sends
 * and hands successes to OnComplete. Restored transactions are queued with AddRestoreTransactions
 * and granted later by OnRestore.
 */
namespace Common.Data {

using Common.Net;
using Common.Settings;
using Engine;
using Engine.GameDatas;
using Engine.IAP;
using Engine.Message;
using Engine.Resource;
using EngineU5;
using UniLinq;
using UniRx;
using System;
using System.Collections;
using System.Collections.Generic;

public class IAPData : IGameDatas {
	public static UpdateIAPEvent Event { get; private set; }

	/// <summary>
	/// True when the product list needs a refetch: at construction, after Clear, and when the timer
	/// started by SetData completes. SetData sets it false.
	/// </summary>
	public bool IsUpdateData { get; private set; }

	private List<ProductData> _allProducts = new List<ProductData>();
	/// <summary>
	/// Verified restore transactions waiting for OnRestore to grant their items. OnRestore empties
	/// this list after resolving them.
	/// </summary>
	private List<RequestTransaction> _restoreTransactions = new List<RequestTransaction>();

	public IAPData() {
		Event = new UpdateIAPEvent();
		
		IsUpdateData = true;
	}

	private const int UPDATE_TIME = 60;
	public void Clear() {
		_allProducts.Clear();
		_restoreTransactions.Clear();
		IsUpdateData = true;
	}

	public void SetData(List<IAPProductStruct> datas) {
		_allProducts.Clear();
		foreach(var data in datas) {
			var productData = GetProductData(data);
			_allProducts.Add(productData);
		}
		// Sorting by ID makes the Find-based lookups return the lowest-ID match when several
		// products share a BundleId.
		_allProducts.Sort((x, y) => {
			return x.ID.CompareTo(y.ID);
		});
		IsUpdateData = false;
		// Removing any timer keyed to this object first leaves only one pending countdown when
		// SetData runs again before the previous one completes.
		TimerEx.RemoveTimer(this);
		TimerEx.Count(this, UPDATE_TIME).OnCompleted(x => {
			IsUpdateData = true;
		}).Start();
	}

	public List<ProductData> GetAllProductData() {
		// Returns the live list, not a copy, so callers that change it change the cached products.
		return _allProducts;
	}

	public List<ProductData> GetAllProductData(PaymentType type) {
		return _allProducts.Where(x => x.Type == type).ToList();
	}

	/// <summary>
	/// 若要這個API你需要是確定回一個產品ID
	/// 因為現在Google Play有兩個產品可能會拿到了他們的MarketID
	/// 卻沒有確切的產品ID選擇後者，導致出錯
	/// ex1 金幣 ---> 2000金幣 / 120000金幣
	/// ex2 
	/// BundleID : 消耗型道具
	/// 		ID : 消耗型道具 ( 吃 ) 、 非消耗型道具-無到期 ( 不會吃 )、訂閱型道具-有到期 ( 會吃 ) 
	///		ID : 非消耗型道具-無到期
	///		ID : 訂閱型道具-有到期
	/// 
	/// </summary>
	public ProductData GetProductData(string bundleId) {
		// Returns null when no product has this BundleId.
		return _allProducts.Find(x => x.BundleId.Equals(bundleId));
	}

	public ProductData GetProductData (PaymentType type, int id) {
		return _allProducts.Find (x => x.Type == type && x.ID == id);
	}

	public ProductData GetProductData(PaymentType type, string bundleId) {
		return _allProducts.Find(x => {
			return x.Type == type && x.BundleId.Equals(bundleId);
		});
	}

	/// <summary>
	/// A stale list is refetched first through the static GetProductData, with no restore callback.
	/// Each value in the server's reply is then cast to an int product ID and matched by type and
	/// ID. An unmatched ID adds null to output, and an invalid reply adds nothing. Types other than
	/// Coin and Package send no request.
	/// </summary>
	public IEnumerator GetProductDataByServer(List<ProductData> output, PaymentType type) {
		if(IsUpdateData)
			yield return CoroutineV2.Single(GetProductData()).Start();

		switch(type) {
			case PaymentType.Coin: {
				var req = new Purchase_MoneyRequest();
				yield return EngineU5.NetManagerV2.NetManager<Net.Internal.CasinoConnector, Common.Net.CasinoRequest, Common.Net.CasinoResponse>.SendAsync(req);
				var res = req.Result;
				if(res.IsValid) {
					foreach(var kv in res.Data) {
						output.Add(GetProductData(type, (int)kv.Value));
					}
				}
			}
			break;
			case PaymentType.Package: {
				var req = new Purchase_PackageRequest();
				yield return EngineU5.NetManagerV2.NetManager<Net.Internal.CasinoConnector, Common.Net.CasinoRequest, Common.Net.CasinoResponse>.SendAsync(req);
				var res = req.Result;
				if(res.IsValid) {
					foreach(var kv in res.Data) {
						output.Add(GetProductData(type, (int)kv.Value));
					}
				}
			}
			break;
		}
	}

	public void AddRestoreTransactions(RequestTransaction data) {
		_restoreTransactions.Add(data);
	}

	/// <summary>
	/// Each queued transaction is resolved to item arrays, the queue is cleared, and then one item
	/// panel is shown and awaited per array. A player who was neither a consumer nor a full member
	/// gets a confirmation after all panels, and its Yes button logs out to the lobby. An empty
	/// queue returns at once.
	/// </summary>
	public IEnumerator OnRestore() {
		if(_restoreTransactions.Count > 0) {
			List<IResourceItem[]> items = new List<IResourceItem[]>();
			var isLogout = false;
			foreach(var data in _restoreTransactions) {
				OnRestoreProduct(data, items);
			}
			_restoreTransactions.Clear();

			foreach(var item in items) {
				var loginData = GameDatasManager.Get<LoginData>();
				yield return CoroutineV2.Single(ObtainItemPanel.ShowUIWaiting(MainControl.NowCanvas, item, false)).Start();
				// Setting IsConsumer makes the player a full member, because IsFullMember includes
				// IsConsumer. Later arrays in this loop therefore skip this block.
				if(!loginData.IsConsumer) {
					//還不是消費者
					if(loginData.IsFullMember) {
						//完整會員
						loginData.IsConsumer = true;
					} else {
						//非完整會員
						loginData.IsConsumer = true;
						isLogout = true;
					}
				}
			}
			if(isLogout) {
				MessageManager.AddMessage(MessageNormalData.CreateYes(CSSettingsV3.String.Get(268), (x) => {
					CoroutineV2.Single(MainControl.Instance.Logout(SID.LobbyController, null)).Start();
				}));
			}
		}
	}

	/// <summary>
	/// Transactions whose ProductId matches no cached BundleId are dropped with no tracking or
	/// event. Otherwise PurchaseComplete is dispatched even without a "get" entry. Only with "get"
	/// is the product updated and its items collected.
	/// </summary>
	private void OnRestoreProduct(RequestTransaction data, List<IResourceItem[]> items) {
		var productData = GetProductData(data.TransactionStruct.ProductId);
		if(productData != null) {
			SendTrackRichEvent(productData);
			var resultData = data.ServerResult;
			if(resultData != null && resultData.ContainsKey("get")) {
				DebugEx.Log("回復成功");
				productData.OnPurchaseComplete();
				items.Add(ResourceManager.GetResoureItemsFromServer(resultData["get"]));
			} else {
				DebugEx.LogWarning("回復成功, 卻沒收到品項");
			}
			IAPManager.Event.DispatchCallback(UpdateIAP.PurchaseComplete);
		}
	}

	#region Static Function

	/// <summary>
	/// An Id listed in ShopMoney becomes MoneyProductData, one in ShopOther becomes
	/// OtherProductData, and any other Id becomes PackageProductData. ShopMoney is checked first,
	/// so an Id in both lists is treated as money.
	/// </summary>
	private ProductData GetProductData(IAPProductStruct data) {
		if(CSSettingsV3.Shop.ShopMoney.Any(x => x.Product == data.Id)) {
			var productData = new MoneyProductData(data);
			productData.SetData(data.Info);
			return productData;
		} else if(CSSettingsV3.Shop.ShopOther.Any(x => x.Product == data.Id)) {
			var productData = new OtherProductData(data);
			productData.SetData(data.Info);
			return productData;
		} else {
			var productData = new PackageProductData(data);
			productData.SetData(data.Info);
			return productData;
		}
	}

	/// <summary>
	/// The store result goes to the IAPData held by GameDatasManager. NO_ITEM and NOT_SUPPORT store
	/// an empty list, which still clears IsUpdateData and restarts the timer. Any other status
	/// leaves the list untouched. Verified restore transactions go to restoreCallback one by one
	/// and are skipped when no callback is given.
	/// </summary>
	public static IEnumerator GetProductData(Action<RequestTransaction> restoreCallback = null) {
		MainControl.Instance.ShowMask(MainControl.MaskType.DelayLoad);
		DebugEx.Log("[儲值] GetProductData 準備取得商品資料並回復尚未註銷品項");
		RequestItemList req = new RequestItemList(null, true);
		yield return IAPManager.AskItemList(req);
		switch(req.Status) {
			case IAPItemListStatus.SUCCESS:
				DebugEx.Log("[儲值] GetProductData 成功取得清單");
				GameDatasManager.Get<IAPData>().SetData(req.Result);
				break;
			case IAPItemListStatus.NO_ITEM:
				DebugEx.Log("[儲值] GetProductData 沒有品項");
				GameDatasManager.Get<IAPData>().SetData(new List<IAPProductStruct>());
				break;
			case IAPItemListStatus.NOT_SUPPORT:
				DebugEx.Log("[儲值] GetProductData 不支援儲值");
				GameDatasManager.Get<IAPData>().SetData(new List<IAPProductStruct>());
				MessageManager.AddMessage(MessageNormalData.CreateYes(CSSettingsV3.String.Get(1531)));
				break;
		}

		if(req.HasRestoreProduct) {
			for(int i=0;i<req.RestoreRequest.Count;i++) {
				if(req.RestoreRequest[i].VerifiedState == TransactionVerifyState.SUCCESS) {
					if(restoreCallback != null) {
						DebugEx.Log("[儲值] GetProductData 回復成功 callback 呼叫");
						restoreCallback(req.RestoreRequest[i]);
					}
				}
			}
		}

		MainControl.Instance.HideMask(MainControl.MaskType.DelayLoad);
	}

	/// <summary>
	/// Only NOT_SUPPORT, SUCCESS and VERIFY_FAILED show anything to the player here. The callback
	/// receives the transaction for every outcome, before the mask is hidden.
	/// </summary>
	public static IEnumerator Purchase(Ftue_IapRequest.FtuePage page, ProductData productData, Action<RequestTransaction> callback = null) {
		SendFtueReq(page, productData.BundleId);

		MainControl.Instance.ShowMask(MainControl.MaskType.DelayLoad);

		var req = new RequestTransaction(productData.BundleId);
		yield return CoroutineV2.Single(IAPManager.Purchase(req)).Start();
		switch(req.VerifiedState) {
			case TransactionVerifyState.NOT_SUPPORT:
				//此設備不支援購買
				OnNotSupport();
				SendFtueError(page, productData.BundleId, "裝置不支援儲值");
				break;
			case TransactionVerifyState.SUCCESS:
				//成功儲值
				OnComplete(productData, req.ServerResult);
				SendFtueSuccess(page, productData.BundleId);
				break;
			case TransactionVerifyState.VERIFY_FAILED:
				//Server驗證失敗
				OnFail(req.VerifiedErrorState);
				SendFtueError(page, productData.BundleId, "Serve驗證失敗錯誤代碼: " + req.VerifiedErrorState);
				break;
			case TransactionVerifyState.PRODUCT_ALREADY_DELIVER:
				//已註銷之品項不可重新發送
				SendFtueError(page, productData.BundleId, "品項已發放");
				break;
			case TransactionVerifyState.STORE_FAILED:
				//向商店購買失敗
				SendFtueError(page, productData.BundleId, req.Error);
				break;
			default:
				//其他未知原因錯誤
				SendFtueError(page, productData.BundleId, "未知錯誤");
				break;
		}

		if(callback != null) {
			callback(req);
		}

		MainControl.Instance.HideMask(MainControl.MaskType.DelayLoad);
	}

	/// <summary>
	/// Coin and Package purchases with a "get" entry update the product and pass the items to
	/// PaymentPanel. Other purchases are only tracked. PurchaseComplete is dispatched for every
	/// type.
	/// </summary>
	static void OnComplete(ProductData productData, Json resultData) {
		SendTrackRichEvent(productData);
		switch(productData.Type) {
			case PaymentType.Coin:
			case PaymentType.Package: {
				if(resultData != null && resultData.ContainsKey("get")) {
					DebugEx.Log("儲值成功");
					productData.OnPurchaseComplete();
					PaymentPanel.OnPurchaseComplete(resultData["get"]);
				} else {
					DebugEx.LogWarning("儲值成功, 卻沒收到品項");
				}
			}
			break;
			case PaymentType.Other:
			break;
		}

		IAPManager.Event.DispatchCallback(UpdateIAP.PurchaseComplete);
	}

	/// <summary>
	/// Code 13 uses its own message template, and every other code shares a second one; the code is
	/// formatted into either.
	/// </summary>
	static void OnFail(int failState) {
		switch(failState) {
			case 13: {
				MessageManager.AddMessage(MessageNormalData.CreateYes(string.Format(CSSettingsV3.String.Get(1533), failState)));
			}
			break;

			default: {
				MessageManager.AddMessage(MessageNormalData.CreateYes(string.Format(CSSettingsV3.String.Get(1532), failState)));
			}
			break;
		}
	}

	static void OnNotSupport() {
		MessageManager.AddMessage(MessageNormalData.CreateYes(CSSettingsV3.String.Get(1531)));
	}

	/// <summary>
	/// Reports one purchase, quantity 1, to AppsFlyer and Facebook. Null products and IAP debug
	/// mode send nothing.
	/// </summary>
	public static void SendTrackRichEvent(ProductData productData) {
		if(productData == null) {
			DebugEx.Log("嘗試傳送給 AppsFlyer 儲值記錄，但找到的商品是空的");
			return;
		}
		if(IAPManager.IsDebug)
			return;

		// Keeps only digits and dots from the display price, e.g. "$1,490.00" becomes "1490.00".
		string value = System.Text.RegularExpressions.Regex.Replace(productData.Price, "[^0-9.]", string.Empty);
		string description = productData.BundleId;
		DebugEx.Log("[儲值記錄] currency:" + productData.CurrencyCode + ", price:" + value + ", description:" + description);

		LogEvent.AppsFlyerTrackEvent(
			"purchase",
			new Dictionary<string, string>
			{
				{"af_currency", productData.CurrencyCode},
				{"af_revenue", value},
				{"af_quantity", "1"},
				{"af_description", description}
			});
			
		Engine.Facebook.FacebookManager.LogAppEvent("purchase", null, new Dictionary<string, object>(){
			{"fb_currency", productData.CurrencyCode},
			{"fb_revenue", value},
			{"fb_quantity", "1"},
			{"fb_description", description},
		});
	}

	public static void SendFtueReq(Ftue_IapRequest.FtuePage page, string bundleId) {
		var req = new Ftue_IapRequest("req", page, bundleId, string.Empty);
		// Send is called without yielding, unlike the SendAsync calls above, so the purchase
		// coroutine does not wait on these reports.
		EngineU5.NetManagerV2.NetManager<Net.Internal.CasinoConnector, Common.Net.CasinoRequest, Common.Net.CasinoResponse>.Send(req);
	}

	public static void SendFtueSuccess(Ftue_IapRequest.FtuePage page, string bundleId) {
		var req = new Ftue_IapRequest("success", page, bundleId, string.Empty);
		EngineU5.NetManagerV2.NetManager<Net.Internal.CasinoConnector, Common.Net.CasinoRequest, Common.Net.CasinoResponse>.Send(req);
	}

	public static void SendFtueError(Ftue_IapRequest.FtuePage page, string bundleId, string errmsg) {
		var req = new Ftue_IapRequest("error", page, bundleId, errmsg);
		EngineU5.NetManagerV2.NetManager<Net.Internal.CasinoConnector, Common.Net.CasinoRequest, Common.Net.CasinoResponse>.Send(req);
	}
	#endregion
}
}
