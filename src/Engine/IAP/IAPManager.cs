/*
 * Static entry point for the in-app purchase flow. Initialize must run first: it creates the
 * Android payment, passes it the debug flag and stores the game handler. AskItemList combines the
 * server's open products, the store's product details and the game handler's analysis into a
 * product list, and can also verify and consume leftover purchases. Purchase buys from the store,
 * has the handler verify the receipt, then consumes the item unless verification is still waiting.
 * Results are written into the request objects the caller passes in.
 */
using Engine.IAP;
using Engine.IAP.Android;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Engine.IAP
{
    public class UpdateIAPEvent : BaseEvent<UpdateIAP> { }

    public class IAPManager
    {
        public static UpdateIAPEvent Event { get; private set; }

        /// <summary>
        /// 實作接口
        /// </summary>
        private static BasePayment _basePayment;

        /// <summary>
        /// 實作接口
        /// </summary>
        private static BaseIAPGameHandler _baseIapGameHandler;

        /// <summary>
        /// 初始化
        /// </summary>
        public static void Initialize(BaseIAPGameHandler iapGameHandler, bool debug = false)
        {
            DebugEx.Log("IAPManager.Initialize");
            Event = new UpdateIAPEvent();
            // The Android payment is created whatever the runtime platform is.
            _basePayment = new AndroidIABPayment();
            _basePayment.Initialize(debug);
            _baseIapGameHandler = iapGameHandler;
        }
        /// <summary>
        /// 是否為測試版本
        /// </summary>
        public static bool IsDebug
        {
            get
            {
                return _basePayment.IsDebug;
            }
        }
        /// <summary>
        /// 能夠正常取得商品列表、處理交易等 (即表示支援單機商品)
        /// </summary>
        public static bool IsSupportPayment()
        {
            // In debug mode support is reported without asking the store, so the rest of the flow
            // runs on the simulated data.
            if(_basePayment.IsDebug) return true;
            bool result = _basePayment.IsSupportPayment();
            DebugEx.Log("IAPManager IsSupportPayment:", result);
            return result;
        }

        /// <summary>
        /// 請求商品清單API
        /// </summary>
        public static IEnumerator AskItemList(RequestItemList request)
        {
            if (!IsSupportPayment())
            {
                request.SetStatus(IAPItemListStatus.NOT_SUPPORT);
                yield break;
            }

            ////////////// 儲對原生, Server, 本地整理要顯示的item清單 //////////////
            // (Step 1) 取得server儲值清單
            yield return CoroutineV2.StartCoroutine(_baseIapGameHandler.AskServerItemList(request));

            ////////////// 儲對原生, Server, 本地整理要顯示的item清單 //////////////
            // (Step 2) 取得store商品清單
            RequestProduct listRequest = new RequestProduct(_baseIapGameHandler.GetRequestServerProductIds());
            // If the payment refuses because an earlier product request is still waiting, null is
            // yielded and the flow resumes with an empty product list.
            yield return AskStoreItemList(listRequest);

            ////////////// 儲對原生, Server, 本地整理要顯示的item清單 //////////////
            // (Step 3) 分析,並回傳要給遊戲端使用的商品清單.這邊詢問有補單的清單
            List<IAPProductStruct> products = _baseIapGameHandler.AnalyseProductList(request.Param, listRequest);
            // Restore runs before the final status is set, so the caller sees the restore list
            // once Status leaves WAITING.
            if (request.IsDealRestoreProduct)
            {
                DebugEx.Log("[儲值]漏單處理開始，尚未註銷的訂單共", _basePayment.GetUnfinishedProductStruct().Count, "筆");
                List<RequestTransaction> restoreList = new List<RequestTransaction>();
                // The loop walks backwards because ConsumeProduct removes entries from the same
                // list, and Count is read only once. For example, with two leftovers, index 1 is
                // verified and removed first, and index 0 stays valid.
                for (var i = _basePayment.GetUnfinishedProductStruct().Count - 1; i >= 0; i--)
                {
                    RequestTransaction verifyRequest;
                    verifyRequest = new RequestTransaction(_basePayment.GetUnfinishedProductStruct()[i].ProductId);
                    verifyRequest.SetTransaction(_basePayment.GetUnfinishedProductStruct()[i]);

                    yield return CoroutineV2.StartCoroutine(_baseIapGameHandler.VerifyReciept(verifyRequest));
                    
                    // WAITTING means the handler reached no verdict, so the purchase is left
                    // unconsumed and will be reported again on a later inventory query. Every
                    // other state consumes it, and only SUCCESS is returned to the game.
                    if (verifyRequest.VerifiedState != TransactionVerifyState.WAITTING)
                    {
                        _basePayment.ConsumeProduct(verifyRequest.TransactionStruct);
                        if(verifyRequest.VerifiedState == TransactionVerifyState.SUCCESS)
                        {
                            restoreList.Add(verifyRequest);
                        }
                    }
                }
                request.SetRestore(restoreList);
            }


            // An empty analysed list gives NO_ITEM even when the store query succeeded; Result is
            // then left null.
            if (products.Count > 0)
            {
                DebugEx.Log("IAPManager 取得品項成功");
                request.SetResult(products);
                request.SetStatus(IAPItemListStatus.SUCCESS);
            }
            else
            {
                DebugEx.Log("IAPManager 沒有品項");
                request.SetStatus(IAPItemListStatus.NO_ITEM);
            }
        }

        /// <summary>
        /// 取得Store的商品清單
        /// </summary>
        private static Coroutine AskStoreItemList(RequestProduct request)
        {
            DebugEx.Log("[儲值]開始取得第三方平台商品清單");
            WaitForGetProduct waitForGetProduct = new WaitForGetProduct(request);
            if (_basePayment.GetProductList(request.RequestProductIds, waitForGetProduct))
            {
                // The returned coroutine ends when the waiter stops waiting, that is, after the
                // store's success or failure callback.
                return CoroutineV2.StartCoroutine(waitForGetProduct);
            }
            return null;
        }

        /// <summary>
        /// 儲值(購買)商品API
        /// 流程:購買商品(Store商品購買AskStorePurchase)=>驗證(API IAP Handler的VerifyReceipt)=>Consume商品
        /// 註:已經完成所有流程,才會註銷(Consume)商品,如果Server驗證失敗,則會進到GetUnfishProductStruct,提供讓讓遊戲補單
        /// 註:Server有驗證機制，驗證成功則會發金幣、記錄資料。
        /// </summary>
        public static IEnumerator Purchase(RequestTransaction request)
        {
            if (!IsSupportPayment())
            {
                request.SetVerifiedState(TransactionVerifyState.NOT_SUPPORT);
                yield break;
            }
            #region 購買商品Step 1
            // Store購買商品
            yield return AskStorePurchase(request);
            // IsSucceed only checks that no store error text was recorded.
            if (!request.IsSucceed)
            {
                DebugEx.Log("[儲值]跟第三方購買失敗，結束儲值流程");
                request.SetVerifiedState(TransactionVerifyState.STORE_FAILED);
                yield break;
            }
            #endregion

            #region 購買(驗證返回)Step 2
            // Server驗證Receipt 發放道具
            yield return CoroutineV2.StartCoroutine(_baseIapGameHandler.VerifyReciept(request));
            #endregion

            #region 銷毀商品Step 3
            // Consumable商品
            if (request.VerifiedState != TransactionVerifyState.WAITTING)
            {
                _basePayment.ConsumeProduct(request.TransactionStruct);
            }
            #endregion

        }

        /// <summary>
        /// 儲值(API)商品
        /// 步驟:向第三方儲值平台呼叫購買事件
        /// </summary>
        private static Coroutine AskStorePurchase(RequestTransaction request)
        {
            WaitForPurchase waitForPurchase = new WaitForPurchase(request);
            // The payment is given the product id the caller asked for; a refusal means another
            // purchase is still pending.
            if (_basePayment.Purchase(request.RequestTransactionId, waitForPurchase))
            {
                return CoroutineV2.StartCoroutine(waitForPurchase);
            }
            return null;
        }
    }
}
