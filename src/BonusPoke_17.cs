/*
 * Runs a poke-the-hat bonus round of twenty hats, where each poke reveals a preset result: a money
 * prize, a multiplier step or extra pokes. SetData resets the state and loads the results, and
 * StartGame starts a countdown. Each poke, whether clicked or automatic, increments Ans_idx and
 * runs OpenHatShow, which reads the matching result entry, animates it and updates the money,
 * multiplier or poke count. OpenHatShow then chains another automatic poke, restarts the countdown
 * for a manual one, or reveals the remaining hats once Ans_idx reaches ans_max. Once the countdown
 * expires, AutoLock stays set and every remaining poke is played automatically.
 */
using Common.Settings;
using System;
using System.Collections;
using DG.Tweening;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;


public class BonusPoke_17 : BaseGameUI
{
    [Comment("TotalText", CommentType.Info)]
    public Text TotalText;
    [Comment("帽子容器", CommentType.Info)]
    public BonusPokeHat_17[] HatContent;
    [Comment("局數加倍Content", CommentType.Info)]
    public GameObject DoublePokeContent;
    [Comment("場次Text", CommentType.Info)]
    public Text PokeText;
    [Comment("戳到錢該局計算的Text", CommentType.Info)]
    public Text MoneyText;
    [Comment("已玩局數Text", CommentType.Info)]
    public Text PlayedText;
    [Comment("倍數容器", CommentType.Info)]
    public GameObject[] OnObjs;
    [Comment("獲得東西的演示用", CommentType.Info)]
    public GameObject AniContent;
    [Comment("錢的演示用", CommentType.Info)]
    public GameObject MoneyAniContent;
    [Comment("背景動畫", CommentType.Info)]
    public GameObject BgAniObj;
    [Comment("拿來擋", CommentType.Info)]
    public GameObject MaskContent;

    float Wait_time;//時間到的秒數
    /// <summary>
    /// Incremented before every OpenHatShow, so GetResult reads entry Ans_idx - 1; it also
    /// multiplies the money in countCurMoney.
    /// </summary>
    int Ans_idx;//次數
    /// <summary>
    /// Starts from setting 1093 and grows during play, because each poke result adds the value
    /// returned by CheckAddTimes.
    /// </summary>
    int ans_max;//可以點的最大次數
    bool click_lock;//鎖住所有點擊
    bool[] OpendHatBoo;//紀錄是否被戳過的陣列
    int OpenHatID;//被戳開的帽子是誰
    int curMultiple;//當下倍數
    BonusPokeHat_17[] Hats;//材質容器
    long TotalMoney;//總獲得金額
    int _showCurTimes;//用來計算寶箱戳出的倍數顯示用
    Transform _curTran;//跑數字時的目標
    /// <summary>
    /// Remaining reveal count per result type, indexed by ResultType - 1; OpenHatShow and
    /// CheckNoShowedType decrement it.
    /// </summary>
    int[] TypeShow;//可以show幾次的陣列
    /// <summary>
    /// Set once the countdown expires and never cleared until SetData runs again, so every
    /// remaining poke chains automatically and clicks are ignored.
    /// </summary>
    bool AutoLock;//這團要用來計算真正鎖住功能用的
    readonly int TOTAL_HAT = 20;//帽子總數量
    Json ResultDatas;

    /// <summary>
    /// The id is 1-based, matching the i + 1 passed to each hat's init, so arrays are indexed with
    /// id - 1.
    /// </summary>
    void ClickHat(int id)
    {
        if (click_lock) { return; }//觸發鎖
        if (AutoLock) { return; }//直接點過了就不能戳了吧XD
        if (CheckPoked(id - 1)) { return; }//是否已被戳
        SlotController.SlotSoundPool.Play(SoundID.COMMON_BUTTON);
        OpenHatID = id;
        OpendHatBoo[id - 1] = true;
        // Stops the countdown so no automatic poke starts during the reveal; OpenHatShow restarts
        // it when more pokes remain.
        TimerEx.RemoveTimer(this);

        Ans_idx++;
        if (Ans_idx <= ans_max)
        {
            ClickLock(true);
            CoroutineV2.Single(OpenHatShow(OpenHatID - 1)).Start();
        }
    }

    protected override void ImplementInitial(params object[] initData)
    {
        base.ImplementInitial(initData);
        BgAniObj.ExAddChild(_controller.GetSlotEffect(BonusGameEffectID.BonusBG_17).GetChild(0).gameObject);
    }

    private void ClickLock(bool Lock)//trigger lock
    {
        click_lock = Lock;
        MaskContent.SetActive(Lock);
    }

    public void SetHatSource(params object[] param)
    {
        _controller = (SlotController)param[0];
    }

    public override void SetData(params object[] param)
    {
        // The round's base number of pokes, shown in PokeText.
        ans_max = (int)CSSettingsV3.SlotFixedBvalue(17, 1093);//次數
        MoneyText.text = "";
        TotalText.text = "0";
        curMultiple = 0;//起始倍率
        TotalMoney = 0;
        Ans_idx = 0;
        // Ans_idx is 0 here, so the first poke is shown as "*1" and "1".
        GetDoublePokeTx().text = "*" + (Ans_idx + 1);
        PlayedText.text = ((Ans_idx + 1)).ToString();
        // One OnObjs entry per multiplier step; all of them start hidden.
        for (int i = 0; i < 3; i++)//初始化次數表演
        {
            OnObjs[i].SetActive(false);
        }

        setPokeTx();
        int BOX_MUL = (int)CSSettingsV3.SlotFixedBvalue(17, 1301);
        int POKE = (int)CSSettingsV3.SlotFixedBvalue(17, 1303);
        int MULTIPLER = (int)CSSettingsV3.SlotFixedBvalue(17, 1302);
        // The order must match the type indices 0, 1 and 2 that the results use.
        TypeShow = new int[] { BOX_MUL, MULTIPLER, POKE };
        ClickLock(false);//初始化所有點擊
        AutoLock = false;//這個是專門用來判斷真的是否在auto狀態中
        OpendHatBoo = new bool[TOTAL_HAT];//初始化紀錄帽子是否被戳過陣列
        for (int i = 0; i < TOTAL_HAT; i++)//初始化帽子
        {
            HatContent[i].init(i + 1, ClickHat, _controller, BonusGameEffectID.HAT);
            OpendHatBoo[i] = false;
        }
        // ResultDatas[1] holds one entry per poke, with element 0 as the type index and element 1
        // as the money.
        ResultDatas = (Json)param[0];

    }

    public IEnumerator StartGame()
    {
        // Countdown length in seconds before an automatic poke starts.
        Wait_time = (int)CSSettingsV3.SlotFixedCvalue(17, 1310);
        yield return CoroutineV2.Single(StartTimingClientStop()).Start();
        yield return CoroutineV2.WaitTime(1000f).Start(this);

    }

    private void setPokeTx()
    {
        PokeText.text = (ans_max).ToString();
    }

    private void setTimeTx()//開啟次數+1
    {
        OnObjs[curMultiple - 1].SetActive(true);
    }

    IEnumerator StartTimingClientStop()
    {
        // When the timer completes, TimingEnd takes over and plays every remaining poke
        // automatically.
        TimerEx.Count(this, Wait_time).OnCompleted(TimingEnd).Start();//倒數自動戳
        yield break;
    }

    private void TimingEnd(float t)
    {
        // Locks the hats and shows the mask before the automatic chain begins.
        ClickLock(true);
        TimerEx.RemoveTimer(this);
        CoroutineV2.Single(AutoPokeHat()).Start();//戳帽子
    }

    /// <summary>
    /// Pokes the lowest-index hat that is still closed; OpenHatShow calls this again while pokes
    /// remain, so the whole rest of the round chains through here.
    /// </summary>
    IEnumerator AutoPokeHat()
    {
        AutoLock = true;
        Ans_idx++;
        for (int i = 0; i < OpendHatBoo.Length; i++)
        {
            if (!CheckPoked(i))
            {
                OpendHatBoo[i] = true;
                yield return CoroutineV2.Single(OpenHatShow(i)).Start();
                break;
            }
        }
        yield break;
    }

    private bool CheckPoked(int idx)//check
    {
        return OpendHatBoo[idx];
    }

    /// <summary>
    /// idx is 0-based. The result type is read before any state changes, because GetResult depends
    /// on the current Ans_idx.
    /// </summary>
    IEnumerator OpenHatShow(int idx)//帽子表演
    {
        setPokeTx();
        int type = CurHatR_Type();
        HatContent[idx].ChangeAni(8);
        yield return CoroutineV2.WaitTime(0.25f).Start();
        HatContent[idx].removeAni();
        // Effect IDs are consecutive per type, so the type index offsets BonusBox_F3_17 to choose
        // the icon.
        GameObject TypeObj = _controller.GetSlotEffect(BonusGameEffectID.BonusBox_F3_17 + type).transform.GetChild(0).gameObject;//show出show出上面
        TypeObj.transform.position = new Vector2(HatContent[idx].transform.position.x, HatContent[idx].transform.position.y);//9=F3_box_all
        TypeObj = AniContent.ExAddChild(TypeObj);
        yield return CoroutineV2.WaitTime(0.4f).Start();


        // Money result: the prize is shown first at its base value, then raised by the multiplier
        // and the poke number, then added to the total.
        if (type == (int)ResultType.MONEY - 1)//金錢運算用
        {
            AniContent.ExRemoveAllChildren();
            GameObject Aniobj = _controller.GetSlotEffect(BonusGameEffectID.SUM).GetChild(0).gameObject;//獲得最終結果
            Aniobj = MoneyAniContent.ExAddChild(Aniobj);//add出show出來下面
            Animator ani = Aniobj.GetComponentInChildren<Animator>();
            ani.Play("F3_mid_open");
            Text tx = Aniobj.GetComponentInChildren<Text>();
            tx.text = showTotalBet().ExFormatNumberWithComma();//一開始先跑原始金額
            tx.transform.position = new Vector2(0, -36);
            SlotController.SlotSoundPool.Play(SoundID.B_MONEY_OPEN);
            yield return CoroutineV2.Single(ani.ExStateNameAnimationAndWait("F3_mid_open")).Start();
            yield return CoroutineV2.WaitTime(0.5f).Start();
            // getCurMultiple returns 1 when no multiplier step is lit, so the multiplier animation
            // is skipped.
            if (getCurMultiple() > 1)//倍數大於1的話進行算計
            {
                yield return CoroutineV2.Single(ShowAddToCountMoney(ResultType.TIMES)).Start();
            }
            // On the first poke the factor Ans_idx is 1, so there is nothing to add.
            if (Ans_idx > 1)//第二次之後的話跑數字
            {
                yield return CoroutineV2.Single(ShowAddToCountMoney(ResultType.POKE)).Start();
            }

            ani.Play("F3_mid_end");
            SlotController.SlotSoundPool.Play(SoundID.B_MONEY_OPEN_END);
            yield return CoroutineV2.WaitTime(0.2f).Start();
            // Adds this poke's full amount, money × Ans_idx × multiplier, to TotalMoney and rolls
            // TotalText up to the new total.
            showCountCurMoney();
            tx.text = string.Empty;
            GameObject Ani = _controller.GetSlotEffect(BonusGameEffectID.F3_Text).GetChild(0).gameObject;
            Ani.SetActive(true);
            yield return Ani.GetComponent<Animator>().ExStateNameAnimationAndWait("F3_total");
            Ani.SetActive(false);
            MoneyAniContent.ExRemoveAllChildren();
            yield return CoroutineV2.WaitTime(0.1f);


        }
        else//修改倍數或次數
        {
            // The offset is used only when the icon flies to a multiplier slot.
            int pos = 0;
            if (type == (int)ResultType.POKE - 1)
            {
                _curTran = PokeText.transform;
                SlotController.SlotSoundPool.Play(SoundID.B_POKE_MOVE);
            }
            else
            {
                pos = -96;
                // Read before curMultiple is incremented, so this is the next unlit slot, the one
                // that lights up below.
                _curTran = OnObjs[curMultiple].transform;
                SlotController.SlotSoundPool.Play(SoundID.B_MULTI_MOVE);
            }

            TypeObj.transform.DOMove(new Vector2(_curTran.position.x + pos, _curTran.position.y + 30), 0.4f);
            yield return CoroutineV2.WaitTime(0.4f).Start();
            AniContent.ExRemoveAllChildren();
            if (type == (int)ResultType.POKE - 1)//修改text值
            {
                // CheckAddTimes returns ResultType.POKE, which is 3, for this type, so each poke
                // result extends the round by three pokes.
                ans_max += CheckAddTimes();
                setPokeTx();
            }
            else
            {
                curMultiple++;
                OnObjs[curMultiple - 1].SetActive(true);
                Animator ani = OnObjs[curMultiple - 1].GetComponent<Animator>();
                ani.Play("Slot17_F3_x2");
            }
            yield return CoroutineV2.Single(TypeObj.GetComponent<Animator>().ExStateNameAnimationAndWait("23End")).Start();
            yield return CoroutineV2.WaitTime(0.1f);
        }

        // Counts this reveal against the type's budget, so that ShowTotalPoke reveals only what is
        // left.
        TypeShow[type]--;
        // Continues the automatic chain; AutoPokeHat increments Ans_idx again.
        if (Ans_idx < ans_max && AutoLock)//這為真正的auto狀態中
        {
            ShowDoublePoke(Ans_idx + 1);
            yield return CoroutineV2.Single(AutoPokeHat()).Start();

        }
        else if (Ans_idx < ans_max && !AutoLock)//兩種狀態，1:ChangeAuto:=>ResetTiming 2:NoAuto=>ResetTiming
        {
            ShowDoublePoke(Ans_idx + 1);
            ClickLock(false);//解鎖
            yield return CoroutineV2.Single(StartTimingClientStop()).Start();//重置時間
        }
        else if (Ans_idx == ans_max)//結尾
        {
            // The last poke has been used; the remaining hats are revealed.
            yield return CoroutineV2.Single(ShowTotalPoke()).Start();
        }
        AniContent.ExRemoveAllChildren();//移除作為更換帽子後的預轉表演
    }

    /// <summary>
    /// Shows the number of the next poke; the SetActive toggle restarts the DoublePokeContent
    /// Animator.
    /// </summary>
    private void ShowDoublePoke(int num)
    {
        GetDoublePokeTx().text = "*" + num;
        DoublePokeContent.SetActive(false);//為了譨每次都會進入start
        DoublePokeContent.SetActive(true);
        PlayedText.text = num.ToString();
        DoublePokeContent.GetComponent<Animator>().Play("Slot17_F3_10x");
    }

    /// <summary>
    /// Plays an animation on every closed hat, then opens each one with a type drawn from the
    /// remaining TypeShow budget, holds the reveal for two seconds, clears it, and stops the
    /// coroutines tied to this object.
    /// </summary>
    IEnumerator ShowTotalPoke()//結束時全選ANI
    {
        for (int i = 0; i < OpendHatBoo.Length; i++)
        {

            if (!CheckPoked(i))
            {
                HatContent[i].ChangeAni(22);
            }

        }
        yield return CoroutineV2.WaitTime(0.9f).Start();
        for (int i = 0; i < OpendHatBoo.Length; i++)
        {
            if (!CheckPoked(i))
            {

                OpendHatBoo[i] = true;
                HatContent[i].removeAni();
                // The types here are random and not part of ResultDatas, so they are shown only
                // and never paid.
                int type = CheckNoShowedType();
                GameObject TypeObj = _controller.GetSlotEffect(BonusGameEffectID.BonusBox_F3_17 + type).transform.GetChild(0).gameObject;//show出show出上面
                TypeObj.transform.position = new Vector2(HatContent[i].transform.position.x, HatContent[i].transform.position.y);//9=F3_box_all
                TypeObj = AniContent.ExAddChild(TypeObj);
                TypeObj.GetComponentInChildren<Animator>().Play("Stay");
            }

        }
        yield return CoroutineV2.WaitTime(2f).Start();
        AniContent.ExRemoveAllChildren();
        CoroutineV2.StopCoroutinesBy(this);
    }
    public void ClearAllAni()
    {
        MoneyAniContent.ExRemoveAllChildren();
        AniContent.ExRemoveAllChildren();
    }

    /// <summary>
    /// Collects the type indices that still have a count above zero, picks one at random and uses
    /// it up. For example, with TypeShow {0, 2, 1} it picks 1 or 2.
    /// </summary>
    private int CheckNoShowedType()//檢查指定寶箱是否show光光了
    {
        var totalType = Json.Parse("[]");//一個type計數器=0 or 1

        for (int i = 0; i < TypeShow.Length; i++)//檢查還有沒有可以出的:計數大於0
        {
            if (TypeShow[i] > 0)//還有剩
            {
                totalType.AddItem(i);//添加要用到的TYPE
            }

        }
        var rd = RandomEx.GetInt(0, totalType.Count);//調取可調取的TYPE
        TypeShow[(int)totalType[rd]]--;

        return (int)totalType[rd];
    }

    IEnumerator ShowAni(int id, string aniName)
    {
        GameObject Aniobj = _controller.GetSlotEffect(id).GetChild(0).gameObject;//帽子特效位置
        Aniobj.SetActive(true);
        AniContent.ExAddChild(Aniobj);//add出show出來下面
        Animator ani = Aniobj.GetComponent<Animator>();
        yield return CoroutineV2.Single(ani.ExStateNameAnimationAndWait(aniName)).Start();
    }
    Text GetDoublePokeTx()
    {
        return DoublePokeContent.GetComponent<Text>();
    }
    /// <summary>
    /// Animates one factor of the money calculation on the prize text in MoneyAniContent. POKE
    /// rolls from the base money to money × Ans_idx × multiplier; TIMES runs one flying effect per
    /// lit multiplier slot and rolls from the base money to money × multiplier.
    /// </summary>
    IEnumerator ShowAddToCountMoney(ResultType type)//計算並show加數表演
    {
        GameObject AniObj = _controller.GetSlotEffect(BonusGameEffectID.ADD).GetChild(0).gameObject;
        if (type == ResultType.POKE)
        {
            GameObject AniObj2 = _controller.GetSlotEffect(BonusGameEffectID.POKE_HAT).GetChild(0).gameObject;
            AniObj.transform.position = new Vector2(GetDoublePokeTx().transform.position.x, GetDoublePokeTx().transform.position.y + 100);
            AniObj = AniContent.ExAddChild(AniObj);
            AniObj.transform.DOMove(new Vector2(MoneyText.transform.position.x, MoneyText.transform.position.y + 100), 0.3f);

            AniObj2.transform.position = new Vector2(GetDoublePokeTx().transform.position.x - 96, GetDoublePokeTx().transform.position.y + 100);
            AniObj2 = AniContent.ExAddChild(AniObj2);//12=F3_poke.瓶子飛過去的頭圖


            SlotController.SlotSoundPool.Play(SoundID.B_ADD);
            yield return CoroutineV2.Single(ShowRunMoneyTx(showTotalBet(), showCurTime(), 0.3f)).Start();//跑數字時原戳到的數字
            AniContent.ExRemoveAllChildren();//移除AniContent的image
        }
        else if (type == ResultType.TIMES)
        {
            for (int i = 0; i < (curMultiple); i++)
            {
                yield return CoroutineV2.Single(TimesToMoney(i, AniObj)).Start();
                if (i == 0)//新增飛行背景動畫
                {
                    // Started only on the first slot and not awaited; its length of 0.2 ×
                    // curMultiple spans roughly the whole loop of 0.2-second steps.
                    CoroutineV2.Single(ShowRunMoneyTx(showTotalBet(), showCurMultiple(), 0.2f * curMultiple)).Start();
                }

                yield return CoroutineV2.WaitTime(0.2f).Start();
                AniContent.ExRemoveAllChildren();//移除AniContent的image

            }

            TimesToMoneySound();
        }

        yield return CoroutineV2.WaitTime(0.5f).Start();

    }

    /// <summary>
    /// Places the ADD effect at multiplier slot idx, replays that slot's animation by toggling it,
    /// and flies the effect to MoneyText.
    /// </summary>
    IEnumerator TimesToMoney(int idx, GameObject AniObj)
    {
        TimerEx.RemoveTimer("ShowAddToCountMoney");
        AniObj.transform.position = new Vector2(OnObjs[idx].transform.position.x, OnObjs[idx].transform.position.y + 100);
        AniObj = AniContent.ExAddChild(AniObj);//add出來show出來下面
        OnObjs[idx].SetActive(false);
        OnObjs[idx].SetActive(true);
        Animator ani = OnObjs[idx].GetComponent<Animator>();
        ani.Play("Slot17_F3_x2");
        AniObj.transform.DOMove(new Vector2(MoneyText.transform.position.x, MoneyText.transform.position.y + 100), 0.2f);
        GameObject Aniobj2 = _controller.GetSlotEffect(BonusGameEffectID.POKE_HAT).GetChild(0).gameObject;//add出show出來下面Slot17_F3_ADD倍數飛過去
        Aniobj2.transform.position = new Vector2(OnObjs[idx].transform.position.x, OnObjs[idx].transform.position.y + 100);
        yield break;
    }

    private void TimesToMoneySound(float t = 0)
    {
        TimerEx.RemoveTimer("TimesToMoneySound");
        SlotController.SlotSoundPool.Play(SoundID.B_ADD);
    }

    /// <summary>
    /// For example, with money 100, Ans_idx 3 and a multiplier of 2, the result is 100 × 3 × 2 =
    /// 600.
    /// </summary>
    private long countCurMoney()
    {
        return CurHatR_Money() * Ans_idx * getCurMultiple();
    }

    private long showTotalBet()//目前戳到的金額
    {
        var tmp = CurHatR_Money();
        return tmp;
    }

    private long showCurMultiple()//倍率後金額
    {
        return (CurHatR_Money() * getCurMultiple());
    }

    private long showCurTime()//次數後總和
    {
        return countCurMoney();
    }

    IEnumerator ShowRunMoneyTx(long Star, long end, float t)//數字滾輪跑數字表演
    {
        // If the values are equal there is nothing to animate, so the text stays as it is.
        if (Star == end) { yield break; }
        Text tx = MoneyAniContent.transform.GetComponentInChildren<Text>();
        showNumTx(Star, end, tx, t);

        yield return CoroutineV2.WaitTime(t).Start();
    }

    private void showCountCurMoney()//次數表演完後的金錢滾輪
    {
        // The roll starts from the previous total; TotalMoney is updated at once, so GetTotalMoney
        // already returns the new value while the text is still counting.
        long star = TotalMoney;
        TotalMoney = TotalMoney + countCurMoney();
        showNumTx(star, TotalMoney, TotalText);
    }

    /// <summary>
    /// DOTween tweens the captured StarNum toward EndNum over the given time and rewrites the text
    /// on each update.
    /// </summary>
    public void showNumTx(double StarNum, double EndNum, Text tx, float time = 1)//表演滾輪
    {
        DOTween.To(() => StarNum, x => StarNum = x, EndNum, time)
             .OnUpdate(() => UpdateMoneyTextTween(StarNum, tx));
    }

    public void UpdateMoneyTextTween(double num, Text tx)
    {
        tx.text = num.ExFormatNumberWithComma();
    }

    /// <summary>
    /// Raises setting 1306 to the power curMultiple and truncates to int. For example, a setting of
    /// 1.5 with curMultiple 2 gives 2.25, which becomes 2.
    /// </summary>
    private int getCurMultiple()//取得目前的倍數
    {
        if (curMultiple == 0)
        {
            return 1;
        }
        return (int)Math.Pow(Convert.ToDouble(CSSettingsV3.SlotFixedBvalue(17, 1306)), curMultiple);//新公式:1.75^次數
    }

    private int CurHatR_Type()//這次帽子的特殊功能
    {
        return (int)GetResult()[0];
    }

    private long CurHatR_Money()//這次獲得的金額
    {
        var r = (long)GetResult()[1];
        return (r);
    }

    /// <summary>
    /// Entry for the current poke; Ans_idx must be at least 1 when this is called.
    /// </summary>
    private Json GetResult()
    {
        var cc = (long)ResultDatas[1][Ans_idx - 1][1];
        return ResultDatas[1][Ans_idx - 1];//取得交地格的結果
    }

    /// <summary>
    /// Returns the number of pokes to add for the current result: 3 for a poke result, otherwise 0.
    /// </summary>
    private int CheckAddTimes()//檢查是否有指定帽子能+次數
    {
        var type = (int)ResultType.POKE;
        if (CurHatR_Type() == type - 1) { return type; }
        return 0;
    }

    public long GetTotalMoney()
    {
        return TotalMoney;
    }

    /// <summary>
    /// The type indices in the results are these values minus one.
    /// </summary>
    public enum ResultType
    {
        MONEY = 1,
        TIMES = 2,
        POKE = 3
    }
}
