/*
 * One-shot enumerator that a coroutine runner keeps polling until ReceivedData or ReceivedFail is
 * called. Success stores the transaction on the request and failure stores the error text; either
 * one ends the wait.
 */
using System.Collections;
using System.Collections.Generic;
namespace Engine.IAP
{
    /// <summary>
    /// 註銷(Consume)
    /// Google Play testing
    /// https://developer.android.com/google/play/billing/billing_testing.html#billing-purchase-test.
    /// </summary>
    public class WaitForComsume : IEnumerator
    {
        private bool waiting;
        public WaitForComsume(RequestTransaction request)
        {
            Request = request;
            waiting = true;
        }

        public RequestTransaction Request { get; private set; }

        /// <summary>
        /// 註銷商品成功
        /// </summary>
        public void ReceivedData(IAPTransactionStruct transactionStruct)
        {
            Request.SetTransaction(transactionStruct);
            waiting = false;
        }
        /// <summary>
        /// 註銷商品失敗
        /// </summary>
        public void ReceivedFail(string error)
        {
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

        /// <summary>
        /// True while waiting, so the coroutine keeps running; Current is always null between
        /// polls.
        /// </summary>
        public bool MoveNext()
        {
            return waiting;
        }

        public void Reset()
        {
            // The wait cannot be restarted; a new instance is needed for each consume.
            throw new System.NotSupportedException();
        }
    }
}
