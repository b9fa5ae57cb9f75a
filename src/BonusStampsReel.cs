/*
 * Drives one scrolling reel column. A strip of symbol IDs (ReelAry) is read one entry at a time
 * into a fixed set of symbol objects that move by a per-frame step in LateUpdate. Each time the
 * column has moved about one spacing, the edge symbol is moved to the opposite end and given the
 * next strip value or answer. A spin passes through staged speed tables from the spin setting:
 * start speeds while IsRunAni is set, then an optional ready-hand phase, then answer-placing
 * speeds, then stop speeds, after which IniPosition halts movement. Callers set the reel up with
 * CreateReel, SetReelContent and SetShowIndex before RunAni, and later call SettingStop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DG.Tweening;
using Engine.TableV3;
using HeavyDutyInspector;
using Common.Settings;
using Engine.GameDatas;
using Common.Data;

public class BonusStampsReel : MonoBehaviour
{
	#region Const


	[Comment("放所有圖標的元件", CommentType.Info)]
	public GameObject AllSymbol;
	[Comment("放輪軸動畫的元件", CommentType.Info)]
	public GameObject AniContent;

	#endregion Const

	#region Field

	/// <summary>
	/// 0 means not yet computed. Either count getter fills this together with _symbolNum from
	/// SymbolDicInRoller.
	/// </summary>
	private int _showSymbolNum = 0;

	private int _symbolNum = 0;

	private bool _startRun = false;

	/// <summary>
	/// Proportion of the current speed stage. The sign of the segment distance decides the
	/// direction.
	/// </summary>
	private float _moveScale = 0;

	/// <summary>
	/// Number of LateUpdate frames the current segment is split into. A value of 0 makes RunUpdate
	/// skip movement.
	/// </summary>
	private float _speed = 0;

	/// <summary>
	/// Local y the current segment ends at. CheckRunOnceEnd snaps the reel to it.
	/// </summary>
	private float _goalY = 0;

	/// <summary>
	/// After CheckRunSpeed this holds the per-frame step. A positive value moves the reel down.
	/// </summary>
	private float _disY = 0;

	/// <summary>
	/// Movement accumulated since the last symbol recycle. CheckUpdateSymbol takes one spacing off
	/// it, so only the remainder is carried forward.
	/// </summary>
	private float _checkMove = 0;

	/// <summary>
	/// Slot positions sampled once on the first RunAni, indexed 0..SymbolNum-1 from top to bottom.
	/// </summary>
	private List<Vector3> _iniSymbolPosY;

	private const float _usualSpeed = 0.016f;

	/// <summary>
	/// Tolerance in local units, used both for detecting a one-spacing change and for deciding that
	/// the goal has been reached.
	/// </summary>
	private const float _offset = 1f;

	/// <summary>
	/// Correction state: 0 none, 1 realigning a leftover offset, 2 realignment just finished on a
	/// symbol change.
	/// </summary>
	private int _fixPos = 0;

	protected const int IniNoUseParam = -1;

	protected const int IniStartIndex = 0;

	protected const int IniStartTimes = 0;

	/// <summary>
	/// 滾輪用的間隔
	/// </summary>
	private RunType RunTween;

	/// <summary>
	/// 判斷是否下滾輪
	/// </summary>
	private bool _isDown = true;

	#endregion Field

	#region Properties

	/// <summary>
	/// 每局設定
	/// </summary>
	protected BaseSpinSetting _spinSetting { get; set; }

	/// <summary>
	/// 出局界面的層級
	/// </summary>
	public int NowLayer { get; protected set; }

	/// <summary>
	/// 滾輪裡的圖片
	/// </summary>
	public Dictionary<int, GameObject> SymbolDicInRoller { get; set; }

	/// <summary>
	/// 滾輪的index對映快取
	/// </summary>
	public Dictionary<int, int> SymbolDicInReelByInRollerIndex { get; set; }

	/// <summary>
	/// 滾輪上有幾個圖標(顯示)
	/// </summary>
	protected int ShowSymbolNum
	{
		get
		{
			if (_showSymbolNum != 0)
			{
				return _showSymbolNum;
			}
			else
			{
				// Two of the slots are hidden buffer symbols, so 5 objects give 3 visible ones.
				_showSymbolNum = SymbolDicInRoller.Count - 2;
				_symbolNum = SymbolDicInRoller.Count;
				return _showSymbolNum;
			}
		}
	}

	/// <summary>
	/// 滾輪上有幾個圖標(包含隱藏的)
	/// </summary>
	public int SymbolNum
	{
		get
		{
			if (_symbolNum != 0)
			{
				return _symbolNum;
			}
			else
			{
				_showSymbolNum = SymbolDicInRoller.Count - 2;
				_symbolNum = SymbolDicInRoller.Count;
				return _symbolNum;
			}
		}
	}
	/// <summary>
	/// 滾輪圖片ID(資料來源)
	/// </summary>
	private int[] ReelAry { get; set; }

	/// <summary>
	/// 滾輪用的tween
	/// </summary>
	private Tween ReelTween { get; set; }

	/// <summary>
	/// 是否結束動畫(這幾次動畫結束)
	/// </summary>
	public bool IsRunAniEndComple { get; protected set; }

	/// <summary>
	/// 是否結束動畫(這局遊戲動畫結束)
	/// </summary>
	public bool IsReelAniAllEnd { get; protected set; }

	/// <summary>
	/// 動畫開始前的緩衝動畫是否結束
	/// </summary>
	public bool BeforBounceAniEnd { get; set; }

	/// <summary>
	/// 動畫結束後的緩衝動畫是否結束
	/// </summary>
	public bool AfterBounceAniEnd { get; set; }

	/// <summary>
	/// 這是第幾輪軸(由左算起)
	/// </summary>
	protected int ReelIndex { get; set; }

	/// <summary>
	/// 滾輪上的圖片數量
	/// </summary>
	protected int ReelAryLength { get; set; }

	/// <summary>
	/// 目前顯示到第幾張圖
	/// </summary>
	protected int ShowIndex { get; set; }

	/// <summary>
	/// 初始的位置X
	/// </summary>
	protected UnityEngine.Vector2 IniPos { get; set; }

	/// <summary>
	/// 動畫是否已經開始
	/// </summary>
	public bool IsRunAni { get; protected set; }

	private int[] AnsIdAry { get; set; }
	private int AnsId { get; set; }


	/// <summary>
	/// 目前翻出了幾次答案
	/// </summary>
	protected int ShowAnsTimes { get; set; }

	/// <summary>
	/// 上下間隔
	/// </summary>
	protected UnityEngine.Vector2 SpaceXY { get; set; }

	/// <summary>
	/// 預備手的時間
	/// </summary>
	protected float ReadyHandT { get; set; }

	/// <summary>
	/// 目前的速度檔次
	/// </summary>
	private int RunSettingIndex { get; set; }

	/// <summary>
	/// 目前速度檔次的第幾次
	/// </summary>
	private int RunSettingTimes { get; set; }

	/// <summary>
	/// 是否要開始翻出答案
	/// </summary>
	private bool CanAns { get; set; }

	/// <summary>
	/// 是否點按了停止
	/// </summary>
	private bool IsClickStop { get; set; }

	/// <summary>
	/// 停止的時候的最後一次的速度
	/// </summary>
	private RunSpeedSetting[] LastRunSetting { get; set; }

	/// <summary>
	/// 是否跑完預備手最慢速
	/// </summary>
	private bool HadRunReadyHand { get; set; }

	/// <summary>
	/// 是否有相連圖
	/// </summary>
	protected bool HasContinuousPic { get; set; }

	/// <summary>
	/// 圖片表
	/// </summary>
	protected ITable SymbolTable { get; set; }

	/// <summary>
	/// 是否要模糊
	/// </summary>
	protected bool RunFuzzy { get; set; }

	/// <summary>
	/// 動畫專用的設定
	/// </summary>
	public Type1SpinSetting SpinSetting
	{
		get
		{
			// A direct cast, so it throws InvalidCastException if the stored setting is not a
			// Type1SpinSetting.
			return (Type1SpinSetting)_spinSetting;
		}
	}
	#endregion

	public void OnResultMessage_RunReelFun(object[] param)
	{
		RunTween = (RunType)param[0];
	}

	/// <summary>
	/// 創造滾輪
	/// <param name="spaceXY">圖案間間距的XY</param>
	/// </summary>
	public virtual void CreateReel(int index, int layer, Vector3 spaceXY, Vector3 iniPos)
	{
		ReelIndex = index;
		NowLayer = layer;
		SpaceXY = spaceXY;
		transform.position = iniPos;
		// The local position is captured after setting the world position. ReSetSymbolPos returns
		// the reel to it.
		IniPos = transform.localPosition;
		this.name = "Reel" + index;
		//==init字典
		SymbolDicInRoller = new Dictionary<int, GameObject>();
		// The position map is read with keys 1..SymbolNum (1 is the top slot) and yields keys into
		// SymbolDicInRoller.
		SymbolDicInReelByInRollerIndex = new Dictionary<int, int>();
		BeforBounceAniEnd = true;
		AfterBounceAniEnd = true;
		// The symbol table is loaded only once per instance.
		if (SymbolTable == null)
		{
			SetSymbolTable();
		}
		// Resets per-spin state so the reel reports itself idle.
		IniPosition();
	}

	/// <summary>
	/// 設定軸轉動的圖片
	/// </summary>
	/// <param name="con"></param>
	public void SetReelContent(Json con)
	{
		List<int> reelAry = new List<int>();
		// CheckShowIndex wraps against this length.
		ReelAryLength = con.Count;
		for (int i = 0; i < ReelAryLength; i++)
		{
			reelAry.Add((int)con[i]);
		}
		ReelAry = reelAry.ToArray();
	}

	/// <summary>
	/// 設定顯示位置
	/// </summary>
	/// <param name="con"></param>
	public void SetShowIndex(int showIndex)
	{
		// Stored one below the given value, with wrapping. With a 10-entry strip, 0 becomes 9.
		// Direction is reset to down so the next direction check compares against downward.
		ShowIndex = CheckShowIndex(showIndex - 1);
		_isDown = true;
	}

	/// <summary>
	/// 設定符號表
	/// </summary>
	/// <param name="tableName"></param>
	public void SetSymbolTable(string tableName = null)
	{
		// Only a null name selects StampBook.Symbol. A non-null name leaves the current table
		// unchanged.
		if (tableName == null)
		{
			SymbolTable = CSSettingsV3.StampBook.Symbol;
		}
		//==檢查常亮
		int showId = 1;
		HasContinuousPic = false;
		// Scans contiguous row IDs from 1 and stops at the first missing ID, so a continuous_pic
		// after a gap is never seen.
		while (SymbolTable.ContainsRow(showId))
		{
			if (SymbolTable[showId]["continuous_pic"] != null)
			{
				HasContinuousPic = true;
				break;
			}
			showId++;
		}
	}

	/// <summary>
	/// 重置位置
	/// </summary>
	private void ReSetSymbolPos()
	{
		//==reset
		transform.localPosition = IniPos;
		// Each slot resolves through the position map to its symbol, and that symbol returns to
		// its own iniPos.
		for (int i = 1; i <= SymbolNum; i++)
		{
			int symbolID = SymbolDicInReelByInRollerIndex[i];
			SymbolType_bs mcSymbolType = GetSymbolTypeByRollerIndex(symbolID);
			mcSymbolType.transform.position = mcSymbolType.iniPos;
		}
	}

	/// <summary>
	/// 設定初始的變數
	/// </summary>
	public virtual void IniPosition()
	{
		#region 目前翻出了幾次答案
		// Clears every per-spin counter and flag. _isDown, ShowIndex, AnsId and IsClickStop keep
		// their values.
		ShowAnsTimes = 0;
		#endregion
		#region 預備手的時間
		// -1 means no ready hand for this reel. checkTweenRun and UpdateShowParam test against
		// exactly -1.
		ReadyHandT = -1f;
		#endregion
		#region 是否跑完預備手最慢速
		HadRunReadyHand = false;
		#endregion
		#region 目前的速度檔次
		RunSettingIndex = 0;
		#endregion
		#region 目前速度檔次的第幾次
		RunSettingTimes = 0;
		#endregion
		#region 動畫是否已經開始
		IsRunAni = false;
		#endregion
		#region 是否結束動畫
		// Both end flags true marks the reel as idle.
		IsRunAniEndComple = true;
		IsReelAniAllEnd = true;
		#endregion
		#region 答案ID組
		AnsIdAry = null;
		#endregion
		#region 是否要開始翻出答案
		CanAns = false;
		#endregion
		#region 停止的時候的最後一次的速度
		LastRunSetting = null;
		#endregion
		#region 是否要執行主邏輯
		// With _startRun false, RunUpdate returns at once and the reel stops moving.
		_startRun = false;
		#endregion
		#region 速度計算log
		_fixPos = 0;
		_checkMove = 0;
		#endregion
	}

	/// <summary>
	/// 執行滾輪旋轉
	/// </summary>
	/// <param name="delayStartTime">延遲幾秒鐘後開始滾</param>
	public virtual void RunAni(BaseSpinSetting SpinSettingParam, bool isClickStop)
	{
		// Cleared first so anything polling these flags sees the spin as in progress.
		IsRunAniEndComple = false;
		IsReelAniAllEnd = false;
		BeforBounceAniEnd = false;
		AfterBounceAniEnd = false;
		_spinSetting = SpinSettingParam;
		RunSettingIndex = 0;
		RunSettingTimes = 0;
		//==取樣圖標y軸位置
		if (_iniSymbolPosY == null)
		{
			// Sampled only once, while the objects still sit in their initial slots.
			// CheckUpdateSymbol later reassigns each object's iniPos from this list.
			_iniSymbolPosY = new List<Vector3>();
			for (int i = 1; i <= SymbolNum; i++)
			{
				int symbolID = SymbolDicInReelByInRollerIndex[i];
				SymbolType_bs mcSymbolType = GetSymbolTypeByRollerIndex(symbolID);
				_iniSymbolPosY.Add(mcSymbolType.iniPos);
			}
		}
		//==reset
		ReSetSymbolPos();
		// On a click stop the reel stays still here. SettingStop then starts it at the final
		// start-speed stage.
		if (isClickStop == false)
		{
			IsRunAni = true;
			//==檢查速度
			CheckRunSpeed(SpinSetting.StartSpeeds);
		}
	}

	/// <summary>
	/// 下輪為了對位置直接的調速間隔
	/// </summary>
	/// <param name="isDown"></param>
	/// <param name="ReelMoveT"></param>
	public void RunOneSymbolDistance(bool isDown, float ReelMoveT)
	{
		_isDown = isDown;
		// Down moves y negative by one spacing, and up moves it positive.
		_disY = !isDown ? -SpaceXY.y : SpaceXY.y;
		_goalY = transform.localPosition.y - _disY;
		// A linear DOTween move over ReelMoveT seconds. On completion it recycles one edge symbol
		// and resets per-spin state. It does not use the per-frame stepping.
		transform.DOLocalMoveY(_goalY, ReelMoveT).OnComplete(() =>
		{
			RunOneSymbolComple(isDown);
			return;
		}).SetEase(Ease.Linear);
	}

	/// <summary>
	/// 執行滾輪旋轉完成
	/// </summary>
	/// <param name="isDown"></param>
	private void RunOneSymbolComple(bool isDown)
	{
		//==重設
		CheckUpdateSymbol();
		IniPosition();
	}

	/// <summary>
	/// 設定停輪
	/// </summary>
	/// <param name="ans">要停在的答案</param>
	/// <param name="isClick">是否是點了停輪</param>
	public virtual void SettingStop(int[] ans, Json readyHand, float readyHandT, bool isClick)
	{
		AnsIdAry = ans;
		IsClickStop = isClick;
		// Ready hand is enabled only if readyHand holds a true entry keyed by this reel's index.
		// Otherwise ReadyHandT keeps its -1 from IniPosition.
		if (readyHand.ContainsKey(ReelIndex) && (bool)readyHand[ReelIndex] == true)
		{
			ReadyHandT = readyHandT;
		}
		CheckRunSetting();
	}

	/// <summary>
	/// 檢查目標速度
	/// </summary>
	protected virtual void CheckRunSetting()
	{
		if (IsClickStop)
		{
			// A click stop cancels any ready hand.
			ReadyHandT = -1f;
			HadRunReadyHand = false;
			if (IsRunAni == false)
			{
				// If the reel is not yet moving, the counters are set to the last start stage one
				// short of its Times. CheckRunSpeed's increment then lands exactly on Times. For
				// example, with Times 4 the counter goes 3 → 4, which is not above 4, so the stage
				// is kept and the reel runs at final start speed.
				RunSettingIndex = SpinSetting.StartSpeeds.Length - 1;
				RunSettingTimes = SpinSetting.StartSpeeds[SpinSetting.StartSpeeds.Length - 1].Times - 1;
				CheckRunSpeed(SpinSetting.StartSpeeds);
			}
			else
			{
				//===直接停輪
				IsRunAni = false;
			}
		}
		else
		{
			// Clearing IsRunAni makes the next checkTweenRun leave the start speeds and move on to
			// ready hand or answers.
			IsRunAni = false;
		}
	}

	/// <summary>
	/// 檢查目前速度段
	/// </summary>
	private void CheckRunSpeed(RunSpeedSetting[] speedSetting)
	{
		//==log
		LastRunSetting = speedSetting;
		//==次數++
		RunSettingTimes++;
		//==檢查是不是轉換下個速度段
		RunSpeedSetting runSet = speedSetting[RunSettingIndex];
		int nowTimes = runSet.Times;
		// Advances through stages. With Times {2,3} successive calls give (stage 0, count 1),
		// (0,2), (1,1), (1,2), (1,3). The next call exceeds 3, moves to stage 2, and is clamped
		// back below.
		if (RunSettingTimes > nowTimes)
		{
			RunSettingIndex++;
			RunSettingTimes = 1;
		}
		// Clamping makes the last stage repeat indefinitely, with its count restarting at 1.
		if (RunSettingIndex >= speedSetting.Length)
		{
			RunSettingIndex--;
		}
		//==比例
		runSet = speedSetting[RunSettingIndex];
		_moveScale = runSet.Proportion;
		// Segment distance is Proportion × spacing. A negative proportion runs the reel upward.
		_disY = _moveScale * SpaceXY.y;
		//==換方向
		if (_isDown != (_isDown = _disY >= 0))
		{
			// The condition above assigns the new direction before comparing it with the old one.
			// On a flip, ShowIndex moves SymbolNum-1 entries so strip reading continues from the
			// column's other end.
			for (int i = 1; i < SymbolNum; i++)
			{
				if (!_isDown)
				{
					ShowIndex = CheckShowIndex(ShowIndex + 1);
				}
				else
				{
					ShowIndex = CheckShowIndex(ShowIndex - 1);
				}
			}
		}
		// The goal is relative to the current position, not to IniPos.
		_goalY = transform.localPosition.y - _disY;
		//==速度 
		_speed = runSet.Speed;
		// Turns the distance into a per-frame step. Proportion 1, spacing 100 and Speed 10 give 10
		// units per frame over 10 frames. Speed 0 is caught in RunUpdate before the step is used.
		_disY /= _speed;
		//==啟動
		_startRun = true;
	}


	private void LateUpdate()
	{
		// Runs once per frame. The step is fixed per frame, not scaled by deltaTime.
		RunUpdate();
	}

	/// <summary>
	/// 控制滾輪移動(每幀執行)
	/// </summary>
	private void RunUpdate()
	{
		if (_startRun == false)
		{
			return;
		}
		//==預備手計時
		if (HadRunReadyHand && ReadyHandT > 0)
		{
			// Counts down only after ready-hand speeds have begun, and is clamped at 0.
			ReadyHandT = Math.Max(0f, ReadyHandT - Time.deltaTime);
		}
		//==檢查速度是否為0
		if (_speed == 0)
		{
			// With zero speed the reel does not move, but the end-of-segment check still runs with
			// no added distance.
			CheckRunOnceEnd(0);
			return;
		}

		transform.localPosition = new Vector2(transform.localPosition.x, transform.localPosition.y - _disY);
		CheckRunOnceEnd(_disY);
	}

	#region 產生完新的圖要做的事

	/// <summary>
	/// 更新圖片到最上面
	/// </summary>
	protected virtual void CheckRunOnceEnd(float dis)
	{
		bool isChange = false;
		#region 假速度判斷換圖
		_checkMove += dis;
		// Because _offset is positive, the second test covers the first. A change fires once
		// accumulated movement is within 1 unit of a full spacing.
		isChange = System.Math.Abs(_checkMove) >= SpaceXY.y || System.Math.Abs(_checkMove) + _offset >= SpaceXY.y;
		#endregion
		bool needStop = false;
		if (isChange)
		{
			if (_fixPos == 1)
			{
				// While realigning, the first change within spacing + offset ends the correction
				// and forces the segment to end here.
				if (Math.Abs(_checkMove) <= SpaceXY.y + _offset)
				{
					_fixPos = 2;
					needStop = true;
				}
			}
			//==決定顯示出答案
			if (isChange && ShowAnsTimes == ShowSymbolNum)
			{
				ShowAnsTimes++;
			}
			//==最上或最下的檢查換圖
			CheckUpdateSymbol();
			//==檢查是不是最後一次，如果是就換圖
			if (_isDown && ShowAnsTimes == ShowSymbolNum + 1)
			{
				// Compares the new top symbol with the one below it. If their types match and
				// same_shift is set, the top is redrawn.
				int newIndex = SymbolDicInReelByInRollerIndex[1];
				SymbolType_bs mcSymbolType = GetSymbolTypeByRollerIndex(newIndex);
				int secondIndex = SymbolDicInReelByInRollerIndex[2];
				SymbolType_bs mcSymbolType2 = GetSymbolTypeByRollerIndex(secondIndex);
				//==檢查相同圖
				CheckShiftPic(mcSymbolType, mcSymbolType2.NowType);
			}
		}
		// A segment ends when the reel is within _offset of the goal in its direction, or when a
		// correction forces it. The reel snaps exactly onto the goal, then the next segment is
		// chosen.
		if (needStop || (_isDown && transform.localPosition.y <= _goalY + _offset) || (!_isDown && transform.localPosition.y >= _goalY - _offset))
		{
			//==控制軸歸位
			transform.localPosition = new Vector2(transform.localPosition.x, _goalY);
			checkTweenRun();
		}
		if (_isDown && isChange)
		{
			// Acts only when the answer count was reset to 0 and the new top already shows AnsId.
			// CheckShiftPic may then redraw it.
			if (CanAns == true && ShowAnsTimes == 0)
			{
				//==轉換為要的答案
				int newIndex = SymbolDicInReelByInRollerIndex[1];
				SymbolType_bs mcSymbolType = GetSymbolTypeByRollerIndex(newIndex);
				CheckShiftPic(mcSymbolType, AnsId);
			}
		}
	}

	/// <summary>
	/// 檢查執行tween還是直接跑速度
	/// </summary>
	protected virtual void checkTweenRun()
	{
		//==是否按了開始執行
		if (IsRunAni)
		{
			//==檢查速度
			CheckRunSpeed(SpinSetting.StartSpeeds);
			// While free spinning, each segment restarts from StartSpeeds (its last stage
			// repeats), and nothing further is checked.
			return;
		}
		//==檢查是否要執行預備手
		if (ReadyHandT != -1)
		{
			// Ready hand first realigns any leftover offset at the current start speed. Once
			// aligned, counters restart and ReadyHandSpeeds take over.
			if (HadRunReadyHand == false)
			{
				if (_fixPos == 0 && Math.Abs(_checkMove) > _offset)
				{
					_fixPos = 1;
					CheckRunSpeed(SpinSetting.StartSpeeds);
				}
				else if (_fixPos == 1)
				{
					CheckRunSpeed(SpinSetting.StartSpeeds);
				}
				else
				{
					RunSettingIndex = 0;
					RunSettingTimes = 0;
					HadRunReadyHand = true;
					CheckRunSpeed(SpinSetting.ReadyHandSpeeds);
				}
			}
			else if (ReadyHandT > 0)
			{
				// Ready-hand speeds continue while time remains. RunUpdate does the countdown.
				_fixPos = 0;
				CheckRunSpeed(SpinSetting.ReadyHandSpeeds);
			}
			else
			{
				//==預備手時間結束
				_fixPos = 0;
				// When the time is used up, setting -1 lets the same call fall through to answer
				// placement.
				ReadyHandT = -1f;
			}
			if (ReadyHandT != -1)
			{
				return;
			}
		}
		//==檢查是否需要顯示答案
		if (ShowAnsTimes <= ShowSymbolNum)//呼叫2次以上就不會再讓出來了
		{
			// Answers are consumed from the end of AnsIdAry. With ShowSymbolNum 3, counts 0, 1 and
			// 2 read indices 2, 1 and 0. At count ShowSymbolNum the last AnsId is kept.
			if (ShowAnsTimes < ShowSymbolNum)
			{
				AnsId = AnsIdAry[ShowSymbolNum - 1 - ShowAnsTimes];//少請求一次
			}
			//==先檢查是不是在校正
			if (ShowAnsTimes == 0)
			{
				// Before the first answer, any leftover offset beyond _offset is realigned at the
				// last used speeds.
				if (_fixPos == 0 && Math.Abs(_checkMove) > _offset)//先校正歸位
				{
					_fixPos = 1;
					CheckRunSpeed(LastRunSetting);
				}
				else if (_fixPos == 1)
				{
					CheckRunSpeed(LastRunSetting);
				}
				else if (CanAns == false)//普通結果顯示
				{
					// Once aligned, answer mode starts with fresh counters. It uses the ready-hand
					// variant if ready hand ran.
					CanAns = true;
					_fixPos = 0;
					RunSettingIndex = 0;
					RunSettingTimes = 0;
					CheckRunSpeed(HadRunReadyHand ? SpinSetting.ReadyHandShowAnsSpeeds : SpinSetting.ShowAnsSpeeds);
				}
				else
				{
					CheckRunSpeed(LastRunSetting);
				}
			}
			else
			{
				if (ShowAnsTimes == ShowSymbolNum)
				{
					// All visible answers are placed, so CanAns is cleared and later symbols come
					// from the strip.
					CanAns = false;
				}
				CheckRunSpeed(HadRunReadyHand ? SpinSetting.ReadyHandShowAnsSpeeds : SpinSetting.ShowAnsSpeeds);
			}
			return;
		}
		//==如果是下輪，那再開一次本來的顯示邏輯
		if (ShowAnsTimes == ShowSymbolNum + 1)
		{
			// Runs once. Counters restart for the stop table, the count moves past this value, and
			// IsRunAniEndComple is raised.
			RunSettingIndex = 0;
			RunSettingTimes = 0;
			ShowAnsTimes++;//檢查目前已經停止
			//==執行第一次動畫純出
			RollerAniEnd();
		}
		//==檢查是否要執行校正
		RunSpeedSetting[] speedSetting = IsClickStop ? SpinSetting.ClickStopSpeeds : SpinSetting.StopSpeeds;
		// The ready-hand stop table overrides both the click and normal stop tables.
		speedSetting = HadRunReadyHand ? SpinSetting.ReadyHandStopSpeeds : speedSetting;
		// Runs the stop table through once. With Times {2,1} it gives three segments, (0,1),
		// (0,2), (1,1). The next end then finds count 1, which is not below 1, and calls
		// IniPosition, which halts the reel.
		if (RunSettingIndex < speedSetting.Length - 1)
		{
			CheckRunSpeed(speedSetting);
		}
		else
		{
			int nowTimes = speedSetting[RunSettingIndex].Times;
			if (RunSettingTimes < nowTimes)
			{
				CheckRunSpeed(speedSetting);
			}
			else
			{
				IniPosition();
			}
		}

	}

	/// <summary>
	/// 更新圖案
	/// </summary>
	private void CheckUpdateSymbol()
	{
		// Moving down recycles the bottom slot (SymbolNum) to above the top (1). Moving up does
		// the reverse.
		int endS = !_isDown ? 1 : SymbolNum;
		int targetS = !_isDown ? SymbolNum : 1;
		int symbolID = SymbolDicInReelByInRollerIndex[endS];
		SymbolType_bs mcSymbolType = GetSymbolTypeByRollerIndex(symbolID);
		int symbolID2 = SymbolDicInReelByInRollerIndex[targetS];
		SymbolType_bs mcSymbolType2 = GetSymbolTypeByRollerIndex(symbolID2);
		// The recycled object is placed one spacing beyond the symbol currently at the far end.
		float y = !_isDown ? (mcSymbolType2.transform.localPosition.y - SpaceXY.y) : ((mcSymbolType2.transform.localPosition.y + SpaceXY.y));
		mcSymbolType.transform.localPosition = new Vector2(mcSymbolType.transform.localPosition.x, y);
		mcSymbolType.iniPos = _iniSymbolPosY[!_isDown ? SymbolNum - 1 : 0];
		mcSymbolType.IndexInReel = !_isDown ? SymbolNum : 1;//===sem
		if (_isDown)
		{
			mcSymbolType.transform.ExSetLowestOrder();
			// Only the remainder past one spacing is kept for the next change check.
			_checkMove -= SpaceXY.y;
			// Goes bottom to top so each key is read for its upper neighbour's object before that
			// key is overwritten. Keys stay bound to slots while objects shift down one slot.
			for (int i = SymbolNum; i >= 1; i--)
			{
				int newSymbolID = SymbolDicInReelByInRollerIndex[i];
				SymbolType_bs newMcSymbolType = GetSymbolTypeByRollerIndex(newSymbolID);
				//==換位置參數
				if (i != SymbolNum)
				{
					newMcSymbolType.iniPos = _iniSymbolPosY[i];
					newMcSymbolType.IndexInReel = i + 1;//===sem

				}
				//==換字典
				if (i != 1)
				{
					int prevSymbolID = SymbolDicInReelByInRollerIndex[i - 1];
					SymbolType_bs mcSymbolType3 = GetSymbolTypeByRollerIndex(prevSymbolID);
					SymbolDicInRoller[newSymbolID] = mcSymbolType3.gameObject;
				}
			}
			//==最後要更新的結果
			int updateId = symbolID2;
			// The top slot's key receives the recycled object.
			SymbolDicInRoller[updateId] = mcSymbolType.gameObject;
			//==更新圖
			UpdateReelSymbols(CanAns ? AnsId : -1);
		}
		else
		{
			mcSymbolType.transform.ExSetHighestOrder();
			_checkMove += SpaceXY.y;
			for (int i = 1; i <= SymbolNum; i++)
			{
				int newSymbolID = SymbolDicInReelByInRollerIndex[i];
				SymbolType_bs newMcSymbolType = GetSymbolTypeByRollerIndex(newSymbolID);
				//==換位置參數
				if (i != 1)
				{
					// Mirrors the downward shift. Objects move up one slot, so slot i takes sample
					// i-2 and index i-1.
					newMcSymbolType.iniPos = _iniSymbolPosY[i - 2];
					newMcSymbolType.IndexInReel = i - 1;//===sem

				}
				//==換字典
				if (i != SymbolNum)
				{
					int nextSymbolID = SymbolDicInReelByInRollerIndex[i + 1];
					SymbolType_bs mcSymbolType3 = GetSymbolTypeByRollerIndex(nextSymbolID);
					SymbolDicInRoller[newSymbolID] = mcSymbolType3.gameObject;
				}
			}
			//==最後要更新的結果
			int updateId = symbolID2;
			// The bottom slot's key receives the recycled object.
			SymbolDicInRoller[updateId] = mcSymbolType.gameObject;
			//==更新圖
			UpdateReelSymbolsBack(CanAns ? AnsId : -1);
		}
	}

	/// <summary>
	/// 更新滾輪上的圖示
	/// </summary>
	public virtual void UpdateReelSymbols(int ans = -1)
	{
		int symbolID = 0;
		SymbolType_bs mcSymbolType;
		//==最下 的圖
		symbolID = SymbolDicInReelByInRollerIndex[2];
		mcSymbolType = GetSymbolTypeByRollerIndex(symbolID);

		// May count one more placed answer.
		int newType = UpdateShowParam(ans);
		#region 檢查連續圖
		newType = CheckContinuousPic(mcSymbolType, newType);
		#endregion
		//==設置 的圖
		symbolID = SymbolDicInReelByInRollerIndex[1];
		mcSymbolType = GetSymbolTypeByRollerIndex(symbolID);
		Sprite pic = mcSymbolType.GetNewSprite(newType);
		Vector2 newWH = mcSymbolType.GetNewWH(newType);
		// The recycled top object gets the chosen sprite and size.
		mcSymbolType.ReSetSprite(newType, pic, newWH, RunFuzzy);
	}

	/// <summary>
	/// 更新滾輪上的圖示顯示掛參數(正常)
	/// </summary>
	protected virtual int UpdateShowParam(int ans)
	{
		// An answer is placed only after free spinning and ready hand are over and an answer is
		// given. Each placed answer raises ShowAnsTimes.
		if (IsRunAni == true || ReadyHandT != -1 || ans == -1)
		{
			return GetShowType();
		}
		ShowAnsTimes++;
		return ans;
	}

	/// <summary>
	/// 檢查需要連續圖
	/// </summary>
	/// <param name="symbol"></param>
	/// <param name="newType"></param>
	/// <returns></returns>
	protected virtual int CheckContinuousPic(SymbolType_bs symbol, int newType)
	{
		if (HasContinuousPic == false)
		{
			return newType;
		}
		// Pieces link with pic_prev above and pic_next below. If the symbol below has a pic_prev,
		// the new top must be that piece.
		int needNewType = CheckContinuousTable(symbol.NowType, false);
		if (needNewType == -1)
		{
			// If the chosen type expects a pic_next that is not below it, it is swapped for the
			// final piece of its chain.
			needNewType = CheckContinuousTable(newType, true);
			//==檢查如果是空與新圖之間連動了
			if (needNewType != -1)
			{
				int lastType = FindLastContinuousPic(needNewType);
				if (lastType != -1)
				{
					newType = lastType;
					//==必須重新
					if (ShowAnsTimes == 1)
					{
						// The answer just counted was replaced, so the count returns to 0 and the
						// answer is placed again.
						ShowAnsTimes = 0;
					}
				}
			}
			return newType;
		}
		//==如果現在是該張連續圖的上一張，則顯示該張連續圖
		if (newType != needNewType)
		{
			newType = needNewType;

			//==必須重新
			if (ShowAnsTimes == 1)
			{
				ShowAnsTimes = 0;
			}
		}
		return newType;
	}

	/// <summary>
	/// 檢查相同圖
	/// </summary>
	/// <param name="symbol"></param>
	/// <param name="newType"></param>
	protected virtual void CheckShiftPic(SymbolType_bs symbol, int newType)
	{
		// Does nothing unless the symbol already shows the given type.
		if (symbol.NowType != newType)
		{
			//==不需要檢查
			return;
		}
		ITableRow picData = CheckSymbolIdExist(symbol.NowType);
		if (picData == null || picData["same_shift"] == null)
		{
			return;
		}
		// same_shift is the maximum number of redraw rounds. 0 or a missing value disables
		// redrawing.
		int sameShift = (int)picData["same_shift"];
		if (sameShift == 0)
		{
			return;
		}
		int shiftTimes = 0;
		//==更動顯示與答案，要重抽，這時候把它歸0
		if (ShowAnsTimes == 1)
		{
			// The placed answer is being replaced, so it is counted again later.
			ShowAnsTimes = 0;
		}
		// Each round draws at least one strip value backwards and stops as soon as the type
		// differs. Strip entries with a pic_next are skipped when chains exist.
		while (shiftTimes < sameShift)
		{
			shiftTimes++;
			//==檢查拿抽起來的會不會是接圖
			if (HasContinuousPic == true)
			{
				while (CheckContinuousTable(GetWillShowType(), true) > -1)
				{
					newType = GetShowType();
				}
			}
			if (symbol.NowType != newType)
			{
				break;
			}
			newType = GetShowType();
			if (symbol.NowType != newType)
			{
				break;
			}
		}
		//==填充
		Sprite pic;
		// The last drawn type is applied even if every draw matched.
		pic = symbol.GetNewSprite(newType);
		Vector2 newWH = symbol.GetNewWH(newType);
		symbol.ReSetSprite(newType, pic, newWH, RunFuzzy);
	}

	/// <summary>
	/// 更新滾輪上的圖示(倒轉)
	/// </summary>
	public void UpdateReelSymbolsBack(int ans = -1)
	{
		int symbolID = 0;
		SymbolType_bs mcSymbolType;
		//==最下 的圖
		symbolID = SymbolDicInReelByInRollerIndex[SymbolNum - 1];
		mcSymbolType = GetSymbolTypeByRollerIndex(symbolID);
		// The reverse step reads the strip forward through BackShowType and applies no chain
		// check.
		int newType = UpdateShowParamBack(ans);
		//==設置 的圖
		symbolID = SymbolDicInReelByInRollerIndex[SymbolNum];
		mcSymbolType = GetSymbolTypeByRollerIndex(symbolID);
		Sprite pic = mcSymbolType.GetNewSprite(newType);
		Vector2 newWH = mcSymbolType.GetNewWH(newType);
		mcSymbolType.ReSetSprite(newType, pic, newWH, RunFuzzy);
	}

	/// <summary>
	/// 更新滾輪上的圖示顯示掛參數(倒轉)
	/// </summary>
	/// <param name="ans"></param>
	protected virtual int UpdateShowParamBack(int ans)
	{
		// Same rule as UpdateShowParam, but reads the strip forward.
		if (IsRunAni == true || ReadyHandT != -1 || ans == -1)
		{
			return BackShowType();
		}
		ShowAnsTimes++;
		return ans;
	}

	/// <summary>
	/// 換顯示圖片
	/// </summary>
	private void ChangeShowPic(SymbolType_bs mcSymbolType, bool isDown)
	{
		int symbolID;
		//==上下替換圖片
		//==取得原本現在這張的圖片設定
		int nowType = mcSymbolType.NowType;
		Vector2 nowWH = mcSymbolType.GetNowWH();
		Sprite nowSymbol = mcSymbolType.GetNowSprite();
		//==準備換圖緩存
		int ChangeType = -1;
		Sprite ChangeImg = null;
		Vector2 ChangeWH = new Vector2();
		//==開始轉換
		int i = isDown ? 2 : SymbolNum - 1;
		int endS = isDown ? SymbolNum : 1;
		int newIndex = isDown ? i - 1 : i + 1;
		while (newIndex != endS)
		{
			newIndex = (i >= endS ? newIndex - 1 : newIndex + 1);
			symbolID = SymbolDicInReelByInRollerIndex[newIndex];
			mcSymbolType = GetSymbolTypeByRollerIndex(symbolID);
			ChangeType = nowType;
			ChangeWH = nowWH;
			ChangeImg = nowSymbol;
			nowType = mcSymbolType.NowType;
			nowWH = mcSymbolType.GetNowWH();
			nowSymbol = mcSymbolType.GetNowSprite();
			mcSymbolType.ReSetSprite(ChangeType, ChangeImg, ChangeWH, RunFuzzy);
		}
	}

	#endregion 產生完新的圖要做的事

	#region 動畫事件

	/// <summary>
	/// 滾輪動畫停止
	/// </summary>
	protected void RollerAniEnd()
	{
		// Only marks this run as finished. IsReelAniAllEnd is set by IniPosition.
		IsRunAniEndComple = true;
	}

	#endregion 動畫事件

	#region 圖的tool

	/// <summary>
	/// 根據圖示index取得產生的位置
	/// </summary>
	public GameObject GetSymbolObjByRollerIndex(int index)
	{
		return SymbolDicInRoller[index];
	}

	/// <summary>
	/// 根據圖示index取得產生的位置
	/// </summary>
	public SymbolType_bs GetSymbolTypeByRollerIndex(int index)
	{
		// The index is a SymbolDicInRoller key, not a slot. GetComponent runs on every call.
		return GetSymbolObjByRollerIndex(index).GetComponent<SymbolType_bs>();
	}

	/// <summary>
	/// 取得下一張圖的值
	/// </summary>
	public int GetShowType()
	{
		// Downward spinning reads the strip backwards, wrapping from 0 to the last entry.
		ShowIndex = CheckShowIndex(ShowIndex - 1);
		int showType = ReelAry[ShowIndex];
		return showType;
	}

	/// <summary>
	/// 判斷下一個是什麼圖，但不要移動位置
	/// </summary>
	/// <returns></returns>
	protected int GetWillShowType()
	{
		// Same lookup as GetShowType, but ShowIndex is left unchanged.
		int showType = ReelAry[CheckShowIndex(ShowIndex - 1)];
		return showType;
	}

	/// <summary>
	/// 取得倒轉的下一張圖的值
	/// </summary>
	/// <returns></returns>
	protected int BackShowType()
	{
		// Reverse spinning reads the strip forwards, wrapping from the last entry to 0.
		ShowIndex = CheckShowIndex(ShowIndex + 1);
		int showType = ReelAry[ShowIndex];
		return showType;
	}

	/// <summary>
	/// 得到一開始獨跑的資料
	/// </summary>
	/// <returns></returns>
	public List<int> GetFirstCreat(int length)
	{
		List<int> initData = new List<int>();
		// Reads forward from ShowIndex without moving it. A 5-entry strip with ShowIndex 3 and
		// length 4 gives entries 3, 4, 0, 1.
		int i = ShowIndex;
		for (int j = 0; j < length; j++)
		{
			i = CheckShowIndex(i);
			initData.Add(ReelAry[i]);
			i++;
		}
		return initData;
	}

	/// <summary>
	/// 檢查顯示位置
	/// </summary>
	/// <param name="checkNum"></param>
	/// <returns></returns>
	private int CheckShowIndex(int checkNum)
	{
		// Wraps by one step only. With 10 entries, -1 or -3 both give 9, and 10 or 12 both give 0.
		// An empty strip returns -1.
		if (checkNum < 0)
		{
			checkNum = ReelAryLength - 1;
		}

		if (checkNum > ReelAryLength - 1)
		{
			checkNum = 0;
		}
		return checkNum;
	}

	/// <summary>
	/// 檢查是否有這個ID
	/// </summary>
	/// <param name="picType"></param>
	/// <returns></returns>
	protected ITableRow CheckSymbolIdExist(int picType)
	{
		if (SymbolTable.ContainsRow(picType))
		{
			return SymbolTable[picType];
		}
		else
		{
			return null;
		}
	}

	protected int CheckContinuousTable(int picType, bool noNeedHead)
	{
		ITableRow picData = CheckSymbolIdExist(picType);
		if (picData == null)
		{
			return -1;
		}
		// Reads pic_prev when noNeedHead is false and pic_next when it is true. 0 means no linked
		// piece and returns -1.
		if (noNeedHead == false)
		{
			picType = (int)picData["pic_prev"];
		}
		else
		{
			picType = (int)picData["pic_next"];
		}
		if (picType != 0)
		{
			return picType;
		}
		else
		{
			return -1;
		}
	}

	/// <summary>
	/// 遞迴出所有連動圖的最後一張
	/// </summary>
	/// <param name="picType"></param>
	/// <returns></returns>
	protected int FindLastContinuousPic(int picType)
	{
		ITableRow picData = CheckSymbolIdExist(picType);
		if (picData == null)
		{
			return -1;
		}
		// Follows pic_next links until one is 0 and returns that last piece. Returns -1 if any
		// linked ID has no row.
		int newType = (int)picData["pic_next"];
		if (newType != 0)
		{
			//==遞迴找
			return FindLastContinuousPic(newType);
		}
		else
		{
			return picType;
		}
	}

	/// <summary>
	/// 尋找下一個指定的圖，或是非的圖
	/// </summary>
	/// <param name="type"></param>
	/// <param name="searchType">真：搜尋指定圖示，假：搜尋非指定圖示</param>
	/// <returns></returns>
	protected int FindNeedReelIndex(int type, bool searchType)
	{
		// Advances ShowIndex backwards until the value matches or differs as requested, and
		// returns the value, not its position.
		while (true)
		{
			int symbolType = GetShowType();
			if (searchType == true)
			{
				if (symbolType == type)
				{
					return symbolType;
				}
			}
			else
			{
				if (symbolType != type)
				{
					return symbolType;
				}
			}
		}
	}

	#endregion 圖的tool
}
