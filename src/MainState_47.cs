/*
 * Runs the base game for this slot and coordinates the whole free-spin cycle. A bonus result is
 * rewritten into a "free" entry, which triggers the scatter animation and the choice page. The
 * page's hide step then calls IniFreeSpinInfo to load the round count and reels. RunFreeSpin
 * counts rounds down and can reopen the choice page when they run out, which refills them.
 * ChoiceTimes is shared with FreeSpinState_47, which decrements it on entry and increments it on
 * retriggers.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Common.Audio;

public class MainState_47 : BaseMainState {
  public enum SymbolType {
    BONUS = 1, WILD = 2, SA = 3, SB = 4, SC = 5, SD = 6, SE = 7, A = 8, K = 9, Q = 10, J = 11, NUM10 = 12, NUM9 = 13
  }

  private const string ChoicePagePath = "Slot/UI/BonusGame/Bonus47/SlotChoicePage_47";
  public ChoicePage_47 ChoicePage { get; private set; }
  public int ChoiceNum { get; set; }

  // 用來判斷狀態
  private FreeSpinState_47 freeState => (FreeSpinState_47)_controller.GetState(GameType.FREESPIN);
  private Roller_47 freeRoller => (Roller_47)_controller.GetGameUI(freeState);
  public int ChoiceTimes { get; set; }  // 自己累積次數

  // 使用流程
  protected override void CheckUseFunc() {
    StepAction = new[] {
      CheckCanRun(),
      StopGetGameRunDataAni(),
      ShowChangAniBeforGet(),
      ShowResult(),
      ShowAllRewardWin(),
      CheckBigWin(),
      ShowChangAniAfterGet(),
      CheckRsData(),
      CheckGetResoure(),
    };
  }

  // 進場會給一次盤面資料
  public override IEnumerator GetGameInData() {
    Json gameInData = new Json();
    gameInData["reel"] = Json.Parse("[]");
    gameInData["slot"] = Json.Parse("[]");
    for (int i = 1; i <= _rollerType1.RollerColumnNum; i++) {
      // The base game reads WheelClient rows 1 to N directly. The free game instead offsets them
      // by the chosen group.
      Json reelData = (Json)Common.Settings.CSSettingsV3.Slot047.WheelClient[i]["symbol_list"];
      gameInData["reel"].AddItem(reelData);
      gameInData["slot"].AddItem(RandomEx.GetInt(0, reelData.Count));
    }
    this.GameInData = gameInData;

    // 自己寫沒有顯示 重置文字訊息在這裡
    (RollerBase as Roller_47).TxWild.text = string.Empty;
    (RollerBase as Roller_47).TxRed.text = string.Empty;
    (RollerBase as Roller_47).TxChoicTimes.text = string.Empty;
    yield break;
  }

  // 跟主通訊
  public override IEnumerator GetGameRunData() {
    Common.Net.Slot47_SpinRequest request = new Common.Net.Slot47_SpinRequest(CommonData.GetTotalBet(_setting.ID));
    yield return EngineU5.NetManagerV2.NetManager<Common.Net.Internal.CasinoConnector, Common.Net.CasinoRequest, Common.Net.CasinoResponse>.SendAsync(request);
    var result = request.Result;

    if (result.IsValid) {
      this.GameRunData = result.Data;
      DebugEx.Log("收到機台47資料:", GameRunData.ToString());
    } else {
      CSMessage.NetError(request.Method, result.Status);
    }
  }

  protected override IEnumerator HasRsDataRun() {
    // free[0] receives the scatter positions for the symbol animation. free[1] starts at 1 and is
    // overwritten with the real round count in IniFreeSpinInfo.
    GameRunData["free"] = new Json();
    GameRunData["free"][0] = GameRunData["scatter"][0][0];
    GameRunData["free"][1] = 1;
    yield return CheckFreeSpin();
  }

  protected override IEnumerator CheckFreeSpin() {
    if (!CheckGetFreeSpinData())
      yield break;

    Json freeData = GameRunData["free"];

    RollerBase.RollerMask.SetActive(true);
    RollerBase.ShowSymBolAni(freeData[0]);
    yield return CoroutineV2.WaitTime(2f).Start();

    yield return CoroutineV2.Single(BeforFreeSpinAni()).Start();
    DebugEx.Log("==FreeSpin==");
    RollerBase.RemoveAllSymBolAni();

    // 這邊把Free總贏分初始
    freeState.AllSpinWinMoney = 0;
    CSAudio.PlaySlotUse(_setting, SlotDefaultSound.ExBg1);
    yield return BaseChoicePage.ShowUI(_controller.SlotBonusGameContent, _controller, this, _setting);
    // 跑Free迴圈
    yield return CoroutineV2.Single(RunFreeSpin()).Start();
  }

  private IEnumerator RunFreeSpin() {
    yield return CoroutineV2.Single(freeRoller.StartGameAni()).Start();
    // The round is decremented before spinning, so the shown round is max minus remaining. For
    // example, with max 10 the first spin leaves 9 and displays 1.
    while (freeState.SpinRound > 0) {
      freeState.SpinRound -= 1;
      _controller.BottomFreeSpin.SetCurrentRound(freeState.SpinMaxRound - freeState.SpinRound);   // 免費遊戲倒數計次
      yield return CoroutineV2.Single(_controller.RunSpin(freeState, string.Empty, 0, false)).Start();
      // Setting zero ends the loop immediately instead of running more free spins.
      if (freeState.GameRunData == null) { // 如果沒有來自 freestate 的訊息，則跳過 freestate，回來 mainstate 解析 gamerundata
        freeState.SpinRound = 0;
      } else if (freeState.SpinRound == 0) {
        yield return CoroutineV2.WaitTime(2f).Start();
        yield return CoroutineV2.Single(_controller.ShowEndUI(freeState.AllSpinWinMoney)).Start();
        // If a new tag arrives, the choice page reopens. Its hide step resets SpinRound through
        // IniFreeSpinInfo, so the while loop continues with the new rounds.
        yield return CheckFreeSpinRsData();
      }
    }
    yield return CoroutineV2.Single(freeState.FreeSpinChangeBg()).Start();
    yield return CoroutineV2.Single(_controller.ShowMainGame()).Start();
    yield return CoroutineV2.Single(RollerBase.StartGameAni()).Start();
    CSAudio.PlaySlotUse(_setting, SlotDefaultSound.Bg);
  }

  private IEnumerator CheckFreeSpinRsData() {
    if (freeState.TagRsData == null)
      yield break;

    yield return BaseChoicePage.ShowUI(_controller.SlotBonusGameContent, _controller, this, _setting);
    yield return freeRoller.StartGameAni();
  }

  public IEnumerator IniFreeSpinInfo() {
    // Uses this state's second tag value as both remaining and maximum rounds, so counting
    // restarts at round 1.
    GameRunData["free"][1] = TagRsData[1];
    freeState.SpinRound = (int)TagRsData[1];
    freeState.SpinMaxRound = (int)TagRsData[1];   // 免費遊戲倒數計次
    // Shows the previous free-game total as a win before zeroing it for the new session.
    _controller.SetWinMoneyAndRunAni(this, freeState.AllSpinWinMoney, true);
    freeState.AllSpinWinMoney = 0;
    yield return CoroutineV2.Single(freeState.GetGameInData()).Start();
    // The free roller must receive the new GameInData before InitialUI rebuilds it.
    freeRoller.ReSetRollerData(freeState.GameInData);
    yield return CoroutineV2.Single(freeRoller.InitialUI()).Start();
    yield return CoroutineV2.Single(_controller.ShowFreeSpinRoller()).Start();
  }

  public void UpdateSpinAmountOnBottomUI(int amount) {
    _controller.BottomFreeSpin.SetMaxRound(amount);
  }
}
