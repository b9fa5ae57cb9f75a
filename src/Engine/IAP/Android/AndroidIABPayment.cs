/*
 * Connects the shared payment flow to the Prime31 Google billing plugin. Initialize subscribes to
 * the plugin's events and starts billing, and the support callback flips the flag that
 * IsSupportPayment reports. GetProductList and Purchase first let the base class claim its single
 * waiter slot, then either run the base's debug simulations or call the store. The store callbacks
 * finish whichever waiter the base class is holding. An inventory query also rebuilds the list of
 * owned but unconsumed purchases, and ConsumeProduct removes entries from that list.
 */
using Prime31;
using System.Collections.Generic;
using UnityEngine;
using Engine.IAP;

namespace Engine.IAP.Android
{
    /// <summary>
    /// 底層 Android平台Payment
    /// </summary>
    public class AndroidIABPayment : BasePayment
    {
        /// <summary>
        /// 是否初始化完成
        /// </summary>
        private static bool _isInitial;

        /// <summary>
        /// 待結帳的結構List
        /// </summary>
        private List<IAPTransactionStruct> _unfinishedProductStructList;

        public override void Initialize(bool debug)
        {
            DebugEx.Log("[IABPayment]Initialize");
            base.Initialize(debug);

            // Support is reported as false from here until billingSupportedEvent arrives
            // asynchronously after init.
            _unfinishedProductStructList = new List<IAPTransactionStruct>();
            _isInitial = false;

            GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
            GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
            GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
            GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
            GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
            GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
            GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
            GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
            GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
            
            GoogleIAB.init("YOUR_GOOGLE_PLAY_BASE64_PUBLIC_KEY");
        }
        public override bool IsSupportPayment()
        {
            return _isInitial;
        }

        public override bool GetProductList(string[] productIds, WaitForGetProduct waitForGetProduct)
        {
            DebugEx.Log("[IABPayment]商品清單");
            // A false result from the base means an earlier product request is still waiting, and
            // no new query is sent.
            if (base.GetProductList(productIds, waitForGetProduct))
            {
                // Debug mode answers with generated products after a short delay instead of asking
                // the store.
                if (_debug)
                {
                    CoroutineV2.StartCoroutine(DebugGetProductList(productIds));
                }
                else
                {
                    GoogleIAB.queryInventory(productIds);
                }
                return true;
            }
            return false;
        }

        public override bool Purchase(string productId, WaitForPurchase waitForPurchase)
        {
            DebugEx.Log("[IABPayment]購買商品", productId);
            if(base.Purchase(productId, waitForPurchase))
            {
                DebugEx.Log(productId);
                // Debug mode returns a generated transaction instead of opening the store
                // purchase.
                if (_debug)
                {
                    CoroutineV2.StartCoroutine(DebugPurchase(productId));
                }
                else
                {
                    GoogleIAB.purchaseProduct(productId);
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// 回傳未註銷的商品List
        /// </summary>
        public override List<IAPTransactionStruct> GetUnfinishedProductStruct()
        {
            // Returns the live list rather than a copy, so ConsumeProduct's removals change what
            // callers iterating it see.
            return _unfinishedProductStructList;
        }

        public override bool ConsumeProduct(IAPTransactionStruct iapStruct)
        {
            DebugEx.Log("[IABPayment]註銷商品",iapStruct.ProductId);
            // The store request is sent even in debug mode. The result comes back only through the
            // consume callbacks, which just log, so true is returned whatever the outcome.
            GoogleIAB.consumeProduct(iapStruct.ProductId);

            // IAPTransactionStruct does not override Equals, so only the same instance that came
            // from this list is removed.
            if(_unfinishedProductStructList.Contains(iapStruct))
            {
                _unfinishedProductStructList.Remove(iapStruct);
            }
            
            return true;
        }

        #region 底層儲值平台 callback
        /// <summary>
        /// 支援回調
        /// </summary>
        private void billingSupportedEvent()
        {
            DebugEx.Log("billingSupportedEvent");
            // This is the only place support becomes true.
            _isInitial = true;
        }

        /// <summary>
        /// 不支援回調
        /// </summary>
        private void billingNotSupportedEvent(string error)
        {
            DebugEx.Log("billingNotSupportedEvent: " + error);
            _isInitial = false;
        }

        /// <summary>
        /// 成功取得品項回調
        /// </summary>
        private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
        {
            DebugEx.Log(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
            Prime31.Utils.logObject(purchases);
            Prime31.Utils.logObject(skus);

            // Products keep the store's sku order. The waiter then passes each one through
            // RequestProduct.Add, which drops ids that were not requested.
            IAPProductStruct[] products = new IAPProductStruct[skus.Count];
            for(int i = 0; i < products.Length; i++)
            {
                products[i] = new IAPProductStruct(skus[i].productId, skus[i].title, skus[i].description, skus[i].price, skus[i].priceCurrencyCode);
            }
            _waitForGetProduct.ReceivedData(products);

            // 補單(未Consume商品)
            _unfinishedProductStructList.Clear();
            for (int i = 0; i < purchases.Count; i++)
            {
                _unfinishedProductStructList.Add(new IAPTransactionStruct(purchases[i].productId, purchases[i].orderId, purchases[i].originalJson, purchases[i].signature));
            }
        }

        /// <summary>
        /// 取得品項失敗回調
        /// </summary>
        private void queryInventoryFailedEvent(string error)
        {
            DebugEx.Log("queryInventoryFailedEvent: " + error);
            _waitForGetProduct.ReceivedFail(error);
        }

        /// <summary>
        /// 購買商品成功(完成)回調
        /// </summary>
        private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
        {
            // Only logs. The purchase waiter is completed by purchaseSucceededEvent instead.
            DebugEx.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
        }

        /// <summary>
        /// 購買商品成功回調
        /// </summary>
        private void purchaseSucceededEvent(GooglePurchase purchase)
        {
            DebugEx.Log("purchaseSucceededEvent: " + purchase);

            // 得到需要Server驗證的Json
            IAPTransactionStruct transactionStruct = new IAPTransactionStruct(purchase.productId, purchase.orderId, purchase.originalJson, purchase.signature);

            // 接收到回調
            _waitForPurchase.ReceivedData(transactionStruct);
        }

        /// <summary>
        /// 購買商品失敗回調
        /// </summary>
        private void purchaseFailedEvent(string error, int response)
        {
            DebugEx.Log("purchaseFailedEvent: " + error + ", response: " + response);
            // Only the error text reaches the request. The numeric response code is logged and
            // then dropped.
            _waitForPurchase.ReceivedFail(error);
        }

        /// <summary>
        /// 註銷商品成功回調
        /// </summary>
        private void consumePurchaseSucceededEvent(GooglePurchase purchase)
        {
            DebugEx.Log("consumePurchaseSucceededEvent: " + purchase);
        }

        /// <summary>
        /// 註銷商品失敗回調
        /// </summary>
        private void consumePurchaseFailedEvent(string error)
        {
            DebugEx.Log("consumePurchaseFailedEvent: " + error);
        }
        #endregion
    }
}
