/*
 * Wraps one nested ActivityTable, whose rows hold only an Id, and loads it from TableManager under
 * the key #actvity#activity on first use. Through ITable the wrapper has no rows of its own.
 */
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class ActvityTable : ITable
    {
        #region Rows
        
        #region ActivityTable
        public class ActivityTable : TableBase<ActivityTable.Row>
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
        
        #endregion
        
        #region Variables
        private ActivityTable _activity;
        #endregion
        
        #region Properties
        /// <summary>
        /// Caches the table after the first non-null lookup. A failed lookup or a type mismatch in
        /// the as cast leaves the field null, and the next access retries.
        /// </summary>
        public ActivityTable Activity { get { return _activity ?? (_activity = TableManager.GetTable("#actvity#activity") as ActivityTable); } }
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
