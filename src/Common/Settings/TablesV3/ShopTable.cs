/*
 * Groups five shop config tables behind one ITable object. Each property fetches its table from
 * TableManager by a "#shop#..." key on first read, casts it to the nested table type and caches it
 * in the matching field, so later reads skip the lookup. The group holds no rows of its own: its
 * ITable members hand back a placeholder row or throw. The nested TableBase subclasses only
 * declare row shapes, whose properties carry JsonName indexes starting at 0 for Id.
 */
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class ShopTable : ITable
    {
        /// <summary>
        /// Stays null until ShopMoney is first read, which assigns it inside the ?? expression. If
        /// GetTable returns null, the field stays null and the next read repeats the lookup. If
        /// GetTable returns a table of another type, the explicit cast throws InvalidCastException.
        /// </summary>
        ShopMoneyTable _shopMoney;
        /// <summary>
        /// The key string must be the one TableManager.GetTable expects for this table. The other
        /// four properties follow the same lazy pattern, each with its own key and field.
        /// </summary>
        public ShopMoneyTable ShopMoney => _shopMoney ?? (_shopMoney = (ShopMoneyTable)TableManager.GetTable("#shop#shop_money"));
        ShopPackageTable _shopPackage;
        public ShopPackageTable ShopPackage => _shopPackage ?? (_shopPackage = (ShopPackageTable)TableManager.GetTable("#shop#shop_package"));
        ShopOtherTable _shopOther;
        public ShopOtherTable ShopOther => _shopOther ?? (_shopOther = (ShopOtherTable)TableManager.GetTable("#shop#shop_other"));
        DealTable _deal;
        public DealTable Deal => _deal ?? (_deal = (DealTable)TableManager.GetTable("#shop#deal"));
        NomoneyTable _nomoney;
        public NomoneyTable Nomoney => _nomoney ?? (_nomoney = (NomoneyTable)TableManager.GetTable("#shop#nomoney"));


        #region 程式用


        /// <summary>
        /// Indexing the group by any id returns NullableRow.Instance rather than a real row, since
        /// data is reached through the five properties instead.
        /// </summary>
        ITableRow ITable.this[int id] => NullableRow.Instance;

        /// <summary>
        /// Adding rows to the group is rejected with NotSupportedException, and so is ContainsRow
        /// below, so code that walks every ITable alike must not call these on this class.
        /// </summary>
        void ITable.AddRow(object row)
        {
            throw new System.NotSupportedException();
        }

        bool ITable.ContainsRow(int id)
        {
            throw new System.NotSupportedException();
        }

        #endregion


        #region TableClass

        /// <summary>
        /// The JsonName indexes for this row run from 0 to 8 in declaration order.
        /// </summary>
        public class ShopMoneyTable : TableBase<ShopMoneyTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public string Product { get; set; }
                [JsonName(2)] public int Price { get; set; } //	-	NT$
                [JsonName(3)] public int AmountGold { get; set; } //	-	基本金幣量
                [JsonName(4)] public int AmountVp { get; set; } //	-	基本贈送VP數量
                [JsonName(5)] public int Special { get; set; }
                [JsonName(6)] public int Bonus { get; set; } //	-	0 = 代表沒有贈品
                [JsonName(7)] public int Icon { get; set; }
                /// <summary>
                /// Gift is kept as raw Json rather than a typed field, so whoever reads it decides
                /// its layout.
                /// </summary>
                [JsonName(8)] public Json Gift { get; set; }
            }
        }
        public class ShopPackageTable : TableBase<ShopPackageTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public string Product { get; set; }
                [JsonName(2)] public int Price { get; set; } //	價格	NT$
                [JsonName(3)] public int PurchaseType { get; set; } //	贈送類型	送贈送物欄位可以參考 #商城配置_Android和iOS條件因子總覽
                [JsonName(4)] public int PurchaseParameter { get; set; } //	參數
                [JsonName(5)] public int Ad { get; set; } //	有無廣告
                [JsonName(6)] public int Ver { get; set; } //	版本
                /// <summary>
                /// Off is a string rather than a number because, per its note, it carries text such
                /// as a percentage together with an amount.
                /// </summary>
                [JsonName(7)] public string Off { get; set; } //	折扣	含量 ex:OFF 意思=原本的量-任意值（可自訂，不要超過 呈現上限)　ex: OFF80%500M  贈品分兩行的狀態喔～一定會是在 60%或 80% 0%代表沒有折扣
                [JsonName(8)] public Json Item1 { get; set; } //	禮物1	只有code的話代表金幣量 格式：id,params
                [JsonName(9)] public Json Item2 { get; set; } //	禮物2	同上
                [JsonName(10)] public int PackageType { get; set; } //	判別符合是背包或其它發送方式	不要是 NULL
                [JsonName(11)] public Json PackageMail { get; set; } //	mail設定	只有code的話代表金幣量 格式：mail type, item id
                [JsonName(12)] public int Sort { get; set; } //	排序
                [JsonName(13)] public int Jump { get; set; } //	點選後跳轉	如果更換，原本附的排序 將不能套用 參考跳轉路徑
                [JsonName(14)] public int PageShow { get; set; } //	顯示分頁
                [JsonName(15)] public float Promotional { get; set; } //	增加%	（0是原本的量）
            }
        }
        /// <summary>
        /// Rows here describe paid account actions chosen by OtherType. TypeParameter is Json
        /// because, per its note, its content changes with that type: -1, a name or a level.
        /// </summary>
        public class ShopOtherTable : TableBase<ShopOtherTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public string Product { get; set; }
                [JsonName(2)] public int Price { get; set; } //	-	NT$
                [JsonName(3)] public string Off { get; set; }
                [JsonName(4)] public int OtherType { get; set; } //	-	刪除遊戲帳號 = 1 刪除Facebook帳號UID = 2 更新角色名稱 = 3 更新角色等級 = 4
                [JsonName(5)] public Json TypeParameter { get; set; } //	-	如果是刪除遊戲帳號 = -1、刪除Facebook帳號UID = -1、更新角色名稱 = 新名稱、更新角色等級 = 新等級
                [JsonName(6)] public int PurchaseType { get; set; } //	-	送贈送物欄位可以參考 #商城配置_Android和iOS條件因子總覽
                [JsonName(7)] public int PurchaseParameter { get; set; } //	-	參數
                [JsonName(8)] public int AmountVp { get; set; } //	送vp同步	0=不送
            }
        }
        /// <summary>
        /// Deal rows share the Ad, Ver and Promotional columns with ShopPackageTable rows, but have
        /// no price or item columns.
        /// </summary>
        public class DealTable : TableBase<DealTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; }
                [JsonName(1)] public string Product { get; set; }
                [JsonName(2)] public int Ad { get; set; } //	有無廣告
                [JsonName(3)] public int Ver { get; set; } //	版本
                [JsonName(4)] public float Promotional { get; set; } //	增加%
                [JsonName(5)] public int OrigGet { get; set; } //	顯示多少
            }
        }
        /// <summary>
        /// Rows point at store items through Item and are ordered by Sort. Per its note, Id is only
        /// a key, so the row id says nothing about which item is listed.
        /// </summary>
        public class NomoneyTable : TableBase<NomoneyTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)] public override int Id { get; set; } //	PK	無意義
                [JsonName(1)] public int Type { get; set; } //	類型	商品類型，請參考商城對應的Item Type表，他之中有 HTML 與 ID 可連結display 或 table
                [JsonName(2)] public int Item { get; set; } //	物品	StoreItem ID
                [JsonName(3)] public int Sort { get; set; } //	排序	預設從 0 開始
            }
        }
        #endregion
    }
}
