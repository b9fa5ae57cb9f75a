/*
 * Runs slot 15's three-tier wheel bonus. ImplementReadyShow takes a Json list of entries and plays
 * an opening in which the door opens and a floor animation turns into the first wheel.
 * CallWheelRun then spins the current wheel to the entry's index. Each stop runs excuteNextBonus,
 * which shows any money won and then moves _curBonusIdx to the next entry. When an entry paid
 * nothing, that step also upgrades to the next entry's wheel. After the last entry it shows the
 * big win, closes the door with the total, reopens it on the main reels and closes the bonus.
 * _curBonusIdx, _curType, _money and BonusGameTotalWin are shared state along this chain.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common;
using DG.Tweening;
using Engine;
using UnityEngine;
using UnityEngine.UI;
using Engine.GameDatas;
using Common.Settings;
using Common.Data;





public class SlotBonusGame_15 : BaseSlotBonusGame
{
    #region params

    public enum Wheel
    {
        LV_1,
        LV_2,
        LV_3
    }
    /// <summary>
    /// These values match the literal indices passed to GetSlotEffect here and in Roller_15, for
    /// example 4 for the door objects and 8 for the stop effect.
    /// </summary>
    public enum SlotEffectType
    {
        Door = 4,
        Floor = 5,
        Bg = 6,
        OnWheelSpin = 7,
        OnWheelStop = 8,
        Win = 9,
    }

    [HeavyDutyInspector.Comment("輪盤", HeavyDutyInspector.CommentType.Info)]
    public WheelBonusGame_15[] Wheels;
    [HeavyDutyInspector.Comment("當轉贏得金額text", HeavyDutyInspector.CommentType.Info)]
    public Text CurMoneyText;
    [HeavyDutyInspector.Comment("總贏得金額text", HeavyDutyInspector.CommentType.Info)]
    public Text TotalMoneyText;
    [HeavyDutyInspector.Comment("輪盤的容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] WheelContents;
    [HeavyDutyInspector.Comment("輪盤升級動態", HeavyDutyInspector.CommentType.Info)]
    public GameObject EffectChangeAni;
    [HeavyDutyInspector.Comment("背景粒子特效(動態)", HeavyDutyInspector.CommentType.Info)]
    public GameObject BgSparkle;
    [HeavyDutyInspector.Comment("背景粒子特效(粒子)", HeavyDutyInspector.CommentType.Info)]
    public GameObject BgSparklePaticle;
    [HeavyDutyInspector.Comment("放輪盤相關物件的容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject WheelObjectsContent;
    [HeavyDutyInspector.Comment("輪盤停止時動態", HeavyDutyInspector.CommentType.Info)]
    public GameObject WheelEffectWin;
    [HeavyDutyInspector.Comment("輪盤旋轉時動態", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] WheelEffect = new GameObject[3];
    [HeavyDutyInspector.Comment("歸分時字後面的動態", HeavyDutyInspector.CommentType.Info)]
    public GameObject BonusWinMoneyEffect;
    [HeavyDutyInspector.Comment("小輪的動畫", HeavyDutyInspector.CommentType.Info)]
    public Animator[] WheelAniS;
    /// <summary>
    /// Filled in SetData from children named "1" and "2", and "1" to "3" plus "4" for the gray
    /// background, then copied onto the wheel items by loadWheelSymbol.
    /// </summary>
    private Image[] SourceImg;
    private Image[] SourceItemBg;
    private Image SourceGrayItemBg;

    /// <summary>
    /// Each wheel holds this many items; loadWheelSymbol and Wheels[i].init both use it.
    /// </summary>
    private const int WHEEL_ITEM_MAX = 8;
    private const string pathSymbols = "Slot/UI/BonusGame/Bonus15/wheel/Texture/wheel";

    //以下給data讀取用
    private int _curBonusIdx;
    /// <summary>
    /// Zero-based index of the wheel in use; each show starts at 0, and it moves to the next
    /// entry's type minus 1 after a zero-pay entry.
    /// </summary>
    private int _curType { get; set; }
    private int _wheelIdx { get; set; }
    private long _money { get; set; }
    //此為區分各輪第一個symbol的idx值
    private readonly int[] SYMBOL_START_IDX = new int[] { 1, 11, 21 };
    /// <summary>
    /// Stays false during the first loadWheel so that no wheel content appears before the opening
    /// animation reveals it.
    /// </summary>
    private bool _openingIsOver { get; set; } //轉轉開始時是否展示完畢
    private Transform floorAniObj;
    private Transform wheelAniObj;
    #endregion
    //可以在這邊讀取data
    public override void SetData(object[] param)
    {
        // param[0] must be a GameObject whose child 0 holds the item images and whose child 1
        // holds the item backgrounds; Transform.Find returns null when a named child is missing.
        GameObject slotBonus15 = (GameObject)param[0];
        GameObject BonusAniObj = slotBonus15.transform.GetChild(0).gameObject;
        GameObject BonusObj = slotBonus15.transform.GetChild(1).gameObject;

        SourceImg = new Image[2];
        SourceItemBg = new Image[3];

        for (int i = 0; i < SourceImg.Length; i++)
        {
            string childName = (i + 1).ToString();
            SourceImg[i] = BonusAniObj.transform.Find(childName).gameObject.GetComponent<Image>();
        }
        for (int i = 0; i < SourceItemBg.Length; i++)
        {
            string childName = (i + 1).ToString();
            SourceItemBg[i] = BonusObj.transform.Find(childName).gameObject.GetComponent<Image>();
        }
        SourceGrayItemBg = BonusObj.transform.Find("4").gameObject.GetComponent<Image>();
    }

    //進遊戲時執行一次
    protected override void ImplementInitial(object[] initData)
    {
        base.ImplementInitial(initData);

        // Each wheel is initialized with 8 items, and a clone of the spin effect is added under
        // it; the clone replaces any inspector value in WheelEffect.
        for (int i = 0; i < 3; i++)
        {
            Wheels[i].init(pathSymbols, WHEEL_ITEM_MAX, -90);
            WheelEffect[i] = GameObjectExtension.ExAddChild(Wheels[i].gameObject, _controller.GetSlotEffect(7).Find("WheelEffect").gameObject, null, true);
        }
        BgSparkle = GameObjectExtension.ExAddChild(this.gameObject, _controller.GetSlotEffect(6).Find("Slot15_BgSparkle 1").gameObject, null, true);
        BgSparkle.transform.SetSiblingIndex(1);
        BgSparklePaticle = _controller.GetSlotEffect(6).Find("Partcle").gameObject;
        WheelEffectWin = _controller.GetSlotEffect(8).Find("WheelEffect_Win").gameObject;
        BonusWinMoneyEffect = _controller.GetSlotEffect(9).Find("BonusWinMoney").gameObject;
        // SetParent keeps the world transform by default, so the local scale is reset to one after
        // reparenting and the sibling index puts the effect at a fixed layer.
        BonusWinMoneyEffect.transform.SetParent(this.transform);
        BonusWinMoneyEffect.transform.SetSiblingIndex(4);
        BonusWinMoneyEffect.transform.localScale = Vector3.one;
        // The bonus stays hidden until Opening activates it.
        this.gameObject.SetActive(false);
    }

    //每次進免費遊戲時執行 流程: Bonus(ImplementReadyShow)->Hide->Close
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        //暫時將氣球隱藏
        Wheels[0].StrikeAni.gameObject.SetActive(false);
        //依序更換三個輪盤內容圖
        if (showData.ExIsNull()) yield break;
        TotalMoneyText.text = string.Empty;
        CurMoneyText.text = string.Empty;
        // Each entry is read in CallWheelRun as [wheel type, stop index, money].
        _bonusDatas = (Json)showData[0];
        _curType = 0;
        _openingIsOver = false;
        // The opening must finish before the first spin, because CallWheelRun relies on the wheel
        // content it reveals.
        yield return StartBonusGame();
        CallWheelRun();
    }

    //離開時執行
    protected override IEnumerator ImplementHide(object[] hideData)
    {
        //歸零
        for (int i = 0; i < 3; i++)
        {
            Wheels[i].resetRotate();
        }
        yield break;
    }

    private IEnumerator StartBonusGame()
    {
        yield return Opening();
    }

    private IEnumerator Opening()
    {        
        // Runs while _openingIsOver is false, so every wheel content ends up inactive here.
        loadWheel();
        this.gameObject.SetActive(true);
        for (int i = 0; i < 3; i++)
        {
            WheelAniS[i].Play("Slot15_Light");
        }
        // The floor effect is cloned at sibling index 3, and a copy of the first wheel's content
        // is placed inside its Wheel01 child, hidden, so the animation can show it.
        floorAniObj = GameObjectExtension.ExAddChild(this.gameObject, _controller.GetSlotEffect(5).Find("EffectsOpen").gameObject).transform;
        floorAniObj.transform.SetSiblingIndex(3);

        GameObject cloneWheel = GameObjectExtension.ExAddChild(floorAniObj.Find("Wheel01").gameObject, WheelContents[0]);
        cloneWheel.SetActive(false);

        Animator floorAni = floorAniObj.GetComponent<Animator>();
        AnimationClip floorClip = floorAni.runtimeAnimatorController.animationClips[0];
        floorAniObj.gameObject.SetActive(true);
        // The floor animator is disabled so the effect holds still while the door opens.
        floorAni.enabled = false;
        
        SlotController.SlotSoundPool.Play(15405);
        yield return Roller_15.Self.OpenDoor();
        for (int i = 0; i < 3; i++)
        {
            WheelAniS[i].Play("Slot15_Dark");
        }
        floorAni.enabled = true;
        floorAni.Play(floorClip.name, 0, 0f);
        //播放大轉盤變輪盤特效
        cloneWheel.SetActive(true);
        yield return new WaitUntil(() => { return floorAni.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f; });
        WheelAniS[0].Play("Slot15_Light");
        WheelContents[0].SetActive(true);
        Wheels[0].StrikeAni.gameObject.SetActive(true);

        // Destroying the floor effect also removes the cloned wheel under it, leaving only the
        // real first wheel.
        Destroy(floorAniObj.gameObject);
        yield return new WaitForSeconds(0.6f);
        BgSparklePaticle.SetActive(true);

        _openingIsOver = true;
    }

    //第一輪要讀取 再讀取動畫
    private void loadWheel(float obj = 0)
    {
        _controller.HideMainSlotRoller();
        Json json = GetCurBonusData();
        int type = (int)json[0];
        for (int i = 0; i < WheelContents.Length; i++)
        {
            // Only the content whose zero-based index equals the entry's type minus 1 is shown,
            // and only after the opening; type 2 shows WheelContents[1].
            WheelContents[i].SetActive(type - 1 == i && _openingIsOver);
            // Symbols are reloaded on every wheel, not just the visible one.
            loadWheelSymbol(i + 1);
        }
    }

    private Json GetCurBonusData()
    {
        Json json = _bonusDatas[_curBonusIdx];
        return json;
    }

    //啟動輪子
    private void CallWheelRun(float obj = 0)
    {
        //取出資料
        Json json = GetCurBonusData();
        int type = (int)json[0];
        _wheelIdx = (int)json[1];

        _money = (long)json[2];
        // The entry's money is added to the total before the spin finishes; showNumTx subtracts it
        // again so the count starts from the previous total.
        _thisState.BonusGameTotalWin += _money;
        // Spins the wheel of the current tier to the entry's index plus 1, and continues the chain
        // through ShowCurBonusEffect when the wheel stops.
        Wheels[_curType].run(_wheelIdx + 1, () =>
        {
            ShowCurBonusEffect();
        });
        WheelEffect[_curType].SetActive(true);

    }

    private void ShowCurBonusEffect()
    {
        WheelEffect[_curType].SetActive(false);
        // excuteNextBonus runs as its own coroutine through CoroutineV2.Single.
        CoroutineV2.Single(excuteNextBonus()).Start();
    }

    private IEnumerator excuteNextBonus()
    {
        var wheelEffectWinAni = WheelEffectWin.GetComponent<Animator>();
        WheelEffectWin.SetActive(true);
        yield return new WaitUntil(() => { return wheelEffectWinAni.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f; });
        WheelEffectWin.SetActive(false);
        // Money text and the total count only appear when this entry paid something.
        if (_money > 0)
        {
            yield return CoroutineV2.Single(showCurMoneyText()).Start();
            yield return CoroutineV2.Single(showTotalMoneyText()).Start();
            yield return CoroutineV2.WaitTime(1f);
        }

        if (_curBonusIdx < _bonusDatas.Count - 1)
        {
            _curBonusIdx++;
            var CurBonusDatas = GetCurBonusData();
            var wheelType = (int)CurBonusDatas[0];
            // A zero-pay entry is followed by a wheel upgrade. With entries [1,a,500], [1,b,0],
            // [2,c,300], after the second entry _curType becomes 1 and the change animation goes
            // from wheel 0 to wheel 1.
            if (_money == 0)
            {
                _curType = wheelType - 1;
                yield return PlayEffectChangeAni(_curType - 1, _curType);
                yield return CoroutineV2.WaitTime(1f);
                CallWheelRun();
            }
            else
            {
                CallWheelRun();
            }
        }
        else
        {
            // The index is reset so the next bonus starts at its first entry.
            _curBonusIdx = 0;
            BgSparklePaticle.SetActive(false);
            yield return CoroutineV2.Single(ShowBigWin(_thisState.BonusGameTotalWin)).Start();
            yield return Congratulations();
        }
    }

    private IEnumerator PlayEffectChangeAni(int lowerIndex, int higherIndex)
    {
        // Wheels 0 and 1 as the lower tier each have their own sound; any other value gets id 0.
        int soundId=0;
        switch (lowerIndex)
        {
            case 0:
                soundId = 15408;
                break;
            case 1:
                soundId = 15409;
                break;
            default:
                soundId = 0;
                break;
        }
        GameObject preClone = null;
        // The range checks decide whether clones of the two wheel contents are placed into the
        // effect's Wheel01 and Wheel02 slots while the real contents are hidden.
        if (lowerIndex >= 0 && lowerIndex < WheelContents.Length)
        {
            preClone=GameObjectExtension.ExAddChild(EffectChangeAni.transform.Find("Wheel01").gameObject, WheelContents[_curType-1]);
            WheelContents[lowerIndex].gameObject.SetActive(false);
        }

        GameObject curClone = null;
        if (higherIndex >= 0 && higherIndex < WheelContents.Length)
        {
            curClone = GameObjectExtension.ExAddChild(EffectChangeAni.transform.Find("Wheel02").gameObject, WheelContents[_curType]);
            WheelContents[higherIndex].gameObject.SetActive(false);
        }

        var ani = EffectChangeAni.GetComponent<Animator>();
        EffectChangeAni.gameObject.SetActive(true);
        var clip = ani.runtimeAnimatorController.animationClips[0];
        ani.Play(clip.name, 0, 0f);
        SlotController.SlotSoundPool.Play(soundId);
        // Waits for one full pass of the effect's first clip, then removes the clones, shows the
        // higher wheel and lights it while dimming the lower one.
        yield return new WaitUntil(() => { return ani.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f; });
        
        EffectChangeAni.gameObject.SetActive(false);
        if (preClone) Destroy(preClone);
        if (curClone) Destroy(curClone);
        WheelContents[lowerIndex].gameObject.SetActive(false);
        WheelContents[higherIndex].gameObject.SetActive(true);

        WheelAniS[lowerIndex].Play("Slot15_Dark");
        WheelAniS[higherIndex].Play("Slot15_Light");
    }

    IEnumerator showCurMoneyText()
    {
        SlotController.SlotSoundPool.Play(15410);
        BonusWinMoneyEffect.SetActive(true);
        CurMoneyText.text = _money.ExFormatNumberWithComma();
        // The wait is tagged "ShowMoney" so OnClick_SkipShowMoney can stop it.
        yield return CoroutineV2.WaitTime(1.2f).Start("ShowMoney");
        BonusWinMoneyEffect.SetActive(false);
    }
    #region 結尾
    private IEnumerator Congratulations()
    {
        // The door text is localized string 22003 for the login language, then a newline, then the
        // total win formatted with commas.
        yield return Roller_15.Self.CloseDoor(CSSettingsV3.String.Get(GameDatasManager.Get<LoginData>().Language, 22003) + "\n" + _thisState.BonusGameTotalWin.ExFormatNumberWithComma());
        yield return EndBonusGame();
    }

    private IEnumerator EndBonusGame()
    {
        // The main reels are restored and this object hidden before the door opens, so the door
        // reveals the reel view.
        _controller.ShowMainSlotRoller();
        this.gameObject.SetActive(false);
        yield return Roller_15.Self.OpenDoor();
        // Wheels 1 and 2 are hidden here; the next show's loadWheel resets every wheel's
        // visibility anyway.
        for(int i=1;i<3;i++)
        {
            WheelContents[i].SetActive(false);
        }

        returnRollerGame();
    }

    private IEnumerator ShowBigWin(double winMoney)
    {
        yield return CoroutineV2.Single(_controller.CheckOnBigWin(winMoney, _thisState));
    }
    private void returnRollerGame()
    {
        Close();
    }
    #endregion
    DG.Tweening.Tweener showNumTxTween;
    private IEnumerator showTotalMoneyText()
    {
        CurMoneyText.text = string.Empty;
        // With a zero total, both texts are cleared and a fixed 1-second wait keeps the pacing.
        if (_thisState.BonusGameTotalWin > 0)
        {
            yield return CoroutineV2.WaitTime(0.2f).Start("ShowMoney");
            float ShowMoneyTime = 1.5f;
            showNumTx((long)_thisState.BonusGameTotalWin, ShowMoneyTime);
            yield return CoroutineV2.WaitTime(ShowMoneyTime).Start("ShowMoney");
        }
        else
        {
            TotalMoneyText.text = string.Empty;
            CurMoneyText.text = string.Empty;
            yield return CoroutineV2.WaitTime(1f).Start("ShowMoney");
        }
    }

    private long Num;

    public void showNumTx(long num, float time = 1)
    {
        // The count starts from the total before this entry; with a total of 1500 and _money of
        // 500 it counts from 1000 to 1500 over the given time.
        Num = (long)(_thisState.BonusGameTotalWin - _money);
        SlotController.SlotSoundPool.Play(15411);
        showNumTxTween =  DG.Tweening.DOTween.To(() => { return Num; }, x => Num = x, num, time);
        DG.Tweening.TweenSettingsExtensions.OnUpdate(showNumTxTween, () => {
            UpdateMoneyTextTween(Num);
        });
        // OnKill writes the target value itself, so a tween killed early still leaves the exact
        // final amount on screen.
        DG.Tweening.TweenSettingsExtensions.OnKill(showNumTxTween, () => {
            UpdateMoneyTextTween(num);
        });
    }

    public void UpdateMoneyTextTween(long num)
    {
        TotalMoneyText.text = (num).ExFormatNumberWithComma();
    }

    #region 圖層替換
    //每局開始時，進行圖層的替換
    private void loadWheelSymbol(int idx)
    {
        int wheelIdx = idx - 1;

        for (int i = 0; i < WHEEL_ITEM_MAX; i++)
        {
            // wheelItem gets its background from SourceItemBg using the one-based index from
            // getBgIdx, plus the shared gray sprite.
            if (i < WHEEL_ITEM_MAX)
            {
                var wheelItem = Wheels[wheelIdx].WheelItms[i];
                wheelItem.setBgImg(SourceItemBg[CSSettingsV3.Slot015.BonusWheelClient.getBgIdx(SYMBOL_START_IDX[wheelIdx] + i) - 1].sprite, SourceGrayItemBg.sprite, false);
                float value = CSSettingsV3.Slot015.Fixed[1000 + SYMBOL_START_IDX[wheelIdx] + i].BValue;
                // A BValue of -1 marks an image item that shows SourceImg for this wheel; any
                // other value is shown as number text with the image hidden.
                if (value == -1)
                {
                    wheelItem.itemImg.gameObject.SetActive(true);
                    wheelItem.setImg(SourceImg[wheelIdx].sprite, false);
                }
                else
                {
                    wheelItem.itemImg.gameObject.SetActive(false);
                    wheelItem.SetNumText(value);
                }
            }
        }
    }
    #endregion
    public void OnClick_SkipShowMoney()
    {
        // Stops every coroutine tagged "ShowMoney", including the current and total money waits.
        CoroutineV2.StopCoroutinesBy("ShowMoney", true);
        BonusWinMoneyEffect.SetActive(false);
        if (showNumTxTween != null && showNumTxTween.IsActive())
        {
            // Kill(true) completes the tween before killing it, so the total jumps to its final
            // value and OnKill writes it.
            showNumTxTween.Kill(true);
        }
    }
}
