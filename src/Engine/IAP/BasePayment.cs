/*
 * Base class for store payment platforms. It allows at most one pending product request and one
 * pending purchase at a time, each held as a waiter that the platform's callbacks later complete.
 * Debug mode swaps the store for coroutines that fill the same waiters with generated data after
 * half a second. GetUnfinishedProductStruct and ConsumeProduct throw unless a subclass overrides
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Engine.IAP
{
    /// <summary>
    /// 儲值回傳值類型
    /// </summary>
    public class BillingEvent : BaseEvent<BillingEventType>
    {

    }

    /// <summary>
    /// 底層儲值物件集合 所有實作(Android or IOS)平台儲值必須繼承
    /// </summary>
    public abstract class BasePayment
    {
        /// <summary>
        /// 待購物件
        /// </summary>
        protected WaitForGetProduct _waitForGetProduct;
        /// <summary>
        /// 待儲值物件
        /// </summary>
        protected WaitForPurchase _waitForPurchase;
        /// <summary>
        /// 紀錄偵錯模式
        /// </summary>
        protected bool _debug;

        public BillingEvent BEvent { get; private set; }

        public bool IsDebug
        {
            get { return _debug; }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public virtual void Initialize(bool debug)
        {
            _debug = debug;
        }
        /// <summary>
        /// 判斷是否支援儲值
        /// </summary>
        public virtual bool IsSupportPayment()
        {
            return false;
        }

        /// <summary>
        /// 取得商品列表
        /// </summary>
        public virtual bool GetProductList(string[] productIds, WaitForGetProduct waitForGetProduct)
        {
            // MoveNext is true only while the earlier waiter has not received data or a failure,
            // so a second request made during that time is refused with false. A completed waiter
            // is replaced.
            if (_waitForGetProduct != null && _waitForGetProduct.MoveNext())
            {
                return false;
            }
            _waitForGetProduct = waitForGetProduct;
            return true;
        }

        /// <summary>
        /// 購買某商品
        /// </summary>
        public virtual bool Purchase(string productId, WaitForPurchase waitForPurchase)
        {
            // Same single-flight rule as GetProductList, applied to purchases.
            if(_waitForPurchase != null && _waitForPurchase.MoveNext())
            {
                return false;
            }
            _waitForPurchase = waitForPurchase;
            return true;
        }

        /// <summary>
        /// 取得未註銷商品的清單(補單用)
        /// </summary>
        public virtual List<IAPTransactionStruct> GetUnfinishedProductStruct()
        {
            throw new System.NotSupportedException("取得未註銷商品的清單需要被複寫");
        }

        /// <summary>
        /// 註銷商品
        /// </summary>
        public virtual bool ConsumeProduct(IAPTransactionStruct iapStruct)
        {
            throw new System.NotSupportedException("註銷商品需要被複寫");
        }

        /// <summary>
        /// 模擬沒有實作的遊戲端執行取得商品清單
        /// </summary>
        protected IEnumerator DebugGetProductList(string[] productIds)
        {
            // One fake product per requested id, with prices of the form "(測試)$i.00" in TWD.
            // IAPProductStruct then drops a zero fraction, so index 0 displays as "(測試)$0".
            IAPProductStruct[] products = new IAPProductStruct[productIds.Length];
            for (int i = 0; i < products.Length; i++)
            {
                products[i] = new IAPProductStruct(productIds[i], "商品名稱", "商品描述", "(測試)$" + i + ".00", "TWD");
            }
            // 模擬詢問商品清單的等待時間
            yield return new WaitForSeconds(0.5f);
            // This fills the waiter stored in the field, which is the one set by the
            // GetProductList call that started this coroutine.
            _waitForGetProduct.ReceivedData(products);
        }

        /// <summary>
        /// 模擬遊戲端執行購買商品
        /// </summary>
        protected IEnumerator DebugPurchase(string productId)
        {
            // The generated transaction has an empty original JSON and signature, and it uses the
            // Android constructor.
            IAPTransactionStruct transactionStruct = new IAPTransactionStruct(productId, "123.321", string.Empty, string.Empty);
            // 模擬詢購買的等待時間
            yield return new WaitForSeconds(0.5f);
            _waitForPurchase.ReceivedData(transactionStruct);
        }

    }
}
