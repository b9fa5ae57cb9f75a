/*
 * Drives the base-game flow of game 6. It builds random opening reels from wheels 1 to 5 and sends
 * a spin request with the current total bet. When the result carries "free" data, it plays the
 * scatter animation, spins a roulette arrow to the awarded free-game type, shows that type's large
 * image and hands control to the controller's free-spin entry. checkWomanMask runs on every update
 * of the arrow tween and keeps only the mask of the zone under the arrow hidden.
 */
using UnityEngine;
using System;
using System.Collections;
using Common; using Common.Settings; using Common.Audio;
using EngineU5; using DG.Tweening;
using Common.Net;
using EngineU5.NetManagerV2;

//2019-10-10 整理

public class MainState_6 : BaseMainState
{
    /// <summary>
    /// Numeric values are symbol ids; Roller_6 uses Scatter for the ready-hand check, and
    /// ShowBigGirlAni's checkId + 2 lands on M1 to M4 for types 1 to 4.
    /// </summary>
    public enum SymbolType
    {
        Wild = 1,
        Scatter = 2,
        M1 = 3,
        M2 = 4,
        M3 = 5,
        M4 = 6,
        A = 7,
        K = 8,
        Q = 9,
        J = 10,
        Num10 = 11,
        Num9 = 12
    }

    #region 流程控制

    protected override void CheckUseFunc()
    {
        StepAction = new IEnumerator[] { CheckCanRun(), StopGetGameRunDataAni(), ShowChangAniBeforGet(), ShowResult(), ShowAllRewardWin(),
                                         CheckBigWin(), ShowChangAniAfterGet(), CheckFreeSpin(), CheckGetResoure() };
    }
    public override IEnumerator GetGameInData()
    {
        Json TEMP = new Json();
        TEMP["reel"] = Json.Parse(@"[]");
        TEMP["slot"] = Json.Parse(@"[]");
        for (int i = 1; i <= _rollerType1.RollerColumnNum; ++i)
        {
            Json rollerdata = (Json)CSSettingsV3.Slot006.WheelClient[i]["symbol_list"];

            TEMP["reel"].AddItem(rollerdata);
            TEMP["slot"].AddItem((Json)RandomEx.GetInt(0, rollerdata.Count - 1));
        }

        GameInData = TEMP;
        yield break;
    }

    /// <summary>
    /// 基本送單 GetRunData接收
    /// 要添加其他參數請覆寫GetRunData來添加
    /// </summary>
    public override IEnumerator GetGameRunData()
    {
        Slot6_SpinRequest request = new Slot6_SpinRequest(CommonData.GetTotalBet(_setting.ID));
        yield return NetManager<Common.Net.Internal.CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        CasinoResponse result = request.Result;
        //送單成功更新GameRunData
        if (result.IsValid)
            GameRunData = result.Data;
        //送單失敗使用CSMessage處理
        else
            CSMessage.NetError(request.Method, result.Status);
    }

    /// <summary>
    /// 執行判斷是否要打開flymoney的過場
    /// </summary>
    protected override IEnumerator CheckFreeSpin()
    {
        //此局沒有Free Spin
        Json freeData = GameRunData["free"];
        // Items in "free": item 0 goes to the scatter animation, item 1 is the number of free
        // spins and item 2 is the free-game type.
        if (freeData == null) yield break;

        //啟動蒙板
        RollerBase.RollerMask.SetActive(true);

        //favor 播放標準滾輪停下來的動畫
        RollerBase.ShowSymBolAni(freeData[0]);

        yield return CoroutineV2.WaitTime(2f).Start();

        //播放進入免費遊戲過場
        yield return CoroutineV2.Single(BeforFreeSpinAni()).Start();

        //進免遊戲
        var title = CSSettingsV3.String.Get(22004 + ((int)freeData[2]) - 1);
        // The title string id is 22004 + type - 1, so type 3 reads string 22006.
        yield return CoroutineV2.Single(_controller.OnFreeSpin((int)freeData[1], title)).Start();

        //清除畫面物件
        RollerBase.RemoveAllSymBolAni();
    }

    protected override IEnumerator BeforFreeSpinAni()
    {
        Json freeData = GameRunData["free"];

        ((Roller_6)(RollerBase)).RemoveAllSymBolAni();

        // The local variable is reused: first the mask, then the wheel itself, which grows from
        // 0.1 to full scale over half a second.
        GameObject rolling = ((Roller_6)(RollerBase)).RollingMask;
        rolling.SetActive(true);
        rolling = ((Roller_6)(RollerBase)).Rolling;
        rolling.transform.localScale = Vector3.one * 0.1f;
        rolling.SetActive(true);
        Tween t = rolling.transform.DOScale(1, 0.5f);
        yield return t.WaitForCompletion();       

        // Final arrow angle for each type 1 to 4. The spin adds 5 to 7 full reverse turns, so type
        // 1 with 6 turns rotates to -2475 degrees and rests at 45.
        Json type = Json.Parse(@"{1:-315,2:-225,3:-45,4:-135}");
        int typeData = (int)type[(int)freeData[2]];

        Transform Arrow = ((Roller_6)(RollerBase)).Arrow.transform;

        int RotateNum = RandomEx.GetInt(5, 7);
        CSAudio.Play(6901);
        // FastBeyond360 keeps every turn instead of taking the shortest path, and the back easing
        // overshoots, so checkWomanMask sees the arrow cross several zones on the way.
        t = Arrow.DOLocalRotate(new Vector3(0, 0, -360 * RotateNum + typeData), 5f, RotateMode.FastBeyond360)
         .OnUpdate(checkWomanMask).SetEase(Ease.InOutBack, 0.5f);
        yield return t.WaitForCompletion();

        #region 播放篩子特效

        //取得輪盤特效
        GameObject effect = _controller.GetSlotEffect(2).
                            Find("Roulette")
                            .gameObject;

        //掛載父物件和設定箭頭 然後掛上子物件
        effect = rolling.ExAddChildAUnderThenB(effect, Arrow.gameObject);

        var ani = effect.transform.GetComponent<Animator>();
        yield return CoroutineV2.Single(ani.ExStateNameAnimationAndWait("roulette6_" + freeData[2].ToString(), 1f)).Start();

        //關閉輪盤
        rolling.SetActive(false);
        GameObject.Destroy(effect);
        // Resets the arrow at once so the next roulette starts from zero.
        Arrow.DOLocalRotate(new Vector3(0, 0, 0), 0);

        _controller.GetSlotEffect(4).Find("F").gameObject.SetActive(true);
        ((Roller_6)(RollerBase)).ShowBigGirlAni((int)freeData[2]);

        yield return CoroutineV2.WaitTime(4f).Start();
        // bigPic is the clone that Roller_6.ShowBigGirlAni made just before the four-second wait.
        GameObject.Destroy(((Roller_6)(RollerBase)).bigPic);
        #endregion
        rolling = ((Roller_6)(RollerBase)).RollingMask;
        rolling.SetActive(false);
        _controller.GetSlotEffect(4).Find("F").gameObject.SetActive(false);
    }

    private void checkWomanMask()
    {
        Transform Arrow = ((Roller_6)(RollerBase)).Arrow.transform;

        int CheckPlace = 0;

        // Maps the arrow's world z angle to a zone: (0,90] is 3, (90,180] is 2, (180,270] is 1,
        // and everything else, including 0, is 4. With unrotated parents, type 1 ending at 45
        // gives zone 3 and hides WomanMask[2].
        if (Arrow.rotation.eulerAngles.z > 0 && Arrow.rotation.eulerAngles.z <= 90)
        {
            CheckPlace = 3;
        }
        else if (Arrow.rotation.eulerAngles.z > 90 && Arrow.rotation.eulerAngles.z <= 180)
        {
            CheckPlace = 2;
        }
        else if (Arrow.rotation.eulerAngles.z > 180 && Arrow.rotation.eulerAngles.z <= 270)
        {
            CheckPlace = 1;
        }
        else
        {
            CheckPlace = 4;
        }

        for (int i = 0; i < ((Roller_6)(RollerBase)).WomanMask.Length; ++i)
        {
            ((Roller_6)(RollerBase)).WomanMask[i].SetActive(!((i) == (CheckPlace - 1)));
        }
    }

    #endregion
}
