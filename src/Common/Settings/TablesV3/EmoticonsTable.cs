/*
 * Describes the emoticons table, whose rows pair an Id with an Ad integer, and nests a fixed table
 * of float values. The fixed table is fetched from TableManager under #emoticons#fixed on first
 * access and then cached.
 */
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class EmoticonsTable : TableBase<EmoticonsTable.Row>
    {
        #region Rows
        
        #region Row
        public class Row : TableRowBase
        {
            #region Serialize Fields
            [JsonName(0)]
            public override int Id { get; set; }
            [JsonName(1)]
            public int Ad { get; set; }
            #endregion
        }
        #endregion
        
        #region FixedTable
        public class FixedTable : TableBase<FixedTable.Row>
        {
            #region Row
            public class Row : TableRowBase
            {
                #region Serialize Fields
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public float Value { get; set; }
                #endregion
            }
            #endregion
        }
        #endregion
        
        #endregion
        
        #region Variables
        private FixedTable _fixed;
        #endregion
        
        #region Properties
        /// <summary>
        /// Unlike the holders that implement ITable, this class is itself a TableBase, so it holds
        /// its own rows while Fixed remains a separate table.
        /// </summary>
        public FixedTable Fixed { get { return _fixed ?? (_fixed = TableManager.GetTable("#emoticons#fixed") as FixedTable); } }
        #endregion
    }
}
