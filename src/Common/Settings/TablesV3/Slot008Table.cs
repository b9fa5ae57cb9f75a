/*
 * Exposes eight configuration tables as properties. On first read, each one is fetched from
 * TableManager.GetTable under a key of the form "#slot_008#<name>", cast to its nested table type
 * and cached in a private field for later reads. The class also implements ITable, so it can stand
 * where a table is expected, but it holds no rows of its own. Its indexer answers every id with
 * NullableRow.Instance, and its add and contains members throw. Each nested table derives from
 * TableBase over a Row class whose properties carry JsonName indices numbered from 0, with Id
 * first.
 */
using System;
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    #region TableClass
    public partial class Slot008Table : ITable
    {
        #region Definition
        /// <summary>
        /// Each field starts null and is filled only by its own accessor on first read; nothing
        /// else in the class assigns it.
        /// </summary>
        private BetSettingTable     _betSetting;
        private FixedTable          _fixed;
        private SymbolTable         _symbol;
        private PayTable            _pay;
        private LineTable           _line;
		private WheelFormTable      _wheelForm;
        private WheelClientTable    _wheelClient;
        private StringRuleTable     _stringRule;
        #endregion Definition
        /// <summary>
        /// Explicit ITable members are reachable only through an ITable reference. Every id lookup
        /// yields the shared NullableRow.Instance, so this[42] and this[-1] return the same object;
        /// real rows come from the typed sub-table properties.
        /// </summary>
        ITableRow ITable.this[int id]
        {
            get { return NullableRow.Instance; }
        }

        /// <summary>
        /// Rows cannot be added to the container; any call throws NotSupportedException, because
        /// rows belong in the nested tables.
        /// </summary>
        void ITable.AddRow(object row)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws rather than answering false, so a caller probing membership through ITable gets
        /// an exception, not a miss.
        /// </summary>
        bool ITable.ContainsRow(int id)
        {
            throw new NotSupportedException();
        }
        //================================================
        #region Accessor
        //------------------------------------------------
        public BetSettingTable BetSetting
        {
            // The ?? caches only a non-null result. If GetTable returns null, the field stays null
            // and the next read asks TableManager again; if it returns another table type, the
            // cast throws InvalidCastException. A new table needs a matching field, accessor and
            // "#slot_008#" key here.
            get { return _betSetting ?? (_betSetting = (BetSettingTable)TableManager.GetTable("#slot_008#bet_setting")); }
        }
        //------------------------------------------------
        public FixedTable Fixed
        {
            get { return _fixed ?? (_fixed = (FixedTable)TableManager.GetTable("#slot_008#fixed")); }
        }
        //------------------------------------------------
        public SymbolTable Symbol
        {
            get { return _symbol ?? (_symbol = (SymbolTable)TableManager.GetTable("#slot_008#symbol")); }
        }
        //------------------------------------------------
        public PayTable Pay
        {
            get { return _pay ?? (_pay = (PayTable)TableManager.GetTable("#slot_008#pay")); }
        }
        //------------------------------------------------
        public LineTable Line
        {
            get { return _line ?? (_line = (LineTable)TableManager.GetTable("#slot_008#line")); }
        }
        //------------------------------------------------
        public WheelFormTable WheelForm
        {
            get { return _wheelForm ?? (_wheelForm= (WheelFormTable)TableManager.GetTable("#slot_008#wheel_form")); }
        }
        //------------------------------------------------
        public WheelClientTable WheelClient
        {
            get { return _wheelClient ?? (_wheelClient= (WheelClientTable)TableManager.GetTable("#slot_008#wheel_client")); }
        }
        //------------------------------------------------
        public StringRuleTable StringRule
        {
            get { return _stringRule ?? (_stringRule= (StringRuleTable)TableManager.GetTable("#slot_008#string_rule")); }
        }
        #endregion Accessor
    }
    #endregion
    #region TableRow

public partial class Slot008Table
{
	//-------------------------------
	#region BetSetting
	public class BetSettingTable : TableBase<BetSettingTable.Row>
	{
		/// <summary>
		/// Id sits at JsonName index 0 and the other two properties at 1 and 2, so a new property
		/// would take index 3.
		/// </summary>
		public class Row : TableRowBase
		{
			[JsonName(0)]public override int Id { get; set; }
			[JsonName(1)]public Json BetShow { get; set; }
			[JsonName(2)]public int BetSpecail { get; set; }
		}
	}
	#endregion BetSetting
	//-------------------------------
	//-------------------------------
	#region Fixed
	public class FixedTable : TableBase<FixedTable.Row>
	{
		public class Row : TableRowBase
		{
			[JsonName(0)]public override int Id { get; set; }
			[JsonName(1)] public float BValue { get; set; }
			[JsonName(2)] public string BName { get; set; }
			[JsonName(3)] public float CValue { get; set; }
			[JsonName(4)] public string CName { get; set; }
		}
	}
	#endregion Fixed
	//-------------------------------
	//-------------------------------
	#region Symbol
	public class SymbolTable : TableBase<SymbolTable.Row>
	{
		public class Row : TableRowBase
		{
			[JsonName(0)]public override int Id { get; set; }
			[JsonName(1)] public int PicIndex { get; set; }
			[JsonName(2)] public int SameShift { get; set; }
		}
	}
	#endregion Symbol
	//-------------------------------
	//-------------------------------
	#region Pay
	public class PayTable : TableBase<PayTable.Row>
	{
		public class Row : TableRowBase
		{
			[JsonName(0)]public override int Id { get; set; }
            /// <summary>
            /// Pay columns X1 to X5 are ints at indices 1 to 5, so a fractional value such as 0.5
            /// cannot be held.
            /// </summary>
            [JsonName(1)] public int X1 { get; set; }
            [JsonName(2)] public int X2 { get; set; }
            [JsonName(3)] public int X3 { get; set; }
            [JsonName(4)] public int X4 { get; set; }
            [JsonName(5)] public int X5 { get; set; }
		}
	}
	#endregion Pay
	//-------------------------------
	//-------------------------------
	#region Line
	public class LineTable : TableBase<LineTable.Row>
	{
		public class Row : TableRowBase
		{
			[JsonName(0)]public override int Id { get; set; }
			[JsonName(1)] public int LineId { get; set; }
		}
	}
	#endregion Line
	//-------------------------------
	//-------------------------------
	#region WheelForm
	public class WheelFormTable : TableBase<WheelFormTable.Row>
	{
		/// <summary>
		/// Rows carry only the Id at index 0, so this table records which ids exist and nothing
		/// more.
		/// </summary>
		public class Row : TableRowBase
		{
			[JsonName(0)]public override int Id { get; set; }
		}
	}
	#endregion WheelForm
	//-------------------------------
	//-------------------------------
	#region WheelClient
	public class WheelClientTable : TableBase<WheelClientTable.Row>
	{
		public class Row : TableRowBase
		{
			[JsonName(0)]public override int Id { get; set; }
			[JsonName(1)] public Json SymbolList { get; set; }
		}
	}
	#endregion WheelClient
	//-------------------------------
	//-------------------------------
	#region StringRule
	public class StringRuleTable : TableBase<StringRuleTable.Row>
	{
		public class Row : TableRowBase
		{
			[JsonName(0)]public override int Id { get; set; }
			[JsonName(1)] public string MsgEn { get; set; }
			[JsonName(2)] public string MsgCh { get; set; }
		}
	}
	#endregion StringRule
	//-------------------------------
}
#endregion Scripts/Common/Settings/Tables/V3/Slot008/Slot008Table.cs

#region Scripts/Common/Settings/Tables/V3/Slot008/Slot008WheelTable.cs
public partial class Slot008Table
{
    /// <summary>
    /// Unlike the other nested tables, WheelTable does not derive from TableBase, its Row has no
    /// members, and Slot008Table keeps no field or accessor for it.
    /// </summary>
    public class WheelTable
    {
        //------------------------------------------------
        public class Row
        {
        }
    }
}
#endregion Scripts/Common/Settings/Tables/V3/Slot008/Slot008WheelTable.cs
}
