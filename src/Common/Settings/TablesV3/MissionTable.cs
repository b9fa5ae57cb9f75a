/*
 * Groups four mission sub-tables behind one object that is not itself a row table. Its ITable
 * members return the shared empty row for any id and refuse adds and lookups by throwing
 * NotSupportedException. Each sub-table is fetched from TableManager by its key on first access
 * and then cached in a private field. The newbie sub-table maps a level from 1 to 7 onto one of
 * seven groups of title, tip, icon and reward columns. It turns the string ids into text through
 * CSSettingsV3.String and the reward Json into a resource item through CSResource.
 */
namespace Common.Settings.TablesV3
{
	using System;
	using Common.Resource;
	using Engine.TableV3;

	public class MissionTable : ITable
	{
		#region ITable

		/// <summary>
		/// Every id, present or not, yields NullableRow.Instance, so code that indexes this
		/// container through ITable gets an empty row rather than an exception.
		/// </summary>
		ITableRow ITable.this[int id]
		{
			get
			{
				return NullableRow.Instance;
			}
		}

		/// <summary>
		/// Rows cannot be added to the container itself; the rows live in the sub-tables returned
		/// by TableManager.
		/// </summary>
		void ITable.AddRow(object row)
		{
			throw new NotSupportedException();
		}

		bool ITable.ContainsRow(int id)
		{
			throw new NotSupportedException();
		}

		#endregion

		public NewbieTable Newbie
		{
			// The ?? only caches a non-null result, so a null from TableManager makes the lookup
			// repeat on every access; a table of another type makes the cast throw
			// InvalidCastException.
			get { return _newbie ?? (_newbie = (NewbieTable)TableManager.GetTable("#mission#newbie")); }
		}

		public IconTable Icon
		{
			get { return _icon ?? (_icon = (IconTable)TableManager.GetTable("#mission#icon")); }
		}

		public GeneralTable General
		{
			get { return _general ?? (_general = (GeneralTable)TableManager.GetTable("#mission#general")); }
		}

		public GeneralWeekTable GeneralWeek
		{
			get { return _generalWeek ?? (_generalWeek = (GeneralWeekTable)TableManager.GetTable("#mission#general_week")); }
		}

		/// <summary>
		/// Backing fields for the lazy properties above; each stays null until its property is
		/// first read.
		/// </summary>
		private NewbieTable _newbie;
		private IconTable _icon;
		private GeneralTable _general;
		private GeneralWeekTable _generalWeek;

		public class NewbieTable : TableBase<NewbieTable.Row>
		{
			#region Row

			/// <summary>
			/// Columns repeat in groups of four per level: level n uses JSON indices 4n-3 to 4n for
			/// title, tip, icon and reward, so level 3 reads indices 9 to 12.
			/// </summary>
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }

				[JsonName(1)]
				public int Lv1Title { get; set; }

				[JsonName(2)]
				public int Lv1Tip { get; set; }

				[JsonName(3)]
				public int Lv1Icon { get; set; }

				[JsonName(4)]
				public Json Lv1Reward { get; set; }

				[JsonName(5)]
				public int Lv2Title { get; set; }

				[JsonName(6)]
				public int Lv2Tip { get; set; }

				[JsonName(7)]
				public int Lv2Icon { get; set; }

				[JsonName(8)]
				public Json Lv2Reward { get; set; }

				[JsonName(9)]
				public int Lv3Title { get; set; }

				[JsonName(10)]
				public int Lv3Tip { get; set; }

				[JsonName(11)]
				public int Lv3Icon { get; set; }

				[JsonName(12)]
				public Json Lv3Reward { get; set; }

				[JsonName(13)]
				public int Lv4Title { get; set; }

				[JsonName(14)]
				public int Lv4Tip { get; set; }

				[JsonName(15)]
				public int Lv4Icon { get; set; }

				[JsonName(16)]
				public Json Lv4Reward { get; set; }

				[JsonName(17)]
				public int Lv5Title { get; set; }

				[JsonName(18)]
				public int Lv5Tip { get; set; }

				[JsonName(19)]
				public int Lv5Icon { get; set; }

				[JsonName(20)]
				public Json Lv5Reward { get; set; }

				[JsonName(21)]
				public int Lv6Title { get; set; }

				[JsonName(22)]
				public int Lv6Tip { get; set; }

				[JsonName(23)]
				public int Lv6Icon { get; set; }

				[JsonName(24)]
				public Json Lv6Reward { get; set; }

				[JsonName(25)]
				public int Lv7Title { get; set; }

				[JsonName(26)]
				public int Lv7Tip { get; set; }

				[JsonName(27)]
				public int Lv7Icon { get; set; }

				[JsonName(28)]
				public Json Lv7Reward { get; set; }

				/// <summary>
				/// Picks the title string id for the level. A level outside 1 to 7 leaves the id at
				/// 0, and a stored id of 0 also returns an empty string instead of doing a string
				/// table lookup.
				/// </summary>
				public string GetTitle(int level)
				{
					int titleId = 0;

					switch (level)
					{
						case 1: titleId = Lv1Title; break;
						case 2: titleId = Lv2Title; break;
						case 3: titleId = Lv3Title; break;
						case 4: titleId = Lv4Title; break;
						case 5: titleId = Lv5Title; break;
						case 6: titleId = Lv6Title; break;
						case 7: titleId = Lv7Title; break;
					}

					if (titleId == 0)
						return string.Empty;

					// For example, level 2 with Lv2Title set to 1001 returns
					// CSSettingsV3.String.Get(1001).
					return CSSettingsV3.String.Get(titleId);
				}

				/// <summary>
				/// Same scheme as GetTitle over the tip columns: an unknown level or a zero id
				/// gives an empty string.
				/// </summary>
				public string GetTip(int level)
				{
					int titleId = 0;

					switch (level)
					{
						case 1: titleId = Lv1Tip; break;
						case 2: titleId = Lv2Tip; break;
						case 3: titleId = Lv3Tip; break;
						case 4: titleId = Lv4Tip; break;
						case 5: titleId = Lv5Tip; break;
						case 6: titleId = Lv6Tip; break;
						case 7: titleId = Lv7Tip; break;
					}

					if (titleId == 0)
						return string.Empty;

					return CSSettingsV3.String.Get(titleId);
				}

				/// <summary>
				/// Converts the chosen level's reward Json through CSResource; a level outside 1 to
				/// 7 returns null instead of a resource item.
				/// </summary>
				public IResourceItem GetReward(int level)
				{
					switch (level)
					{
						case 1: return CSResource.GetResoureItemFromServerPackage(Lv1Reward);
						case 2: return CSResource.GetResoureItemFromServerPackage(Lv2Reward);
						case 3: return CSResource.GetResoureItemFromServerPackage(Lv3Reward);
						case 4: return CSResource.GetResoureItemFromServerPackage(Lv4Reward);
						case 5: return CSResource.GetResoureItemFromServerPackage(Lv5Reward);
						case 6: return CSResource.GetResoureItemFromServerPackage(Lv6Reward);
						case 7: return CSResource.GetResoureItemFromServerPackage(Lv7Reward);
					}

					return null;
				}

				/// <summary>
				/// Returns the raw icon id for the level, or 0 when the level is outside 1 to 7;
				/// unlike the text getters it does not resolve the id any further.
				/// </summary>
				public int GetIconId(int level)
				{
					switch (level)
					{
						case 1: return Lv1Icon;
						case 2: return Lv2Icon;
						case 3: return Lv3Icon;
						case 4: return Lv4Icon;
						case 5: return Lv5Icon;
						case 6: return Lv6Icon;
						case 7: return Lv7Icon;
					}

					return 0;
				}
			}

			#endregion
		}

		/// <summary>
		/// Each row maps an id to a file name at column 1 and an integer version at column 2.
		/// </summary>
		public class IconTable : TableBase<IconTable.Row>
		{
			#region Row

			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }

				// 檔案名稱
				[JsonName(1)]
				public string FileName { get; set; }

				// 檔案版本
				[JsonName(2)]
				public int Version { get; set; }
			}

			#endregion
		}

		public class GeneralTable : TableBase<GeneralTable.Row>
		{
			#region Row

			/// <summary>
			/// Cond stays raw Json and String holds an integer id, not text; nothing in this row
			/// resolves either of them.
			/// </summary>
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }

				// 條件類型
				[JsonName(1)]
				public int Type { get; set; }

				// 條件
				[JsonName(2)]
				public Json Cond { get; set; }

				// 任務文字
				[JsonName(3)]
				public int String { get; set; }
			}

			#endregion
		}

		public class GeneralWeekTable : TableBase<GeneralWeekTable.Row>
		{
			#region Row

			/// <summary>
			/// Condition and Reward are plain integers here, not Json as Cond is in GeneralTable.
			/// </summary>
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }

				// 條件
				[JsonName(1)]
				public int Condition { get; set; }

				// 獎勵
				[JsonName(2)]
				public int Reward { get; set; }
			}

			#endregion
		}
	}
}
