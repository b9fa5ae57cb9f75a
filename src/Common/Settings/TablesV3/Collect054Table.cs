/*
 * Wraps two collect_054 tables: fixed B and C values with names, and collect rows with a Tokens
 * integer. Each is fetched from TableManager by its #collect_054# key on first access and cached
 * in a field. The nested types share names with those in Collect001Table but are distinct classes,
 * so rows of one cannot be assigned to the other. Through ITable the holder answers with the null
 * row or throws.
 */
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class Collect054Table : ITable
    {
        #region Rows
        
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
                public float BValue { get; set; }
                [JsonName(2)]
                public string BName { get; set; }
                [JsonName(3)]
                public float CValue { get; set; }
                [JsonName(4)]
                public string CName { get; set; }
                #endregion
            }
            #endregion
        }
        #endregion
        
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
                #endregion
            }
            #endregion
        }
        #endregion
        
        #endregion
        
        #region Variables
        private FixedTable _fixed;
        private CollectTable _collect;
        #endregion
        
        #region Properties
        /// <summary>
        /// A lookup that returns null or a non-matching type leaves the field null, so the getter
        /// repeats the lookup next time.
        /// </summary>
        public FixedTable Fixed { get { return _fixed ?? (_fixed = TableManager.GetTable("#collect_054#fixed") as FixedTable); } }
        public CollectTable Collect { get { return _collect ?? (_collect = TableManager.GetTable("#collect_054#collect") as CollectTable); } }
        #endregion
        
        #region Methods
        /// <summary>
        /// Every id gives NullableRow.Instance.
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
