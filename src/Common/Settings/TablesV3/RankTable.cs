/*
 * Maps each id to a rank, a mail reward id, and reward display data kept as raw Json.
 */
namespace Common.Settings.TablesV3
{
	using Engine.TableV3;

	public class RankTable : TableBase<RankTable.Row>
	{
		#region Row

		public class Row : TableRowBase
		{
			[JsonName(0)]
			public override int Id { get; set; }

			// 排名
			[JsonName(1)]
			public int Rank { get; set; }

			[JsonName(2)]
			public int RewardMail { get; set; }

			// 任務獎勵
			[JsonName(3)]
			public Json RewardShow { get; set; }
		}

		#endregion
	}
}
