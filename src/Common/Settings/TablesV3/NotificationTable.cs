/*
 * Holds notification rows whose titles and contents are stored as string ids. Each row has two
 * alternative title and content pairs, chosen by a flag and resolved to text through the shared
 * string table.
 */
namespace Common.Settings.TablesV3
{
	using System;
	using Common.Resource;
	using Engine.TableV3;

	using CSTable = Common.Settings.CSSettingsV3;

	public class NotificationTable : TableBase<NotificationTable.Row>
	{
		// 通知狀態類型
		public enum Type
		{
			// 新通知 轉輪
			WheelAward = 1,

			// 新通知 每小時
			HourAward = 2,

			// 新通知 每小時(付費)
			HourAward_Payment = 3,
		}

		#region Row

		public class Row : TableRowBase
		{
			// 編號
			[JsonName(0)]
			public override int Id { get; set; }

			// 推播類型
			[JsonName(1)]
			public int Type { get; set; }

			// 即時報酬
			[JsonName(2)]
			public int Immediate { get; set; }

			// 時效
			[JsonName(3)]
			public Json Timing { get; set; }

			// 推播抬頭1
			[JsonName(4)]
			public int Title1 { get; set; }

			// 推播文字1
			[JsonName(5)]
			public int Content1 { get; set; }

			// 推播抬頭2
			[JsonName(6)]
			public int Title2 { get; set; }

			// 推播文字2
			[JsonName(7)]
			public int Content2 { get; set; }

			/// <summary>
			/// Ids of 0 or below mean no text and return an empty string without a lookup.
			/// </summary>
			private string GetStr(int id)
			{
				return id > 0 ? CSTable.String.Get(id) : string.Empty;
			}

			/// <summary>
			/// isLegal true selects Title1 and false selects Title2; GetContent follows the same
			/// rule with Content1 and Content2.
			/// </summary>
			public string GetTitle(bool isLegal)
			{
				return GetStr(isLegal ? Title1 : Title2);
			}

			public string GetContent(bool isLegal)
			{
				return GetStr(isLegal ? Content1 : Content2);
			}
		}

		#endregion
	}
}
