/*
 * Drives one vertical slot reel. A strip of symbol ids (ReelAry) is read through a wrapping cursor
 * (ShowIndex), while a fixed set of symbol GameObjects scrolls and is recycled at the edges.
 * RunAni starts the motion and SettingStop supplies the result and an optional ready-hand delay;
 * from then on LateUpdate moves the reel by per-frame steps that CheckRunSpeed prepares. Each time
 * the reel travels one full symbol height, CheckUpdateSymbol rotates the objects and gives the
 * entering one a sprite. At each segment end, checkTweenRun picks the next speed table (start,
 * ready hand, answer placement, then stop), and IniPosition halts movement when the last stop
 * stage is done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Engine.TableV3;
using HeavyDutyInspector;
using UnityEngine;
using Common.Settings;

public class ReelBase : MonoBehaviour
{
    /// <summary>
    /// 放所有圖標的元件
    /// </summary>
    [Comment("放所有圖標的元件", CommentType.Info)]
    public GameObject AllSymbol;

    /// <summary>
    /// 放輪軸動畫的元件
    /// </summary>
    [Comment("放輪軸動畫的元件", CommentType.Info)]
    public GameObject AniContent;

    /// <summary>
    /// BaseSpinSetting父類轉子類用
    /// </summary>
    protected BaseSpinSetting _spinSetting { get; set; }

    /// <summary>
    /// Scroll direction; true means the reel moves toward lower y, so symbols enter at position 1
    /// (the top) and leave at position SymbolNum.
    /// </summary>
    private bool _isDown = true;
    /// <summary>
    /// Lazily filled caches for ShowSymbolNum and SymbolNum, where 0 means not computed yet.
    /// </summary>
    private int _showSymbolNum;
    private int _symbolNum;

    /// <summary>
    /// 拉桿ID
    /// </summary>
    public int SlotId { get; set; }

    /// <summary>
    /// 目前層
    /// </summary>
    public int NowLayer { get; protected set; }

    /// <summary>
    /// 存放Roller Symbol的Dictionary
    /// </summary>
    public Dictionary<int, GameObject> SymbolDicInRoller { get; set; }

    /// <summary>
    /// 存放Reel陣列索引(串)及Reel陣列(條)的Dictionary key==>條 ; value==>連
    /// </summary>
    public Dictionary<int, int> SymbolDicInReelByInRollerIndex { get; set; }

    /// <summary>
    /// 圖形數量
    /// </summary>
    protected int ShowSymbolNum
    {
        get
        {
            // Once a non-zero value is stored it is kept, so it does not follow later changes to
            // SymbolDicInRoller; e.g. 5 entries give 3 shown symbols plus one head and one tail.
            if (_showSymbolNum != 0)
            {
                return _showSymbolNum;
            }

            _showSymbolNum = SymbolDicInRoller.Count - 2;
            _symbolNum = SymbolDicInRoller.Count;
            return _showSymbolNum;
        }
    }

    /// <summary>
    /// 圖形數量+頭尾，即:SymbolDicInRoller的數量
    /// </summary>
    public int SymbolNum
    {
        get
        {
            // Shares its cache with ShowSymbolNum, so whichever getter runs first fills both
            // fields.
            if (_symbolNum != 0)
            {
                return _symbolNum;
            }

            _showSymbolNum = SymbolDicInRoller.Count - 2;
            _symbolNum = SymbolDicInRoller.Count;
            return _symbolNum;
        }
    }

    /// <summary>
    /// Strip of symbol ids loaded by SetReelContent and read through ShowIndex.
    /// </summary>
    private int[] ReelAry { get; set; }

    private DG.Tweening.Tween ReelTween { get; set; }

    /// <summary>
    /// 輪軸運轉動畫是否結束
    /// </summary>
    public bool IsRunAniEndComple { get; protected set; }

    /// <summary>
    /// 輪軸(停輪及動畫)是否結束
    /// </summary>
    public bool IsReelAniAllEnd { get; protected set; }

    public bool BeforBounceAniEnd { get; set; }
    public bool AfterBounceAniEnd { get; set; }
    /// <summary>
    /// This reel's column index, used as the key into the ready-hand Json and as the argument of
    /// the roller events.
    /// </summary>
    protected int ReelIndex { get; set; }

    protected int ReelAryLength { get; set; }

    /// <summary>
    /// Cursor into ReelAry; GetShowType moves it backward and BackShowType moves it forward, both
    /// wrapping through CheckShowIndex.
    /// </summary>
    protected int ShowIndex { get; set; }

    protected Vector2 IniPos { get; set; }

    public bool IsRunAni { get; protected set; }

    /// <summary>
    /// AnsIdAry holds the stop result from SettingStop, AnsId is the entry being placed now, and
    /// ShowAnsTimes counts placed answers and goes past ShowSymbolNum into the stop phase.
    /// </summary>
    private int[] AnsIdAry { get; set; }
    private int AnsId { get; set; }
    protected int ShowAnsTimes { get; set; }
    /// <summary>
    /// Distance between neighbouring symbols; its y is the length of one scroll step.
    /// </summary>
    protected Vector2 SpaceXY { get; set; }

    /// <summary>
    /// 預備手跑多久(s)
    /// </summary>
    protected float ReadyHandT
    {
        // -1 means no ready-hand delay is pending; SettingStop sets it, and checkReadyHandTime
        // puts it back to -1 after waiting that many seconds.
        get;
        set;
    }

    /// <summary>
    /// Stage within the current speed table and number of segments already run in that stage;
    /// CheckRunSpeed advances both.
    /// </summary>
    protected int RunSettingIndex { get; set; }

    protected int RunSettingTimes { get; set; }
    /// <summary>
    /// True while result symbols are being fed in; set when the answer phase starts and cleared
    /// once the last visible answer is reached.
    /// </summary>
    private bool CanAns { get; set; }
    private bool IsClickStop { get; set; }
    /// <summary>
    /// Speed table used by the last CheckRunSpeed call, so a segment can be repeated with the same
    /// table.
    /// </summary>
    private RunSpeedSetting[] LastRunSetting { get; set; }
    protected const int IniNoUseParam = -1;
    protected const int IniStartIndex = 0;
    protected const int IniStartTimes = 0;
    private RunType RunTween;

    /// <summary>
    /// 是否跑過預備手
    /// </summary>
    protected bool HadRunReadyHand
    {
        // Once true, the answer and stop phases use the ReadyHand variants of the speed tables.
        get;
        set;
    }

    /// <summary>
    /// 當圖特別多會連續出現時,會使圖重複播
    /// </summary>
    protected bool HasContinuousPic { get; set; }

    protected ITable SymbolTable { get; set; }

    /// <summary>
    /// 因輪軸跑的快看不到圖,所以假如使用模糊圖片
    /// </summary>
    protected bool RunFuzzy { get; set; }

    /// <summary>
    /// 初始化換模糊圖片
    /// </summary>
    private bool initSymbolFuzzy { get; set; }

    /// <summary>
    /// Casts the stored setting, so RunAni must be given a Type1SpinSetting or a subclass of it;
    /// with any other BaseSpinSetting every reader of this property throws InvalidCastException.
    /// </summary>
    public Type1SpinSetting SpinSetting
    {
        get { return (Type1SpinSetting) _spinSetting; }
    }

    /// <summary>
    /// 遊戲註冊事件
    /// </summary> 
    public void OnResultMessage_RunReelFun(object[] param)
    {
        RunTween = (RunType) param[0];
    }

    /// <summary>
    /// 輪軸的建立開始
    /// </summary>
    public virtual void CreateReel(int slotId, int index, int layer, Vector3 spaceXY, Vector3 iniPos)
    {
        SlotId = slotId;
        ReelIndex = index;
        NowLayer = layer;
        SpaceXY = spaceXY;
        // iniPos is applied as a world position, and the resulting local position is kept in
        // IniPos, which ReSetSymbolPos restores before each run.
        transform.position = iniPos;
        IniPos = transform.localPosition;
        name = "Reel" + index;

        // Both maps start empty; the symbol objects and their keys must be filled in before
        // ShowSymbolNum, SymbolNum or any run is used.
        SymbolDicInRoller = new Dictionary<int, GameObject>();

        SymbolDicInReelByInRollerIndex = new Dictionary<int, int>();

        BeforBounceAniEnd = true;
        AfterBounceAniEnd = true;
        // Keeps a table already chosen through SetSymbolTable; otherwise the default table for
        // SlotId is loaded.
        if (SymbolTable == null)
        {
            SetSymbolTable();
        }

        IniPosition();
    }

    /// <summary>
    /// 設定輪軸內容
    /// </summary>
    public void SetReelContent(Json con)
    {
        List<int> aryList = new List<int>();
        // Each Json element is cast to int, and the strip length is cached for the wrap checks in
        // CheckShowIndex.
        ReelAryLength = con.Count;
        for (int i = 0; i < ReelAryLength; i++)
        {
            aryList.Add((int) con[i]);
        }

        ReelAry = aryList.ToArray();
    }

    public void SetShowIndex(int showIndex)
    {
        // Stores showIndex minus one, wrapped, and resets the direction to downward; e.g. on a
        // 20-entry strip, 0 becomes 19.
        ShowIndex = CheckShowIndex(showIndex - 1);
        _isDown = true;
    }

    /// <summary>
    /// 替換拉桿的表
    /// </summary>
    public void SetSymbolTable(string tableName = null)
    {
        if (tableName == null)
        {
            SymbolTable = CSSettingsV3.SlotSymbolTable(SlotId);
        }
        else
        {
            // e.g. SlotId 7 with tableName "_bonus" looks up "#slot_007_bonus".
            SymbolTable = TableManager.GetTable("#slot_" + SlotId.ToString("D3") + tableName);
        }

        // Scans rows 1, 2, 3 and so on until the first missing id, and turns on continuous-picture
        // handling if any scanned row has a continuous_pic value; rows after a gap in the ids are
        // not checked.
        var id = 1;
        HasContinuousPic = false;
        while (SymbolTable.ContainsRow(id))
        {
            if (SymbolTable[id]["continuous_pic"] != null)
            {
                HasContinuousPic = true;
                break;
            }

            id++;
        }
    }

    public void SetFuzzy()
    {
        initSymbolFuzzy = true;
    }

    public void GetRunSymbolFuzzy(bool show)
    {
        // RunFuzzy ends up true only when SetFuzzy was called and show is true; the value is
        // passed to every ReSetSprite call made during the run.
        if (!initSymbolFuzzy)
        {
            RunFuzzy = false;
        }
        else
        {
            if (show)
            {
                RunFuzzy = true;
            }
            else
            {
                RunFuzzy = false;
            }
        }
    }

    /// <summary>
    /// 重設symbol在Reel中的位置
    /// </summary>
    private void ReSetSymbolPos()
    {
        // Puts the reel back at IniPos and each symbol object at its stored iniPos, which undoes
        // the offset left by the previous run.
        transform.localPosition = IniPos;
        for (var i = 1; i <= SymbolNum; i++)
        {
            var index = SymbolDicInReelByInRollerIndex[i];
            var symbol = GetSymbolTypeByRollerIndex(index);
            symbol.transform.position = symbol.iniPos;
        }
    }

    /// <summary>
    /// 設定內部參數回歸初始值
    /// </summary>
    public virtual void IniPosition()
    {
        ShowAnsTimes = 0;
        // -1 is the no-ready-hand marker that checkTweenRun tests.
        ReadyHandT = -1;
        HadRunReadyHand = false;

        RunSettingIndex = IniStartIndex;
        RunSettingTimes = IniStartTimes;

        IsRunAni = false;
        
        IsRunAniEndComple = true;
        IsReelAniAllEnd = true;
        AnsIdAry = null;
        CanAns = false;
        LastRunSetting = null;

        // Clearing _startRun stops RunUpdate, so this call both ends a spin and resets it, and it
        // leaves IsRunAniEndComple and IsReelAniAllEnd true.
        _startRun = false;
        _fixPos = 0;

        _checkMove = 0;
    }

    /// <summary>
    /// 控制輪盤及symbol動畫的跑動
    /// </summary>
    /// <param name="SpinSettingParam">跑動配置檔</param>
    public virtual void RunAni(BaseSpinSetting SpinSettingParam, bool isClickStop = false)
    {
        IsRunAniEndComple = false;
        IsReelAniAllEnd = false;
        BeforBounceAniEnd = false;
        AfterBounceAniEnd = false;
        _spinSetting = SpinSettingParam;
        RunSettingIndex = 0;
        RunSettingTimes = 0;
        // Slot positions are captured only on the first run, in position order 1..SymbolNum, so
        // index 0 holds the top slot; CheckUpdateSymbol reuses them to reassign iniPos as objects
        // move between slots.
        if (_iniSymbolPosY == null)
        {
            _iniSymbolPosY = new List<Vector3>();
            for (var i = 1; i <= SymbolNum; i++)
            {
                var index = SymbolDicInReelByInRollerIndex[i];
                var symbol = GetSymbolTypeByRollerIndex(index);
                _iniSymbolPosY.Add(symbol.iniPos);
            }
        }

        ReSetSymbolPos();
        // With isClickStop the reel is only reset here; movement starts later in CheckRunSetting,
        // which jumps to the last start stage.
        if (!isClickStop)
        {
            IsRunAni = true;
            // RunSettingIndex and RunSettingTimes are 0 here, so CheckRunSpeed counts this as the
            // first segment of stage 0.
            CheckRunSpeed(SpinSetting.StartSpeeds);
        }
    }

    /// <summary>
    /// 執行輪軸上一連一圖形的距離運轉
    /// </summary>
    /// <param name="ReelMoveT">運轉一圖的時間</param>
    public void RunOneSymbolDistance(bool isDown, float ReelMoveT)
    {
        _isDown = isDown;
        _disY = !isDown ? -SpaceXY.y : SpaceXY.y;
        _goalY = transform.localPosition.y - _disY;

        // Moves exactly one spacing with a linear DOTween tween, then recycles one symbol and
        // resets the run state, bypassing the per-frame path in RunUpdate.
        transform.DOLocalMoveY(_goalY, ReelMoveT)
            .OnComplete(() => { RunOneSymbolComple(isDown); })
            .SetEase(Ease.Linear);
    }

    private void RunOneSymbolComple(bool isDown)
    {
        CheckUpdateSymbol();
        IniPosition();
    }

    /// <summary>
    /// 輪盤停的設定
    /// </summary>
    /// <param name="ans">輪軸停輪結果</param>
    /// <param name="readyHand">是否觸發預備手</param>
    /// <param name="readyHandT">預備手時間</param>
    /// <param name="isClick">是否點擊停輪</param>
    public virtual void SettingStop(int[] ans, Json readyHand, float readyHandT, bool isClick = false)
    {
        AnsIdAry = ans;
        IsClickStop = isClick;
        // ReadyHandT is set only when readyHand holds a true value under this reel's index;
        // otherwise it keeps its current value.
        if (readyHand.ContainsKey(ReelIndex) && (bool) readyHand[ReelIndex])
        {
            ReadyHandT = readyHandT;
        }

        CheckRunSetting();
    }

    /// <summary>
    /// 判斷運轉設定
    /// </summary>
    protected virtual void CheckRunSetting()
    {
        // A click stop cancels any ready hand; if the reel is not moving yet, it starts in the
        // last StartSpeeds stage with Times set one below that stage's count, so CheckRunSpeed's
        // increment lands on the final segment, e.g. Times 4 gives 3 and then 4.
        if (IsClickStop)
        {
            ReadyHandT = -1;
            HadRunReadyHand = false;

            if (!IsRunAni)
            {
                RunSettingIndex = SpinSetting.StartSpeeds.Length - 1;
                RunSettingTimes =
                    SpinSetting.StartSpeeds[SpinSetting.StartSpeeds.Length - 1].Times - 1;
                CheckRunSpeed(SpinSetting.StartSpeeds);
            }
            else
            {
                IsRunAni = false;
            }
        }
        else
        {
            // Clearing IsRunAni sends the next segment end into the ready-hand or answer branches
            // of checkTweenRun instead of repeating StartSpeeds.
            IsRunAni = false;
        }
    }

    /// <summary>
    /// 預備手動畫
    /// </summary>
    public virtual void RunReadyHandAni()
    {
        // Setting this first makes later segment ends use ReadyHandSpeeds and the ReadyHand answer
        // and stop tables.
        HadRunReadyHand = true;

        //已經找到預備手 播放聲音
        SlotCommonData.RollerEvent.DispatchCallback(RollerRunType.READY_HAND_RUN, ReelIndex);
        var readyHandSoundIndex = SlotCommonData.GetSoundStartId(SlotId, SlotDefaultSound.ReadyHand);
        SlotController.SlotSoundPool.Play(readyHandSoundIndex);

        // The coroutine waits ReadyHandT seconds and then sets it to -1, which is what ends the
        // ready-hand phase in checkTweenRun.
        CoroutineV2.Single(checkReadyHandTime()).Start();
    }

    protected IEnumerator checkReadyHandTime()
    {
        yield return CoroutineV2.WaitTime(ReadyHandT).Start();
        ReadyHandT = -1;
    }

    /// <summary>
    /// 檢查運轉輪軸的速度
    /// </summary>
    /// <param name="speedSetting">輪軸各階段速度的配置</param>
    private void CheckRunSpeed(RunSpeedSetting[] speedSetting)
    {
        // With stages of Times 2 and 3, successive calls give (stage 0, run 1), (0,2), (1,1),
        // (1,2), (1,3); the next call passes the end, is clamped back to stage 1 with run 1, so
        // the last stage repeats.
        LastRunSetting = speedSetting;
        RunSettingTimes++;
        var NowSetTime = speedSetting[RunSettingIndex].Times;
        if (RunSettingTimes > NowSetTime)
        {
            RunSettingIndex++;
            RunSettingTimes = 1;
        }

        if (RunSettingIndex >= speedSetting.Length)
        {
            RunSettingIndex = speedSetting.Length - 1;
        }

        // Proportion is the segment length in symbol heights, and its sign sets the direction,
        // with 0 or positive meaning downward.
        _moveScale = speedSetting[RunSettingIndex].Proportion;
        _disY = _moveScale * SpaceXY.y;
        var oldIsDown = _isDown;
        _isDown = (_disY >= 0);
        // On a direction change the strip cursor moves SymbolNum - 1 places, so reading continues
        // from the opposite edge of the visible window.
        if (oldIsDown != _isDown)
        {
            for (var i = 1; i < SymbolNum; i++)
            {
                ShowIndex = !_isDown ? CheckShowIndex(ShowIndex + 1) : CheckShowIndex(ShowIndex - 1);
            }
        }

        _goalY = transform.localPosition.y - _disY;
        _speed = speedSetting[RunSettingIndex].Speed;
        // Speed is the number of frames the segment takes, and the distance is split into equal
        // per-frame steps; e.g. Proportion 2, spacing 100 and Speed 10 give 20 units per frame
        // over 200 units.
        _disY /= _speed;
        _startRun = true;
    }

    private bool _startRun;
    private float _moveScale;
    private float _speed;
    private float _goalY;
    private float _disY;
    private float _checkMove;
    private List<Vector3> _iniSymbolPosY;
    private const float _usualSpeed = 0.016f;
    /// <summary>
    /// Tolerance in units used when deciding that a symbol step or a segment goal has been reached.
    /// </summary>
    private const float _offset = 1;
    /// <summary>
    /// 0 is normal, 1 means an extra alignment segment is running because leftover movement
    /// exceeded _offset, and 2 means that segment has been snapped.
    /// </summary>
    private int _fixPos;

    // ----------------------------update method---------------------------
    private void LateUpdate()
    {
        RunUpdate();
    }

    private void RunUpdate()
    {
        if (!_startRun)
        {
            return;
        }

        // Dividing by a zero Speed in CheckRunSpeed gives no usable step, so this branch ends the
        // segment at once without moving.
        if (_speed == 0)
        {
            CheckRunOnceEnd(0f);
            return;
        }

        transform.localPosition = new Vector2(transform.localPosition.x, transform.localPosition.y - _disY);
        CheckRunOnceEnd(_disY);
    }

    protected virtual void CheckRunOnceEnd(float dis)
    {
        var canCheckComple = false;

        // Accumulates movement since the last recycle; CheckUpdateSymbol takes one spacing back
        // out, so it stays within about one symbol height.
        _checkMove += dis;

        // A symbol step counts as done once it is within _offset of a full spacing; e.g. with
        // spacing 100 it triggers at 99.
        if (Math.Abs(_checkMove) >= SpaceXY.y || Math.Abs(_checkMove) + _offset >= SpaceXY.y)
        {
            canCheckComple = true;
        }

        var hadCheckComple = false;
        if (canCheckComple)
        {
            // During the alignment segment, the first completed step snaps to the goal and ends
            // the segment even if the goal test below would not pass yet.
            if (_fixPos == 1)
            {
                if (Math.Abs(_checkMove) <= SpaceXY.y + _offset)
                {
                    _fixPos = 2;
                    hadCheckComple = true;
                }
            }

            // Once every visible answer has been placed, the count moves one past ShowSymbolNum,
            // so checkTweenRun enters the stop phase.
            if (canCheckComple && ShowAnsTimes == ShowSymbolNum)
            {
                ShowAnsTimes++;
            }

            CheckUpdateSymbol();

            // After answer placement, the new top symbol is compared with the one below it, and
            // CheckShiftPic redraws it if its row asks for a shift.
            if (_isDown && ShowAnsTimes == ShowSymbolNum + 1)
            {
                var upIndex = SymbolDicInReelByInRollerIndex[1];
                var upSymbol = GetSymbolTypeByRollerIndex(upIndex);

                var showIndex = SymbolDicInReelByInRollerIndex[2];
                var showSymbol = GetSymbolTypeByRollerIndex(showIndex);

                CheckShiftPic(upSymbol, showSymbol.NowType);
            }
        }

        // Snaps onto the goal and starts the next segment once the goal is reached, within
        // _offset, in the current direction.
        if (hadCheckComple || ((_isDown && transform.localPosition.y <= _goalY + _offset) ||
                               (!_isDown && transform.localPosition.y >= _goalY - _offset)))
        {
            {
                transform.localPosition = new Vector2(transform.localPosition.x, _goalY);
                checkTweenRun();
            }
        }

        if (_isDown)
        {
            // If continuous-picture or shift handling has reset the count to 0 while answers are
            // being fed, the top symbol is checked against the pending AnsId.
            if (canCheckComple && CanAns && ShowAnsTimes == 0)
            {
                var index = SymbolDicInReelByInRollerIndex[1];
                var symbol = GetSymbolTypeByRollerIndex(index);
                CheckShiftPic(symbol, AnsId);
            }
        }
    }

    protected virtual void checkTweenRun()
    {
        // Runs at each segment end and checks in this order: keep spinning while IsRunAni, run the
        // ready hand while ReadyHandT is set, place answers, then slow down with the stop tables
        // until their last stage is used up.
        GetRunSymbolFuzzy(true);
        if (IsRunAni)
        {
            CheckRunSpeed(SpinSetting.StartSpeeds);
            return;
        }

        if (ReadyHandT != -1)
        {
            if (!HadRunReadyHand)
            {
                // Leftover movement over _offset first gets one alignment segment at start speed
                // before the ready hand begins.
                if (_fixPos == 0 && Math.Abs(_checkMove) > _offset)
                {
                    _fixPos = 1;
                    CheckRunSpeed(SpinSetting.StartSpeeds);
                }
                else if (_fixPos != 1)
                {
                    RunSettingIndex = 0;
                    RunSettingTimes = 0;
                    RunReadyHandAni();
                    CheckRunSpeed(SpinSetting.ReadyHandSpeeds);
                }
                else
                {
                    CheckRunSpeed(SpinSetting.StartSpeeds);
                }
            }
            else
            {
                // While the ready hand is active, ReadyHandSpeeds keep cycling until
                // checkReadyHandTime clears ReadyHandT.
                _fixPos = 0;
                CheckRunSpeed(SpinSetting.ReadyHandSpeeds);
            }

            return;
        }

        if (ShowAnsTimes <= ShowSymbolNum)
        {
            if (ShowAnsTimes < ShowSymbolNum)
            {
                // Answers are handed out from the last array element to the first; e.g. with 3
                // shown symbols, counts 0, 1 and 2 take AnsIdAry[2], [1] and [0].
                AnsId = AnsIdAry[ShowSymbolNum - 1 - ShowAnsTimes];
            }

            if (ShowAnsTimes == 0)
            {
                if (_fixPos == 0 && Math.Abs(_checkMove) > _offset)
                {
                    _fixPos = 1;
                    CheckRunSpeed(LastRunSetting);
                }
                else if (_fixPos != 1 && !CanAns)
                {
                    // Starts answer placement: CanAns lets CheckUpdateSymbol pass AnsId in, fuzzy
                    // sprites are turned off, and the answer table starts from stage 0.
                    CanAns = true;
                    GetRunSymbolFuzzy(false);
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
                    CanAns = false;
                }

                CheckRunSpeed(HadRunReadyHand ? SpinSetting.ReadyHandShowAnsSpeeds : SpinSetting.ShowAnsSpeeds);
            }
        }
        else
        {
            // Runs once, because the count is then pushed past ShowSymbolNum + 1, so RollerAniEnd
            // fires only on the first stop segment.
            if (ShowAnsTimes == ShowSymbolNum + 1)
            {
                RunSettingIndex = 0;
                RunSettingTimes = 0;
                ShowAnsTimes++;
                RollerAniEnd();
            }

            var stopAccel = IsClickStop ? SpinSetting.ClickStopSpeeds : SpinSetting.StopSpeeds;
            // ReadyHandStopSpeeds if a ready hand ran, otherwise ClickStopSpeeds for a click stop,
            // otherwise StopSpeeds.
            stopAccel = HadRunReadyHand ? SpinSetting.ReadyHandStopSpeeds : stopAccel;
            if (RunSettingIndex < stopAccel.Length - 1)
            {
                CheckRunSpeed(stopAccel);
            }
            else
            {
                // IniPosition ends the spin only after the last stage has run all its Times; e.g.
                // a last stage with Times 2 runs two segments first.
                var lasrSpeedTimes = stopAccel[RunSettingIndex].Times;
                if (RunSettingTimes < lasrSpeedTimes)
                {
                    CheckRunSpeed(stopAccel);
                }
                else
                {
                    IniPosition();
                }
            }
        }
    }

    /// <summary>
    /// 跑動一個symbol圖片完成
    /// </summary>
    private void CheckUpdateSymbol()
    {
        // Going down, the object at position SymbolNum moves one spacing above position 1 and
        // becomes the new top; going up, position 1's object goes below position SymbolNum. The
        // position-to-key map stays fixed, and the GameObjects rotate through SymbolDicInRoller.
        var hideIndex = SymbolDicInReelByInRollerIndex[!_isDown ? 1 : SymbolNum];
        var hideSymbol = GetSymbolTypeByRollerIndex(hideIndex);

        var moveIndex = SymbolDicInReelByInRollerIndex[!_isDown ? SymbolNum : 1];
        var moveSymbol = GetSymbolTypeByRollerIndex(moveIndex);

        var NewMoveSymbolPosY = _isDown
            ? moveSymbol.transform.localPosition.y + SpaceXY.y
            : moveSymbol.transform.localPosition.y - SpaceXY.y;

        hideSymbol.transform.localPosition = new Vector2(hideSymbol.transform.localPosition.x, NewMoveSymbolPosY);
        hideSymbol.iniPos = _iniSymbolPosY[!_isDown ? SymbolNum - 1 : 0];
        hideSymbol.IndexInReel = !_isDown ? SymbolNum : 1;

        if (_isDown)
        {
            hideSymbol.transform.ExSetLowestOrder();

            _checkMove -= SpaceXY.y;

            // Walks bottom-up so each key is read before it is overwritten; each object takes the
            // next lower slot's stored iniPos and index, and each key receives the object from the
            // key above it.
            for (var i = SymbolNum; i >= 1; i--)
            {
                {
                    var index = SymbolDicInReelByInRollerIndex[i];
                    var symbol = GetSymbolTypeByRollerIndex(index);
                    if (i != SymbolNum)
                    {
                        symbol.iniPos = _iniSymbolPosY[i];
                        symbol.IndexInReel = i + 1;
                    }

                    if (i != 1)
                    {
                        SymbolDicInRoller[index] = GetSymbolTypeByRollerIndex(SymbolDicInReelByInRollerIndex[i - 1])
                            .gameObject;
                    }
                }
            }

            SymbolDicInRoller[moveIndex] = hideSymbol.gameObject;

            // The new top gets its sprite here: AnsId while answers are being fed, the strip
            // otherwise.
            UpdateReelSymbols(CanAns ? AnsId : -1);
        }
        else
        {
            hideSymbol.transform.ExSetHighestOrder();

            _checkMove += SpaceXY.y;

            // Mirror of the downward case, walking top-down so each key is read before it is
            // overwritten.
            for (var i = 1; i <= SymbolNum; i++)
            {
                {
                    var index = SymbolDicInReelByInRollerIndex[i];
                    var symbol = GetSymbolTypeByRollerIndex(index);
                    if (i != 1)
                    {
                        symbol.iniPos = _iniSymbolPosY[i - 2];
                        symbol.IndexInReel = i - 1;
                    }

                    if (i != SymbolNum)
                    {
                        SymbolDicInRoller[index] = GetSymbolTypeByRollerIndex(SymbolDicInReelByInRollerIndex[i + 1])
                            .gameObject;
                    }
                }
            }

            SymbolDicInRoller[moveIndex] = hideSymbol.gameObject;
            UpdateReelSymbolsBack(CanAns ? AnsId : -1);
        }
    }

    /// <summary>
    /// 依串的索引，更新每一個輪軸的symbol
    /// </summary>
    public virtual void UpdateReelSymbols(int ans = -1)
    {
        var index = 0;
        // The type is chosen against the symbol at position 2, directly below the new top, and
        // then applied to position 1.
        index = SymbolDicInReelByInRollerIndex[2];
        var showSymbol = GetSymbolTypeByRollerIndex(index);
        var newType = UpdateShowParam(ans);
        // 出現答案時間的第一次，要以答案判斷Continuous表
        if (ShowAnsTimes == 1 || ans == -1)
        {
            newType = CheckContinuousPic(showSymbol, newType);
        }

        index = SymbolDicInReelByInRollerIndex[1];
        showSymbol = GetSymbolTypeByRollerIndex(index);
        var newImage = showSymbol.GetNewSprite(newType);
        var newSize = showSymbol.GetNewWH(newType);
        showSymbol.ReSetSprite(newType, newImage, newSize, RunFuzzy);
    }

    protected virtual int UpdateShowParam(int ans)
    {
        {
            // The next strip symbol is used while spinning, during the ready hand, or when there
            // is no answer; otherwise the answer is used and counted.
            if (IsRunAni || ReadyHandT != -1 || ans == -1)
            {
                return GetShowType();
            }

            ShowAnsTimes++;
        }
        return ans;
    }

    protected virtual int CheckContinuousPic(SymbolType1 symbol, int newType)
    {
        // If the symbol below has a pic_prev, the new top is forced to that type (below type 5
        // with pic_prev 6 gives 6); otherwise a new type with a pic_next is replaced by the last
        // type on its pic_next chain. Either replacement of a first answer resets ShowAnsTimes, so
        // that answer is placed again.
        if (!HasContinuousPic)
        {
            return newType;
        }

        var contType = CheckContinuousTable(symbol.NowType, false);
        if (contType == -1)
        {
            contType = CheckContinuousTable(newType, true);
            if (contType != -1)
            {
                var showType = FindLastContinuousPic(contType);
                if (showType != -1)
                {
                    newType = showType;
                    if (ShowAnsTimes == 1)
                    {
                        ShowAnsTimes = 0;
                    }
                }
            }

            return newType;
        }
        else if (newType != contType)
        {
            newType = contType;
            if (ShowAnsTimes == 1)
            {
                ShowAnsTimes = 0;
            }
        }

        return newType;
    }

    protected virtual void CheckShiftPic(SymbolType1 symbol, int newType)
    {
        // Acts only when the symbol already shows newType and its row has a non-zero same_shift;
        // it then draws up to that many rounds from the strip until a different type appears,
        // skipping entries that have a pic_next when continuous pictures are on.
        if (symbol.NowType != newType)
        {
            return;
        }

        var row = CheckSymbolIdExist(symbol.NowType);
        if (row == null || row["same_shift"] == null)
        {
            return;
        }

        var change = (int) row["same_shift"];
        if (change == 0)
        {
            return;
        }
        var index = 0;

        // A first answer that gets shifted away is uncounted, so it will be placed again.
        if (ShowAnsTimes == 1)
        {
            ShowAnsTimes = 0;
        }

        while (index < change)
        {
            index += 1;
            if (HasContinuousPic)
            {
                while (CheckContinuousTable(GetWillShowType(), true)
                       > -1)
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

        var newImage = symbol.GetNewSprite(newType);
        var newSize = symbol.GetNewWH(newType);
        symbol.ReSetSprite(newType, newImage, newSize, RunFuzzy);
    }

    public void UpdateReelSymbolsBack(int ans = -1)
    {
        var index = 0;

        // Upward counterpart: the new bottom at position SymbolNum gets the next type read forward
        // on the strip, without the continuous-picture check.
        index = SymbolDicInReelByInRollerIndex[SymbolNum - 1];
        var showSymbol = GetSymbolTypeByRollerIndex(index);
        var newType = UpdateShowParamBack(ans);

        index = SymbolDicInReelByInRollerIndex[SymbolNum];
        showSymbol = GetSymbolTypeByRollerIndex(index);
        var newImage = showSymbol.GetNewSprite(newType);
        var newSize = showSymbol.GetNewWH(newType);
        showSymbol.ReSetSprite(newType, newImage, newSize, RunFuzzy);
    }

    protected virtual int UpdateShowParamBack(int ans)
    {
        {
            if (IsRunAni || ReadyHandT != -1 || ans == -1)
            {
                return BackShowType();
            }

            ShowAnsTimes++;
        }
        return ans;
    }

    private void ChangeShowPic(SymbolType1 mcSymbolType, bool isDown)
    {
        // Passes looks one slot along: starting from the given symbol's type, sprite and size,
        // each symbol from position 2 to SymbolNum (downward) or from SymbolNum - 1 to 1 (upward)
        // takes the previous one's look.
        var index = 0;

        var type = mcSymbolType.NowType;
        var size = mcSymbolType.GetNowWH();
        var img = mcSymbolType.GetNowSprite();
        int oldType = -1;
        Sprite oldImg = null;
        Vector2 oldSize = new Vector2();
        int indexExit = !isDown ? SymbolNum - 1 : 2;
        var indexStart = !isDown ? 1 : SymbolNum;
        var CheckIndex = !isDown ? indexExit + 1 : indexExit - 1;
        while (CheckIndex != indexStart)
        {
            CheckIndex = indexExit >= indexStart ? CheckIndex - 1 : CheckIndex + 1;

            index = SymbolDicInReelByInRollerIndex[CheckIndex];
            mcSymbolType = GetSymbolTypeByRollerIndex(index);
            oldType = type;

            oldSize = size;
            oldImg = img;

            type = mcSymbolType.NowType;
            size = mcSymbolType.GetNowWH();
            img = mcSymbolType.GetNowSprite();

            mcSymbolType.ReSetSprite(oldType, oldImg, oldSize, RunFuzzy);
        }
    }

    protected void RollerAniEnd()
    {
        // Signals READY_HAND_STOP for this reel and marks the run animation ended while stop
        // segments still play; IsReelAniAllEnd becomes true only later, in IniPosition.
        SlotCommonData.RollerEvent.DispatchCallback(RollerRunType.READY_HAND_STOP, ReelIndex);
        IsRunAniEndComple = true;
    }

    /// <summary>
    /// 依roller的索引取得symbol的obj
    /// </summary>
    public GameObject GetSymbolObjByRollerIndex(int index)
    {
        return SymbolDicInRoller[index];
    }

    /// <summary>
    /// 依輪軸的索引取得symbol的component
    /// </summary>
    public SymbolType1 GetSymbolTypeByRollerIndex(int index)
    {
        return GetSymbolObjByRollerIndex(index).GetComponent<SymbolType1>();
    }

    /// <summary>
    /// 取得階梯轉動下一個symbol的id
    /// </summary>
    /// <returns>下一個symbol的id</returns>
    public int GetShowType()
    {
        // Moves the cursor back one place with wrap; e.g. on a 20-entry strip, 0 goes to 19.
        ShowIndex = CheckShowIndex(ShowIndex - 1);
        var type = ReelAry[ShowIndex];
        return type;
    }

    protected int GetWillShowType()
    {
        // Peeks at the entry GetShowType would return without moving the cursor.
        var type = ReelAry[CheckShowIndex(ShowIndex - 1)];
        return type;
    }

    protected int BackShowType()
    {
        ShowIndex = CheckShowIndex(ShowIndex + 1);
        var type = ReelAry[ShowIndex];
        return type;
    }

    public List<int> GetFirstCreat(int length)
    {
        List<int> ary = new List<int>();

        // Reads length entries forward from ShowIndex without moving it, wrapping; e.g. on a
        // 5-entry strip, ShowIndex 3 and length 4 read indices 3, 4, 0, 1.
        var index = ShowIndex;
        for (var i = 0; i < length; i++)
        {
            index = CheckShowIndex(index);
            ary.Add(ReelAry[index]);
            index++;
        }

        return ary;
    }

    /// <summary>
    /// 檢查輪軸陣列的索引，若超出陣列長度，回傳指定的值
    /// </summary>
    private int CheckShowIndex(int checkNum)
    {
        // Wraps by one step only: any negative value becomes the last index and any value past the
        // end becomes 0, so callers move by at most one place.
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

    protected Engine.TableV3.ITableRow CheckSymbolIdExist(int picType)
    {
        // Returns null for ids that have no row in the table.
        if (SymbolTable.ContainsRow(picType))
        {
            return SymbolTable[picType];
        }

        return null;
    }

    /// <summary>
    /// 檢查是否有特別多圖形連續
    /// </summary>
    protected int CheckContinuousTable(int picType, bool noNeedHead)
    {
        var row = CheckSymbolIdExist(picType);
        if (row == null)
        {
            return -1;
        }

        // false reads pic_prev and true reads pic_next; a value of 0 and a missing row both map to
        // -1.
        if (!noNeedHead)
        {
            picType = (int) row["pic_prev"];
        }
        else
        {
            picType = (int) row["pic_next"];
        }

        if (picType != 0)
        {
            return picType;
        }

        return -1;
    }

    protected int FindLastContinuousPic(int picType)
    {
        var row = CheckSymbolIdExist(picType);
        if (row == null)
        {
            return -1;
        }

        // Follows pic_next links recursively and returns the last type whose pic_next is 0, or -1
        // if a linked id has no row.
        var contType = (int) row["pic_next"];
        if (contType != 0)
        {
            return FindLastContinuousPic(contType);
        }

        return picType;
    }

    /// <summary>
    /// 找到需要的解盤
    /// 一定要找到解盤
    /// </summary>
    /// <param name="type">要找的類別是誰</param>
    /// <param name="searchType">是要找這類別還是找不是這個類別的排</param>
    /// <returns>找到的盤面值</returns>
    protected int FindNeedReelIndex(int type, bool searchType)
    {
        // Returns a type, not an index; it advances the strip cursor until an entry equal to type
        // (searchType true) or different from it (false) appears, so the strip must hold such an
        // entry or the loop does not end.
        while (true)
        {
            var showType = GetShowType();
            if (searchType)
            {
                if (showType == type)
                {
                    return showType;
                }

                continue;
            }

            if (showType != type)
            {
                return showType;
            }
        }
    }
}
