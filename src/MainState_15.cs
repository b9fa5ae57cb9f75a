/*
 * Drives a slot game's main spin flow. It fills a random starting board from the client wheel
 * config, sends a spin request for the total bet, and runs the step coroutines listed in
 * CheckUseFunc over the returned GameRunData. HandleGameRunData uses NeedToShowConvAni to decide
 * whether the response's conv entries get a symbol-conversion animation, and stores the answer in
 * Conv for ShowChangAniBeforGet; in one case it applies the conversions at once and clears Conv.
 * CheckBonus counts Bonus symbols, plays the entry animations on the Roller_15 roller and hands
 * the bonus data and total bet to the controller's bonus game.
 */
using Common.Data;
using Common.Net;
using Common.Settings;
using DG.Tweening;
using Engine;
using Engine.GameDatas;
using System.Collections;
using System.Linq;
using UnityEngine;
using EngineU5.NetManagerV2;
using Common.Net.Internal;

/// <summary>
/// 熊本熊
/// </summary>
public class MainState_15 : BaseMainState
{
    /// <summary>
    /// Values are the symbol ids stored in GameRunData["slot"] and compared by integer cast; MS,
    /// JackPot and Bonus get special handling in the conversion and bonus checks.
    /// </summary>
    public enum SymbolType
    {
        MS = 1,
        JackPot = 2,
        Bonus = 3,
        SA = 4,
        SB = 5,
        SC = 6,
        SD = 7,
        A = 8,
        K = 9,
        Q = 10,
        J = 11,
        Num10 = 12,
        Num9 = 13,
    }

    /// <summary>
    /// Index list returned by the last changeSlotData call in showConvAni; only that entry's
    /// positions are animated.
    /// </summary>
    Json ChangeIdx = null;
    /// <summary>
    /// Set in HandleGameRunData and read by ShowChangAniBeforGet, so it carries the conversion
    /// decision between those two steps of one spin.
    /// </summary>
    bool Conv = false;
    /// <summary>
    /// Count derived in CheckBonus from the number of Bonus symbols; reset to 0 at the start of
    /// each check.
    /// </summary>
    int GetLife = 0;

    protected override void CheckUseFunc()
    {
        // Step order matters: the conversion animation runs before ShowResult, and CheckBonus runs
        // after the win and big-win display. Calling the iterator methods here only creates the
        // enumerators; their bodies run when each step is enumerated, so they read GameRunData as
        // it is at that time.
        StepAction = new IEnumerator[]
        {
            CheckCanRun(),//扣錢(送出扣餘額動畫訊號)
            StopGetGameRunDataAni(),//顯示遊戲中滾輪動畫
            ShowChangAniBeforGet(),
            ShowResult(),//顯示轉輪停下的位置
            CheckJp(),
            ShowAllRewardWin(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckBonus(),
            CheckGetResoure(),
        };
    }

    #region 前置資料取得階段

    /// <summary>
    /// 使用假遊戲資料(隨機盤面)
    /// </summary>
    /// <returns></returns>
    public override IEnumerator GetGameInData()
    {
        // Builds the opening board with no server call: "reel" gets each column's symbol list and
        // "slot" gets a random stop index into that list.
        var slotData = new Json();

        slotData["reel"] = Json.Parse(
             "[]"
            );
        slotData["slot"] = Json.Parse(
             "[]"
            );
        // Columns in WheelClient are keyed from 1, so the loop runs from 1 to RollerColumnNum
        // inclusive.
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {

            Json Reelitem = (Json)CSSettingsV3.Slot015.WheelClient[i]["symbol_list"];
            slotData["reel"].AddItem(Reelitem);
            slotData["slot"].AddItem((Json)RandomEx.GetInt(0, Reelitem.Count - 1));
        }
        GameInData = slotData;
        yield break;
    }

    #region 接收遊戲結果後的呈現階段

    /// <summary>
    /// 傳送並取得遊戲結果
    /// </summary>
    /// <returns></returns>
    public override IEnumerator GetGameRunData()
    {

        // The request carries the current total bet for this game id.
        var request = new Slot15_SpinRequest(CommonData.GetTotalBet(_setting.ID));
        yield return EngineU5.NetManagerV2.NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        var response = request.Result;
        // On an invalid response GameRunData keeps its previous value and the error is reported
        // instead.
        if (response.IsValid)
            GameRunData = response.Data;
        else
            CSMessage.NetError(request.Method, response.Status);
    }

    /// <summary>
    /// 資料解析
    /// </summary>
    protected override void HandleGameRunData()
    {
        Conv = NeedToShowConvAni();
        // t_line is true when the response has no "line" key.
        var t_line = GameRunData.ContainsKey("line") ? false : true;
        // Defaults to 2 when conv is missing or empty; otherwise the first conv key is parsed, and
        // int.Parse throws if that key is not numeric.
        int _ConvNum = 2;
        if (GameRunData["conv"] != null && GameRunData["conv"].Keys.Length > 0)
        { _ConvNum = int.Parse(GameRunData["conv"].Keys[0]); }


        if (Conv)
        {
            // With no line data and a first conv key other than 2, the conversions are applied
            // directly without animation and Conv is cleared, so ShowChangAniBeforGet plays
            // nothing.
            if (t_line && _ConvNum != 2)
            {
                DebugEx.Log("[Test]", GameRunData["conv"]);

                foreach (var conv in GameRunData["conv"])
                {
                    changeSlotData(conv.Value, conv.Key);
                }
                Conv = false;
            }
        }
    }

    /// <summary>
    /// 展現換圖動畫,第2-4個位置如果有符合的就會展現換圖動畫(WheelServer15.WheelServer15.bin有公式可以查)
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator ShowChangAniBeforGet()
    {
        if (Conv) { yield return showConvAni(); }
    }

    /// <summary>
    /// 播放換圖動畫
    /// </summary>
    /// <returns></returns>
    IEnumerator showConvAni()
    {
        // Applies every conv entry first, then animates only the positions returned for the last
        // one.
        var t_Conv = GameRunData["conv"];
        int t_idex = 0;
        if (t_Conv != null)
        {
            foreach (var conv in t_Conv)
            {
                ChangeIdx = changeSlotData(conv.Value, conv.Key);
            }

            // 檢查轉的那個位置是不是jp，決定是否打開panel 
            var isJP = (int)GameRunData["slot"][ChangeIdx[0].IntValue] == (int)SymbolType.JackPot;
            // isJP reads the slot at the first changed index after the changeSlotData calls, and
            // it picks the animation variant ("3" or "2") and the sound for all positions. Every
            // position but the last starts its animation without waiting. The last one plays the
            // sound and is awaited, and 0.5 s later all change animation objects are removed. For
            // ChangeIdx [2,7,12], positions 2 and 7 start together and the step waits on 12.
            for (int i = 0; i < ChangeIdx.Count; i++)
            {
                t_idex = (int)ChangeIdx[i];
                if (i < ChangeIdx.Count - 1)
                {
                    CoroutineV2.Single(RollerBase.AddChangeAniObj(t_idex, (isJP ? "3" : "2"), 1)).Start();
                }
                else
                {
                    SlotController.SlotSoundPool.Play(isJP ? 15132 : 15131);
                    yield return CoroutineV2.Single(RollerBase.AddChangeAniObj(t_idex, (isJP ? "3" : "2"), 1)).Start();
                    yield return new WaitForSeconds(0.5f);
                    RollerBase.ChangeAniObj.ExRemoveAllChildren();
                }
            }
        }
    }

    public bool NeedToShowConvAni()
    {
        if (GameRunData["conv"] == null)
        {
            return false;
        }

        var basicNumber = 0;
        foreach (var symbol in GameRunData["slot"].Values)
        {
            if ((int)symbol == (int)SymbolType.MS)
            { basicNumber++; }


        }
        // A board with no MS symbol never shows the conversion.
        if (basicNumber == 0)
        {
            return false;
        }
        // Enough MS symbols anywhere on the board is sufficient by itself; the threshold is fixed
        // config value 1100.
        if (basicNumber >= (int)CSSettingsV3.Slot015.Fixed[1100].CValue)
        {
            return true;
        }

        // Otherwise it collects the grid of every configured pay line that holds at least one MS;
        // the break adds each line only once.
        Json t_MS5 = new Json();

        for (int i = 1; i <= CSSettingsV3.Slot015.Line.Count; i++)
        {

            Json CurrentItem = CSSettingsV3.Line.Line3x5[CSSettingsV3.Slot015.Line[i].LineId].Grid;
            foreach (var point in CurrentItem.Values)
            {

                if ((int)GameRunData["slot"][(int)point] == (int)SymbolType.MS)
                {
                    t_MS5.AddItem(CurrentItem);
                    break;
                }
            }

        }

        // Walks each collected line left to right over its 5 positions. MS counts in DynamicPass,
        // JackPot and Bonus are skipped, and the first other symbol becomes SugarSymbol, with
        // SugarNum counting its repeats.
        foreach (var item in t_MS5.Values)
        {
            int SugarSymbol = 0;
            int SugarNum = 0;
            int DyncmicNum = 0;
            int DynamicPass = 0;
            for (int i = 0; i < 5; i++)
            {
                var CurrentGrid = (int)GameRunData["slot"][(int)item[i]];
                if (CurrentGrid == (int)SymbolType.MS)
                {
                    DynamicPass++;
                }
                else if (CurrentGrid == (int)SymbolType.JackPot || CurrentGrid == (int)SymbolType.Bonus)
                {
                    // continue also skips the pay check below for this position.
                    continue;
                }
                else
                {
                    SugarSymbol = SugarSymbol != 0 ? SugarSymbol : CurrentGrid;
                    SugarNum = SugarSymbol == CurrentGrid ? SugarNum + 1 : SugarNum;
                }

                // While DyncmicNum is 0, it is recomputed at each step as i+1 if the pay table
                // pays SugarSymbol for i+1 symbols, and 0 otherwise.
                if (SugarSymbol > 0 && DyncmicNum == 0)
                {

                    switch (i)
                    {
                        case 0:
                            {
                                DyncmicNum = CSSettingsV3.Slot015.Pay[SugarSymbol].X1 > 0 ? 1 : 0;
                                break;
                            }
                        case 1:
                            {
                                DyncmicNum = CSSettingsV3.Slot015.Pay[SugarSymbol].X2 > 0 ? 2 : 0;
                                break;
                            }
                        case 2:
                            {
                                DyncmicNum = CSSettingsV3.Slot015.Pay[SugarSymbol].X3 > 0 ? 3 : 0;
                                break;
                            }
                        case 3:
                            {
                                DyncmicNum = CSSettingsV3.Slot015.Pay[SugarSymbol].X4 > 0 ? 4 : 0;
                                break;
                            }
                        case 4:
                            {
                                DyncmicNum = CSSettingsV3.Slot015.Pay[SugarSymbol].X5 > 0 ? 5 : 0;
                                break;
                            }
                        default:
                            {
                                break;

                            }
                    }


                }
                // Example: for a line starting SA, MS with Pay[SA].X1 = 0, DyncmicNum stays 0 at
                // i=0. At i=1, DynamicPass is 1 and X2 > 0 gives DyncmicNum 2; 1 + 1 >= 2 with an
                // MS present returns true.
                if (DyncmicNum > 0)
                {

                    // Once the run is long enough to pay, any MS so far returns true. With no MS,
                    // the line still qualifies if the next position is MS; a matching next symbol
                    // keeps the scan going, and anything else ends this line. A run that is still
                    // too short also ends the line.
                    if (SugarNum + DynamicPass >= DyncmicNum)
                    {
                        if (DynamicPass > 0)
                        {
                            return true;
                        }
                        else if ((int)GameRunData["slot"][(int)item[i + 1]] == (int)SymbolType.MS)
                        {
                            return true;
                        }
                        else if (SugarSymbol == (int)GameRunData["slot"][(int)item[i + 1]])
                        {
                            continue;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }

            }
        }
        // No collected line reached a paying run that includes an MS.
        return false;
    }

    /// <summary>
    /// 確認Bonus Game
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator CheckBonus()
    {

        // Runs only when the response carries bonus data.
        var bonusData = GameRunData["bonus"];
        if (bonusData == null)
        {
            yield break;
        }
        Json rollerData = GameRunData["slot"];

        int allNum = rollerData.Count;
        Json reelHave = Json.Parse("[]");
        GetLife = 0;
        int GetBonus = 0;
        // Counts Bonus symbols and records their board indices for the symbol animation.
        for (int i = 0; i < allNum; i++)
        {

            if ((int)rollerData[i] == (int)SymbolType.Bonus)
            {
                GetBonus++;
                reelHave.AddItem((Json)i);
            }
        }
        // Three Bonus symbols give GetLife 1 and four give 2; fewer leave it at 0.
        if (GetBonus >= 3)
        {
            GetLife = GetBonus - 3 + 1;
        }

        var soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.OnBonus);
        SlotController.SlotSoundPool.Play(soundId);
        RollerBase.RollerMask.SetActive(true);

        //音樂(熊熊伸懶腰)
        SlotController.SlotSoundPool.Play(15133);
        RollerBase.ShowSymBolAni(reelHave);

        yield return CoroutineV2.WaitTime(2f).Start();//熊熊伸懶腰動畫秒數

        // Both calls need _rollerType1 to be a Roller_15, since the cast throws
        // InvalidCastException otherwise. They are awaited in order before the bonus game starts.
        yield return ((Roller_15)_rollerType1).HumenAttack();//門開始攻擊
        yield return ((Roller_15)_rollerType1).CloseDoor(CSSettingsV3.String.Get(GameDatasManager.Get<LoginData>().Language, 22235));//關門

        // 進入 Bonus 會有一個過場轉場，要做的東西就包在 _controller 中
        yield return CoroutineV2.Single(_controller.OnBonusGame(new object[] { bonusData, CommonData.GetTotalBet(_setting.ID) }, SlotDefaultSound.BonusBg)).Start();

        // Symbol animations are removed only after the bonus game coroutine has finished.
        RollerBase.RemoveAllSymBolAni();
    }
    #endregion
    #endregion

}
