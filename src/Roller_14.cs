/*
 * Configures game 14's 5-column, 3-row reel layout and adds an expansion presentation.
 * ImplementInitial fetches the expansion effect, places it beside the symbol-animation layer,
 * hides it and initialises MainAnim. When the spin result has an "expand" field,
 * SetParamBeforeSpin changes the reel stop delays, shows the expansion and starts the knight's
 * Expand animation. Spin registers ready-hand callbacks that show and hide a per-column effect.
 * SetParamBeforeSpin reads GameRunData, so the spin result must already be present when it runs.
 */
using Common.Settings;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Roller_14 : RollerType1
{
    public MainAnimator_14 MainAnim;

    GameObject _expandObj;

    protected override float AllLinWinShowTime { get { return 2; } }

    protected override float LinWinShowTime { get { return 2; } }

    #region 参数设定设置
    protected override void SetParams()
    {
        RollerRowNum = 3;
        // Every per-column array below has five entries, one for each of these columns.
        RollerColumnNum = 5;
        maskXY = new Vector2(120f, -30f);
        SymbolContentWH = new Vector2[] { new Vector2(158, 158), new Vector2(158, 158),
            new Vector2(158, 158), new Vector2(158, 158), new Vector2(158, 158) };
        SymbolWH = new Vector2[] { new Vector2(158, 158), new Vector2(158, 158),
            new Vector2(158, 158), new Vector2(158, 158), new Vector2(158, 158) };
        SymbolContentSpaceXY = new Vector3[] { new Vector2(0f, (158f)), new Vector2(0f, (158f)),
            new Vector2(0f, (158f)), new Vector2(0f, (158f)), new Vector2(0f, (158f)) };
        ReelXY = new Vector3[] { new Vector2(-339, 157f), new Vector2(-167, 157), new Vector2(3f, 157),
            new Vector2(173f, 157), new Vector2(339f, 157) };
        SymbolTypeInLayer = new Dictionary<int, int> { { 2, 2 } };
        // Symbol type 2 gets its own layer entry and is drawn at a larger 188x226 size.
        SymbolTypeWithWH = new Dictionary<int, Vector2> { { 2, new Vector2(188,226) } };
        // Type 2 is the only ready-hand symbol. MainState_14 uses this list to locate the
        // bonus-trigger positions.
        ReadyHandSymbolType = new int[] { 2 };
        ReadyHandSymbolTypeOfNum = new int[] { 1 };
        WillShowReadyHandSymbolMaximum = new int[] { 1, 0, 0, 0, 1 };
        AllWinFreeGameSymbolNum = 2;
        WinFreeGameNum = 2;
        FreeGameSoundIsUp = true;
    }

    #endregion

    #region 滚轮的初始化
    protected override void ImplementInitial(object[] initData)
    {
        base.ImplementInitial(initData);

        _expandObj = _controller.GetSlotEffect((int)MainState_14.Enum_SlotEffectType.ExpandAnim).gameObject;
        if (_expandObj != null)
        {
            // Parented next to the symbol-animation object so the effect shares its container. Its
            // children are switched on so that only the root's active flag controls visibility.
            _expandObj.transform.SetParent(AllSymbolAniObj.transform.parent);
            foreach (Transform child in _expandObj.transform)
            {
                child.gameObject.SetActive(true);
            }
        }
        // The expansion stays hidden until a spin result carries "expand".
        _expandObj.SetActive(false);

        // MainAnim runs after base initialisation because it needs the controller's effect
        // objects.
        MainAnim.Init(_controller);
    }
    #endregion

    #region Spin时不转动的轮带
    public override IEnumerator Spin()
    {
        // Registered before the base spin runs, so ready-hand events raised during this spin reach
        // these handlers.
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_RUN, ReadyHandAniRun);
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_STOP, ReadyHandAniStop);

        return base.Spin();
    }

    // 显示听牌列的图标动画
    private void ReadyHandAniRun(object[] param = null)
    {
        int index = (int)param[0];
        // param[0] is the column index, so column 2 toggles the child "Column2" of controller
        // effect 1.
        var reel = _controller.GetSlotEffect(1).Find("Column" + index);
        reel.gameObject.SetActive(true);
    }

    private void ReadyHandAniStop(object[] param = null)
    {
        int index = (int)param[0];
        var reel = _controller.GetSlotEffect(1).Find("Column" + index);
        reel.gameObject.SetActive(false);
    }
    #endregion

    #region 改写设置转动时参数
    protected override void SetParamBeforeSpin()
    {
        IsRunAni = true;
        IsRunReadyHandIndex = -1;
        ReelStopSound = new Dictionary<int, int>();
        if (_baseState.GameRunData["expand"] != null)
        {
            // The stop settings are cloned so the changed delays do not alter the shared
            // SpinSettingParam. Reel 1 waits 2.5 s, while reels 2 and 3 get no delay.
            var stopReel = TExtension.DeepClone(SpinSettingParam.StopReel);
            stopReel[1].DelayTime = 2.5f;
            stopReel[2].DelayTime = 0;
            stopReel[3].DelayTime = 0;
            StopOrderReelAndDelay = CheckOrderReelAndDelay(stopReel, true);
            PlayExpandAnim(true);
            // The knight's Expand animation starts 0.4 s after the expansion effect appears.
            CoroutineV2.Single(MainAnim.PlayAnim(MainAnimator_14.Enum_AnimState.Expand, 0.4f)).Start(this);
        }
        else
        {
            StopOrderReelAndDelay = CheckOrderReelAndDelay(SpinSettingParam.StopReel, true);
        }
        StartOrderReelAndDelay = CheckOrderReelAndDelay(SpinSettingParam.StartReel, true);
    }

    public void PlayExpandAnim(bool play)
    {
        _expandObj.SetActive(play);
        // The sound plays only when the effect is shown, not when it is hidden.
        if (play) SlotController.SlotSoundPool.Play(14131);
    }
    #endregion
}
