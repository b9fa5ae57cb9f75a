/*
 * State of one purchase attempt across the store purchase, the server verification and the consume
 * step. The store result arrives through SetTransaction or Error, and the verification verdict
 * through SetVerifiedState.
 */
namespace Engine.IAP
{
    /// <summary>
    /// 交易請求結構
    /// </summary>
    public class RequestTransaction
    {
        /// <summary>
        /// 紀錄要購買的商品ID
        /// </summary>
        public string RequestTransactionId;

        /// <summary>
        /// 購買過程Server驗證過失敗時呼叫的錯誤。不是0是有誤
        /// </summary>
        public int VerifiedErrorState;

        public RequestTransaction(string id)
        {
            RequestTransactionId = id;
            TransactionStruct = null;
            Error = string.Empty;
            // WAITTING is also the verdict IAPManager reads as "not settled", which keeps the
            // purchase unconsumed.
            VerifiedState = TransactionVerifyState.WAITTING;
        }

        /// <summary>
        /// 儲存購買商品資訊 (商品id、價格、平台)
        /// </summary>
        public IAPTransactionStruct TransactionStruct { get; set; }

        /// <summary>
        /// 交易錯誤
        /// </summary>
        public string Error { get; set; }

        /// <summary>
        /// 交易是否無誤
        /// </summary>
        public bool IsSucceed
        {
            get
            {
                // True as long as no store error was recorded, even before a transaction arrives.
                return Error.ExIsNullOrEmpty();
            }
        }

        /// <summary>
        /// 購買(驗證)返回結果
        /// </summary>
        public Json ServerResult { get; set; }

        /// <summary>
        /// 紀錄儲值流程在可能有Server儲值驗證widnow的畫面要跑到訊息資料 (皆為5位數，目前大於50000則是有訊息。57xxx為玩家維修訊息8~9為維護訊息39xxx是支付未完成)
        /// </summary>
        public TransactionVerifyState VerifiedState { get; private set; }

        /// <summary>
        /// 購買的儲值商品(重新設定一次 請注意)， 原本設計讓底層PaymentManager實作時回呼結果只建立IAPTransactionStruct物件回來
        /// </summary>
        public void SetTransaction(IAPTransactionStruct transactionStruct)
        {
            //紀錄同Id正確的交易資訊
            if (!RequestTransactionId.Equals(transactionStruct.ProductId))
            {
                // A mismatched product id only logs a warning; the transaction is stored anyway.
                DebugEx.LogWarning("不是我要購買的商品 [", transactionStruct.ProductId, "]");
            }
            TransactionStruct = transactionStruct;
        }

        /// <summary>
        /// 設定可能要顯示如錯誤，Server維護中等狀態資訊
        /// </summary>
        public void SetVerifiedState(TransactionVerifyState state)
        {
            VerifiedState = state;
        }
    }
}
