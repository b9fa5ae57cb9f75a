/*
 * Carries one store transaction and builds the receipt JSON that is sent for server verification.
 * Each constructor sets PlatformType to match the server codes listed below, and shapes Receipt
 * for that platform.
 */
namespace Engine.IAP
{
    /// <summary>
    /// 交易結構
    /// </summary>
    public class IAPTransactionStruct
    {
        /// <summary>
        /// for Android
        /// </summary>
        public IAPTransactionStruct(string productId, string orderId, string originalJson, string signature)
        {
            ProductId = productId;
            TransactionId = orderId;
            OriginalData = originalJson;
            Signature = signature;
            PlatformType = 1;
            // The Android receipt holds the purchase data parsed as JSON, under "data", plus the
            // signature as a string.
            Receipt = new Json();
            Receipt["data"] = Json.Parse(OriginalData);
            Receipt["signature"] = Signature;
        }
        public IAPTransactionStruct(string productIdentifier, string transactionIdentifier, string base64EncodedTransactionReceipt)
        {
            ProductId = productIdentifier;
            TransactionId = transactionIdentifier;
            OriginalData = base64EncodedTransactionReceipt;
            // This form leaves Signature null. The receipt holds the base64 receipt text under
            // "receipt-data", unparsed.
            PlatformType = 2;
            Receipt = new Json();
            Receipt["receipt-data"] = OriginalData;
        }
        /// <summary>
        /// 交易商品Id
        /// </summary>
        public string ProductId { get; private set; }
        /// <summary>
        /// 交易Id (只有會用到SubscriptionId，資料表中有此欄位)
        /// </summary>
        public string TransactionId { get; private set; }
        /// <summary>
        /// Json要送去伺服器驗證的原始資料
        /// </summary>
        public string OriginalData { get; private set; }
        /// <summary>
        /// 基於平台商驗證的簽名(IOS不會Send, Android會Send)
        /// </summary>
        public string Signature { get; private set; }
        /// <summary>
        /// Server上的 驗證平台 參考參數 0:Web 1:Google 2:Ios
        /// </summary>
        public int PlatformType { get; private set; }
        /// <summary>
        /// 接收交易的Json資訊(Step.2 購買商品 ＝> Server驗證Receipt)
        /// </summary>
        public Json Receipt { get; private set; }
    }
}
