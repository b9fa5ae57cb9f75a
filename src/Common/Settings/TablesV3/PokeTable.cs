/*
 * Groups two card sub-tables behind a container whose ITable members return an empty row for every
 * id and throw NotSupportedException for adds and lookups. Each sub-table is fetched from
 * TableManager by key on first access and cached in a field.
 */
namespace Common.Settings.TablesV3
{
	using System;
	using Engine.TableV3;

	public class PokeTable : ITable
	{
		#region ITable

		ITableRow ITable.this[int id]
		{
			get
			{
				return NullableRow.Instance;
			}
		}

		void ITable.AddRow(object row)
		{
			throw new NotSupportedException();
		}

		bool ITable.ContainsRow(int id)
		{
			throw new NotSupportedException();
		}

		#endregion

		/// <summary>
		/// 轉輪遊戲中牌面資料
		/// </summary>
		public GameTable Game
		{
			// A null from TableManager is not cached, so the lookup repeats on the next access.
			get { return _game ?? (_game = (GameTable)TableManager.GetTable("#poke#game")); }
		}

		/// <summary>
		/// 轉輪遊戲中牌面規則對照資料
		/// </summary>
		public ItemTable Item
		{
			get { return _item ?? (_item = (ItemTable)TableManager.GetTable("#poke#item")); }
		}

		private GameTable _game;
		private ItemTable _item;

		public class GameTable : TableBase<GameTable.Row>
		{
			#region Row

			/// <summary>
			/// Pairs a card type and value with a reward type and quantity; the same type and value
			/// pair also appears in ItemTable rows.
			/// </summary>
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }

				// 牌type
				[JsonName(1)]
				public int Type { get; set; }

				// 牌Value
				[JsonName(2)]
				public int Value { get; set; }

				// 獎勵類型
				[JsonName(3)]
				public int RewardType { get; set; }

				// 獎勵數量
				[JsonName(4)]
				public int Quantity { get; set; }
			}

			#endregion
		}

		public class ItemTable : TableBase<ItemTable.Row>
		{
			#region Row

			/// <summary>
			/// Unopen and Last hold icon ids as integers for the unopened card and the opened card.
			/// </summary>
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }

				// 牌Type
				[JsonName(1)]
				public int Type { get; set; }

				// 牌Value
				[JsonName(2)]
				public int Value { get; set; }

				// 圖示TYPE
				[JsonName(3)]
				public int Pictype { get; set; }

				// 未開牌圖示
				[JsonName(4)]
				public int Unopen { get; set; }

				// 已開牌圖示
				[JsonName(5)]
				public int Last { get; set; }
			}

			#endregion
		}
	}
}
