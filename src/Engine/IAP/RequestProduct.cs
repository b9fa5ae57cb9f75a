/*
 * Collects store product details for a fixed set of requested ids. WaitForGetProduct adds the
 * store results through Add or records the store error. IsSucceed is true while no error text has
 * been set.
 */
using System.Collections.Generic;

namespace Engine.IAP
{
    /// <summary>
    /// 從底層取得商品清單,需要整理要向FIB的商品,此命令物件為蒐集該要的所有商品
    /// 這邊暫時不用標準化了
    /// </summary>
    public class RequestProduct
    {
        public RequestProduct(params string[] ids)
        {
            RequestProductIds = ids;
            ProductStruct = new List<IAPProductStruct>();
            // Starting with an empty error means IsSucceed is true until a failure is recorded.
            Error = string.Empty;
        }
        /// <summary>
        /// 請求商品ID集合
        /// </summary>
        public string[] RequestProductIds;

        /// <summary>
        /// 商品資訊
        /// </summary>
        public IList<IAPProductStruct> ProductStruct;
        /// <summary>
        /// 錯誤訊息
        /// </summary>
        public string Error { get; set; }
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool IsSucceed
        {
            get
            {
                return Error.ExIsNullOrEmpty();
            }
        }

        public void Add(IAPProductStruct product)
        {
            // Matching is exact and case-sensitive, and ids are not deduplicated, so a product
            // reported twice is added twice.
            for (int i = 0; i < RequestProductIds.Length; i++)
            {
                if (RequestProductIds[i].Equals(product.Id))
                {
                    ProductStruct.Add(product);
                    return;
                }
            }
            // Products that were not requested are logged and dropped.
            DebugEx.LogWarning("不是我要請求的商品名稱 [", product.Id, "]");
        }
    }
}
