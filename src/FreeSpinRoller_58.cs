/*
 * Drives the free-spin reels of a 4-row by 5-column slot: it starts and stops the reels, then
 * plays the collection and level-up animations that follow each result. Stop first runs
 * PhoenixFlyCheck, which scans the result grid in GameRunData into per-spin lists and counts.
 * PhoenixRealOrFakeCheck then picks a real or fake phoenix flight through PhoenixFlyChance. Once
 * every reel has stopped, ShowSpecialSymAni replays the spin's level-ups and flies each collected
 * symbol to its counter, and the running wild total moves the jackpot stage through
 * CheckWildCount. ImplementReadyShow must run before a session to reset the counters, background
 * and jackpot level these steps build on.
 */
using Common.Data;
using Common.Settings;
using DG.Tweening;
using HeavyDutyInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Engine.GameDatas;

	/// <summary>
	/// Adds free-spin collection state on top of Roller_58; the counters below persist across the
	/// spins of one session and are reset in ImplementReadyShow.
	/// </summary>
	public class FreeSpinRoller_58 : Roller_58
	{
		public double freeGameWinCount;
		public Text[] jpAniText;
		[Comment("Symbol飛行速度(越小越快)", CommentType.Info, 0)]
		public float smoothTime;
		[Comment("Symbol縮放時間(越小越快)", CommentType.Info, 0)]
		public float duration;
		/// <summary>
		/// Number of wild symbols flown to the counter this session; CheckWildCount compares it
		/// against the stage thresholds after each increment.
		/// </summary>
		protected int collectedNum;
		/// <summary>
		/// Spin count shown in freeGameNumText; it is reloaded from FreeSpinState_58 at each Spin
		/// and raised by one for each symbol 16 collected in Free1Ani.
		/// </summary>
		protected int curSpinRound;
		/// <summary>
		/// Index of the visible child under changeFreeSpinBg, cycling from 0 to 3.
		/// </summary>
		protected int changeBgIndex;
		/// <summary>
		/// Jackpot multiplier that starts at 1 and rises once per level-up; the displayed jackpots
		/// are the base value times this.
		/// </summary>
		protected int jpLevel;
		/// <summary>
		/// Index into jpActiveAni of the animator currently triggered ACTIVE, from 0 to 4.
		/// </summary>
		protected int jpStage;
		/// <summary>
		/// Set by PhoenixFlyChance and cleared in PhoenixFlyCheck; at most one is true per spin
		/// because the tier chain stops at the first hit.
		/// </summary>
		private bool isFreePhoenixRealFly;
		private bool isFreePhoenixFakeFly;
		/// <summary>
		/// Per-reel scratch flag marking that this reel's first symbol 2 has already been added to
		/// freeWildIndex.
		/// </summary>
		private bool firstWildCheckInFree;
		/// <summary>
		/// Set once any reel holds symbol 2 in all four rows; after that, per-reel wild counting
		/// stops.
		/// </summary>
		private bool allWildCheckInFree;
		private int wildCountInFree;
		/// <summary>
		/// free1Count comes from GameRunData free[1], and wildAndFree1Count is its sum with
		/// wildCountInFree, which selects the phoenix tier.
		/// </summary>
		private int free1Count;
		private int wildAndFree1Count;
		private bool lvUpCheck;
		private int wildCountInReelInFree;
		/// <summary>
		/// Cursor into freeWildIndex that advances as fire effects open or close; it stays on the
		/// last entry rather than running past it.
		/// </summary>
		private int freeWildIndexCount;
		/// <summary>
		/// Grid cell of the bonus symbol, taken from GameRunData bonus[0][0] and animated before
		/// the level-ups.
		/// </summary>
		private int bonusIndex;
		/// <summary>
		/// wildListInFree and free1ListInFree hold flat grid cells (column + row * 5) of symbols 2
		/// and 16; freeWildIndex holds the zero-based reels that contain at least one symbol 2, in
		/// ascending order.
		/// </summary>
		private List<int> wildListInFree = new List<int>();
		private List<int> free1ListInFree = new List<int>();
		private List<int> freeWildIndex = new List<int>();
		private System.Random random = new System.Random(Guid.NewGuid().GetHashCode());
		public Animator[] jpActiveAni;
		public GameObject[] jpWildCountAni;
		/// <summary>
		/// Makes the first ImplementHide call a no-op, so the scene-change cleanup runs from the
		/// second call on.
		/// </summary>
		private bool isJustIn = true;
		/// <summary>
		/// These accessors look objects up by child position on every access, so the prefab's child
		/// order must match these indices; reordering children returns the wrong object or throws.
		/// </summary>
		public GameObject freeSpinInfoPanel
		{
			get
			{
				return transform.GetChild(8).gameObject;
			}
		}

		public Text freeGameWinText
		{
			get
			{
				return freeSpinInfoPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>();
			}
		}

		public Text jackPotWinText
		{
			get
			{
				return freeSpinInfoPanel.transform.GetChild(0).GetChild(2).GetChild(1).GetChild(0).GetComponent<Text>();
			}
		}

		public Text totalWinText
		{
			get
			{
				return freeSpinInfoPanel.transform.GetChild(0).GetChild(3).GetChild(1).GetChild(0).GetComponent<Text>();
			}
		}

		protected Text freeGameNumText
		{
			get
			{
				return base.transform.GetChild(7).GetChild(4).GetComponent<Text>();
			}
		}

		protected Text collectedNumText
		{
			get
			{
				return base.transform.GetChild(6).GetChild(4).GetComponent<Text>();
			}
		}

		protected GameObject changeFreeSpinBg
		{
			get
			{
				return transform.GetChild(0).gameObject;
			}
		}

		protected Text jpLevelText
		{
			get
			{
				return transform.GetChild(2).GetChild(3).GetChild(2).gameObject.GetComponent<Text>();
			}
		}

		private MainState_58 mainState
		{
			get
			{
				return (MainState_58)_controller.GetState(GameType.MAIN);
			}
		}

		private FreeSpinState_58 freeSpinState58
		{
			get
			{
				return (FreeSpinState_58)_controller.GetState(GameType.FREESPIN);
			}
		}

		public GameObject freeGameWinAni
		{
			get
			{
				return freeSpinInfoPanel.transform.GetChild(0).gameObject;
			}
		}

		/// <summary>
		/// Effect objects are fetched from controller effect slots by index; callers restart them
		/// by deactivating and then reactivating.
		/// </summary>
		protected GameObject wildCountAni
		{
			get
			{
				return _controller.GetSlotEffect(5).GetChild(0).gameObject;
			}
		}

		protected GameObject free1CountAni
		{
			get
			{
				return _controller.GetSlotEffect(6).GetChild(0).gameObject;
			}
		}

		protected GameObject lvUpTextAni
		{
			get
			{
				return _controller.GetSlotEffect(4).GetChild(0).gameObject;
			}
		}

		protected GameObject lvUpLightAni
		{
			get
			{
				return _controller.GetSlotEffect(12).GetChild(0).gameObject;
			}
		}

		protected GameObject lvUpPhoenixAni
		{
			get
			{
				return transform.GetChild(2).GetChild(5).gameObject;
			}
		}

		protected Animator jpFlipAni
		{
			get
			{
				return transform.GetChild(2).GetChild(2).GetComponent<Animator>();
			}
		}

		/// <summary>
		/// Configures the 4 by 5 grid: reels sit 142 units apart on x, centred on 0, with 110-unit
		/// row spacing.
		/// </summary>
		protected override void SetParams()
		{
			base.RollerRowNum = 4;
			base.RollerColumnNum = 5;
			base.maskXY = new Vector2(0f, -224f);
			base.SymbolContentWH = new Vector2[]
			{
				new Vector2(140f, 110f),
				new Vector2(140f, 110f),
				new Vector2(140f, 110f),
				new Vector2(140f, 110f),
				new Vector2(140f, 110f)
			};
			base.SymbolWH = new Vector2[]
			{
				new Vector2(140f, 110f),
				new Vector2(140f, 110f),
				new Vector2(140f, 110f),
				new Vector2(140f, 110f),
				new Vector2(140f, 110f)
			};
			// Display sizes keyed by symbol type, for the types listed here.
			Dictionary<int, Vector2> dictionary = new Dictionary<int, Vector2>();
			dictionary.Add(2, new Vector2(215f, 172f));
			dictionary.Add(3, new Vector2(178f, 152f));
			dictionary.Add(4, new Vector2(178f, 152f));
			dictionary.Add(5, new Vector2(148f, 118f));
			dictionary.Add(6, new Vector2(148f, 118f));
			dictionary.Add(7, new Vector2(148f, 118f));
			dictionary.Add(14, new Vector2(200f, 200f));
			dictionary.Add(15, new Vector2(200f, 200f));
			dictionary.Add(16, new Vector2(188f, 150f));
			base.SymbolTypeWithWH = dictionary;
			base.SymbolContentSpaceXY = new Vector3[]
			{
				new Vector2(0f, 110f),
				new Vector2(0f, 110f),
				new Vector2(0f, 110f),
				new Vector2(0f, 110f),
				new Vector2(0f, 110f)
			};
			base.ReelXY = new Vector3[]
			{
				new Vector2(-284f, 135f),
				new Vector2(-142f, 135f),
				new Vector2(0f, 135f),
				new Vector2(142f, 135f),
				new Vector2(284f, 135f)
			};
			// Render layer per symbol type: 14 and 15 go to layer 3, and every other listed type
			// goes to layer 2.
			Dictionary<int, int> dictionary2 = new Dictionary<int, int>();
			dictionary2.Add(2, 2);
			dictionary2.Add(3, 2);
			dictionary2.Add(4, 2);
			dictionary2.Add(5, 2);
			dictionary2.Add(6, 2);
			dictionary2.Add(7, 2);
			dictionary2.Add(8, 2);
			dictionary2.Add(9, 2);
			dictionary2.Add(10, 2);
			dictionary2.Add(11, 2);
			dictionary2.Add(12, 2);
			dictionary2.Add(13, 2);
			dictionary2.Add(14, 3);
			dictionary2.Add(15, 3);
			dictionary2.Add(16, 2);
			base.SymbolTypeInLayer = dictionary2;
			base.ReadyHandSymbolType = new int[0];
			base.ReadyHandSymbolTypeOfNum = new int[1];
			base.WillShowReadyHandSymbolMaximum = new int[5];
		}

		public override IEnumerator Spin()
		{
			// Rewinds the fire cursor so that Stop starts from the first wild reel.
			this.freeWildIndexCount = 0;
			SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_RUN, new Action<object[]>(this.ReadyHandAniRun));
			SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_STOP, new Action<object[]>(this.ReadyHandAniStop));
			base.SetParamBeforeSpin();
			Json orderReels = this.StartOrderReelAndDelay[0];
			Json delays = this.StartOrderReelAndDelay[1];
			float delay = 0f;
			// Each layer's reels are started separately: SetUseReelList narrows CheckUseReel to
			// that layer, and orderReels[i] pairs with delays[i], so both arrays need the same
			// length.
			foreach (KeyValuePair<int, Dictionary<int, GameObject>> layer in this.AllReelDicByLayer)
			{
				base.SetUseReelList(layer.Key);
				for (int i = 0; i < orderReels.Count; i++)
				{
					int reel = (int)orderReels[i];
					if (base.CheckUseReel(reel))
					{
						delay = (float)delays[i];
						// Each reel start runs as its own coroutine, so Spin returns without
						// waiting for the delays.
						CoroutineV2.Single(base.DelayToStartReel(reel, delay)).Start();
					}
				}
			}
			// Switches the reel list back to layer one after the per-layer loop.
			base.BackReelListToLayerOne();
			this.curSpinRound = this.freeSpinState58.SpinRound;
			this.freeGameNumText.text = this.freeSpinState58.SpinRound.ToString();
			yield break;
		}

		public override IEnumerator Stop(Json results, Json readyHand = null)
		{
			// The flight decision and animation come before any reel is told to stop, because the
			// result grid is already in GameRunData.
			yield return CoroutineV2.Single(this.PhoenixFlyCheck()).Start();
			if (this.isFreePhoenixRealFly)
			{
				MonoBehaviour.print("Phoenix is flying!");
				this.phoenixFlyAni.SetActive(true);
				yield return CoroutineV2.WaitTime(2.5f).Start();
				// Walks reels 0 to 4 every 0.25 s and opens fire on each reel listed in
				// freeWildIndex; because the list is ascending, one cursor suffices. Example:
				// freeWildIndex = [1, 3] opens reels 1 and 3 and leaves the cursor on index 1.
				for (int k = 0; k < 5; k++)
				{
					if (this.freeWildIndex.Count > 0 && k == this.freeWildIndex[this.freeWildIndexCount])
					{
						this.rollerFireOpenAni.transform.GetChild(k).gameObject.SetActive(true);
						MonoBehaviour.print("Phoenix Reel " + this.freeWildIndex[this.freeWildIndexCount].ToString());
						if (this.freeWildIndexCount < this.freeWildIndex.Count - 1)
						{
							this.freeWildIndexCount++;
						}
					}
					yield return CoroutineV2.WaitTime(0.25f).Start();
				}
				// Rewinds the cursor so ReelAniEndToRunBeforBounce closes fires in the same order.
				this.freeWildIndexCount = 0;
				yield return CoroutineV2.WaitTime(0.65f).Start();
				this.phoenixFlyAni.SetActive(false);
			}
			else if (this.isFreePhoenixFakeFly)
			{
				MonoBehaviour.print("Phoenix is faking!");
				this.phoenixFlyAni.SetActive(true);
				yield return CoroutineV2.WaitTime(2f).Start();
				this.phoenixFlyAni.SetActive(false);
			}
			base.SetRollerStopParam(results, readyHand);
			Json orderReels = this.StopOrderReelAndDelay[0];
			Json delays = this.StopOrderReelAndDelay[1];
			List<int> needCheckStopIndex = base.SearchAllNeedCheckStopOrder(orderReels);
			// Uses RollerColumnNum as the count, so orderReels needs at least 5 entries;
			// DelayToStop receives the position i rather than the reel number.
			for (int i = 0; i < base.RollerColumnNum; i++)
			{
				int num = (int)orderReels[i];
				if (base.CheckUseReel(num))
				{
					CoroutineV2.Single(this.DelayToStop(i, orderReels, delays, needCheckStopIndex)).Start();
				}
			}
			// The special-symbol animations wait until every reel has stopped and half a second
			// has passed.
			yield return CoroutineV2.Single(base.CheckReelAllStop(orderReels)).Start();
			yield return CoroutineV2.WaitTime(0.5f).Start();
			yield return CoroutineV2.Single(this.ShowSpecialSymAni()).Start();
			yield return CoroutineV2.WaitTime(0.5f).Start();
			yield break;
		}

		protected override IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
		{
			// Runs as each reel lands, with a 1-based reelIndex; it plays symbol animations,
			// closes that reel's fire and picks the stop sound.
			this.ShowChosenSymAni(reelIndex);
			if (this.isFreePhoenixRealFly)
			{
				// The close is matched against the cursor, so it happens only when reels land in
				// freeWildIndex order; the close object is switched off and on to restart its
				// animation.
				if (this.freeWildIndex.Count > 0 && reelIndex - 1 == this.freeWildIndex[this.freeWildIndexCount])
				{
					if (this.freeWildIndexCount < this.freeWildIndex.Count - 1)
					{
						this.freeWildIndexCount++;
					}
					this.rollerFireOpenAni.transform.GetChild(reelIndex - 1).gameObject.SetActive(false);
					this.rollerFireCloseAni.transform.GetChild(reelIndex - 1).gameObject.SetActive(false);
					this.rollerFireCloseAni.transform.GetChild(reelIndex - 1).gameObject.SetActive(true);
				}
			}
			bool checkBingo = false;
			// The default sound is the reel-stop base id offset by reel, so reel 3 plays base + 2;
			// a non-zero ReelStopSound entry swaps in the ready-hand series and also runs
			// ReadyHandGotNumToRun.
			int soundId = SlotCommonData.GetSoundStartId(this._setting.ID, SlotDefaultSound.ReelStop) + reelIndex - 1;
			if (this.ReelStopSound == null || this.ReelStopSound.Count == 0)
			{
			}
			else
			{
				int num = this.ReelStopSound[reelIndex];
				if (num != 0)
				{
					checkBingo = true;
					soundId = SlotCommonData.GetSoundStartId(this._setting.ID, SlotDefaultSound.ReadyHandGotNumAndBigGo) + num - 1;
				}
			}
			SlotController.SlotSoundPool.Play(soundId);
			if (checkBingo)
			{
				yield return CoroutineV2.Single(base.ReadyHandGotNumToRun(reelIndex)).Start();
			}
			yield break;
		}

		protected override IEnumerator ImplementReadyShow(object[] showData)
		{
			// Resets every session counter and shows background 0 and jackpot level 1 before the
			// first free spin.
			this.curSpinRound = this.freeSpinState58.SpinRound;
			this.freeGameNumText.text = this.curSpinRound.ToString();
			this.collectedNum = 0;
			this.collectedNumText.text = this.collectedNum.ToString();
			this.freeGameWinCount = 0.0;
			this.changeBgIndex = 0;
			this.changeFreeSpinBg.transform.GetChild(this.changeBgIndex).gameObject.SetActive(true);
			this.jpLevel = 1;
			this.jpLevelText.text = this.jpLevel.ToString();
			// Fills the five jackpot labels with jackpot types 1 to 5 at the current bet level,
			// unmultiplied because jpLevel is 1.
			for (int i = 0; i < 5; i++)
			{
				this.jpAniText[i].text = GameDatasManager.Get<SlotData>().GetJP((SlotJackpotType)(i + 1), this._setting.ID, SlotController.CommonData.GetBetLevel(this._setting.ID)).ExFormatNumberWithComma();
			}
			yield return null;
			yield break;
		}

		protected override IEnumerator ImplementShow()
		{
			// Activates stage 0 so that later CheckWildCount calls have an active animator to
			// STOP.
			this.jpStage = 0;
			this.jpActiveAni[0].SetTrigger("ACTIVE");
			yield return CoroutineV2.WaitTime(1.5f).Start();
			this.phoenixChangeSceneAni.SetActive(false);
			yield break;
		}

		protected override IEnumerator ImplementHide(object[] hideData)
		{
			// The first call only clears the flag and returns.
			if (this.isJustIn)
			{
				this.isJustIn = false;
				yield break;
			}
			this.phoenixChangeSceneAni.SetActive(true);
			yield return CoroutineV2.WaitTime(0.5f).Start();
			// Stops the current stage animator, hides the win panel and background, and returns
			// the wild-count objects to their initial pattern.
			this.jpActiveAni[this.jpStage].SetTrigger("STOP");
			this.freeGameWinAni.SetActive(false);
			this.changeFreeSpinBg.transform.GetChild(this.changeBgIndex).gameObject.SetActive(false);
			this.ResetWildCountObj();
			yield break;
		}

		protected override void ShowChosenSymAni(int reelIndex)
		{
			// The grid is row-major with 5 columns, so cell = (reelIndex - 1) + row * 5; reel 3,
			// row 2 is cell 12. Types 14 and 15 both play clip "2".
			for (int i = 0; i < 4; i++)
			{
				int num = (int)this._baseState.GameRunData["slot"][reelIndex - 1 + i * 5];
				switch (num)
				{
				case 14:
					CoroutineV2.Single(base.showAniInSymbol(reelIndex - 1 + i * 5, "2", 0)).Start();
					break;
				case 15:
					CoroutineV2.Single(base.showAniInSymbol(reelIndex - 1 + i * 5, "2", 0)).Start();
					break;
				}
			}
		}

		protected IEnumerator ShowSpecialSymAni()
		{
			// bonus[1] is the number of level-ups this spin: the bonus symbol animates once, then
			// LvUpAni runs that many times in sequence.
			if (this.lvUpCheck)
			{
				int j = (int)this._baseState.GameRunData["bonus"][1];
				yield return CoroutineV2.Single(base.showCurSymbolAni(this.bonusIndex, "1", 0)).Start();
				while (j > 0)
				{
					yield return CoroutineV2.Single(this.LvUpAni()).Start();
					j--;
				}
			}
			// Wilds and then free symbols fly one at a time; each loop reads its list by position,
			// so the counts taken from GameRunData must not exceed the cells found by the grid
			// scan.
			if (this.wildCountInFree > 0)
			{
				int k = 0;
				while (k < this.wildCountInFree)
				{
					yield return CoroutineV2.Single(this.WildAni(this.wildListInFree[k])).Start();
					k++;
				}
			}
			if (this.free1Count > 0)
			{
				int l = 0;
				while (l < this.free1Count)
				{
					yield return CoroutineV2.Single(this.Free1Ani(this.free1ListInFree[l])).Start();
					l++;
				}
			}
			yield break;
		}

		protected IEnumerator LvUpAni()
		{
			// The level rises at once, but its label updates only after the flip and light
			// animations.
			this.jpLevel++;
			yield return CoroutineV2.WaitTime(1f).Start();
			this.lvUpTextAni.SetActive(true);
			yield return CoroutineV2.WaitTime(2f).Start();
			this.lvUpTextAni.SetActive(false);
			this.lvUpPhoenixAni.SetActive(true);
			this.changeFreeSpinBg.transform.GetChild(this.changeBgIndex).gameObject.SetActive(false);
			this.changeBgIndex++;
			// Four backgrounds cycle, so index 3 wraps to 0.
			if (this.changeBgIndex > 3)
			{
				this.changeBgIndex = 0;
			}
			this.changeFreeSpinBg.transform.GetChild(this.changeBgIndex).gameObject.SetActive(true);
			yield return CoroutineV2.WaitTime(0.16f).Start();
			this.jpFlipAni.SetTrigger("FLIP");
			// Rewrites each label 0.16 s apart as base jackpot times jpLevel; at level 3, a base
			// of 1,000 shows 3,000.
			for (int i = 0; i < 5; i++)
			{
				yield return CoroutineV2.WaitTime(0.16f).Start();
				this.jpAniText[i].text = (GameDatasManager.Get<SlotData>().GetJP((SlotJackpotType)(i + 1), this._setting.ID, SlotController.CommonData.GetBetLevel(this._setting.ID)) * (double)this.jpLevel).ExFormatNumberWithComma();
			}
			yield return CoroutineV2.WaitTime(1f).Start();
			this.lvUpLightAni.SetActive(true);
			this.jpLevelText.text = this.jpLevel.ToString();
			yield return CoroutineV2.WaitTime(1f).Start();
			this.lvUpLightAni.SetActive(false);
			this.lvUpPhoenixAni.SetActive(false);
			yield break;
		}

		protected IEnumerator WildAni(int wildNum)
		{
			// Copies the symbol-2 effect at the wild's cell and flies it to the collected counter;
			// afterwards it destroys the copy, bumps the count and checks the stage thresholds.
			Vector3 startPt = base.GetMcSymbol(wildNum).transform.position;
			Vector3 endPt = this.collectedNumText.gameObject.transform.position;
			GameObject obj = UnityEngine.Object.Instantiate<GameObject>(base.CheckSymbolEffect(2, "2").transform.GetChild(0).gameObject, startPt, Quaternion.identity, base.transform);
			obj.SetActive(true);
			yield return CoroutineV2.Single(this.SymbolSpecialAni(obj, endPt, true)).Start();
			UnityEngine.Object.Destroy(obj);
			// Switching off and then on restarts the counter effect, even if it is still playing
			// from the previous wild.
			this.wildCountAni.SetActive(false);
			this.wildCountAni.SetActive(true);
			this.collectedNum++;
			this.collectedNumText.text = this.collectedNum.ToString();
			this.CheckWildCount(this.collectedNum);
			yield break;
		}

		protected IEnumerator Free1Ani(int free1Num)
		{
			// Same flight for symbol 16, aimed at the spin counter; each one adds one to the
			// displayed spin round.
			Vector3 startPt = base.GetMcSymbol(free1Num).transform.position;
			Vector3 endPt = this.freeGameNumText.gameObject.transform.position;
			GameObject obj = UnityEngine.Object.Instantiate<GameObject>(base.CheckSymbolEffect(16, "1").transform.GetChild(0).gameObject, startPt, Quaternion.identity, base.transform);
			obj.SetActive(true);
			yield return CoroutineV2.Single(this.SymbolSpecialAni(obj, endPt, false)).Start();
			UnityEngine.Object.Destroy(obj);
			this.free1CountAni.SetActive(false);
			this.free1CountAni.SetActive(true);
			this.curSpinRound++;
			this.freeGameNumText.text = this.curSpinRound.ToString();
			yield break;
		}

		protected IEnumerator SymbolSpecialAni(GameObject symbol, Vector3 target, bool isWildSym)
		{
			// Moves at constant speed until a quarter of the path is covered, then eases in with
			// SmoothDamp while shrinking. Example: 720 units away gives a 540 switch point and
			// 10-unit steps, so the linear leg takes 18 frames.
			float dist = float.PositiveInfinity;
			Vector3 velocity = Vector3.zero;
			float distToMoveSlow = Vector3.Distance(symbol.transform.position, target) - Vector3.Distance(symbol.transform.position, target) / 4f;
			float moveSlowSpeed = Vector3.Distance(symbol.transform.position, target) / 4f / 18f;
			// dist is measured before each move, so the loop ends one frame after the symbol gets
			// within 30 units.
			while (dist > 30f)
			{
				dist = Vector3.Distance(symbol.transform.position, target);
				if (dist > distToMoveSlow)
				{
					symbol.transform.position = Vector3.MoveTowards(symbol.transform.position, target, moveSlowSpeed);
				}
				else
				{
					symbol.transform.position = Vector3.SmoothDamp(symbol.transform.position, target, ref velocity, this.smoothTime);
					symbol.transform.DOScale(0f, this.duration);
				}
				yield return null;
			}
			// Snaps across the remaining gap of up to 30 units.
			symbol.transform.position = target;
			yield break;
		}

		protected void CheckWildCount(int wildCount)
		{
			// The exact counts 20, 40, 65 and 100 move to stages 1 to 4; equality is enough
			// because collectedNum rises by one per call. Reaching a stage that is already active
			// does nothing.
			int num = wildCount;
			if (num != 20)
			{
				if (num != 40)
				{
					if (num != 65)
					{
						if (num == 100)
						{
							if (this.jpStage != 4)
							{
								this.jpActiveAni[this.jpStage].SetTrigger("STOP");
								this.jpStage = 4;
								this.jpActiveAni[this.jpStage].SetTrigger("ACTIVE");
								this.SwitchWildCountObj(this.jpStage);
							}
						}
					}
					else if (this.jpStage != 3)
					{
						this.jpActiveAni[this.jpStage].SetTrigger("STOP");
						this.jpStage = 3;
						this.jpActiveAni[this.jpStage].SetTrigger("ACTIVE");
						this.SwitchWildCountObj(this.jpStage);
					}
				}
				else if (this.jpStage != 2)
				{
					this.jpActiveAni[this.jpStage].SetTrigger("STOP");
					this.jpStage = 2;
					this.jpActiveAni[this.jpStage].SetTrigger("ACTIVE");
					this.SwitchWildCountObj(this.jpStage);
				}
			}
			else if (this.jpStage != 1)
			{
				this.jpActiveAni[this.jpStage].SetTrigger("STOP");
				this.jpStage = 1;
				this.jpActiveAni[this.jpStage].SetTrigger("ACTIVE");
				this.SwitchWildCountObj(this.jpStage);
			}
		}

		/// <summary>
		/// Objects come in pairs (2k, 2k+1). Stage 1 flips pair 0, while a stage s from 2 to 4
		/// resets pair s-2 and flips pair s-1. Example: stage 3 gives num 2 and sets 2 on, 3 off, 4
		/// off and 5 on.
		/// </summary>
		protected void SwitchWildCountObj(int jpStage)
		{
			switch (jpStage)
			{
			case 1:
				this.jpWildCountAni[0].SetActive(false);
				this.jpWildCountAni[1].SetActive(true);
				break;
			case 2:
			case 3:
			case 4:
				int num = 2 * (jpStage - 2);
				this.jpWildCountAni[num].SetActive(true);
				this.jpWildCountAni[num + 1].SetActive(false);
				this.jpWildCountAni[num + 2].SetActive(false);
				this.jpWildCountAni[num + 3].SetActive(true);
				break;
			}
		}

		/// <summary>
		/// Restores the initial pattern over eight objects: even indices on, odd indices off.
		/// </summary>
		protected void ResetWildCountObj()
		{
			for (int i = 0; i < 8; i += 2)
			{
				this.jpWildCountAni[i].SetActive(true);
			}
			for (int j = 1; j < 9; j += 2)
			{
				this.jpWildCountAni[j].SetActive(false);
			}
		}

		protected override IEnumerator PhoenixFlyCheck()
		{
			// Clears all per-spin scan state first, since these lists and flags would otherwise
			// carry over from the previous spin.
			this.wildListInFree.Clear();
			this.free1ListInFree.Clear();
			this.wildCountInFree = 0;
			this.free1Count = 0;
			this.wildAndFree1Count = 0;
			this.bonusIndex = 0;
			this.lvUpCheck = false;
			this.allWildCheckInFree = false;
			this.isFreePhoenixRealFly = false;
			this.isFreePhoenixFakeFly = false;
			this.freeWildIndex.Clear();
			int reelIndex = 1;
			// A bonus entry marks a level-up: bonus[0][0] is the bonus cell, and bonus[1] is the
			// level-up count read later.
			if (this._baseState.GameRunData["bonus"] != null)
			{
				this.lvUpCheck = true;
				this.bonusIndex = (int)this._baseState.GameRunData["bonus"][0][0];
			}
			if (this._baseState.GameRunData["wild"] != null)
			{
				this.wildCountInFree = this._baseState.GameRunData["wild"].Count;
			}
			if (this._baseState.GameRunData["free"] != null)
			{
				this.free1Count = (int)this._baseState.GameRunData["free"][1];
			}
			this.wildAndFree1Count = this.wildCountInFree + this.free1Count;
			// Scans reels 1 to 5 down four rows each. Symbol 2 cells go to wildListInFree and the
			// reel goes to freeWildIndex once; symbol 16 cells go to free1ListInFree.
			while (reelIndex < 6)
			{
				this.wildCountInReelInFree = 0;
				this.firstWildCheckInFree = false;
				for (int i = 0; i < 4; i++)
				{
					int num = reelIndex - 1 + i * 5;
					if ((int)this._baseState.GameRunData["slot"][num] == 2)
					{
						this.wildListInFree.Add(num);
						if (!this.firstWildCheckInFree)
						{
							this.freeWildIndex.Add(reelIndex - 1);
							this.firstWildCheckInFree = true;
						}
						if (!this.allWildCheckInFree)
						{
							this.wildCountInReelInFree++;
						}
					}
					if ((int)this._baseState.GameRunData["slot"][num] == 16)
					{
						this.free1ListInFree.Add(num);
					}
				}
				// A reel whose four rows are all symbol 2 sets allWildCheckInFree.
				if (this.wildCountInReelInFree == 4 && !this.allWildCheckInFree)
				{
					this.allWildCheckInFree = true;
				}
				reelIndex++;
			}
			yield return CoroutineV2.Single(this.PhoenixRealOrFakeCheck()).Start();
			yield break;
		}

		protected override IEnumerator PhoenixRealOrFakeCheck()
		{
			// Tiers run from the strongest condition down, and the first hit ends the chain.
			// Example: 10 wilds plus free symbols with no level-up fails tier 2 and then tries
			// tier 3.
			if (this.lvUpCheck && this.PhoenixFlyChance(1))
			{
				yield break;
			}
			if (this.wildAndFree1Count >= 12 && this.PhoenixFlyChance(2))
			{
				yield break;
			}
			if (this.wildAndFree1Count >= 9 && this.PhoenixFlyChance(3))
			{
				yield break;
			}
			if (this.wildAndFree1Count >= 6 && this.PhoenixFlyChance(4))
			{
				yield break;
			}
			if (this.allWildCheckInFree && this.PhoenixFlyChance(5))
			{
				yield break;
			}
			if (this.wildAndFree1Count >= 3 && this.PhoenixFlyChance(6))
			{
				yield break;
			}
			// The last tier is tried when no earlier tier hit.
			if (this.wildAndFree1Count >= 0)
			{
				this.PhoenixFlyChance(7);
			}
			yield break;
		}

		protected override bool PhoenixFlyChance(int cvIndex)
		{
			// Each tier reads two fixed values: key 1101 + 2 * cvIndex for the real flight and the
			// next key for the fake one. Tier 1 uses 1103 and 1104, and tier 7 uses 1115 and 1116.
			// The fake flight is tested only if the real one misses.
			if (this.phoenixCheck.PhoenixRealFly((int)CSSettingsV3.SlotFixedCvalue(this._setting.ID, 1101 + cvIndex * 2)))
			{
				this.isFreePhoenixRealFly = true;
				return true;
			}
			if (this.phoenixCheck.PhoenixFakeFly((int)CSSettingsV3.SlotFixedCvalue(this._setting.ID, 1102 + cvIndex * 2)))
			{
				this.isFreePhoenixFakeFly = true;
				return true;
			}
			return false;
		}
	}
