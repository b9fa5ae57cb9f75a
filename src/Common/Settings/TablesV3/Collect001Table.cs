/*
 * Gathers seven collect_001 tables behind one holder: collect token counts, fixed B and C values
 * with names, token definitions with permitted symbols, symbol picture indices and shifts, pay
 * values X1 to X5, a wheel form holding only ids, and wheel client symbol lists. Each property
 * fetches its table from TableManager under a #collect_001# key the first time it is read and then
 * reuses the cached field. The tables share no state, and nothing here cross-references them.
 * Through ITable the holder exposes no rows.
 */
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class Collect001Table : ITable
    {
        #region Rows
        
        #region CollectTable
        public class CollectTable : TableBase<CollectTable.Row>
        {
            #region Row
            public class Row : TableRowBase
            {
                #region Serialize Fields
                /// <summary>
                /// Each collect row maps an Id to the integer Tokens at JsonName index 1.
                /// </summary>
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public int Tokens { get; set; }
                #endregion
            }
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
                /// <summary>
                /// Uses the same column layout as the fixed tables in the baccarat and collect_054
                /// holders: B and C each pair a float value with a name string.
                /// </summary>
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
        
        #region TokenTable
        public class TokenTable : TableBase<TokenTable.Row>
        {
            #region Row
            public class Row : TableRowBase
            {
                #region Serialize Fields
                [JsonName(0)]
                public override int Id { get; set; }
                /// <summary>
                /// TokenType is a plain integer, while Token and PermitSymbols are left as Json
                /// values for the caller to interpret.
                /// </summary>
                [JsonName(1)]
                public int TokenType { get; set; }
                [JsonName(2)]
                public Json Token { get; set; }
                [JsonName(3)]
                public Json PermitSymbols { get; set; }
                #endregion
            }
            #endregion
        }
        #endregion
        
        #region SymbolTable
        public class SymbolTable : TableBase<SymbolTable.Row>
        {
            #region Row
            public class Row : TableRowBase
            {
                #region Serialize Fields
                [JsonName(0)]
                public override int Id { get; set; }
                /// <summary>
                /// Symbol rows give each Id an integer PicIndex and SameShift, and nothing in this
                /// holder reads them.
                /// </summary>
                [JsonName(1)]
                public int PicIndex { get; set; }
                [JsonName(2)]
                public int SameShift { get; set; }
                #endregion
            }
            #endregion
        }
        #endregion
        
        #region PayTable
        public class PayTable : TableBase<PayTable.Row>
        {
            #region Row
            public class Row : TableRowBase
            {
                #region Serialize Fields
                [JsonName(0)]
                public override int Id { get; set; }
                /// <summary>
                /// X1 to X5 sit at JsonName indices 1 to 5, matching their digits.
                /// </summary>
                [JsonName(1)]
                public float X1 { get; set; }
                [JsonName(2)]
                public float X2 { get; set; }
                [JsonName(3)]
                public float X3 { get; set; }
                [JsonName(4)]
                public float X4 { get; set; }
                [JsonName(5)]
                public float X5 { get; set; }
                #endregion
            }
            #endregion
        }
        #endregion
        
        #region WheelFormTable
        public class WheelFormTable : TableBase<WheelFormTable.Row>
        {
            #region Row
            /// <summary>
            /// Rows of the wheel form table carry only an Id, so no other column is deserialized.
            /// </summary>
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
        
        #region WheelClientTable
        public class WheelClientTable : TableBase<WheelClientTable.Row>
        {
            #region Row
            public class Row : TableRowBase
            {
                #region Serialize Fields
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public Json SymbolList { get; set; }
                #endregion
            }
            #endregion
        }
        #endregion
        
        #endregion
        
        #region Variables
        private CollectTable _collect;
        private FixedTable _fixed;
        private TokenTable _token;
        private SymbolTable _symbol;
        private PayTable _pay;
        private WheelFormTable _wheelForm;
        private WheelClientTable _wheelClient;
        #endregion
        
        #region Properties
        /// <summary>
        /// The as cast gives null if TableManager returns nothing or another type. Null is not
        /// stored as a result, so each read retries until a lookup succeeds.
        /// </summary>
        public CollectTable Collect { get { return _collect ?? (_collect = TableManager.GetTable("#collect_001#collect") as CollectTable); } }
        public FixedTable Fixed { get { return _fixed ?? (_fixed = TableManager.GetTable("#collect_001#fixed") as FixedTable); } }
        public TokenTable Token { get { return _token ?? (_token = TableManager.GetTable("#collect_001#token") as TokenTable); } }
        public SymbolTable Symbol { get { return _symbol ?? (_symbol = TableManager.GetTable("#collect_001#symbol") as SymbolTable); } }
        public PayTable Pay { get { return _pay ?? (_pay = TableManager.GetTable("#collect_001#pay") as PayTable); } }
        public WheelFormTable WheelForm { get { return _wheelForm ?? (_wheelForm = TableManager.GetTable("#collect_001#wheel_form") as WheelFormTable); } }
        public WheelClientTable WheelClient { get { return _wheelClient ?? (_wheelClient = TableManager.GetTable("#collect_001#wheel_client") as WheelClientTable); } }
        #endregion
        
        #region Methods
        /// <summary>
        /// Returns NullableRow.Instance for every id, so asking the holder for a row never reaches
        /// the nested tables.
        /// </summary>
        ITableRow ITable.this[int id] { get { return NullableRow.Instance; } }
        
        /// <summary>
        /// This method and ContainsRow both throw NotSupportedException for any argument, so the
        /// holder cannot be filled or queried as a row table.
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
    }
}
