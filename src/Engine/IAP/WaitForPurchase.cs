/*
 * One-shot enumerator for a store purchase. It keeps polling until the payment reports a
 * transaction or an error. BasePayment calls MoveNext to refuse a second purchase while this one
 * still waits.
 */
using System.Collections;
using System.Collections.Generic;
namespace Engine.IAP
{
    /// <summary>
    /// 等待回調 購買商品回調
    /// </summary>
    public class WaitForPurchase : IEnumerator
    {
        private bool waiting;
        public WaitForPurchase(RequestTransaction request)
        {
            Request = request;
            waiting = true;
        }

        public RequestTransaction Request { get; private set; }
        /// <summary>
        /// 購買其實也沒有回傳這麼多東西，反而是需要拿取OriginalJson內的資訊與Server驗證subscription硬體與服務有關的資訊(傳送到Server)
        /// </summary>
        public void ReceivedData(IAPTransactionStruct transactionStruct)
        {
            // SetTransaction only warns when the product id differs from the requested one.
            Request.SetTransaction(transactionStruct);
            waiting = false;
        }

        public void ReceivedFail(string error)
        {
            // A non-empty error makes IAPManager.Purchase stop with STORE_FAILED.
            Request.Error = error;
            waiting = false;
        }

        public object Current
        {
            get
            {
                return null;
            }
        }

        public bool MoveNext()
        {
            return waiting;
        }

        public void Reset()
        {
            // The wait cannot be restarted; a new instance is needed for each purchase.
            throw new System.NotSupportedException();
        }
    }
}
