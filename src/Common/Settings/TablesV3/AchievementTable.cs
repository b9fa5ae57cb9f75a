/*
 * Groups the two achievement tables behind one object: a list table whose rows carry a Json list,
 * and a condition table whose rows carry a Type and one integer Value1. Each table is fetched from
 * TableManager by its key on first access and kept in a field, so later reads reuse it. The holder
 * stores no rows of its own. Through ITable it answers every id with the shared null row, and it
 * refuses adding rows or checking membership.
 */
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class AchievementTable : ITable
    {
        #region Rows
        
        #region ListTable
        public class ListTable : TableBase<ListTable.Row>
        {
            #region Row
            public class Row : TableRowBase
            {
                #region Serialize Fields
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public Json List { get; set; }
                #endregion
            }
            #endregion
        }
        #endregion
        
        #region CondTable
        public class CondTable : TableBase<CondTable.Row>
        {
            #region Row
            public class Row : TableRowBase
            {
                #region Serialize Fields
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int Type { get; set; }
                [JsonName(2)]
                public int Value1 { get; set; }
                #endregion
            }
            #endregion
        }
        #endregion
        
        #endregion
        
        #region Variables
        private ListTable _list;
        private CondTable _cond;
        #endregion
        
        #region Properties
        /// <summary>
        /// The as cast yields null when the lookup returns nothing or another type. Null is not
        /// cached, so the next read tries the lookup again.
        /// </summary>
        public ListTable List { get { return _list ?? (_list = TableManager.GetTable("#achievement#list") as ListTable); } }
        public CondTable Cond { get { return _cond ?? (_cond = TableManager.GetTable("#achievement#cond") as CondTable); } }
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
