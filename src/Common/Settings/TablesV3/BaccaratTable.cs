/*
 * Holds the baccarat settings as four lazily loaded tables: fixed B and C values with names,
 * per-id pay factors, draw rules with ten float columns, and localized strings. Each property asks
 * TableManager for its table by a #baccarat# key the first time it is read and keeps the result in
 * its private field. The string table resolves text by language, either taken from the LoginData
 * game data or passed in. Its rows can also look up a message by a column name built from
 * TableManager.Language.
 */
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    public class BaccaratTable : ITable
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
        
        #region PaytableTable
        public class PaytableTable : TableBase<PaytableTable.Row>
        {
            #region Row
            public class Row : TableRowBase
            {
                #region Serialize Fields
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public float Pay { get; set; }
                #endregion
            }
            #endregion
        }
        #endregion
        
        #region DrawRuleTable
        public class DrawRuleTable : TableBase<DrawRuleTable.Row>
        {
            #region Row
            /// <summary>
            /// The float columns P0 to P9 sit at JsonName indices 1 to 10, one past their digit,
            /// because Id holds index 0.
            /// </summary>
            public class Row : TableRowBase
            {
                #region Serialize Fields
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public float P0 { get; set; }
                [JsonName(2)]
                public float P1 { get; set; }
                [JsonName(3)]
                public float P2 { get; set; }
                [JsonName(4)]
                public float P3 { get; set; }
                [JsonName(5)]
                public float P4 { get; set; }
                [JsonName(6)]
                public float P5 { get; set; }
                [JsonName(7)]
                public float P6 { get; set; }
                [JsonName(8)]
                public float P7 { get; set; }
                [JsonName(9)]
                public float P8 { get; set; }
                [JsonName(10)]
                public float P9 { get; set; }
                #endregion
            }
            #endregion
        }
        #endregion
        
        #region StringBaccaratTable
        public class StringBaccaratTable : TableBase<StringBaccaratTable.Row>
        {
            #region Methods
            /// <summary>
            /// Reads the language from the LoginData game data on every call, then defers to the
            /// two-argument overload.
            /// </summary>
            public string Get(int id)
            {
                return Get(Engine.GameDatas.GameDatasManager.Get<Data.LoginData>().Language, id);
            }
            
            public string Get(Language language, int id)
            {
                // Only three languages map to a column: zn_tw reads MsgZnTw, en reads MsgEn and
                // zn_ch reads MsgZnCh.
                switch (language)
                {
                    case Language.zn_tw: return this[id].MsgZnTw;
                    case Language.en: return this[id].MsgEn;
                    case Language.zn_ch: return this[id].MsgZnCh;
                }
                
                // Any other Language value falls through to the literal text Unknown rather than
                // throwing.
                return "Unknown";
            }
            #endregion

            #region Row
            public class Row : TableRowBase
            {
                #region Properties
                /// <summary>
                /// Looks up a column by name instead of by property. The key is msg_ followed by
                /// TableManager.Language, so a language whose text is en reads msg_en. The language
                /// here comes from TableManager, not from LoginData as in Get.
                /// </summary>
                public string Msg { get { return (string)this["msg_" + TableManager.Language]; } }
                #endregion
                
                #region Serialize Fields
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public string MsgEn { get; set; }
                [JsonName(2)]
                public string MsgZnTw { get; set; }
                [JsonName(3)]
                public string MsgZnCh { get; set; }
                #endregion
            }
            #endregion
        }
        #endregion
        
        #endregion
        
        #region Variables
        private FixedTable _fixed;
        private PaytableTable _paytable;
        private DrawRuleTable _drawRule;
        private StringBaccaratTable _stringBaccarat;
        #endregion
        
        #region Properties
        /// <summary>
        /// Each getter caches its table after the first non-null lookup. If TableManager returns
        /// null or another type, the as cast gives null and the lookup repeats on the next read.
        /// </summary>
        public FixedTable Fixed { get { return _fixed ?? (_fixed = TableManager.GetTable("#baccarat#fixed") as FixedTable); } }
        public PaytableTable Paytable { get { return _paytable ?? (_paytable = TableManager.GetTable("#baccarat#paytable") as PaytableTable); } }
        public DrawRuleTable DrawRule { get { return _drawRule ?? (_drawRule = TableManager.GetTable("#baccarat#draw_rule") as DrawRuleTable); } }
        public StringBaccaratTable StringBaccarat { get { return _stringBaccarat ?? (_stringBaccarat = TableManager.GetTable("#baccarat#string_baccarat") as StringBaccaratTable); } }
        #endregion
        
        #region Methods
        /// <summary>
        /// Any id yields the shared NullableRow.Instance, because the rows live in the nested
        /// tables rather than in this holder.
        /// </summary>
        ITableRow ITable.this[int id] { get { return NullableRow.Instance; } }
        
        /// <summary>
        /// Both this method and ContainsRow throw NotSupportedException, so the holder cannot be
        /// filled or queried as a row table.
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
