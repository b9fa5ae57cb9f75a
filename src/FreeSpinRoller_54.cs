/*
 * Drives the collect meter shown during this slot's free games. After each spin, cells holding
 * symbol 3 are found reel by reel, and a token flies from each one to the meter. Each arriving
 * token adds one to a count capped at 15. Goals come from settings rows keyed by _startGoalForm,
 * which steps forward each time the count reaches the goal, up to four times, and each step marks
 * another symbol from _changeId as reached and rewrites every reached symbol in all reel strips to
 * symbol 4. ImplementShow must run before Spin, since Spin hides the goal effects it creates, and
 * Spin must run before reels stop, since it creates NowCollectIndex.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Settings;
using DG.Tweening;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class FreeSpinRoller_54 : Roller_54
{
    /// <summary>
    /// Symbol ids unlocked in order by successive goals; sprites are fetched as Symbols[id - 1], so
    /// entry k uses the sprite at index _changeId[k] - 1.
    /// </summary>
    private readonly int[] _changeId = { 8, 7, 6, 5 };

    [Comment("TCollectCon1", CommentType.Info)]
    public GameObject TCollectCon1;

    [Comment("TCollectCon2", CommentType.Info)]
    public GameObject TCollectCon2;

    [Comment("TImgCollect", CommentType.Info)]
    public Image TImgCollect;

    [Comment("TNumGoal", CommentType.Info)]
    public Text TNumGoal;

    [Comment("TImgChange1", CommentType.Info)]
    public Image TImgChange1;

    [Comment("TImgChange2", CommentType.Info)]
    public Image TImgChange2;

    [Comment("LImgCollect", CommentType.Info)]
    public Image LImgCollect;

    [Comment("LNumCollect", CommentType.Info)]
    public Text LNumCollect;

    /// <summary>
    /// One marker per goal step, in the same order as _changeId.
    /// </summary>
    [Comment("RCollect", CommentType.Info)]
    public RCollectCon[] RCollect;

    [Serializable]
    public class RCollectCon
    {
        [Comment("ImgSymbol", CommentType.Info)]
        public Image ImgSymbol;

        [Comment("ObjGoal", CommentType.Info)]
        public GameObject ObjGoal;

        [Comment("ObjNoGoal", CommentType.Info)]
        public GameObject ObjNoGoal;

        /// <summary>
        /// Goal-reached effect, created once under ObjGoal by ImplementShow and null until then.
        /// </summary>
        public GameObject GoalEffect { get; set; }
    }

    /// <summary>
    /// Base settings key for the current table: 2000 outside the collect game, (NowCollectPage + 2)
    /// * 1000 inside it.
    /// </summary>
    private int _FormNum { get; set; }
    /// <summary>
    /// Key of the current goal row; starts at _FormNum + 101 in the collect game or 2001 otherwise,
    /// and rises by one per reached goal, so its distance from the start is the number of goals
    /// reached.
    /// </summary>
    private int _startGoalForm { get; set; }
    private int _goalCollectNum { get; set; }
    private int _nowCollectNum { get; set; }
    private bool _hasChangeGoal { get; set; }
    /// <summary>
    /// Grid indices of symbol-3 cells found as reels stop this spin; rebuilt by Spin.
    /// </summary>
    public List<int> NowCollectIndex { get; private set; }
    public int NowCollectPage { get; set; }

    protected override void SetParams()
    {
        base.SetParams();
        WinFreeGameNum = 2;
    }

    /// <summary>
    /// Loads the goal count for the row at _startGoalForm, from the collect table or the slot
    /// table. Once four goals are reached the key is held one row back, e.g. collect page 0 after
    /// four steps has _startGoalForm 2105 but reads Fixed[2104].
    /// </summary>
    private void GetGoalNum()
    {
        var checkIndex = CheckChangeIndex();
        checkIndex = checkIndex >= 4 ? _startGoalForm - 1 : _startGoalForm;
        if (((FreeSpinState_54)_baseState).IsCollectGame)
        {
            _goalCollectNum = (int)CSSettingsV3.Collect001.Fixed[checkIndex].BValue;
        }
        else
        {
            _goalCollectNum = (int)CSSettingsV3.Slot054.Fixed[checkIndex].BValue;
        }   
    }

    /// <summary>
    /// Returns how many goals have been reached; in both modes the offset cancels the starting key,
    /// e.g. collect page 1 gives _FormNum 3000 and start 3101, so after two steps 3103 - 3000 - 101
    /// = 2.
    /// </summary>
    private int CheckChangeIndex()
    {
        var checkIndex = 0;
        if (((FreeSpinState_54)_baseState).IsCollectGame)
        {
            checkIndex = _startGoalForm - _FormNum - 101;
        }
        else
        {
            checkIndex = _startGoalForm - _FormNum - 1;
        }
        return checkIndex;
    }

    protected override IEnumerator ImplementShow()
    {
        yield return base.ImplementShow();
        // First container shows the next symbol to change, second the finished state; pages 3 and
        // above start finished.
        TCollectCon1.SetActive(NowCollectPage < 3);

        foreach (Transform s in TCollectCon2.transform)
        {
            var img = s.GetComponent<Image>();
            if (img != null)
            {
                // Children are named "Symbol0" plus a digit: digits 1 to 4 take the sprite of
                // _changeId[digit - 1], e.g. Symbol02 gets id 7 through Symbols[6], and 5 or more
                // take Symbols[3]. A name with no number after the prefix makes Convert throw.
                var num = Convert.ToInt16(s.name.Replace("Symbol0", string.Empty));
                if (num < 5)
                {
                    img.ExSetSprite(Symbols[_changeId[num - 1] - 1]);
                }
                else
                {
                    img.ExSetSprite(Symbols[3]);
                }
            }
        }

        TCollectCon2.SetActive(NowCollectPage >= 3);
        // Example: collect page 0 gives _FormNum 2000, a starting count from
        // Collect001.Fixed[2100] and a first goal key of 2101; outside the collect game the count
        // starts at 0 and the key is 2001 in the slot table.
        _FormNum = ((FreeSpinState_54)_baseState).IsCollectGame ? (NowCollectPage + 2) * 1000 : 2000;
        _nowCollectNum = ((FreeSpinState_54)_baseState).IsCollectGame ? (int)CSSettingsV3.Collect001.Fixed[_FormNum + 100].BValue : 0;
        _startGoalForm = ((FreeSpinState_54)_baseState).IsCollectGame ? _FormNum + 101 : 2001;
        GetGoalNum();

        // Restored progress can already pass several goals, so the key advances once per _changeId
        // entry while the saved count still meets the goal, at most four steps.
        if (((FreeSpinState_54)_baseState).IsCollectGame)
        {
            //小游戏bonus 
            for (var i = 0; i < _changeId.Length; i++)
            {
                if (_nowCollectNum >= _goalCollectNum)
                {
                    _startGoalForm += 1;
                    GetGoalNum();
                }
            }
        }

        LImgCollect.ExSetSprite(Symbols[2]); //大球
        LNumCollect.text = _nowCollectNum.ToString();
        TNumGoal.text = (_goalCollectNum - _nowCollectNum).ToString();
        TImgCollect.ExSetSprite(Symbols[2]);
        TImgChange2.ExSetSprite(Symbols[3]);

        // checkIndex is the number of goals already reached; below 4 the change image shows the
        // next symbol in _changeId, and at 4 the finished container replaces it.
        var checkIndex = CheckChangeIndex();
        if (checkIndex < 4)
        {
            TImgChange1.ExSetSprite(Symbols[_changeId[checkIndex] - 1]);
        }
        else
        {
            TCollectCon1.SetActive(false);
            TCollectCon2.SetActive(true);
        }

        for (var i = 0; i < RCollect.Length; i++)
        {
            var rCollect = RCollect[i];
            // Symbols[7 - i] is the sprite for id 8 - i, matching _changeId[i]. Markers before
            // checkIndex show reached, the one at checkIndex shows pending, and later ones show
            // neither.
            rCollect.ImgSymbol.ExSetSprite(Symbols[8 - (1 + i)]);
            rCollect.ObjGoal.SetActive(i < checkIndex);
            rCollect.ObjNoGoal.SetActive(i == checkIndex);
            // The effect is cloned once from slot effect 6 and reused on later shows; Spin and
            // CheckChangeGoalSymbol only toggle it.
            if (rCollect.GoalEffect == null)
            {
                rCollect.GoalEffect = rCollect.ObjGoal.ExAddChild(
                    _controller.GetSlotEffect(6).GetChild(0).gameObject,
                    "effect" + i);
            }
        }
    }

    /// <summary>
    /// Clears per-spin state before the reels move: a new NowCollectIndex for
    /// ReelAniEndToRunBeforBounce to fill, the goal-changed flag, and every goal effect, which must
    /// already have been created by ImplementShow.
    /// </summary>
    public override IEnumerator Spin()
    {
        NowCollectIndex = new List<int>();
        _hasChangeGoal = false;

        for (var i = 0; i < RCollect.Length; i++)
        {
            var rCollect = RCollect[i];
            rCollect.GoalEffect.SetActive(false);
        }

        yield return base.Spin();
    }

    /// <summary>
    /// Runs after each token lands and advances through every goal the count now meets, stopping at
    /// four reached. Each step plays a sound, loads the next goal, updates the change image or
    /// swaps to the finished container, and lights the effect of the marker just reached
    /// (checkIndex - 1).
    /// </summary>
    private void CheckChangeGoalSymbol()
    {        
        while (_nowCollectNum >= _goalCollectNum && CheckChangeIndex() < 4)
        {
            SlotController.SlotSoundPool.Play(54136);
            _hasChangeGoal = true;
            _startGoalForm += 1;
            GetGoalNum();
            var checkIndex = CheckChangeIndex();
            if (checkIndex < 4)
            {
                TImgChange1.ExSetSprite(Symbols[_changeId[checkIndex] - 1]);
            }
            else
            {
                TCollectCon1.SetActive(false);
                TCollectCon2.SetActive(true);
            }

            for (var i = 0; i < RCollect.Length; i++)
            {
                var rCollect = RCollect[i];
                rCollect.ObjGoal.SetActive(i < checkIndex);
                rCollect.ObjNoGoal.SetActive(i == checkIndex);
                if (i == checkIndex - 1)
                {
                    rCollect.GoalEffect.SetActive(true);
                }
            }
        }

        LNumCollect.text = _nowCollectNum.ToString();
        // Remaining is clamped at 0, e.g. a count of 15 with a goal of 12 shows 0.
        var d = _goalCollectNum - _nowCollectNum;
        d = d < 0 ? 0 : d;
        TNumGoal.text = d.ToString();

        // _hasChangeGoal stays set until the next Spin, so once any goal has advanced this spin,
        // every later token also rewrites the reel strips.
        if (_hasChangeGoal)
        {
            ChangeReelData();
        }
    }

    /// <summary>
    /// After reel reelIndex (1-based) stops, scans its rows in the row-major slot result; e.g. with
    /// 5 columns, reel 2 row 1 is index 1 + 5 = 6. Cells holding symbol 3 are queued for FlyToken.
    /// </summary>
    protected override IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
    {
        yield return base.ReelAniEndToRunBeforBounce(reelIndex);
        int index;
        for (var i = 0; i < RollerRowNum; i++)
        {
            index = reelIndex - 1 + i * RollerColumnNum;

            if ((int)_baseState.GameRunData["slot"][index] == 3)
            {
                NowCollectIndex.Add(index);
            }
        }

    }

    /// <summary>
    /// Launches one token per queued cell from the symbol's iniPos and waits the 0.5 s flight. It
    /// then plays each symbol's "3" animation, retags the cell as symbol 4, redraws its sprite and
    /// waits 1 s more. Counting happens in the tween callbacks, not here.
    /// </summary>
    public override IEnumerator FlyToken()
    {
        yield return base.FlyToken();
        if (NowCollectIndex.Count > 0)
        {
            for (var i = 0; i < NowCollectIndex.Count; i++)
            {
                var tokenPrefab = ObjToken.ExAddChild(_controller.GetSlotEffect(5).GetChild(0).gameObject, null, true);
                var mcSymbol = GetMcSymbol(NowCollectIndex[i]);
                var type1 = mcSymbol.GetComponent<SymbolType1>();
                tokenPrefab.transform.position = type1.iniPos;
                FlySSEffect(tokenPrefab);
            }

            yield return CoroutineV2.WaitTime(0.5f);
            for (var i = 0; i < NowCollectIndex.Count; i++)
            {
                var index = NowCollectIndex[i];
                CoroutineV2.Single(showCurSymbolAni(index, "3", 0)).Start();
                _baseState.TagSlotData[index] = (Json)4;
                ReSetSymbolSprit(index);
            }

            yield return CoroutineV2.WaitTime(1f);
        }
    }

    /// <summary>
    /// Tweens the token to a fixed meter position in 0.5 s. On arrival the token is destroyed, the
    /// count rises by one (capped at 15) and goals are rechecked, so tokens count one at a time as
    /// their tweens finish.
    /// </summary>
    private void FlySSEffect(GameObject obj)
    {
        SlotController.SlotSoundPool.Play(54135);
        Tweener tweenerCore =
            obj.transform.DOMove(new Vector3(-564f, 195f, obj.transform.position.z), 0.5f);
        tweenerCore.SetEase (DG.Tweening.Ease.OutQuint);
        tweenerCore.OnComplete(
            () =>
            {
                Destroy(obj);
                _nowCollectNum += 1;
                _nowCollectNum = _nowCollectNum > 15 ? 15 : _nowCollectNum;
                CheckChangeGoalSymbol();
            });
    }

    /// <summary>
    /// Rewrites to symbol 4 every id from 9 - checkIndex through 8, which covers all symbols
    /// reached so far in _changeId order: one goal gives 8 only, two give 7 and 8, four give 5
    /// through 8. Each layer's reel list is selected in turn, its RollerData edited and pushed to
    /// the reels, and the first layer restored at the end.
    /// </summary>
    private void ChangeReelData()
    {
        if (_hasChangeGoal)
        {
            var checkIndex = CheckChangeIndex();
            var startIndex = 0;
            var endIndex = 0;
            startIndex = (8 - (checkIndex - 1));
            endIndex = 8;
            Debug.Log("startIndex=" + startIndex + ",endIndex=" + endIndex);

            foreach (var item in AllReelDicByLayer)
            {
                SetUseReelList(item.Key);
                for (var i = 0; i < RollerColumnNum; i++)
                {
                    var reelType = GetReelType(i + 1);
                    for (var j = 0; j < RollerData[i].Count; j++)
                    {
                        var symbol = (int)RollerData[i][j];
                        if (symbol >= startIndex && symbol <= endIndex)
                        {
                            RollerData[i][j] = (Json)4;
                        }
                    }

                    reelType.SetReelContent(RollerData[i]);
                }
            }

            BackReelListToLayerOne();
        }
    }
}
