using System;
using System.Collections.Generic;
using Engine.TableV3;
using JsonList = System.Collections.Generic.List<object>;

namespace Common.Settings.TablesV3
{
	/// <summary>
	/// Groups the slot_050 tables behind one object. It implements ITable but holds no rows of its
	/// own, so rows are reached only through the typed properties below.
	/// </summary>
	public class Slot050Table : ITable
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
			}
		}
		public class FreeInfoTable : TableBase<FreeInfoTable.Row>
		{
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }
				[JsonName(1)]
				public int Rows { get; set; }
				[JsonName(2)]
				public int Spins { get; set; }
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
		public class WheelTable : TableBase<WheelTable.Row>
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

		BetSettingTable _betSetting;
		FixedTable _fixed;
		SymbolTable _symbol;
		PayTable _pay;
		FreeInfoTable _freeInfo;
		WheelFormTable _wheelForm;
		WheelTable _wheel;
		WheelClientTable _wheelClient;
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
		/// throw InvalidCastException. Every key here must keep the "#slot_050#" prefix.
		/// </summary>
		public BetSettingTable BetSetting { get { return _betSetting ?? (_betSetting = (BetSettingTable)TableManager.GetTable("#slot_050#bet_setting")); } }
		public FixedTable Fixed { get { return _fixed ?? (_fixed = (FixedTable)TableManager.GetTable("#slot_050#fixed")); } }
		public SymbolTable Symbol { get { return _symbol ?? (_symbol = (SymbolTable)TableManager.GetTable("#slot_050#symbol")); } }
		public PayTable Pay { get { return _pay ?? (_pay = (PayTable)TableManager.GetTable("#slot_050#pay")); } }
		public FreeInfoTable FreeInfo { get { return _freeInfo ?? (_freeInfo = (FreeInfoTable)TableManager.GetTable("#slot_050#free_info")); } }
		public WheelFormTable WheelForm { get { return _wheelForm ?? (_wheelForm = (WheelFormTable)TableManager.GetTable("#slot_050#wheel_form")); } }
		public WheelTable Wheel { get { return _wheel ?? (_wheel = (WheelTable)TableManager.GetTable("#slot_050#wheel")); } }
		public WheelClientTable WheelClient { get { return _wheelClient ?? (_wheelClient = (WheelClientTable)TableManager.GetTable("#slot_050#wheel_client")); } }
	}
}
