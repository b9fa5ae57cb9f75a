/*
 * Drives each free spin for this slot. It builds the opening reels from the table group picked by
 * the player's choice and requests every spin from the server. When a result carries "w", it adds
 * a configured number of rounds and shows the wild overlay. Three or more scatters play a
 * retrigger animation and add one to the choice counter held by MainState_47. That counter is also
 * decremented here on each entry.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class FreeSpinState_47 : BaseFreeSpinState {
  #region property
  /// <summary>
  /// Falls back to 1 when the main state has no run data; otherwise it uses the first tag value the
  /// main state received, which is set by the choice page.
  /// </summary>
  private int _choiceId => CommonData.GameRunData(GameType.MAIN) == null ? 1 : (int)_controller.GetState(GameType.MAIN).TagRsData[0];

  /// <summary>
  /// Number of extra rounds granted when a spin result contains "w"; read from the settings table
  /// and narrowed through Int16.
  /// </summary>
  private int GetFgAmountInSetting => System.Convert.ToInt16(Common.Settings.CSSettingsV3.Slot047.Fixed[1011].BValue);

  private MainState_47 mainState => (MainState_47)_controller.GetState(GameType.MAIN);
  private Roller_47 Roller => (Roller_47)RollerBase;
  private Common.Settings.TablesV3.Slot047Table SlotTable => Common.Settings.CSSettingsV3.Slot047;
  private int ChoiceTimes => mainState.ChoiceTimes; // 自己累積次數
  #endregion property

  // 使用流程
  protected override void CheckUseFunc() {
    StepAction = new[] {
      CheckCanRun(),
      StopGetGameRunDataAni(),
      ShowChangAniBeforGet(),
      ShowResult(),
      ShowAllRewardWin(),
      CheckBigWin(),
    };
  }

  // 進場會給一次盤面資料
  public override IEnumerator GetGameInData() {
    Json gameInData = new Json();
    gameInData["reel"] = Json.Parse("[]");
    gameInData["slot"] = Json.Parse("[]");
    // Each column reads its strip from consecutive WheelClient rows starting at the chosen group.
    // For example, group 10 with 5 columns reads rows 10 to 14. Each column starts at a random
    // index within its strip.
    for (int i = 1; i <= _rollerType1.RollerColumnNum; i++) {
      int group = SlotTable.FreeInfo[_choiceId].Group;
      Json reelData = SlotTable.WheelClient[group + i - 1].SymbolList;
      gameInData["reel"].AddItem(reelData);
      gameInData["slot"].AddItem(RandomEx.GetInt(0, reelData.Count));
    }
    GameInData = gameInData;

    // FreeGame初始
    InitialAfterGameIn();
    yield break;
  }

  private void InitialAfterGameIn() {
    SpinLimitRound = 9999; // FreeSpin給一個很大的數字  比較好算次數
    // Each entry into free spins consumes one accumulated choice, never going below zero. For
    // example, 2 becomes 1, and 0 stays 0.
    mainState.ChoiceTimes = ChoiceTimes > 0 ? ChoiceTimes - 1 : 0;
    SyncChoiceTimes();
    DisableInfoEveryTime();
  }

  private void SyncChoiceTimes() {
    Roller.TxChoicTimes.text = "X" + ChoiceTimes;
    ShowCoinFadeIn();
  }

  private void ShowCoinFadeIn() {
    // Fades in from 0.3 to full alpha over half a second only when the coin turns on from hidden.
    // Otherwise it just shows or hides the coin directly, hiding it when the count reaches zero.
    bool active = ChoiceTimes > 0;
    if (!Roller.CoinObj.activeInHierarchy && active) {
      Roller.CoinObj.SetActive(true);
      var cg = Roller.CoinObj.GetComponent<CanvasGroup>();
      cg.alpha = 0.3f;
      cg.DOFade(1f, 0.5f);
    } else {
      Roller.CoinObj.SetActive(active);
    }
  }

  private void DisableInfoEveryTime() {
    Roller.TxWild.text = string.Empty;
    Roller.TxRed.text = string.Empty;
    Roller.FreeGameObj.SetActive(false);
  }

  private void DeleteEffect() {
    Roller.WildEffectContainer.ExRemoveAllChildren();
  }

  // 跟主通訊
  public override IEnumerator GetGameRunData() {
    // Overlays and the cloned wild effect from the previous spin are cleared before each request.
    // Without this, effects added by PerformSpecialWild would pile up in the container.
    DisableInfoEveryTime();
    DeleteEffect();
    Roller.WildObj.SetActive(false);
    Common.Net.Slot47_FgSpinRequest request = new Common.Net.Slot47_FgSpinRequest();
    yield return EngineU5.NetManagerV2.NetManager<Common.Net.Internal.CasinoConnector, Common.Net.CasinoRequest, Common.Net.CasinoResponse>.SendAsync(request);
    var result = request.Result;

    if (result.IsValid) {
      this.GameRunData = result.Data;
    } else {
      // On an invalid response GameRunData is not assigned here, and only the network error is
      // shown.
      CSMessage.NetError(request.Method, result.Status);
    }
  }

  protected override void HandleGameRunData() {
    DebugEx.Log("剩餘Round:", SpinRound);
    if (GameRunData["w"] != null) { // 處理多餘次數
      // Max and remaining rounds grow together, so the current-round display (max minus remaining)
      // stays unchanged.
      SpinMaxRound += GetFgAmountInSetting;
      SpinRound += GetFgAmountInSetting;
      DebugEx.Log("收到W增加次數 剩下:", SpinRound);
    }
  }

  protected override IEnumerator ShowResult() {
    Json scatter = GameRunData["scatter"];
    // Pushes the possibly enlarged maximum to the bottom bar on every result.
    mainState.UpdateSpinAmountOnBottomUI(SpinMaxRound);

    if (GameRunData["w"] != null) { // w為額外多給的次數資料
      PerformSpecialWild();
    }
    // scatter[0][0] is the list of scatter positions; at least three triggers a retrigger.
    if (scatter != null && scatter[0][0].Count >= 3) {
      yield return Roller.ShowRetriggerAni();
      mainState.ChoiceTimes += 1;
      SyncChoiceTimes();
    }

    yield return base.ShowResult();
  }

  private void PerformSpecialWild() {
    Roller.TxWild.text = "X" + (string)GameRunData["w"];
    Roller.TxRed.text = GetFgAmountInSetting.ToString();
    // Slot effect 7 is cloned into the container each time and removed by DeleteEffect on the next
    // spin request.
    Transform _EFFECT = _controller.GetSlotEffect(7).GetChild(0);
    Roller.WildEffectContainer.ExAddChild(_EFFECT.gameObject);
    Roller.WildObj.SetActive(true);
    Roller.FreeGameObj.SetActive(true);
  }
}
