/*
 * Holds the collect list tables: slot collect rows with only an Id, and collectset rows that link
 * an Id to a CollectVer and a GameId. Both are loaded from TableManager under #collect_list# keys
 * the first time their property is read and are kept in fields. The holder's own ITable members
 * give the shared null row for any id and throw for AddRow and ContainsRow.
 */
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class CollectListTable : ITable
    {
        #region Rows

        public class Row
        {
        }
        
        #region SlotCollectTable
        public class SlotCollectTable : TableBase<SlotCollectTable.Row>
        {
            #region Row
            public class Row : TableRowBase
            {
                #region Serialize Fields
                [JsonName(0)]
                public override int Id { get; set; }
                #endregion
            }
            #endregion
        }
        #endregion
        
        #region CollectsetTable
        public class CollectsetTable : TableBase<CollectsetTable.Row>
        {
            #region Row
            public class Row : TableRowBase
            {
                #region Serialize Fields
                [JsonName(0)]
                public override int Id { get; set; }
                /// <summary>
                /// CollectVer and GameId are plain integers at JsonName indices 1 and 2.
                /// </summary>
                [JsonName(1)]
                public int CollectVer { get; set; }
                [JsonName(2)]
                public int GameId { get; set; }
                #endregion
            }
            #endregion
        }
        #endregion
        
        #endregion
        
        #region Variables
        private SlotCollectTable _slotCollect;
        private CollectsetTable _collectset;
        #endregion
        
        #region Properties
        /// <summary>
        /// A failed lookup or a type mismatch in the as cast is not cached, so the next read calls
        /// TableManager again.
        /// </summary>
        public SlotCollectTable SlotCollect { get { return _slotCollect ?? (_slotCollect = TableManager.GetTable("#collect_list#slot_collect") as SlotCollectTable); } }
        public CollectsetTable Collectset { get { return _collectset ?? (_collectset = TableManager.GetTable("#collect_list#collectset") as CollectsetTable); } }
        #endregion

        #region Methods
        ITableRow ITable.this[int id] { get { return NullableRow.Instance; } }
        
        void ITable.AddRow(object row)
        {
            throw new System.NotSupportedException();
        }
        
        bool ITable.ContainsRow(int id)
        {
            throw new System.NotSupportedException();
        }
        #endregion
    }
}
