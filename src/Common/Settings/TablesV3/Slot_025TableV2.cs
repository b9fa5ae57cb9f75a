/*
 * Gives typed, lazily cached access to the nine configuration tables of slot 025 that
 * Engine.TableV3.TableManager holds. Each table is fetched by a "#slot_025#<name>" key the first
 * time its property is read, then cast to a table type nested in this class. Through the ITable
 * interface the object acts as a table with no rows of its own: every id yields
 * NullableRow.Instance, and adding or checking rows throws NotSupportedException. Each nested
 * table derives from TableBase over its own Row class, whose properties carry JsonName indices
 * starting with 0 on Id. The properties share no state and can be read in any order.
 */
namespace Common.Settings.TablesV3
{
    public class Slot025Table : Engine.TableV3.ITable
    {
        /// <summary>
        /// Any id, whether known, unknown or negative, gets the same shared NullableRow.Instance,
        /// so a lookup through the interface does not throw here; actual rows are reached through
        /// the typed table properties.
        /// </summary>
        Engine.TableV3.ITableRow Engine.TableV3.ITable.this[int id]
        {
            get
            {
                return Engine.TableV3.NullableRow.Instance;
            }
        }

        /// <summary>
        /// Rows cannot be added through the interface; every call throws NotSupportedException
        /// whatever the argument.
        /// </summary>
        void Engine.TableV3.ITable.AddRow(object row)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Throws rather than answering, so interface callers cannot test for an id before using
        /// the indexer.
        /// </summary>
        bool Engine.TableV3.ITable.ContainsRow(int id)
        {
            throw new System.NotSupportedException();
        }
                                                      
        /// <summary>
        /// Backing caches for the properties below; each starts null and keeps the table once its
        /// getter has received a non-null result.
        /// </summary>
        private BetSettingTable _betSetting;         
        private FixedTable _fixed;                   
        private SymbolTable _symbol;                 
        private BasepayTable _basepay;               
        private FreepayTable _freepay;               
        private LineTable _line;                     
        private SsMainTable _ssMain;                 
        private WheelFormTable _wheelForm;           
        private WheelClientTable _wheelClient;       
        public BetSettingTable BetSetting
        {
            get
            {
                // On the first read the field is null, so GetTable runs with the key and the
                // result is cast and stored; later reads return the field with no lookup. The cast
                // throws InvalidCastException if the key is registered to another table type. A
                // null result leaves the field null, so the next read looks it up again.
                return this._betSetting ?? (this._betSetting = (BetSettingTable)Engine.TableV3.TableManager.GetTable("#slot_025#bet_setting"));
            }
        }
        public FixedTable Fixed
        {
            get
            {
                return this._fixed ?? (this._fixed = (FixedTable)Engine.TableV3.TableManager.GetTable("#slot_025#fixed"));
            }
        }
        public SymbolTable Symbol
        {
            get
            {
                return this._symbol ?? (this._symbol = (SymbolTable)Engine.TableV3.TableManager.GetTable("#slot_025#symbol"));
            }
        }
        public BasepayTable Basepay
        {
            get
            {
                return this._basepay ?? (this._basepay = (BasepayTable)Engine.TableV3.TableManager.GetTable("#slot_025#basepay"));
            }
        }
        public FreepayTable Freepay
        {
            get
            {
                return this._freepay ?? (this._freepay = (FreepayTable)Engine.TableV3.TableManager.GetTable("#slot_025#freepay"));
            }
        }
        public LineTable Line
        {
            get
            {
                return this._line ?? (this._line = (LineTable)Engine.TableV3.TableManager.GetTable("#slot_025#line"));
            }
        }
        public SsMainTable SsMain
        {
            get
            {
                // The key part after the second # is written in snake_case, ss_main here, and is
                // not built from the property name, so renaming the property leaves the lookup
                // untouched.
                return this._ssMain ?? (this._ssMain = (SsMainTable)Engine.TableV3.TableManager.GetTable("#slot_025#ss_main"));
            }
        }
        public WheelFormTable WheelForm
        {
            get
            {
                return this._wheelForm ?? (this._wheelForm = (WheelFormTable)Engine.TableV3.TableManager.GetTable("#slot_025#wheel_form"));
            }
        }
        public WheelClientTable WheelClient
        {
            get
            {
                return this._wheelClient ?? (this._wheelClient = (WheelClientTable)Engine.TableV3.TableManager.GetTable("#slot_025#wheel_client"));
            }
        }
            /// <summary>
            /// Nested in Slot025Table, so this is a distinct type from any like-named table nested
            /// in another class, and the cast in BetSetting accepts only this one.
            /// </summary>
            public class BetSettingTable : Engine.TableV3.TableBase<BetSettingTable.Row>
    {
        
        public class Row : Engine.TableV3.TableRowBase
        {
            /// <summary>
            /// Id is JsonName index 0 in every row class here; the other columns follow from 1
            /// upward without gaps.
            /// </summary>
            [global::JsonName(0)]
            public override int Id { get; set; }

            /// <summary>
            /// Typed as Json, so the shape of this column's value is not fixed by this class.
            /// </summary>
            [global::JsonName(1)]
            public Json BetShow { get; set; }

            [global::JsonName(2)]
            public int BetSpecail { get; set; }
        }
    }
    public class FixedTable : Engine.TableV3.TableBase<FixedTable.Row>
    {
        
        public class Row : Engine.TableV3.TableRowBase
        {
            [global::JsonName(0)]
            public override int Id { get; set; }

            [global::JsonName(1)]
            public float BValue { get; set; }

            [global::JsonName(2)]
            public string BName { get; set; }

            [global::JsonName(3)]
            public float CValue { get; set; }

            [global::JsonName(4)]
            public string CName { get; set; }
        }
    }
    public class SymbolTable : Engine.TableV3.TableBase<SymbolTable.Row>
    {
        
        public class Row : Engine.TableV3.TableRowBase
        {
            [global::JsonName(0)]
            public override int Id { get; set; }

            [global::JsonName(1)]
            public int PicIndex { get; set; }

            [global::JsonName(2)]
            public int SameShift { get; set; }
        }
    }
    public class BasepayTable : Engine.TableV3.TableBase<BasepayTable.Row>
    {
        
        public class Row : Engine.TableV3.TableRowBase
        {
            [global::JsonName(0)]
            public override int Id { get; set; }

            [global::JsonName(1)]
            public float X1 { get; set; }

            [global::JsonName(2)]
            public float X2 { get; set; }

            [global::JsonName(3)]
            public float X3 { get; set; }

            [global::JsonName(4)]
            public float X4 { get; set; }

            [global::JsonName(5)]
            public float X5 { get; set; }
        }
    }
    public class FreepayTable : Engine.TableV3.TableBase<FreepayTable.Row>
    {
        
        public class Row : Engine.TableV3.TableRowBase
        {
            [global::JsonName(0)]
            public override int Id { get; set; }

            [global::JsonName(1)]
            public float X1 { get; set; }

            [global::JsonName(2)]
            public float X2 { get; set; }

            [global::JsonName(3)]
            public float X3 { get; set; }

            [global::JsonName(4)]
            public float X4 { get; set; }

            [global::JsonName(5)]
            public float X5 { get; set; }
        }
    }
    public class LineTable : Engine.TableV3.TableBase<LineTable.Row>
    {
        
        public class Row : Engine.TableV3.TableRowBase
        {
            [global::JsonName(0)]
            public override int Id { get; set; }

            [global::JsonName(1)]
            public int LineId { get; set; }
        }
    }
    public class SsMainTable : Engine.TableV3.TableBase<SsMainTable.Row>
    {
        
        public class Row : Engine.TableV3.TableRowBase
        {
            [global::JsonName(0)]
            public override int Id { get; set; }

            [global::JsonName(1)]
            public Json Weight { get; set; }
        }
    }
    public class WheelFormTable : Engine.TableV3.TableBase<WheelFormTable.Row>
    {
        
        /// <summary>
        /// The row holds only Id, so this table carries no per-row data beyond its ids.
        /// </summary>
        public class Row : Engine.TableV3.TableRowBase
        {
            [global::JsonName(0)]
            public override int Id { get; set; }
        }
    }
    public class WheelClientTable : Engine.TableV3.TableBase<WheelClientTable.Row>
    {
        
        public class Row : Engine.TableV3.TableRowBase
        {
            [global::JsonName(0)]
            public override int Id { get; set; }

            [global::JsonName(1)]
            public Json SymbolList { get; set; }
        }
    }
    }
}
