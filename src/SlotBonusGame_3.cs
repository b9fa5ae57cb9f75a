/*
 * Runs a multi-round slot bonus game on a 3 by 5 grid. SetData builds the grid cells and win lines
 * once from a prefab, ImplementReadyShow loads the round list and the bottom UI, and ImplementShow
 * starts the intro that leads into the round loop. Each round goes through rollerIn, run, fifteen
 * parallel SymbolScaleChange reveals counted by checkRunEnd, and then showAllLineWin, which works
 * out line and multiplier payouts, counts the win up and calls checkEnd. checkEnd either rolls the
 * reels out and back in for the next round or starts EndBonusGame. Rounds share RunNum, RunData,
 * runEndNum and the payout tables, which run and showAllLineWin rebuild before each use.
 */
using Common.Settings;
using DG.Tweening;
using HeavyDutyInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlotBonusGame_3 : BaseSlotBonusGame
{
    // Inspector
    [Comment("放所有輪軸的元件", CommentType.Info)]
    public GameObject AllReelObj;
    [Comment("放中獎圖標動畫的元件", CommentType.Info)]
    public GameObject AllSymbolAniObj;
    [Comment("放所有線的元件", CommentType.Info)]
    public GameObject AllLineObj;
    [Comment("線的獲獎金額元件", CommentType.Info)]
    public GameObject LineMoneyObj;
    [Comment("線的獲獎金額文字框", CommentType.Info)]
    public Text LineMoneyText;
    [Comment("BUTTOM UI", CommentType.Info)]
    public GameObject ButtomUI;
    [Comment("GET UI", CommentType.Info)]
    public SlotFreeSpinGetPanel GetUI;
    [Comment("BlackBg", CommentType.Info)]
    public Image BlackBg;
    [Comment("BlckFg", CommentType.Info)]
    public Image BlackFg;
    [Comment("ANI FIRE CONTENT", CommentType.Info)]
    public GameObject AniFireLContent;
    [Comment("ANI FIRE CONTENT", CommentType.Info)]
    public GameObject AniFireRContent;
    [Comment("ANI LEAF CONTENT", CommentType.Info)]
    public GameObject AniLeafContent;
    [Comment("ANI8", CommentType.Info)]
    public GameObject ANI8;
    [Comment("ANI9", CommentType.Info)]
    public GameObject ANI9;
    [Comment("ANI10", CommentType.Info)]
    public GameObject ANI10;

    // Vector3
    private Vector3 DoorsDownIniPos = new Vector3();
    private Vector3 DoorsUpIniPos = new Vector3();
    /// <summary>
    /// Y offset the reels and the GET panel slide down to when rolling out; SetData sets it to -500
    /// and rollerOut and StartBonusGame both move to it.
    /// </summary>
    private Vector3 AllReelOutPos = new Vector3();
    // Dictionary
    private Dictionary<int, GameObject> Lines = new Dictionary<int, GameObject>();
    /// <summary>
    /// Grid cells keyed by row-major index 0 to 14 (row times 5 plus column); every loop over 15
    /// cells relies on these keys existing.
    /// </summary>
    private Dictionary<int, GameObject> Symbols = new Dictionary<int, GameObject>();
    /// <summary>
    /// One child object per symbol type number, keyed by its numeric name; cloneNumAni takes the
    /// multiplier number graphic from here.
    /// </summary>
    private Dictionary<int, GameObject> SymbolsType = new Dictionary<int, GameObject>();
    // int
    private int RunNum = 0;
    /// <summary>
    /// Number of rounds in the bonus data; checkEnd compares RunNum against it to decide between
    /// another round and the ending.
    /// </summary>
    private int AllRunNum = 0;
    /// <summary>
    /// Counts finished cell reveals in the current round; run resets it and checkRunEnd moves on
    /// once it reaches 15.
    /// </summary>
    private int runEndNum = 0;
    // float
    private float ScaleNum = 0.8f;
    // Json
    private Json RunData;
    //long
    private long lastMoney;
    /// <summary>
    /// index檢查次數
    /// </summary>
    private Dictionary<int, int> CheckSymbolRumTimes { get; set; }
    /// <summary>
    /// index與該式號碼
    /// </summary>
    private Dictionary<int, int> opIndexWithType { get; set; }
    /// <summary>
    /// line與獲得金額
    /// </summary>
    private Dictionary<int, Dictionary<int, long>> LineWithIndexMoney { get; set; }
    /// <summary>
    /// Per multiplier cell, the column's summed line money at the point that cell's multiplier
    /// applies; its order matches HasScaleIndex entry for entry.
    /// </summary>
    private List<long> MoneyProcess { get; set; }
    /// <summary>
    /// Cells holding a winning multiplier (type above 1), listed column by column and top to bottom
    /// within a column; showGetMoreMoney walks it alongside MoneyProcess.
    /// </summary>
    private List<int> HasScaleIndex { get; set; }
    /// <summary>
    /// Resting local Y of the GET panel, captured in SetData so the panel can be put back after
    /// each slide.
    /// </summary>
    private float GetUIStopPosY { get; set; }
    /// <summary>
    /// Object returned by ExAddChildAUnderThenB for the reels and BlackBg; shown while rolling out
    /// and hidden while rolling in.
    /// </summary>
    private GameObject BgAllReel { get; set; }

    /// <summary>
    /// Bottom round and win display, created in ImplementReadyShow and updated at each round and
    /// after each win.
    /// </summary>
    private SlotBottomUI_FreeSpin _uiBottomClass { get; set; }

    
    /// <summary>
    /// Builds the 15 grid cells from the first child of param[0] and the win lines from its second
    /// child; it runs once, and a second call would throw on the duplicate dictionary keys.
    /// </summary>
    public override void SetData(object[] param)
    {
        // 其他資訊
        const int row = 3;
        const int col = 5;

        // Offset applied to every cell's Y; with the 136 base and the 150 step the rows land at Y
        // 88, -62 and -212.
        Vector2 PosDealL = new Vector2(0f, -48f);
        Vector2[] sLSizes = { new Vector2(150f, 150f), new Vector2(150f, 150f), new Vector2(150f, 150f), new Vector2(150f, 150f), new Vector2(150f, 150f) };
        Vector2[] sLSterp = { new Vector2(0f, 150f), new Vector2(0f, 150f), new Vector2(0f, 150f), new Vector2(0f, 150f), new Vector2(0f, 150f) };
        Vector2[] sLSymbolPos = { new Vector2(-300f, 136f), new Vector2(-150f, 136f), new Vector2(0f, 136f), new Vector2(150f, 136f), new Vector2(300f, 136f) };
        GameObject PrefabDealL = (GameObject)param[0];
        GameObject DealLObj = PrefabDealL.transform.GetChild(0).gameObject;

        // 繪製S符號 - S
        for (int i = 1; i <= col; i++)
        {
                // The outer loop walks columns and this loop walks rows, so the index is
                // row-major: column 2, row 3 gives (3-1)*5+(2-1) = 11.
                for (int k = 1; k <= row; k++)
                {
                    int symbolIndx = (k - 1) * col + (i - 1);
                    Vector2 sterp = sLSterp[i - 1];
                    Vector2 sSize = sLSizes[i - 1];
                    var CloneS = AllReelObj.ExAddChild(DealLObj, "Symbol" + symbolIndx);
                    // Sets the world position rather than the local one, using the column X and a
                    // Y that drops by the 150 step for each row.
                    CloneS.transform.position = new Vector2(
                        sLSymbolPos[i - 1].x,
                        sLSymbolPos[i - 1].y + PosDealL.y - ((k - 1)) * sterp.y
                    );
                    CloneS.GetComponent<RectTransform>().sizeDelta = sSize;
                    // Adding an index that already exists would throw, so each cell index must
                    // come up exactly once.
                    Symbols.Add(symbolIndx, CloneS);

                // Each cell child is named by a symbol type number; Convert.ToInt16 throws on a
                // non-numeric name.
                Transform symbolT;
                foreach (Transform t1 in CloneS.transform)
                {
                    symbolT = t1.transform;
                    symbolT.GetComponent<RectTransform>().sizeDelta = sSize;
                    // Only the first child seen for a type is kept, so cells built later never
                    // replace the entry.
                    if (!SymbolsType.ContainsKey(Convert.ToInt16(symbolT.name)))
                    {
                        SymbolsType.Add(Convert.ToInt16(symbolT.name), symbolT.gameObject);
                    }
                }
            }
        }

        // Recorded before any animation moves the panel, so it is the true resting position.
        GetUIStopPosY = GetUI.transform.localPosition.y;

        {
            // 動畫起始位置
            AllReelOutPos = new Vector3(0f, -500f, 0f);

            GameObject PrefabLineObj = PrefabDealL.transform.GetChild(1).gameObject;

            foreach (Transform t1 in (PrefabLineObj.transform))
            {
                var CloneObj = AllLineObj.ExAddChild(t1.gameObject, t1.name, false);
                // Line ids come from the prefab child names; showAllLineWin skips any server line
                // id not present here.
                Lines.Add(Convert.ToInt16(CloneObj.name), CloneObj);
            }

            BgAllReel = AllReelObj.transform.parent.gameObject.ExAddChildAUnderThenB(AllReelObj, BlackBg.gameObject);
            // A DOScale with zero duration resizes instantly.
            BgAllReel.transform.DOScale(0.78f, 0f);
            BlackBg.gameObject.SetActive(true);
            BlackFg.gameObject.SetActive(false);

        }

    }

    /// <summary>
    /// Resets the grid for a fresh reveal: clears leftover effects, hides the line money and lines,
    /// shrinks the reels to ScaleNum and shows only child "0" in each cell. maskShow sets the Mask
    /// on every symbol child, so true dims the whole grid and false leaves it clear.
    /// </summary>
    private void iniUI(bool maskShow = false)
    {
        Transform symbolG;
        AllSymbolAniObj.ExRemoveAllChildren();
        LineMoneyObj.SetActive(false);
        AllReelObj.transform.DOScale(ScaleNum, 0f);
        foreach (KeyValuePair<int, GameObject> t2 in Symbols)
        {
            t2.Value.transform.localScale = new Vector3(1f,1f,1f);
            t2.Value.SetActive(true);
            foreach (Transform t1 in t2.Value.transform)
            {
                symbolG = t1.transform;
                if (symbolG.name == "0")
                    symbolG.gameObject.SetActive(true);
                else
                    symbolG.gameObject.SetActive(false);

                // Every symbol child must have a "Mask" child, or Find returns null and this line
                // throws.
                symbolG.Find("Mask").gameObject.SetActive(maskShow);
            }
        }

        foreach (KeyValuePair<int, GameObject> t2 in Lines)
        {
            t2.Value.SetActive(false);
        }

    }

    /// <summary>
    /// Prepares the first round before anything is shown: reads the round list, resets the counters
    /// and builds the bottom UI.
    /// </summary>
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        if (ObjectExtension.ExIsNull(showData))
        {
            yield break;
        }

        _bonusDatas = (Json)showData[0];

        // The round list is element 1 of the first parameter; each entry is one round with
        // "money", "op", "slot" and "line" data.
        _bonusDatas = _bonusDatas[1];
        RunNum = 0;
        AllRunNum = _bonusDatas.Count;
        runEndNum = 0;
        // Pushes the panel up out of its resting place; StartBonusGame later snaps it back to Y 0.
        gameObject.transform.localPosition = new Vector2(0f, 800f);

        // 建立底部UI.....
        ButtomUI.ExRemoveAllChildren();
        ButtomUI.transform.localPosition = new Vector2(0f, 0f);
        // Waits until the bottom panel exists, because the next lines use _uiBottomClass.
        yield return CoroutineV2.Single(SlotBottomUI_FreeSpin.Create(ButtomUI, 1, delegate (UIPanel x) { _uiBottomClass = (SlotBottomUI_FreeSpin)x; })).Start();
        yield return UIManager.Instance.Show(_uiBottomClass, RunNum, AllRunNum);
        // The display is 1-based while RunNum is 0-based.
        _uiBottomClass.SetCurrentRound(RunNum + 1);
        _uiBottomClass.SetMaxRound(AllRunNum);
        _uiBottomClass.SetTotalWin(_thisState.BonusGameTotalWin);
        iniUI(true);
    }
    /// <summary>
    /// Starts the intro without waiting on it, so Show finishes at once while the bonus game keeps
    /// running on its own coroutine.
    /// </summary>
    protected override IEnumerator ImplementShow()
    {   
        // 特效
        CoroutineV2.Single(StartBonusGame()).Start();
        yield break;
    }

    /// <summary>
    ///Bonus Game Main Function
    /// </summary>
    /// <returns></returns>
    private IEnumerator StartBonusGame()
    {
        // Places the fire and leaf effects into their slots; effects 8 to 10 are added without
        // SetActive, so they keep whatever active state their source has.
        GameObject ani;
        ani = _controller.GetSlotEffect(3).GetChild(0).gameObject;
        ani = AniFireLContent.ExAddChild(ani);
        ani.SetActive(true);
        ani = _controller.GetSlotEffect(2).GetChild(0).gameObject;
        ani = AniFireRContent.ExAddChild(ani);
        ani.SetActive(true);
        ani = _controller.GetSlotEffect(4).GetChild(0).gameObject;
        ani = AniLeafContent.ExAddChild(ani);
        ani.SetActive(true);
        ani = ANI8.ExAddChild(_controller.GetSlotEffect(8).GetChild(0).gameObject);
        ani = ANI9.ExAddChild(_controller.GetSlotEffect(9).GetChild(0).gameObject);
        ani = ANI10.ExAddChild(_controller.GetSlotEffect(10).GetChild(0).gameObject);

        // 顯示抽獎面板
        AllReelObj.transform.DOScale(1f, 0f);
        // Puts the reel parent just under the GET panel so the panel draws over the reels during
        // the intro.
        AllReelObj.transform.parent.ExSetOrderUnderTheObj(GetUI.transform);
        GetUI.transform.DOScale(1f, 0f);
        GetUI.gameObject.SetActive(true);
        CoroutineV2.Single(GetUI.Show(BaseSlotFreeSpinGetPanel.Info.StartNoClose, AllRunNum, _setting.ID, string.Empty)).Start();
        // The bonus panel stays hidden while the transition plays and is turned on halfway through
        // it.
        this.gameObject.SetActive(false);
        yield return this.gameObject.transform.DOLocalMoveY(0f, 0f).WaitForCompletion();
        
        // 過場動畫
        var obj = _controller.GetSlotEffect(7).GetChild(0).gameObject;
        // Fills the transition's day and night images only when they are empty, so later bonus
        // games reuse what is already set.
        if(obj.transform.Find("Morning").GetComponent<RawImage>().texture == null)
                obj.transform.Find("Morning").GetComponent<RawImage>().texture = _setting.LoadBGTexture;
        if(obj.transform.Find("Night").GetComponent<Image>().sprite == null)
                 obj.transform.Find("Night").GetComponent<Image>().ExSetSprite(this.transform.Find("Bg").Find("Bg").GetComponent<Image>().sprite);

        var cfg = obj.GetComponent<Animator>();
        obj.SetActive(true);
        cfg.Play("Slot03_TransitionFadeIn");
        // After 2 seconds of fade-in the main reels are hidden and the bonus panel shown under
        // cover of the transition; the transition is removed 4 seconds later.
        yield return CoroutineV2.WaitTime(2f);
        _controller.HideMainSlotRoller();
        this.gameObject.SetActive(true);
        yield return CoroutineV2.WaitTime(4f);
        obj.SetActive(false);

        // 滾輪左右出 並 抽獎面板上
        SlotController.SlotSoundPool.Play(3413);
        // The panel keeps its offset from the reels, so both slide down the same 500 units
        // together over 2 seconds.
        GetUI.transform.DOLocalMoveY(AllReelOutPos.y + GetUIStopPosY, 2f);
        yield return AllReelObj.transform.DOLocalMoveY(AllReelOutPos.y, 2f).WaitForCompletion();
        GetUI.gameObject.SetActive(false);
        // Puts the hidden panel back at its resting Y so EndBonusGame can show it in place.
        GetUI.transform.localPosition = new Vector2(GetUI.transform.localPosition.x, GetUIStopPosY);

        iniUI(false);
        yield return CoroutineV2.Single(rollerIn()).Start();
    }

    /// <summary>
    /// Brings the reels in for a round: snaps them back to Y 0 at ScaleNum size, then grows them to
    /// full size over 2 seconds while BlackFg fades to 0.1 alpha.
    /// </summary>
    private IEnumerator rollerIn()
    {
        AllReelObj.transform.DOLocalMoveY(0f,0f);
        AllReelObj.transform.DOScale(ScaleNum,0f);
        BlackFg.gameObject.SetActive(true);
        BgAllReel.SetActive(false);
        BlackBg.gameObject.SetActive(false); 
        SlotController.SlotSoundPool.Play(3413);
        BlackFg.DOFade(0.1f,1f);
        yield return AllReelObj.transform.DOScale(1, 2f).WaitForCompletion();

        // Swaps the overlays back and returns BlackFg to full alpha at once, so the next rollerIn
        // fades from opaque again.
        BlackBg.gameObject.SetActive(true);
        BlackFg.gameObject.SetActive(false);
        BlackFg.DOFade(1f, 0f);
        yield return CoroutineV2.WaitTime(1f);
        GetUI.gameObject.SetActive(false);
        // Starts the round itself; run reads _bonusDatas[RunNum], so RunNum must already point at
        // the round to play.
        run();

    }

    /// <summary>
    /// Clears the last round's win display, shakes every cell for a second and slides the reels
    /// down to AllReelOutPos. With isEnd false it chains straight into the next round; EndBonusGame
    /// passes true and takes over the flow itself.
    /// </summary>
    private IEnumerator rollerOut(bool isEnd = false)
    {
        AllSymbolAniObj.ExRemoveAllChildren();
        LineMoneyObj.SetActive(false);
        foreach (KeyValuePair<int, GameObject> t2 in Lines)
        {
            t2.Value.SetActive(false);
        }

        foreach (KeyValuePair<int, GameObject> t2 in Symbols)
        {
            t2.Value.gameObject.SetActive(true);
        }

        BgAllReel.SetActive(true);
        foreach (KeyValuePair<int, GameObject> t2 in Symbols)
        {
            t2.Value.transform.DOShakePosition(1f, new Vector3(5f,5f,5f), 10, 90f, false);
        }
        yield return CoroutineV2.WaitTime(1f).Start();

        BlackBg.gameObject.SetActive(true);
        SlotController.SlotSoundPool.Play(3413);
        yield return AllReelObj.transform.DOLocalMoveY(AllReelOutPos.y, 2f).WaitForCompletion();


        // The 15 matches the cell count built in SetData; masks are cleared so the next reveal
        // starts undimmed.
        for (int i = 0; i < 15; ++i)
        {
            GameObject symbal = Symbols[i];
            Transform symbolT;
            foreach (Transform t1 in symbal.transform)
            {
                symbolT = t1.transform;
                symbolT.Find("Mask").gameObject.SetActive(false);
            }
        }

        if (!isEnd)
            reRun();
    }

    /// <summary>
    /// Called after checkEnd has already increased RunNum, so RunNum+1 is the number of the round
    /// about to play.
    /// </summary>
    private void reRun()
    {
        iniUI(false);
        _uiBottomClass.SetCurrentRound(RunNum + 1);
        CoroutineV2.Single(rollerIn()).Start();
    }

    /// <summary>
    /// Applies the round's money and starts one reveal coroutine per cell. All 15 run in parallel
    /// and report back through checkRunEnd.
    /// </summary>
    private void run()
    {
        RunData = _bonusDatas[RunNum];
        runEndNum = 0;
        if (RunData["money"] != null)
        {
            // money[0] is this round's win and money[1] is added to the running bonus total; when
            // "money" is missing both are left as they are.
            _thisState.OneSpinWinMoney = (long)RunData["money"][0];
            _thisState.BonusGameTotalWin += (long)RunData["money"][1];
        }
        Json opData = RunData["op"];
        // Spin counts: a cell listed in "op" (a winning cell) uses the chosen count, and any other
        // cell uses 2 fewer. For example, index 1 gives 5 rounds for an op cell and 3 for the
        // rest.
        int[] times = { 3, 5, 7 };

        CheckSymbolRumTimes = new Dictionary<int, int>();

        for (int i = 0; i < 15; i++)
        {
            int ind = RandomEx.GetInt(0, 2);
            int counTimes = 0;
            foreach (KeyValuePair<string, Json> kv in opData)
            {
                // Each op entry is compared as an int with the cell index; the first match decides
                // the count.
                if ((int)kv.Value == i)
                {
                    counTimes = times[ind];
                    break;
                }
            }
            if (counTimes == 0)
            {
                counTimes = times[ind] - 2;
            }


            CheckSymbolRumTimes.Add(i, 1);
            CoroutineV2.Single(SymbolScaleChange(Symbols[i], i, counTimes)).Start();
        }
    }

    /// <summary>
    /// Reveals one cell. It waits by column, shows the child for this cell's symbol type, spins it
    /// times rounds, ends on a Win and Award pair or a Lose, then reports to checkRunEnd.
    /// </summary>
    private IEnumerator SymbolScaleChange(GameObject obj, int index, int times)
    {
        float delayTime;
        // Column delay: index % 5 is the column, so columns 0 to 4 start after 0, 0.3, 0.6, 0.9
        // and 1.2 seconds and the reels stop left to right.
        delayTime = index % 5;
        if (delayTime != 0)
        {
            yield return CoroutineV2.WaitTime(delayTime * 0.3f).Start();
        }
        obj.transform.Find("0").gameObject.SetActive(false);

        // The symbol type is 15 minus the slot value; a slot value of 13 shows child "2" and uses
        // animation states named "x2_...".
        int ans = 15 - (int)RunData["slot"][index];
        var runObj = obj.transform.Find(ans.ToString()).gameObject;
        runObj.SetActive(true);
        runObj = runObj.transform.Find("Effect").Find("Image").gameObject;
        runObj.GetComponent<Animator>().Play("start");

        // Only cell 0 starts the spin loop sound, so it plays once per round; checkRunEnd stops
        // it.
        if (index == 0)
        {
            SlotController.SlotSoundPool.Play(3411);
        }

        yield return CoroutineV2.WaitTime(0.36f).Start();
        for (int checkTimes = 0; checkTimes < times; checkTimes++)
        {
            yield return runObj.GetComponent<Animator>().ExStateNameAnimationAndWait("x" + ans + "_round", times);
        }

        // Builds a lookup of the op cells; Add throws if "op" lists the same cell twice.
        var opData = new Dictionary<int, int>();
        for (int i = 0; i < RunData["op"].Count; i++)
        {
            opData.Add((int)RunData["op"][i], 0);
        }

        if (!opData.ContainsKey(index))
        {
            yield return runObj.GetComponent<Animator>().ExStateNameAnimationAndWait("x" + ans + "_Lose", 1);
        }
        else
        {
            yield return runObj.GetComponent<Animator>().ExStateNameAnimationAndWait("x" + ans + "_Win", 1);
            yield return runObj.GetComponent<Animator>().ExStateNameAnimationAndWait("x" + ans + "_Award", 1);
        }

        checkRunEnd(obj);
    }

    /// <summary>
    /// Runs once per finished reveal, and only the fifteenth call moves on to the win display, so
    /// the lines wait for every cell.
    /// </summary>
    private void checkRunEnd(GameObject obj)//用來檢查是否結束線獎還有物件圖標的動畫
    {

        runEndNum++;

        if (runEndNum == 15)
        {
            SlotController.SlotSoundPool.Stop(3411);
            CoroutineV2.Single(showAllLineWin()).Start();
        }
    }

    //========================
    //獲獎線條處理
    private IEnumerator showAllLineWin()
    {
        yield return CoroutineV2.WaitTime(1f).Start();

        MoneyProcess = new List<long>();
        HasScaleIndex = new List<int>();
        opIndexWithType = new Dictionary<int, int>();
        Dictionary<int, List<int>> columnWithIndex = new Dictionary<int, List<int>>();
        LineWithIndexMoney = new Dictionary<int, Dictionary<int, long>>();

        Json lineData = RunData["line"];
        // A round with no "line" data skips the win display and moves straight to the next round
        // or the ending.
        if (lineData == null)
        {
            checkEnd();
            yield break;
        }

        int i = 0, j = 0;

        int ind = 0;
        int symBolType = 0;
        int columnNum = 0;
        long money = 0;
        long lineMoney = 0;

        List<int> opData = new List<int>();
        for (i = 0; i < RunData["op"].Count; i++)
        {
            opData.Add((int)RunData["op"][i]);
        }
        opData.Sort();

        for (ind = 0; ind < 15; ind++)
        {
            // Gives each cell its multiplier type; any cell not in op is forced to 1 so it has no
            // effect on the products below.
            symBolType = 15 - (int)RunData["slot"][ind];
            columnNum = (ind % 5) + 1;

            if (opData.IndexOf(ind) == -1)//去除底層物件
            {
                symBolType = 1;
            }

            opIndexWithType.Add(ind, symBolType);

            // Columns are numbered 1 to 5 and filled in index order, so column 1 holds cells 0, 5
            // and 10 from top to bottom.
            if (!columnWithIndex.ContainsKey(columnNum))
            {
                columnWithIndex.Add(columnNum, new List<int>());
            }
            columnWithIndex[columnNum].Add(ind);

            GameObject symbol = Symbols[ind];
            Transform symbolT;
            foreach (Transform t1 in symbol.transform)
            {
                symbolT = t1.transform;
                // Dims every cell first; ShowSymBolAni later clears the mask on the cells of each
                // winning line.
                symbolT.Find("Mask").gameObject.SetActive(true);
            }
        }

        // Collects the multiplier cells column by column, so cells 5 and 1 come out as [5, 1]
        // because 5 sits in column 1.
        for (i = 1; i <= 5; i++)
        {
            List<int> columnArr = columnWithIndex[i];
            for (j = 0; j < columnArr.Count; j++)
            {
                ind = columnArr[j];
                symBolType = opIndexWithType[ind];
                if (symBolType > 1)
                {
                    HasScaleIndex.Add(ind);
                }
            }
        }

        // Each line entry holds its winning cells at [0], its line id at [1] and its base money at
        // [2].
        foreach (KeyValuePair<string, Json> kv in lineData)
        {
            int lineInd = (int)kv.Value[1];
            if (!Lines.ContainsKey(lineInd))
            {
                continue;
            }

            Lines[lineInd].SetActive(true);
            // The line's cell path comes from the 3x5 line settings; only its first op entries use
            // real multipliers, and the rest count as 1.
            Json indexCon = (Json)CSSettingsV3.Line.Line3x5[lineInd]["grid"];
            int op = kv.Value[0].Count;
            lineMoney = (long)kv.Value[2];

            money = 0;
            for (j = 0; j < indexCon.Count; j++)
            {
                ind = (int)indexCon[j];
                symBolType = (j <= (op - 1)) ? opIndexWithType[ind] : 1;
                columnNum = (ind % 5) + 1;

                // Running product along the line: with base 100 and types 1, 3, 2 the stored
                // values are 100, 300 and 600, and 600 for any later cells. A base of 0 keeps
                // every value at 0.
                if (money == 0)
                {
                    money = lineMoney * symBolType;
                }
                else
                {
                    //只有當原線數金額 ≠ 0時 才會往下乘
                    money *= symBolType;
                }

                if (!LineWithIndexMoney.ContainsKey(lineInd))
                {
                    LineWithIndexMoney.Add(lineInd, new Dictionary<int, long>());
                }

                // Stores the product reached at this cell for this line; getLineToltalMoney later
                // sums these across lines.
                LineWithIndexMoney[lineInd][ind] = money;
            }
            ShowSymBolAni(kv.Value[0]);
        }
        Dictionary<int, int> checkedIndex = new Dictionary<int, int>();

        // Sums each column once per multiplier it holds. On a pass, the first unchecked multiplier
        // counts in full and later ones are divided back out. If more than one multiplier was met,
        // the column is repeated with the first one marked as checked.
        for (i = 1; i <= 5; i++)
        {
            List<int> columnArr = columnWithIndex[i];
            int touchScale = 0;//是否有觸及乘倍
            money = 0;
            for (j = 0; j < columnArr.Count; j++)
            {
                ind = columnArr[j];
                symBolType = opIndexWithType[ind];
                money += getLineToltalMoney(ind, symBolType, touchScale);

                // Only the first new multiplier of a pass is marked, so the next pass of the same
                // column starts counting in full from the following multiplier.
                if (symBolType >= 2 && !checkedIndex.ContainsKey(ind))
                {
                    if (touchScale == 0)
                    {
                        checkedIndex.Add(ind, 1);
                    }
                    touchScale++;
                }

                // One sum per pass, and only when the column had a multiplier, so MoneyProcess
                // gets exactly one entry per HasScaleIndex cell in the same order.
                if (touchScale > 0 && j == columnArr.Count - 1)
                {
                    MoneyProcess.Add(money);
                }
            }

            if (touchScale > 1)
            {
                // Repeats the same column; checkedIndex is kept so the pass moves on to the next
                // multiplier. For example, multipliers at rows 0 and 2 give two passes and two
                // entries.
                i--; //下一行
            }
            else
            {
                // Clears the marks only once a column is done, so they never carry into the next
                // column.
                checkedIndex = new Dictionary<int, int>();
            }

        }
        // The box first shows the server's win for the round; showGetMoreMoney may then count it
        // higher.
        money = (long)RunData["money"][0];
        LineMoneyText.text = money.ExFormatNumberWithComma();
        AllLineObj.SetActive(true);
        SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));

        if (money > 0)
        {
            LineMoneyObj.SetActive(true);
        }

        yield return CoroutineV2.WaitTime(1f).Start();

        yield return CoroutineV2.Single(showGetMoreMoney()).Start();
        // Passes OneSpinWinMoney, which showMoneyText may have raised to the last counted-up
        // amount.
        yield return CoroutineV2.Single(CheckOnBigWin((long)_thisState.OneSpinWinMoney)).Start();

        checkEnd();

    }

    /// <summary>
    /// Adds up every line's stored value at one cell. Once a multiplier has been passed in the
    /// column, the value is divided by this cell's type, using integer division, so its own
    /// multiplier is left out: 600 with type 2 gives 300. Type 1 leaves it unchanged.
    /// </summary>
    private long getLineToltalMoney(int index, int type, int touchScaleNum)
    {
        long money = 0;
        foreach (KeyValuePair<int, Dictionary<int, long>> kv in LineWithIndexMoney)
        {
            Dictionary<int, long> v = kv.Value;
            foreach (KeyValuePair<int, long> kv1 in v)
            {
                if (kv1.Key == index)
                {
                    if (touchScaleNum > 0)
                    {
                        money += kv1.Value / type;
                    }
                    else
                    {
                        money += kv1.Value;
                    }
                }
            }
        }
        return money;
    }

    /// <summary>
    /// 纓幕生成數字
    /// </summary>
    /// <returns></returns>
    private IEnumerator showGetMoreMoney()
    {
        int i = 0;
        // Counting starts from the server win; a step is shown only when a column sum beats the
        // amount shown so far. With a start of 500 and sums [400, 900], only the second counts up,
        // from 500 to 900.
        lastMoney = (long)RunData["money"][0];
        for (i = 0; i < HasScaleIndex.Count; i++)
        {
            int index = HasScaleIndex[i];
            long money = MoneyProcess[i];
            if (money > lastMoney)
            {
                long last = lastMoney;
                lastMoney = money;
                //增加數字動畫
                cloneNumAni(index);
                yield return CoroutineV2.WaitTime(0.25f).Start();
                yield return CoroutineV2.Single(showMoneyText(last, money)).Start();
            }
        }
    }

    /// <summary>
    /// Plays the multiplier number popup over a cell: it takes the ScalePic of that cell's type,
    /// places it at the cell, doubles its size over 0.6 seconds while moving it up 2 units per
    /// update, then destroys it.
    /// </summary>
    private void cloneNumAni(int index)
    {
        SlotController.SlotSoundPool.Play(3412);
        GameObject obj = SymbolsType[opIndexWithType[index]].transform.Find("Effect").Find("Image").Find("ScalePic").gameObject;
        GameObject aniNum = gameObject.ExAddChild(obj);
        aniNum.transform.position = Symbols[index].transform.position;
        float xScale = aniNum.transform.localScale.x;
        float yScale = aniNum.transform.localScale.y;
        aniNum.transform.DOScale(new Vector3(xScale * 2, yScale * 2, 1), 0.6f)
            .OnUpdate(() =>
            {
                aniNum.transform.position = new Vector3(aniNum.transform.position.x, aniNum.transform.position.y + 2, aniNum.transform.position.z);
            })
            .OnComplete(() =>
            {
                UnityEngine.Object.Destroy(aniNum);
            });
    }

    /// <summary>
    /// Raises OneSpinWinMoney to the new amount and counts the text up over 1 second; the 1.5
    /// second wait lets the count finish before the next step.
    /// </summary>
    private IEnumerator showMoneyText(long start, long money)
    {
        if (money <= 0)
        {
            yield break;
        }

        long numStart = start;
        long numEnd = money;
        _thisState.OneSpinWinMoney = money;
        DOTween.To(() => numStart, x => numStart = x, numEnd, 1f).OnUpdate(() =>
        {
            LineMoneyText.text = numStart.ExFormatNumberWithComma();
        });
        yield return CoroutineV2.WaitTime(1.5f).Start();
    }


    private IEnumerator CheckOnBigWin(long winMoney)
    {
        // Refreshes the total first, since run has already added this round's money to
        // BonusGameTotalWin.
        _uiBottomClass.SetTotalWin(_thisState.BonusGameTotalWin);
        yield return CoroutineV2.Single(_controller.CheckOnBigWin(winMoney, _thisState));
    }

    /// <summary>
    /// Advances to the next round; RunNum reaching AllRunNum means the last round has just
    /// finished.
    /// </summary>
    private void checkEnd()
    {
        RunNum++;

        if (RunNum != AllRunNum)
        {
            CoroutineV2.Single(rollerOut()).Start();
        }
        else
        {
            CoroutineV2.Single(EndBonusGame()).Start();
        }
    }

    /// <summary>
    /// Ends the bonus game. It shows the GET panel with the total win, rolls the reels out without
    /// restarting, brings them back at full size beside the panel, plays the fade-out transition
    /// back to the main reels, then closes and removes the effects added in StartBonusGame.
    /// </summary>
    private IEnumerator EndBonusGame()
    {
        SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.BonusEnd));
        BlackBg.gameObject.SetActive(true);
        // Orders the panel under BlackBg, so the dark overlay sits behind it while the reels roll
        // out.
        GetUI.transform.ExSetOrderUnderTheObj(BlackBg.transform);
        GetUI.transform.DOScale(ScaleNum, 0f);
        GetUI.transform.localPosition = new Vector2(GetUI.transform.localPosition.x, GetUIStopPosY);
        GetUI.gameObject.SetActive(true);
        CoroutineV2.Single(GetUI.Show(BaseSlotFreeSpinGetPanel.Info.EndNoClose, _thisState.BonusGameTotalWin)).Start();
        yield return CoroutineV2.Single(rollerOut(true)).Start();

        iniUI(true);
        yield return CoroutineV2.WaitTime(1f).Start();
        BlackFg.gameObject.SetActive(true);
        BlackBg.gameObject.SetActive(false);
        GetUI.transform.ExSetOrderUnderTheObj(BlackFg.transform);
        // The reels are still down at AllReelOutPos after rollerOut, so they are snapped back
        // before growing.
        AllReelObj.transform.localPosition = new Vector2(0f, 0f);
        BlackFg.DOFade(0.1f, 1f);
        GetUI.transform.DOScale(1, 2f);
        SlotController.SlotSoundPool.Play(3413);
        yield return AllReelObj.transform.DOScale(1, 2f).WaitForCompletion();

        BlackFg.gameObject.SetActive(false);
        // Resets the overlay to full alpha for the next bonus game, mirroring rollerIn.
        BlackFg.DOFade(1f, 0f);

        yield return CoroutineV2.WaitTime(3f).Start();

        var obj = _controller.GetSlotEffect(7).GetChild(0).gameObject;
        var cfg = obj.GetComponent<Animator>();
        obj.SetActive(true);
        cfg.Play("Slot03_TransitionFadeOut");
        yield return CoroutineV2.WaitTime(2f);
        // Shows the main reels 2 seconds into the fade-out, while the transition still covers the
        // swap.
        _controller.ShowMainSlotRoller();
        this.gameObject.SetActive(false);
        yield return CoroutineV2.WaitTime(2f);
        obj.SetActive(false);

        Close();
        AniFireLContent.ExRemoveAllChildren();
        AniFireRContent.ExRemoveAllChildren();
        AniLeafContent.ExRemoveAllChildren();
        ANI8.ExRemoveAllChildren();
        ANI9.ExRemoveAllChildren();
        ANI10.ExRemoveAllChildren();
        yield break;
    }

    /// <summary>
    /// Clears the mask on each winning cell listed for one line, so those cells stand out from the
    /// dimmed grid; an empty list does nothing.
    /// </summary>
    private void ShowSymBolAni(Json indexCon)
    {
        int count = indexCon.Count;
        if (count == 0)
        {
            return;
        }

        foreach (KeyValuePair<string, Json> kv in indexCon)
        {
            GameObject obj = Symbols[(int)kv.Value];
            Transform symbolT;
            foreach (Transform t1 in obj.transform)
            {
                symbolT = t1.transform;
                symbolT.Find("Mask").gameObject.SetActive(false);
            }
        }
    }

    private void showCurSymbolAni(int idx)
    {
        GameObject symbol = Symbols[idx];
        SymbolType1 scrip = symbol.GetComponent<SymbolType1>();
        if (symbol.activeInHierarchy)
        {
            symbol.SetActive(false);
            Json slotData = RunData["slot"];
            int ans = 15 - (int)slotData[idx];
            GameObject aniSymbol = CloneSymbolEffect(AllSymbolAniObj, ans, scrip.iniPos);
            aniSymbol.name = "ani" + idx.ToString();
        }
    }

    private GameObject CloneSymbolEffect(GameObject parent, int symbolId, Vector2 xy)
    {
        GameObject go = SymbolsType[symbolId];
        if (go != null)
        {
            go = parent.ExAddChild(go);
            go.transform.position = xy;
        }
        return go;
    }
}
