/*
 * Holds the Inspector-assigned UI references for a player's tower seat, plus two small data
 * carriers used by tower animations and weapon skills. TowerAniInfo is built by bullets when they
 * leave and is passed through the TOWER_ANI_END event together with the shooter index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Casino.Fish
{
	/// <summary>
	/// Serializable lets Unity show and save these fields when a TowerInfo is used as a field on a
	/// component, so the references are set in the Inspector.
	/// </summary>
	[System.Serializable]
	public class TowerInfo
	{
		[HeavyDutyInspector.Comment("最上層", HeavyDutyInspector.CommentType.Info)]
		public GameObject UIMain;

		[HeavyDutyInspector.Comment("WAIT", HeavyDutyInspector.CommentType.Info)]
		public GameObject UIWait;

		[HeavyDutyInspector.Comment("Info", HeavyDutyInspector.CommentType.Info)]
		public GameObject UIInfo;

		[HeavyDutyInspector.Comment("UISkill", HeavyDutyInspector.CommentType.Info)]
		public GameObject UISkill;

		[HeavyDutyInspector.Comment("GetScore", HeavyDutyInspector.CommentType.Info)]
		public GameObject GetScore;

		[HeavyDutyInspector.Comment("UIHighestMultiple", HeavyDutyInspector.CommentType.Info)]
		public GameObject UIHighestMultiple;

		[HeavyDutyInspector.Comment("UITimeCount", HeavyDutyInspector.CommentType.Info)]
		public GameObject UITimeCount;

		[HeavyDutyInspector.Comment("POS", HeavyDutyInspector.CommentType.Info)]
		public GameObject TowerPoints;

		[HeavyDutyInspector.Comment("BgMy", HeavyDutyInspector.CommentType.Info)]
		public GameObject BgMy;

		[HeavyDutyInspector.Comment("BgOther", HeavyDutyInspector.CommentType.Info)]
		public GameObject BgOther;

		[HeavyDutyInspector.Comment("1P", HeavyDutyInspector.CommentType.Info)]
		public Text TxPlayer;

		[HeavyDutyInspector.Comment("BetMoney", HeavyDutyInspector.CommentType.Info)]
		public Text TxBetMoney;

		[HeavyDutyInspector.Comment("Money", HeavyDutyInspector.CommentType.Info)]
		public Text TxMoney;

		[HeavyDutyInspector.Comment("Bonus", HeavyDutyInspector.CommentType.Info)]
		public Text TxBonus;

		[HeavyDutyInspector.Comment("NameMyself", HeavyDutyInspector.CommentType.Info)]
		public Text TxNameMyself;

		[HeavyDutyInspector.Comment("NameOther", HeavyDutyInspector.CommentType.Info)]
		public Text TxNameOther;

		[HeavyDutyInspector.Comment("玩家頭像", HeavyDutyInspector.CommentType.Info)]
		public Image ImgHead;

		[HeavyDutyInspector.Comment("FB好友頭像", HeavyDutyInspector.CommentType.Info)]
		public RawImage UIFBHead;

		[HeavyDutyInspector.Comment("UpBtn", HeavyDutyInspector.CommentType.Info)]
		public Button BtnUp;

		[HeavyDutyInspector.Comment("DownBtn", HeavyDutyInspector.CommentType.Info)]
		public Button BtnDown;

		[HeavyDutyInspector.Comment("SwitchBtn", HeavyDutyInspector.CommentType.Info)]
		public Button BtnSwitch;

		public TowerInfo()
		{
		}
	}

	/// <summary>
	/// Payload for tower animation events; its setters are private, so the values are fixed once it
	/// is built.
	/// </summary>
	public class TowerAniInfo
	{
		public int Bet
		{
			get;
			private set;
		}

		public double Money
		{
			get;
			private set;
		}

		public int FishBodyId
		{
			get;
			private set;
		}

		/// <summary>
		/// May be null; the bullets in this program pass null here.
		/// </summary>
		public WeaponSkillData SkillData
		{
			get;
			private set;
		}

		/// <summary>
		/// Parameters come in a different order from the properties: TowerAniInfo(500, 0, null,
		/// 999487d) gives Bet 500, FishBodyId 0, SkillData null and Money 999487.
		/// </summary>
		public TowerAniInfo(int bet, int fBody, WeaponSkillData skillData, double money)
		{
			this.Bet = bet;
			this.FishBodyId = fBody;
			this.SkillData = skillData;
			this.Money = money;
		}
	}

	/// <summary>
	/// Pairs a weapon type with a fish table id; unlike TowerAniInfo, both values can be changed
	/// after construction.
	/// </summary>
	public class WeaponSkillData
	{
		public int WType
		{
			get;
			set;
		}

		public int fishTableId
		{
			get;
			set;
		}

		public WeaponSkillData(int wtype, int fTableid)
		{
			this.WType = wtype;
			this.fishTableId = fTableid;
		}
	}
}
