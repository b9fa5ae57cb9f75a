/*
 * Plays a dice bonus in which each entry of _bonusDatas[Key8] is one round: dice climb toward a
 * top prize, then that entry's DiceInfo pay is added to the total win. ImplementReadyShow reads
 * the data, lays out the dice and prize texts, and works out every step of every round into
 * RunData ahead of time. ImplementShow then starts Run, which replays those steps as animation.
 * Run and ClickStart share CanRun as a gate: Run waits at the start of each round until ClickStart
 * sets it, and clears it after the payout. Tweens are kept in fields so ImplementHide can kill
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary> 攻頂骰子 </summary>
public class SlotBonusGame_51 : BaseSlotBonusGame
{
    private SlotBottomUI_FreeSpin _uiBottomClass { get; set; }

    /// <summary>
    /// Reset to 0 when ready and incremented by ClickStart; Run counts rounds with its own loop
    /// variable.
    /// </summary>
    private int RunNum { get; set; }

    private int AllRunNum { get; set; }

    /// <summary>
    /// DiceInfo id of the round being prepared or played; GetUpHightestLvMoney reads it, so it must
    /// point at the current round before that call.
    /// </summary>
    private int NowUseId { get; set; }

    private bool CanRun { get; set; }

    /// <summary>
    /// One list per round, with one step per entry; each step is an int[3] indexed by Key8, KeyLv
    /// and KeyRe.
    /// </summary>
    private List<List<int[]>> RunData { get; set; }

    [Comment("BUTTOM UI", CommentType.Info)]
    public GameObject ButtomUI;

    [Comment("LEVEL8 TEXT", CommentType.Info)]
    public Text[] LEVEL8_TEXT;

    [Comment("LEVEL8 WIN", CommentType.Info)]
    public GameObject[] LEVEL8_WIN;

    [Comment("DICE CON", CommentType.Info)]
    public GameObject[] DICE_CON;

    [Comment("CLICK BTN", CommentType.Info)]
    public GameObject CLICK_BTN;

    private GameObject LevelUpEffect { get; set; }

    private Transform DicesTrans { get; set; }

    /// <summary>
    /// One slot per die index 0..7; FlyUpEffect fills it so ImplementHide can kill moves that are
    /// still running.
    /// </summary>
    private Tween[] EffectTween { get; set; }

    private Tween MoneyTween { get; set; }

    private Tween UpMoneyTween { get; set; }

    /// <summary>
    /// In a step, Key8 counts dice fixed for good (they leave later rolls and move the LEVEL8_WIN
    /// highlight), KeyLv counts dice that raise the top prize, and KeyRe flags the extra die.
    /// </summary>
    private const int Key8 = 0;
    private const int KeyLv = 1;
    private const int KeyRe = 2;

    /// <summary>
    /// Seconds allowed for one roll animation; Run splits it into 1.3 s plus the rest.
    /// </summary>
    private float diceT = 2.5f;

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        CanRun = false;

        _bonusDatas = ((Json)showData[0])["d"];

        RunNum = 0;

        AllRunNum = _bonusDatas[Key8].Count;

        RunData = new List<List<int[]>>();

        // LevelUpEffect is the template FlyUpEffect clones; DicesTrans holds the dice prefabs, and
        // AddChildDice takes a child index into it as its type.
        LevelUpEffect = _controller.GetSlotEffect(5).GetChild(0).gameObject;

        DicesTrans = _controller.GetSlotEffect(8);

        if (EffectTween == null)
        {
            EffectTween = new Tween[8];
        }

        // The bottom UI is built and shown only the first time; later shows just refresh its
        // numbers.
        if (ButtomUI.transform.childCount == 0)
        {
            yield return CoroutineV2.Single(SlotBottomUI_FreeSpin.Create(ButtomUI, 1, _ => { _uiBottomClass = (SlotBottomUI_FreeSpin)_; })).Start(null);
            yield return UIManager.Instance.Show(_uiBottomClass, RunNum, AllRunNum);
        }
        _uiBottomClass.SetCurrentRound(RunNum + 1);
        _uiBottomClass.SetMaxRound(AllRunNum);
        _uiBottomClass.SetTotalWin(_thisState.BonusGameTotalWin);

        _controller.NormalLight.gameObject.SetActive(true);
        CLICK_BTN.SetActive(false);

        // Containers 0..7 are the climbing dice, each with a prize text and a win highlight;
        // higher indexes (Run uses 8 as the extra die) get prefab 4.
        for (int i = 0; i < DICE_CON.Length; i++)
        {
            if (i < 8)
            {
                AddChildDice(i, 0);

                // Container i shows DiceInfo[i + 1], so the texts cover ids 1..8 times the total
                // bet.
                var money = Common.Settings.CSSettingsV3.Slot051.DiceInfo[i + 1].Pay * _baseState.CommonData.GetTotalBet(_setting.ID);

                LEVEL8_TEXT[i].text = money.ExFormatNumberWithComma();

                // The highlight clone is added once and reused; it starts hidden, and Up8Level
                // lights it.
                if (LEVEL8_WIN[i].transform.childCount == 0)
                {
                    var win = LEVEL8_WIN[i].ExAddChild(_controller.GetSlotEffect(4).GetChild(0).gameObject);

                    if (i == 7)
                    {
                        win.transform.localScale = new Vector3(1.15f, 1.15f, 1f);
                    }
                }
                LEVEL8_WIN[i].SetActive(false);

            }
            else
            {
                AddChildDice(i, 4);
            }
        }

        for (var i = 0; i < AllRunNum; i++)
        {
            RunData.Add(new List<int[]>());

            NowUseId = (int)_bonusDatas[Key8][i];

            var Dice = Common.Settings.CSSettingsV3.Slot051.DiceInfo[NowUseId].Dice;

            var NumLv = 0;
            var NumRe = 0;
            var checkReNum = 0;
            // ne counts the leading zeros in UpWeights. NumRe, the round's total of KeyLv dice, is
            // ne when at most one entry follows them, else RandomEx.GetInt(ne, l). Example:
            // weights [0,0,5,3] give ne 2 and l 4.
            Json al = Common.Settings.CSSettingsV3.Slot051.DiceInfo[NowUseId].UpWeights;
            var l = al.Count;
            var ne = 0;
            for (var r = 0; r < l; r++)
            {
                if ((int)al[r] == 0)
                {
                    ne++;
                }
                else
                {
                    break;
                }
            }
            NumRe = l - ne <= 1 ? ne : RandomEx.GetInt(ne, l);
            var check = true;

            // Each pass adds one step; NumLv totals the Key8 dice so far and checkReNum totals the
            // KeyLv dice so far.
            while (check)
            {
                var conRe = 0;
                var con = new int[3];
                // While KeyLv budget remains, the step takes between minRe and maxRe of it, with
                // maxRe capped by the budget, by 8 and by the dice not yet fixed. Example: NumLv 2
                // and budget 5 give maxRe 5 and, since 8-2-1 = 5 > 4, minRe 4.
                if (NumRe - checkReNum > 0)
                {
                    var maxRe = NumRe - checkReNum;
                    maxRe = maxRe > 8 ? 8 : maxRe;
                    maxRe = 8 - NumLv < maxRe ? 8 - NumLv : maxRe;
                    var minRe = 8 - NumLv - 1 > 4 ? 4 : 1;
                    minRe = minRe <= maxRe ? minRe : maxRe;
                    conRe = RandomEx.GetInt(minRe, maxRe);
                    checkReNum += conRe;
                    con[KeyLv] = conRe;
                }
                // A draw of 30 or below makes this a KeyRe step that fixes nothing. Otherwise one
                // die is fixed while 4 or more KeyLv remain, else between 1 and maxLv dice are
                // fixed.
                ne = RandomEx.GetInt(0, 101);
                if (ne <= 30)
                {
                    con[KeyRe] = 1;
                }
                else if (NumRe - checkReNum >= 4)
                {
                    NumLv++;
                    con[Key8] = 1;
                }
                else
                {
                    // Example: Dice 5, NumLv 2 and con[KeyLv] 1 give maxLv = min(3, 5) = 3.
                    var maxLv = Dice - NumLv;
                    maxLv = 8 - con[KeyLv] - NumLv < maxLv ? 8 - con[KeyLv] - NumLv : maxLv;
                    conRe = RandomEx.GetInt(1, maxLv + 1);
                    NumLv += conRe;
                    con[Key8] = conRe;
                }

                // With eight dice, fixing the eighth ends the round only once the KeyLv budget is
                // spent. Otherwise one die moves back from Key8 to KeyLv, and a step left with no
                // Key8 becomes a KeyRe step.
                if (Dice == 8 && NumLv == 8)
                {
                    if (NumRe - checkReNum > 0)
                    {
                        NumLv--;
                        con[Key8]--;
                        checkReNum++;
                        con[KeyLv]++;
                        if (con[Key8] == 0)
                        {
                            con[KeyRe] = 1;
                        }
                    }
                    else
                    {
                        check = false;
                    }
                }

                if (Dice < 8 && NumLv == Dice)
                {
                    check = false;
                }

                Debug.Log("index=" + i + ",con=[" + con[Key8] + "," + con[KeyLv] + "," + con[KeyRe] + "]");

                RunData[i].Add(con);

                // A final step that fixes dice when Dice is below 8 is followed by an empty step,
                // which Run plays as one more roll that fixes nothing.
                if (!check && con[Key8] > 0 && Dice < 8)
                {
                    Debug.Log("index=" + i + ",con=[0,0,0]");
                    RunData[i].Add(new int[3]);
                }

            }
        }

        Debug.Log(_bonusDatas[Key8].ToString());

        yield break;
    }

    protected override IEnumerator ImplementShow()
    {
        // Run is started without an owner and is not awaited, so Show returns at once.
        CoroutineV2.Single(Run()).Start(null);
        yield break;
    }

    public void ClickStart()
    {
        RunNum++;

        CanRun = true;
    }

    public IEnumerator Run()
    {
        yield return CoroutineV2.WaitTime(1f);

        for (var i = 0; i < DICE_CON.Length; i++)
        {
            PlayDiceAni(DICE_CON[i].transform.GetChild(0), true);
        }

        yield return CoroutineV2.WaitTime(diceT);

        // The loop variable shadows the AllRunNum property; the bound reads this.AllRunNum.
        for (var AllRunNum = 0; AllRunNum < this.AllRunNum; AllRunNum++)
        {
            // The top prize text goes back to the DiceInfo[8] pay each round, because KeyLv steps
            // raise it.
            var NumStart = Common.Settings.CSSettingsV3.Slot051.DiceInfo[8].Pay * _baseState.CommonData.GetTotalBet(_setting.ID);
            LEVEL8_TEXT[7].text = NumStart.ExFormatNumberWithComma();

            CLICK_BTN.SetActive(true);

            for (var i = 0; i < DICE_CON.Length; i++)
            {
                if (i < DICE_CON.Length - 1)
                {
                    AddChildDice(i, 1);
                }
                else
                {
                    AddChildDice(i, 5);
                }
            }
            Debug.Log("AllRunNum=" + AllRunNum);

            while (!CanRun)
            {
                yield return null;
            }

            CLICK_BTN.SetActive(false);

            _uiBottomClass.SetCurrentRound(AllRunNum + 1);

            NowUseId = (int)_bonusDatas[Key8][AllRunNum];

            var nRunData = RunData[AllRunNum];
            // Random order of die indexes 0..7 for the round. Indexes fixed by Key8 are dropped
            // before each step, so later steps only assign dice that are still free.
            var DiceIndexes = new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7 };
            var Randoms = new List<int>(RandomEx.GetMultiNoRepeat<int>(8, DiceIndexes));
            List<int> Up8Indexes = new List<int>();
            var Num8 = 0;
            var NumLv = 0;
            NumStart = 0;
            double NumEnd = 0;
            for (var NumWi = 0; NumWi < nRunData.Count; NumWi++)
            {

                var con = nRunData[NumWi];
                Num8 += con[0];
                NumLv += con[1];

                var str = string.Empty;
                Randoms.ForEach(x => str += x + ",");
                Debug.Log("nowRunRndIndex=" + str);

                for (var i = 0; i < Up8Indexes.Count; i++)
                {
                    int Index8 = Up8Indexes[i];
                    var index = Randoms.FindIndex(x => x == Index8);
                    if (index != -1)
                    {
                        Randoms.RemoveAt(index);
                    }
                }

                // In the remaining order, the first con[Key8] dice are fixed (prefab 3), the next
                // con[KeyLv] get prefab 2, and the rest get prefab 1.
                for (var i = 0; i < Randoms.Count; i++)
                {
                    var index = Randoms[i];
                    if (i < con[0])
                    {
                        Up8Indexes.Add(index);
                        AddChildDice(index, 3);
                    }
                    else if (i >= con[0] && i < con[0] + con[1])
                    {
                        AddChildDice(index, 2);
                    }
                    else
                    {
                        AddChildDice(index, 1);
                    }
                }

                if (con[2] > 0)
                {
                    AddChildDice(8, 6);
                }
                else
                {
                    AddChildDice(8, 5);
                }

                yield return CoroutineV2.WaitTime(0.2f);

                SlotController.SlotSoundPool.Play(51136);

                var k = 0;

                // Only containers still in Randoms roll, 0.2 s apart.
                while (k < DICE_CON.Length - 1)
                {
                    var pos = Randoms.FindIndex(x => x == k);
                    if (pos != -1)
                    {
                        PlayDiceAni(DICE_CON[k].transform.GetChild(0), true);
                        yield return CoroutineV2.WaitTime(0.2f);
                    }

                    k++;

                }

                yield return CoroutineV2.WaitTime(1.3f);

                SlotController.SlotSoundPool.Stop(51136);
                SlotController.SlotSoundPool.Play(51137);

                yield return CoroutineV2.WaitTime(diceT - 1.3f);

                // Each KeyLv die launches a FlyUpEffect. The top text then tweens from the
                // previous level's money (the base pay when there is none) to
                // GetUpHightestLvMoney(NumLv), and both ends are fresh draws from that method.
                if (con[1] > 0)
                {
                    for (var i = con[0]; i < con[0] + con[1]; i++)
                    {
                        var index = Randoms[i];
                        CoroutineV2.Single(FlyUpEffect(index)).Start(this);
                    }

                    SlotController.SlotSoundPool.Play(51139);
                    yield return CoroutineV2.WaitTime(1f);

                    NumStart = NumLv - con[1] == 0
                        ? Common.Settings.CSSettingsV3.Slot051.DiceInfo[8].Pay * _baseState.CommonData.GetTotalBet(_setting.ID)
                        : GetUpHightestLvMoney(NumLv - con[1]);
                    NumEnd = GetUpHightestLvMoney(NumLv);
                    UpMoneyTween = DOTween.To(() => NumStart, x => NumStart = x, NumEnd, 1f)
                                               .OnUpdate(() =>
                                               {
                                                   LEVEL8_TEXT[7].text = NumStart.ExFormatNumberWithComma();
                                               }).SetAutoKill(false);
                    yield return CoroutineV2.WaitTime(1.5f);
                    UpMoneyTween.Kill();
                    UpMoneyTween = null;
                }

                if (con[0] > 0)
                {
                    // Moves the highlight up con[Key8] places from the count before this step; the
                    // wait allows 0.5 s per place.
                    CoroutineV2.Single(Up8Level(Num8 - con[0], con[0])).Start(this);
                    yield return CoroutineV2.WaitTime(0.5f * con[0]);
                }

                // A step that fixes nothing rolls the extra die.
                if (con[0] == 0)
                {
                    PlayDiceAni(DICE_CON[8].transform.GetChild(0), true);
                    yield return CoroutineV2.WaitTime(diceT);
                }
            }

            // The round's DiceInfo pay times the total bet is added to BonusGameTotalWin at once,
            // while the bottom text counts up over 1 s.
            NumEnd = Common.Settings.CSSettingsV3.Slot051.DiceInfo[NowUseId].Pay * _baseState.CommonData.GetTotalBet(_setting.ID);
            NumStart = _thisState.BonusGameTotalWin;
            _thisState.BonusGameTotalWin += NumEnd;

            NumEnd = NumStart + NumEnd;
            MoneyTween = DOTween.To(() => NumStart, x => NumStart = x, NumEnd, 1f)
                                                   .OnUpdate(() =>
                                                   {
                                                       _uiBottomClass.SetTotalWin(NumStart);
                                                   }).SetAutoKill(false);

            CanRun = false;
            SlotController.SlotSoundPool.Play(51140);
            yield return CoroutineV2.WaitTime(2f);

            // Hides the highlight reached this round so the next round starts clear.
            if (Num8 > 0)
            {
                LEVEL8_WIN[Num8 - 1].SetActive(false);
            }
            MoneyTween.Kill();
            MoneyTween = null;
        }

        // After all rounds the total goes to the big-win check, then the game closes.
        yield return _controller.CheckOnBigWin(_thisState.BonusGameTotalWin, _thisState);
        Close();
    }

    private IEnumerator FlyUpEffect(int index)
    {
        // Clones LevelUpEffect in front of the die, moves it to world (90, 231) and then along x
        // to 1024, one second each, and destroys it; the tween sits in EffectTween[index] for
        // ImplementHide.
        Transform trans = DICE_CON[index].ExAddChild(LevelUpEffect).transform;
        trans.localPosition = new Vector3(0, 0, -100);
        EffectTween[index] = trans.DOMove(new Vector3(90, 231, trans.position.z), 1f).SetAutoKill(false);
        yield return EffectTween[index].WaitForCompletion();
        EffectTween[index] = trans.DOMoveX(1024, 1f).SetAutoKill(false);
        yield return EffectTween[index].WaitForCompletion();

        EffectTween[index].Kill();
        EffectTween[index] = null;

        Destroy(trans.gameObject);
    }

    private IEnumerator Up8Level(int nowIndex, int upNum)
    {
        // Keeps a single highlight lit and steps it upward. Example: nowIndex 2 and upNum 3 light
        // 2, 3 and then 4, leaving 4 (Num8 - 1) lit for Run to hide.
        var checkIndex = nowIndex - 1;
        for (var i = 0; i < upNum; i++)
        {
            if (checkIndex >= 0)
            {
                LEVEL8_WIN[checkIndex].SetActive(false);
            }
            checkIndex += 1;
            LEVEL8_WIN[checkIndex].SetActive(true);
            SlotController.SlotSoundPool.Play(51138);
            yield return CoroutineV2.WaitTime(0.5f);
        }
    }

    private void AddChildDice(int index, int type, bool play = false)
    {
        // Replaces the container's die with a clone of DicesTrans child type; with play false, the
        // clone's Animator stays disabled until PlayDiceAni plays it.
        DICE_CON[index].ExRemoveAllChildren();
        var dice = DICE_CON[index].ExAddChild(DicesTrans.GetChild(type).gameObject);
        PlayDiceAni(dice.transform, play);
    }

    private void PlayDiceAni(Transform trans, bool play)
    {
        var ani = trans.GetComponent<Animator>();

        // True enables the Animator and waits out "Slot51_Cube_V00" in a coroutine owned by this
        // object; false calls DORestart and disables it.
        if (play)
        {
            CoroutineV2.Single(CheckAniEnd(ani)).Start(this);
        }
        else
        {
            ani.DORestart(true);
            ani.enabled = false;
        }

    }

    private IEnumerator CheckAniEnd(Animator ani)
    {
        ani.enabled = true;
        yield return ani.ExStateNameAnimationAndWait("Slot51_Cube_V00");
    }

    private double GetUpHightestLvMoney(int index)
    {
        // Picks a rate from DiceInfo[NowUseId].Up[index] = [min, max] and multiplies it by the
        // total bet; entries with 8 or more dice are capped at the round's pay. Example: bet 100,
        // a draw of 30 and pay 25 give 3000, capped to 2500 for an 8-dice entry.
        Json upRange = Common.Settings.CSSettingsV3.Slot051.DiceInfo[NowUseId].Up;
        int min = (int)upRange[index][0];
        int max = (int)upRange[index][1];
        int rate = RandomEx.GetInt(min, max + 1);
        double upMoney = _baseState.CommonData.GetTotalBet(_setting.ID) * rate;
        double payMoney = _baseState.CommonData.GetTotalBet(_setting.ID) * Common.Settings.CSSettingsV3.Slot051.DiceInfo[NowUseId].Pay;
        int diceCount = Common.Settings.CSSettingsV3.Slot051.DiceInfo[NowUseId].Dice;

        if (upMoney > payMoney && diceCount >= 8)
        {
            return payMoney;
        }

        return upMoney;
    }

    protected override IEnumerator ImplementHide(object[] hideData)
    {
        _controller.NormalLight.gameObject.SetActive(false);

        // Stops coroutines registered to this object and kills every stored tween, so none update
        // the UI after hiding.
        CoroutineV2.StopCoroutinesBy(this);

        if (MoneyTween != null)
        {
            MoneyTween.Kill();
            MoneyTween = null;
        }

        if (UpMoneyTween != null)
        {
            UpMoneyTween.Kill();
            UpMoneyTween = null;
        }

        if (EffectTween != null)
        {
            for (int i = 0; i < EffectTween.Length; i++)
            {
                if (EffectTween[i] != null)
                {
                    EffectTween[i].Kill();
                    EffectTween[i] = null;
                }
            }
        }

        yield break;
    }
}
