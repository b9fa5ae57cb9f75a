/*
 * Groups four roulette sub-tables behind a container whose ITable members yield an empty row for
 * every id and throw NotSupportedException for adds and lookups. Each sub-table is fetched from
 * TableManager by key on first access and cached. The string sub-table picks a message column by
 * language, taken either from LoginData or from a value the caller passes in.
 */
namespace Common.Settings.TablesV3
{
	using System;
	using Engine.TableV3;
	using Engine.GameDatas;
	using Common.Data;

	public class RouletteTable : ITable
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

		public FixedRouletteTable FixedRoulette
		{
			// As in the other accessors, only a non-null result is cached, and a table of another
			// type makes the cast throw InvalidCastException.
			get { return _fixedRoulette ?? (_fixedRoulette = (FixedRouletteTable)TableManager.GetTable("#roulette#fixed_Roulette")); }
		}

		public OddsTable Odds
		{
			get { return _odds ?? (_odds = (OddsTable)TableManager.GetTable("#roulette#odds")); }
		}

		public StringRouletteTable StringRoulette
		{
			get { return _stringRoulette ?? (_stringRoulette = (StringRouletteTable)TableManager.GetTable("#roulette#string_Roulette")); }
		}

		public PathTable Path
		{
			get { return _path ?? (_path = (PathTable)TableManager.GetTable("#roulette#path")); }
		}

		private FixedRouletteTable _fixedRoulette;
		private OddsTable _odds;
		private StringRouletteTable _stringRoulette;
		private PathTable _path;

		public class FixedRouletteTable : TableBase<FixedRouletteTable.Row>
		{
			#region Row

			/// <summary>
			/// Value is a float, unlike the Json combination and float Pay held by OddsTable rows.
			/// </summary>
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }

				// 機率
				[JsonName(1)]
				public float Value { get; set; }
			}

			#endregion
		}

		public class OddsTable : TableBase<OddsTable.Row>
		{
			#region Row

			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }

				// 轉輪圖示組合
				[JsonName(1)]
				public Json Value { get; set; }

				// 倍率
				[JsonName(2)]
				public float Pay { get; set; }
			}

			#endregion
		}

		public class StringRouletteTable : TableBase<StringRouletteTable.Row>
		{
			/// <summary>
			/// Reads the current language from LoginData and delegates to the overload below.
			/// </summary>
			public string Get(int id)
			{
				return Get(GameDatasManager.Get<LoginData>().Language, id);
			}

			/// <summary>
			/// Only zn_tw, en and zn_ch map to a column; any other language returns "Unknown"
			/// instead of a row value.
			/// </summary>
			public string Get(Language language, int id)
			{
				switch (language)
				{
					case Language.zn_tw: return this[id].MsgZnTw;
					case Language.en: return this[id].MsgEn;
					case Language.zn_ch: return this[id].MsgZnCh;
				}

				return "Unknown";
			}

			#region Row

			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }

				[JsonName(1)]
				public string MsgEn { get; set; }

				[JsonName(2)]
				public string MsgZnTw { get; set; }

				[JsonName(3)]
				public string MsgZnCh { get; set; }

				/// <summary>
				/// Builds the key "msg_" plus TableManager.Language and casts whatever the row
				/// indexer returns for it to string. This takes the language from TableManager,
				/// whereas Get takes it from LoginData or the caller.
				/// </summary>
				public string Msg
				{
					get
					{
						return (string)this["msg_" + TableManager.Language];
					}
				}
			}

			#endregion
		}

		public class PathTable : TableBase<PathTable.Row>
		{
			#region Row

			/// <summary>
			/// Num holds a cell count as an integer.
			/// </summary>
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }

				// 格數
				[JsonName(1)]
				public int Num { get; set; }
			}

			#endregion
		}
	}
}
