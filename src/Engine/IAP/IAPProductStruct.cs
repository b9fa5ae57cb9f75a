/*
 * Holds one store product's id, name, description, price text and currency. For TWD prices, a
 * fractional part equal to zero is removed from the display text. Extra game data can be attached
 * afterwards through SetInfo.
 */
namespace Engine.IAP
{
    /// <summary>
    /// 商品資訊(不同平台會拿到Google, ios商品資訊，要合併成一個物件，用來知道要購買哪項元件。目前只考慮了前面商品與依據完成Server道具驗證需要的Receipt，可能還需要再加進IAPStruct)
    /// </summary>
    public class IAPProductStruct
    {
        public IAPProductStruct(string id, string name, string description, string price, string currencyCode)
        {
            Id = id;
            Name = name;
            Description = description;
            CurrencyCode = currencyCode;
            // CurrencyCode is assigned first, but FilterPrice takes the code as a parameter, so
            // the order here does not matter.
            Price = FilterPrice(currencyCode, price);
        }
        /// <summary>
        /// 商品ID
        /// </summary>
        public string Id { get; private set; }
        /// <summary>
        /// 商品名稱
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// 商品描述
        /// </summary>
        public string Description { get; private set; }
        /// <summary>
        /// 商品價格
        /// </summary>
        public string Price { get; private set; }
        /// <summary>
        /// 商品價格幣別
        /// </summary>
        public string CurrencyCode { get; private set; }
        /// <summary>
        /// 商品額外訊息
        /// </summary>
        public Json Info { get; private set; }
        public void SetInfo(Json info)
        {
            Info = info;
        }

        /// <summary>
        /// 過濾價格
        /// </summary>
        private string FilterPrice(string currencyCode, string price)
        {
            // Only the exact code "TWD" is filtered; every other currency keeps the store text
            // unchanged.
            if (currencyCode == "TWD")
            {
                return GetNoPointPrice(price);
            }
            return price;
        }

        /// <summary>
        /// 因為使用台灣幣別時，後面幣通常為.00所以把後面數點去掉，增加可視性
        /// </summary>
        private string GetNoPointPrice(string price)
        {
            string[] split = price.Split('.');
            // "NT$30.00" splits into "NT$30" and "00", which converts to 0, so "NT$30" is
            // returned. "30.50" keeps its fraction, and text with no dot is returned as it is. A
            // fractional part that is not all digits makes Convert.ToInt32 throw FormatException.
            if (split.Length == 1 || (split.Length > 1 && System.Convert.ToInt32(split[1]) == 0))
            {
                return split[0];
            }
            return price;
        }
    }
}
