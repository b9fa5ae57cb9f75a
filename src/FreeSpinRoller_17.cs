/*
 * Drives the free-spin reels for this slot: it lays out a 4-row by 5-column grid and tracks up to
 * 15 collected stars that raise a multiplier. ShowGetStarAni takes the star cell indices from a
 * spin result. For each star it flies an effect from the cell to the next star slot, and every
 * third star it lights a group lamp and plays the man effect. It also updates the total multiplier
 * text, and ShowStarUI reveals the star icons after a delay from a snapshot that ShowGetStarAni
 * stores. ImplementHide clears the stars and the count, and ImplementShow fills the per-group
 * multiplier labels from settings.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using Common.Settings;

public class FreeSpinRoller_17 : Roller_17
{
	[HeavyDutyInspector.Comment("蒐集的收集物們", HeavyDutyInspector.CommentType.Info)]
	public GameObject[] Star;

	[HeavyDutyInspector.Comment("收集完成的亮燈控制", HeavyDutyInspector.CommentType.Info)]
	public GameObject[] Star_get_on;

	[HeavyDutyInspector.Comment("蒐集完成動畫容器", HeavyDutyInspector.CommentType.Info)]
	public GameObject[] AniObj;

	[HeavyDutyInspector.Comment("蒐集加成文字(從1~5)", HeavyDutyInspector.CommentType.Info)]
	public Text[] AdditionText;

	[HeavyDutyInspector.Comment("蒐集加成文字總計", HeavyDutyInspector.CommentType.Info)]
	public Text TotalAdditionText;

	[HeavyDutyInspector.Comment("拿來跑飛star上去的動畫容器", HeavyDutyInspector.CommentType.Info)]
	public GameObject RunGetStarAniContent;

	/// <summary>
	/// Stars collected so far, capped at 15 by ShowGetStarAni; each completed group of three adds
	/// one settings bonus to the multiplier.
	/// </summary>
	private int _totalStars;

	/// <summary>
	/// Two-slot snapshot shared with ShowStarUI: [0] is how many stars arrived this call and [1] is
	/// the count before they were added, so the delayed reveal lights the same Star slots the
	/// flights aimed at.
	/// </summary>
	private int[] _showStar;
	protected override void SetParams()
	{
		initHatID = 48;

		RollerRowNum = 4;
		RollerColumnNum = 5;

		maskXY = new Vector2(134,-40);

		SymbolContentWH =  new Vector2[5]
		{
			new Vector2(174, 124),
			new Vector2(174, 124),
			new Vector2(174, 124),
			new Vector2(174, 124),
			new Vector2(174, 124)
		};

		SymbolWH = new Vector2[5]
		{
			new Vector2(174, 124),
			new Vector2(174, 124),
			new Vector2(174, 124),
			new Vector2(174, 124),
			new Vector2(174, 124)
		};

		SymbolContentSpaceXY = new Vector3[5]
		{
			new Vector2(0,126),
			new Vector2(0,126),
			new Vector2(0,126),
			new Vector2(0,126),
			new Vector2(0,126)
		};

		ReelXY = new Vector3[5]
		{
			new Vector2(-368,189),
			new Vector2(-184,189),
			new Vector2(0,189),
			new Vector2(184,189),
			new Vector2(368,189)
		};

		LayerNum = 2;

		//初始的不同層次的圖檔大小
		SymbolTypeInLayer = new Dictionary<int, int>()
		{
			{(int)SymbolType.JACKPOT, 2},
			{(int)SymbolType.SCATTER, 2},
			{(int)SymbolType.BIG, 2},
			{(int)SymbolType.BONUS, 2},
			{(int)SymbolType.FREE, 2},
			{(int)SymbolType.WILD, 2},

			{(int)SymbolType.JACKPOT_SS, 2},
			{(int)SymbolType.SCATTER_SS, 2},
			{(int)SymbolType.BIG_SS, 2},
			{(int)SymbolType.BONUS_SS, 2},
			{(int)SymbolType.FREE_SS, 2},
			{(int)SymbolType.WILD_SS, 2},
		};

		SymbolTypeWithWH = new Dictionary<int, Vector2>()
		{
			{(int)SymbolType.JACKPOT, new Vector2(184f,134f)},
			{(int)SymbolType.SCATTER, new Vector2(184f,134f)},
			{(int)SymbolType.BIG, new Vector2(184f,134f)},
			{(int)SymbolType.BONUS, new Vector2(184f,134f)},
			{(int)SymbolType.FREE, new Vector2(184f,134f)},
			{(int)SymbolType.WILD, new Vector2(184f,134f)},

			{(int)SymbolType.JACKPOT_SS, new Vector2(184f,134f)},
			{(int)SymbolType.SCATTER_SS, new Vector2(184f,134f)},
			{(int)SymbolType.BIG_SS, new Vector2(184f,134f)},
			{(int)SymbolType.BONUS_SS, new Vector2(184f,134f)},
			{(int)SymbolType.FREE_SS, new Vector2(184f,134f)},
			{(int)SymbolType.WILD_SS, new Vector2(184f,134f)},
		};



		ReadyHandSymbolType = new[] { (int)SymbolType.SCATTER };

		ReadyHandSymbolTypeOfNum = new[] { 1 };

		WillShowReadyHandSymbolMaximum = new[] { 1, 0, 1, 0, 1 };

		AllWinFreeGameSymbolNum = 5;

		WinFreeGameNum = 3;

		FreeGameSoundIsUp = true;

	}

	protected override IEnumerator ImplementHide(object[] hideData)
	{
		for (int i = 0; i < Star.Length; i++)
		{
			Star[i].SetActive(false);
		}

		for (int i = 0; i < Star_get_on.Length; i++)
		{
			Star_get_on[i].SetActive(false);
		}

		_totalStars = 0;
		yield break;
	}

	public int totalStar { get { return _totalStars; }}

	protected override IEnumerator ImplementShow()
	{
		// Labels are cumulative: AdditionText[i] shows 1 plus settings keys 1105 through 1105+i,
		// e.g. bonuses 2 and 3 give *3 then *6, which matches what countTotalAddition returns
		// after i+1 groups of three stars.
		int Totalmulti = 1;
		TotalAdditionText.text = "*" + Totalmulti;
		for (int i = 0; i < AdditionText.Length; i++)
		{
			Totalmulti += (int)Common.Settings.CSSettingsV3.SlotFixedBvalue(_setting.ID, 1105 + i);
			AdditionText[i].text = "*" + Totalmulti;
		}


		// Effect prefabs are attached only when EffectMan has no children, so repeated shows do
		// not stack copies.
		if (EffectMan.transform.childCount == 0)
		{
			EffectMan.ExAddChild(_controller.GetSlotEffect(3).GetChild(0).gameObject);
			EffectAni.ExAddChild(_controller.GetSlotEffect(17).GetChild(0).gameObject);
		}


		yield break;
	}

	public IEnumerator ShowGetStarAni(Json star)
	{
		_showStar = new int[2];
		_showStar[0] = star.Count;
		_showStar[1] = _totalStars;
		for (int i = 0; i < star.Count; i++)
		{
			// Once 15 stars are held, further stars are neither counted nor flown.
			if (_totalStars < 15)
			{
				_totalStars++;

				// Every third star completes a group: star 3 lights lamp 0, star 6 lamp 1, up to
				// star 15 lamp 4; the man plays effect 3 and returns to effect 1 after 1.5 s.
				if (_totalStars % 3 == 0)
				{
					Star_get_on[_totalStars / 3 - 1].SetActive(true);
					CoroutineV2.Single(CallManEffect(3)).Start(null);
					TimerEx.Count(this, 1.5f).OnCompleted(ResetEffectMan).Start();
				}
				GameObject mcSymbol = GetMcSymbol((int)star[i]);
				SymbolType1 symbol = mcSymbol.GetComponent<SymbolType1>();
				GameObject fly = _controller.GetSlotEffect(100).Find("RunGetBead").gameObject;
				// The flight starts 126 units above the symbol's initial position, the same value
				// as the vertical symbol spacing, and moves in 0.35 s to the Star slot the new
				// count points at.
				fly.transform.position = new Vector2(symbol.iniPos.x, symbol.iniPos.y + 126);
				fly = RunGetStarAniContent.ExAddChild(fly);
				fly.transform.DOMove(Star[_totalStars - 1].transform.position, 0.35f);
				// Each star schedules a clear of the whole container after 0.7 s, which removes
				// every flight present at that moment.
				TimerEx.Count(this, 0.7f).OnCompleted(RemoveRunGetStarAni).Start();
				SlotController.SlotSoundPool.Play(17134);
			}
		}
		// Star icons appear after 0.6 s, while the total multiplier text updates at once.
		TimerEx.Count(this, 0.6f).OnCompleted(ShowStarUI).Start();
		TotalAdditionText.text = "*" + countTotalAddition();

		yield break;
	}

	private void ResetEffectMan(float t)
	{
		CoroutineV2.Single(CallManEffect(1)).Start();
	}

	private void ShowStarUI(float t)
	{
		// Replays the same capped increments from the snapshot, e.g. 13 stars before and 3
		// arriving lights Star[13] and Star[14] only.
		for (int i = 0; i < _showStar[0]; i++)
		{
			if (_showStar[1] < 15)
			{
				_showStar[1]++;
				Star[_showStar[1] - 1].SetActive(true);
			}
		}
		// Cleared after use; each ShowGetStarAni call creates a new snapshot.
		_showStar = null;
	}

	private void RemoveRunGetStarAni(float t)
	{
		RunGetStarAniContent.ExRemoveAllChildren();
	}

	private float countTotalAddition()
	{
		float count = 0;
		// Adds one bonus per completed group, e.g. 7 stars counts i=3 and i=6, summing keys 1105
		// and 1106, then adds the base multiplier 1.
		for (int i = 1; i <= _totalStars; i++)
		{
			if (i % 3 == 0)
			{
				count += CSSettingsV3.SlotFixedBvalue(_setting.ID, 1104 + (i / 3));
			}
		}
		return 1 + count;
	}

	public override IEnumerator CallManEffect(int id)
	{
		Animator ani = EffectMan.GetComponentInChildren<Animator>();
		Animator hatAni = Hat_Ani.GetComponent<Animator>();
		// Id 2 first waits for the man02_2 state to finish; id 3 plays its sound and bounces the
		// total multiplier text 0.7 s later. Every id then plays HatFloat plus the id on the hat
		// and man02_0 plus the id on the man.
		if (id == 2)
		{
			yield return ani.ExStateNameAnimationAndWait("man02_" + id);
		}
		else if (id == 3)
		{
			SlotController.SlotSoundPool.Play(17135);
			TimerEx.Countdown(this, 0.7f).OnCompleted(CallTextJump).Start();
		}
		hatAni.Play("HatFloat" + id);
		ani.Play("man02_0" + id);

	}

	/// <summary>
	/// Plays Endtext on the total multiplier text and returns it to the stop state 0.23 s later.
	/// </summary>
	private void CallTextJump(float t)
	{
		TotalAdditionText.GetComponent<Animator>().Play("Endtext");
		TimerEx.Countdown(this, 0.23f).OnCompleted(TotalTxNormalState).Start();
	}

	private void TotalTxNormalState(float t)
	{
		TotalAdditionText.GetComponent<Animator>().Play("stop");
	}
}
