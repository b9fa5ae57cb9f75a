/*
 * Holds stamp book configuration: each book row keeps its collection list and reward as raw Json,
 * exposed through GetStampCollectionList and GetStampBookReward. The related collection, stamp,
 * stamp pack, symbol and wheel client tables are fetched from TableManager under "#stamp_book#..."
 * keys on first access and kept once found. The nested SymbolTable and WheelClientTable have the
 * same shape as those in Slot058Table but are separate types, so the two cannot stand in for each
 * other.
 */
using Engine.TableV3;
using System;

namespace Common.Settings.TablesV3
{
    public class StampBookTable : TableBase<StampBookTable.Row>
    {
        #region Table Property
        private CollectionTable _collection;
        /// <summary>
        /// A null or wrongly typed lookup result is not kept, so the fetch repeats until a matching
        /// table is registered.
        /// </summary>
        public CollectionTable Collection { get { return _collection ?? (_collection = TableManager.GetTable("#stamp_book#collection") as CollectionTable); } }
        private StampTable _stamp;
        public StampTable Stamp { get { return _stamp ?? (_stamp = TableManager.GetTable("#stamp_book#stamp") as StampTable); } }
        private StampPackTable _stampPack;
        public StampPackTable StampPack { get { return _stampPack ?? (_stampPack = TableManager.GetTable("#stamp_book#stamp_pack") as StampPackTable); } }
        private SymbolTable _symbol;
        public SymbolTable Symbol { get { return _symbol ?? (_symbol = TableManager.GetTable("#stamp_book#symbol") as SymbolTable); } }
        private WheelClientTable _wheelClient;
        public WheelClientTable WheelClient { get { return _wheelClient ?? (_wheelClient = TableManager.GetTable("#stamp_book#wheel_client") as WheelClientTable); } }
        #endregion

        #region 複合式查詢

        public Json GetStampCollectionList(int id)
        {
            // Returns the row's Collection Json as stored; reading the entries is left to the
            // caller.
            return this[id].Collection;
        }

        public Json GetStampBookReward(int id)
        {
            // Reward is a separate Json column from Collection, at index 2.
            return this[id].Reward;
        }

        #endregion
        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }
            [JsonName(1)]
            public Json Collection { get; set; }
            [JsonName(2)]
            public Json Reward { get; set; }
        }

        public class CollectionTable : TableBase<CollectionTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                /// <summary>
                /// Each collection row pairs its Stamps Json with its own Reward Json, separate
                /// from the book-level reward.
                /// </summary>
                [JsonName(1)]
                public Json Stamps { get; set; }
                [JsonName(2)]
                public Json Reward { get; set; }
            }
        }

        public class StampTable : TableBase<StampTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                /// <summary>
                /// The stamp row's columns are ints apart from Name, at indices 1 to 6.
                /// </summary>
                [JsonName(1)]
                public int Rare { get; set; }
                [JsonName(2)]
                public string Name { get; set; }
                [JsonName(3)]
                public int Img { get; set; }
                [JsonName(4)]
                public int Border { get; set; }
                [JsonName(5)]
                public int Bonus { get; set; }
                [JsonName(6)]
                public int Cid { get; set; }
            }
        }

        public class StampPackTable : TableBase<StampPackTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                /// <summary>
                /// The pack row holds Type, Promise and Num as ints after the id.
                /// </summary>
                [JsonName(1)]
                public int Type { get; set; }
                [JsonName(2)]
                public int Promise { get; set; }
                [JsonName(3)]
                public int Num { get; set; }
            }
        }

        public class SymbolTable : TableBase<SymbolTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int PicIndex { get; set; }
                [JsonName(2)]
                public int SameShift { get; set; }
            }
        }

        public class WheelClientTable : TableBase<WheelClientTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public Json SymbolList { get; set; }
            }
        }
    }
}
