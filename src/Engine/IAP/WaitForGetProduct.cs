/*
 * One-shot enumerator for a product-list request. It keeps polling until the payment reports
 * products or an error. BasePayment also calls MoveNext to test whether the previous request is
 * still pending.
 */
using System.Collections.Generic;
using System.Collections;

namespace Engine.IAP
{
    /// <summary>
    /// 等待回調 BasePayment 的 GetProductList
    /// 應該要是Google商品看板那邊取得的
    /// </summary>
    public class WaitForGetProduct : IEnumerator
    {
        private bool waiting;
        public WaitForGetProduct(RequestProduct request)
        {
            Request = request;
            waiting = true;
        }

        public RequestProduct Request { get; private set; }

        public void ReceivedData(IAPProductStruct[] productStruct)
        {
            // Each product goes through RequestProduct.Add, so ids that were not requested are
            // filtered out here.
            for (int i = 0; i < productStruct.Length; i++)
            {
                Request.Add(productStruct[i]);
            }
            waiting = false;
        }

        public void ReceivedFail(string error)
        {
            // A failure sets the error, which makes RequestProduct.IsSucceed false.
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
            // The wait cannot be restarted; a new instance is needed for each request.
            throw new System.NotSupportedException();
        }
    }
}
