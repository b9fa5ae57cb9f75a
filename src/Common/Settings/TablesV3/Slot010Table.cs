/*
 * Collects eleven configuration tables under keys of the form "#slot_010#<name>". Each is fetched
 * from TableManager on first access, cast to its nested type and cached for every later read.
 * Alongside tables shaped like those of Slot008Table and Slot009Table, it adds a wheel table, two
 * bonus tables and extra symbol columns. As an ITable, it stores no rows itself: id lookups give
 * NullableRow.Instance, while adding and membership checks throw NotSupportedException. Each
 * nested Row lists its properties by JsonName index, starting with Id at 0.
 */
using System;
using Engine.TableV3;

namespace Common.Settings.TablesV3
{
    #region TableClass
    public partial class Slot010Table : ITable
    {
        #region Definition
        private BetSettingTable     _betSetting;
        private FixedTable          _fixed;
        private SymbolTable         _symbol;
        private PayTable            _pay;
        private LineTable           _line;
		private WheelFormTable      _wheelForm;
        /// <summary>
        /// _wheel, _bonusSymbol and _bonusWheel follow the same fill-on-first-read rule as the
        /// other fields; a field left null means the next read fetches again.
        /// </summary>
        private WheelTable          _wheel;
        private WheelClientTable    _wheelClient;
        private StringRuleTable     _stringRule;
        private BonusSymbolTable    _bonusSymbol;
        private BonusWheelTable     _bonusWheel;
        #endregion Definition
        /// <summary>
        /// Any id, valid or not, maps to the single NullableRow.Instance, so ITable reads through
        /// this class never reach sub-table data.
        /// </summary>
        ITableRow ITable.this[int id]
        {
            get { return NullableRow.Instance; }
        }

        /// <summary>
        /// Throws NotSupportedException on every call; rows must go into one of the eleven nested
        /// tables.
        /// </summary>
        void ITable.AddRow(object row)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws as well, so ITable code must not ask this container whether it holds an id.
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
            get { return _betSetting ?? (_betSetting = (BetSettingTable)TableManager.GetTable("#slot_010#bet_setting")); }
        }
        //------------------------------------------------
        public FixedTable Fixed
        {
            get { return _fixed ?? (_fixed = (FixedTable)TableManager.GetTable("#slot_010#fixed")); }
        }
        //------------------------------------------------
        public SymbolTable Symbol
        {
            get { return _symbol ?? (_symbol = (SymbolTable)TableManager.GetTable("#slot_010#symbol")); }
        }
        //------------------------------------------------
        public PayTable Pay
        {
            get { return _pay ?? (_pay = (PayTable)TableManager.GetTable("#slot_010#pay")); }
        }
        //------------------------------------------------
        public LineTable Line
        {
            get { return _line ?? (_line = (LineTable)TableManager.GetTable("#slot_010#line")); }
        }
        //------------------------------------------------
        public WheelFormTable WheelForm
        {
            get { return _wheelForm ?? (_wheelForm= (WheelFormTable)TableManager.GetTable("#slot_010#wheel_form")); }
        }
        //------------------------------------------------
        public WheelTable Wheel
        {
            // Unlike the empty WheelTable types nested in Slot008Table and Slot009Table, this
            // WheelTable derives from TableBase, so the cast after GetTable("#slot_010#wheel") can
            // succeed. A null result is not cached and is fetched again on the next read.
            get { return _wheel ?? (_wheel= (WheelTable)TableManager.GetTable("#slot_010#wheel")); }
        }
        //------------------------------------------------
        public WheelClientTable WheelClient
        {
            get { return _wheelClient ?? (_wheelClient= (WheelClientTable)TableManager.GetTable("#slot_010#wheel_client")); }
        }
        //------------------------------------------------
        public StringRuleTable StringRule
        {
            get { return _stringRule ?? (_stringRule= (StringRuleTable)TableManager.GetTable("#slot_010#string_rule")); }
        }
        //------------------------------------------------
        public BonusSymbolTable BonusSymbol
        {
            // The bonus tables use keys ending in bonus_symbol and bonus_wheel. Changing either
            // key here without a matching TableManager entry leaves the accessor with whatever
            // GetTable returns for the new key.
            get { return _bonusSymbol ?? (_bonusSymbol= (BonusSymbolTable)TableManager.GetTable("#slot_010#bonus_symbol")); }
        }
        //------------------------------------------------
        public BonusWheelTable BonusWheel
        {
            get { return _bonusWheel ?? (_bonusWheel= (BonusWheelTable)TableManager.GetTable("#slot_010#bonus_wheel")); }
        }
        #endregion Accessor
    }
    #endregion

    public partial class Slot010Table
	{
		//-------------------------------
		#region BetSetting
		public class BetSettingTable : TableBase<BetSettingTable.Row>
		{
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
				/// <summary>
				/// Symbol rows extend the three columns shared with the other slot tables: a Json
				/// ContinuousPic at index 3, and PicNext and PicPrev ints at 4 and 5. A further
				/// column would take index 6.
				/// </summary>
				[JsonName(3)] public Json ContinuousPic { get; set; }
				[JsonName(4)] public int PicNext { get; set; }
				[JsonName(5)] public int PicPrev { get; set; }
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
			    /// Pay columns X1 to X5 are ints, so a value like 0.5 cannot be held, unlike the
			    /// float pay rows of Slot009Table.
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
			public class Row : TableRowBase
			{
				[JsonName(0)]public override int Id { get; set; }
			}
		}
		#endregion WheelForm
		//-------------------------------
		//-------------------------------
		#region Wheel
		public class WheelTable : TableBase<WheelTable.Row>
		{
			/// <summary>
			/// Wheel rows hold only their Id, at index 0.
			/// </summary>
			public class Row : TableRowBase
			{
				[JsonName(0)]public override int Id { get; set; }
			}
		}
		#endregion Wheel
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
		//-------------------------------
		#region BonusSymbol
		public class BonusSymbolTable : TableBase<BonusSymbolTable.Row>
		{
			public class Row : TableRowBase
			{
				[JsonName(0)]public override int Id { get; set; }
				/// <summary>
				/// PicIdx and BgIdx sit at indices 1 and 2, after the Id.
				/// </summary>
				[JsonName(1)] public int PicIdx { get; set; }
				[JsonName(2)] public int BgIdx { get; set; }
			}
		}
		#endregion BonusSymbol
		//-------------------------------
		//-------------------------------
		#region BonusWheel
		public class BonusWheelTable : TableBase<BonusWheelTable.Row>
		{
			public class Row : TableRowBase
			{
				[JsonName(0)]public override int Id { get; set; }
				/// <summary>
				/// Mirrors the WheelClient row layout, an Id plus one Json SymbolList at index 1,
				/// so the same Json handling fits both tables.
				/// </summary>
				[JsonName(1)] public Json SymbolList { get; set; }
			}
		}
		#endregion BonusWheel
		//-------------------------------
	}
}
