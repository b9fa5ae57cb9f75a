using System;
using System.Collections.Generic;
using Engine.TableV3;
using JsonList = System.Collections.Generic.List<object>;

namespace Common.Settings.TablesV3
{
	/// <summary>
	/// Groups the slot_052 tables; of these three holders, only this one has a StringRule table. It
	/// holds no rows itself.
	/// </summary>
	public class Slot052Table : ITable
	{
		public class BetSettingTable : TableBase<BetSettingTable.Row>
		{
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }
				[JsonName(1)]
				public Json BetShow { get; set; }
				[JsonName(2)]
				public int BetSpecail { get; set; }
			}
		}
		public class FixedTable : TableBase<FixedTable.Row>
		{
			public class Row : TableRowBase
			{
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
			}
		}
		public class SymbolTable : TableBase<SymbolTable.Row>
		{
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }
				[JsonName(1)]
				public int PicIndex { get; set; }
				[JsonName(2)]
				public int SameShift { get; set; }
			}
		}
		public class PayTable : TableBase<PayTable.Row>
		{
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }
				/// <summary>
				/// Pay values here are int, unlike the float pay columns of slot_050 and slot_051.
				/// Fractional pays cannot be stored, and code shared across slots must not assume
				/// float.
				/// </summary>
				[JsonName(1)]
				public int X1 { get; set; }
				[JsonName(2)]
				public int X2 { get; set; }
				[JsonName(3)]
				public int X3 { get; set; }
				[JsonName(4)]
				public int X4 { get; set; }
				[JsonName(5)]
				public int X5 { get; set; }
			}
		}
		public class LineTable : TableBase<LineTable.Row>
		{
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }
				[JsonName(1)]
				public int LineId { get; set; }
			}
		}
		public class WheelFormTable : TableBase<WheelFormTable.Row>
		{
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }
			}
		}
		public class WheelClientTable : TableBase<WheelClientTable.Row>
		{
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }
				[JsonName(1)]
				public Json SymbolList { get; set; }
			}
		}
		public class StringRuleTable : TableBase<StringRuleTable.Row>
		{
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }
				[JsonName(1)]
				public string MsgEn { get; set; }
				[JsonName(2)]
				public string MsgCh { get; set; }
			}
		}

		BetSettingTable _betSetting;
		FixedTable _fixed;
		SymbolTable _symbol;
		PayTable _pay;
		LineTable _line;
		WheelFormTable _wheelForm;
		WheelClientTable _wheelClient;
		StringRuleTable _stringRule;
		/// <summary>
		/// Any id yields NullableRow.Instance, never a real row or an exception, so a lookup
		/// through ITable cannot tell a missing id from a present one.
		/// </summary>
		ITableRow ITable.this[int id] { get { return NullableRow.Instance; } }
		/// <summary>
		/// Adding or probing rows through ITable always throws NotSupportedException.
		/// </summary>
		void ITable.AddRow(object row) { throw new NotSupportedException(); }
		bool ITable.ContainsRow(int id) { throw new NotSupportedException(); }
		/// <summary>
		/// Each property loads its table on first use and caches it. If GetTable returns null, the
		/// field stays null and the next access asks again; a table of another type makes the cast
		/// throw InvalidCastException. Every key here must keep the "#slot_052#" prefix.
		/// </summary>
		public BetSettingTable BetSetting { get { return _betSetting ?? (_betSetting = (BetSettingTable)TableManager.GetTable("#slot_052#bet_setting")); } }
		public FixedTable Fixed { get { return _fixed ?? (_fixed = (FixedTable)TableManager.GetTable("#slot_052#fixed")); } }
		public SymbolTable Symbol { get { return _symbol ?? (_symbol = (SymbolTable)TableManager.GetTable("#slot_052#symbol")); } }
		public PayTable Pay { get { return _pay ?? (_pay = (PayTable)TableManager.GetTable("#slot_052#pay")); } }
		public LineTable Line { get { return _line ?? (_line = (LineTable)TableManager.GetTable("#slot_052#line")); } }
		public WheelFormTable WheelForm { get { return _wheelForm ?? (_wheelForm = (WheelFormTable)TableManager.GetTable("#slot_052#wheel_form")); } }
		public WheelClientTable WheelClient { get { return _wheelClient ?? (_wheelClient = (WheelClientTable)TableManager.GetTable("#slot_052#wheel_client")); } }
		public StringRuleTable StringRule { get { return _stringRule ?? (_stringRule = (StringRuleTable)TableManager.GetTable("#slot_052#string_rule")); } }
	}
}
