/*
 * Runs game 14's main spin flow. GetGameInData builds the first reel display from local wheel
 * settings, and GetGameRunData fetches each spin result from the server. CheckUseFunc fixes the
 * order of steps for each spin. The overridden steps decide whether to play the knight animations
 * and the expansion effect from the result's "expand", "line" and "bonus" fields. A result with
 * bonus data masks the reels, animates the trigger symbols, shows the get UI and hands the data to
 * the controller's bonus game.
 */
using Common.Net;
using EngineU5.NetManagerV2;
using System;
using System.Collections;
using System.Linq;
using Common.Settings;
using UnityEngine;

public class MainState_14 : BaseMainState
{

    // 各效果在 SlotController 上array中的index
    public enum Enum_SlotEffectType
    {
        ExpandAnim = 2,
        KinghtAnimator = 3,
        BonusGameAnim = 4,
        LevelLightAnim = 5,
        BonusSymbolAnim = 6,
        BonusGameEffectAni = 7,
    }

    // 滚轮上图标的枚举
    public enum SymbolType
    {
        WILD = 1,
        SCATTER = 2,
        M1 = 3,
        M2 = 4,
        M3 = 5,
        M4 = 6,
        A = 7,
        K = 8,
        Q = 9,
        J = 10,
        Num10 = 11,
        Num9 = 12,
    }
    /// <summary>
    /// The cast throws InvalidCastException if the configured roller is not a Roller_14.
    /// </summary>
    protected Roller_14 _slotRoller { get { return (Roller_14)_rollerType1; } }

    // 加入自订的Check流程
    protected override void CheckUseFunc()
    {
        // The steps run in this order for each spin. The expansion check comes before the result
        // display, and the bonus check comes after the win and big-win displays.
        StepAction = new IEnumerator[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowChangAniBeforGet(),
            ShowResult(),
            ShowAllRewardWin(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckBonus(),
            CheckGetResoure(),
        };
    }

    public override IEnumerator GetGameInData()
    {
        Json data = new Json();
        // 放入reel和第一次显示的图标
        data["reel"] = Json.Parse("[]");
        data["slot"] = Json.Parse("[]");
        // WheelClient columns are read 1-based, from 1 to RollerColumnNum.
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            Json json = (Json)CSSettingsV3.Slot014.WheelClient[i]["symbol_list"];
            data["reel"].AddItem(json);
            // Picks a random start position on each reel's symbol list for the first display.
            data["slot"].AddItem(RandomEx.GetInt(0, json.Count - 1));
        }

        GameInData = data;
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        var request = new Slot14_SpinRequest(CommonData.GetTotalBet(_setting.ID));
        yield return NetManager<Common.Net.Internal.CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        var result = request.Result;
        // When the result is invalid, GameRunData keeps its previous value and only the network
        // error is reported.
        if (result.IsValid)
        {
            GameRunData = result.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status);
        }
    }

    #region 加入 Override 的流程 和 自定义流程
    protected override IEnumerator CheckCanRun()
    {
        // Clears the expansion effect left from the previous spin before the base check runs.
        _slotRoller.PlayExpandAnim(false);

        return base.CheckCanRun();
    }

    protected override IEnumerator CheckBonus()
    {
        Json bonusData = GameRunData["bonus"];

        // A missing or empty "bonus" field means no bonus game, so the step ends here.
        if (bonusData == null || bonusData.Count == 0)
            yield break;

        RollerBase.RollerMask.SetActive(true);

        SlotController.SlotSoundPool.Play(14133);

        // 显示触发小游戏的图标动画
        RollerBase.ShowSymBolAni(GetBounsGameSymbolIndex());

        // Gives the trigger-symbol animations 2 seconds before the get UI appears.
        yield return CoroutineV2.WaitTime(2f).Start();

        SlotController.SlotSoundPool.Play(14401);

        // The number of bonus entries is passed to the get UI.
        yield return CoroutineV2.Single(_controller.ShowGetUI(bonusData.Count)).Start(this);

        yield return CoroutineV2.Single( _controller.OnBonusGame(new object[] { bonusData }, SlotDefaultSound.BonusBg) ).Start();

        // Trigger-symbol animations stay on during the bonus game and are removed only after it
        // returns.
        RollerBase.RemoveAllSymBolAni();
    }

    protected override IEnumerator ShowAllRewardWin()
    {

        // The base win display runs alongside the knight's win animation. The loop below waits
        // only for the base display, not for the knight.
        var co = CoroutineV2.Single(base.ShowAllRewardWin());
        co.Start();

        if (IsWinEnoughToShowAnim() || // 若中线金额是投注额的1倍以上
            GameRunData["bonus"] != null)
        {
            // 播放获胜动画
            CoroutineV2.Single(_slotRoller.MainAnim.PlayAnim(MainAnimator_14.Enum_AnimState.Win)).Start(this);
        }

        while (!co.isDone)
            yield return null;
    }

    protected override IEnumerator ShowChangAniBeforGet()
    {
        if (GameRunData["expand"] != null)
        {
            // When the spin expanded but won nothing or less than the bet, the expansion effect
            // switches off after 0.5 s. The knight returns to normal only if no bonus follows.
            if (GameRunData["line"] == null ||      // 若没中奖
                !IsWinEnoughToShowAnim())           // 或中奖金额小于投注额1倍
            {
                if (GameRunData["bonus"] == null)   // 且不会进小游戏
                {
                    // 播放扩散转普通状态的动画
                    CoroutineV2.Single(_slotRoller.MainAnim.PlayAnim(MainAnimator_14.Enum_AnimState.ExpandToNormal)).Start(this);
                }
                //关闭扩散特效
                CoroutineV2.Action(() => { _slotRoller.PlayExpandAnim(false); }, .5f).Start();
            }
        }

        yield return CoroutineV2.Single(base.ShowChangAniBeforGet()).Start();
    }

    #endregion

    // 見 Roller 的顯示處理
    private Json GetBounsGameSymbolIndex()
    {
        Json bonus_symbol_index = new Json();
        bonus_symbol_index.IsArray = true;
        // Collects the positions in the flattened "slot" array that hold a ready-hand symbol type.
        // With type 2 at positions 0 and 12, the result is [0, 12].
        for (int i = 0, max = GameRunData["slot"].Values.Length; i < max; ++i)
        {
            if (_slotRoller.ReadyHandSymbolType.Contains(GameRunData["slot"].Values[i].IntValue))
                bonus_symbol_index.AddItem(i);
        }

        return bonus_symbol_index;
    }

    private bool IsWinEnoughToShowAnim()
    {
        return GameRunData["line"] != null &&           // 中奖
           (OneSpinWinMoney / CommonData.GetTotalBet(_setting.ID)) >= 1f; // 中奖金额不小于1倍下注额
    }
}
