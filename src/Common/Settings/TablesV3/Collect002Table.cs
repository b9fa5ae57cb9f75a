/*
 * Wraps the collect_002 collect table, whose rows hold a Tokens integer, a Pick integer and a Json
 * Multiple value. The table is loaded from TableManager under #collect_002#collect the first time
 * Collect is read. This CollectTable is a separate type from those in Collect001Table and
 * Collect054Table and has two extra columns.
 */
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class Collect002Table : ITable
    {
        #region Rows
        
        #region CollectTable
        public class CollectTable : TableBase<CollectTable.Row>
        {
            #region Row
            public class Row : TableRowBase
            {
                #region Serialize Fields
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int Tokens { get; set; }
                [JsonName(2)]
                public int Pick { get; set; }
                [JsonName(3)]
                public Json Multiple { get; set; }
                #endregion
            }
            #endregion
        }
        #endregion
        
        #endregion
        
        #region Variables
        private CollectTable _collect;
        #endregion
        
        #region Properties
        public CollectTable Collect { get { return _collect ?? (_collect = TableManager.GetTable("#collect_002#collect") as CollectTable); } }
        #endregion
        
        #region Methods
        /// <summary>
        /// The holder has no rows itself: the indexer returns the shared null row, and the other
        /// ITable members throw.
        /// </summary>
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
