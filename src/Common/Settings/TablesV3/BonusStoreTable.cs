/*
 * Describes one row of the bonus store table: integer Product, Price, Item, Ad, Ver, Tag, Reset,
 * Whole, Personal and Sort columns, an Off string and a Json Type. Each column is serialized under
 * the JsonName index shown. Unlike other tables here, it has no table property loaded from
 * TableManager.
 */
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class BonusStoreTable : TableBase<BonusStoreTable.Row>
    {
        #region Rows
        
        #region Row
        public class Row : TableRowBase
        {
            #region Serialize Fields
            [JsonName(0)]
            public override int Id { get; set; }
            [JsonName(1)]
            public int Product { get; set; }
            /// <summary>
            /// Off is the only text column, and Type at index 12 is kept as raw Json.
            /// </summary>
            [JsonName(2)]
            public string Off { get; set; }
            [JsonName(3)]
            public int Price { get; set; }
            [JsonName(4)]
            public int Item { get; set; }
            [JsonName(5)]
            public int Ad { get; set; }
            [JsonName(6)]
            public int Ver { get; set; }
            [JsonName(7)]
            public int Tag { get; set; }
            [JsonName(8)]
            public int Reset { get; set; }
            [JsonName(9)]
            public int Whole { get; set; }
            [JsonName(10)]
            public int Personal { get; set; }
            [JsonName(11)]
            public int Sort { get; set; }
            [JsonName(12)]
            public Json Type { get; set; }
            #endregion
        }
        #endregion
        
        #region StringTable
        public class StringTable
        {
            #region Rows
            public class Row
            {
            }
            #endregion
        }
        #endregion
        
        #endregion
    }
}
