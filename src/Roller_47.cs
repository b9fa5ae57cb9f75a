/*
 * Configures the 5×3 reel layout and overlay widgets shared by both game states. It toggles
 * per-column ready-hand effects from roller events. ShowRetriggerAni clones scatter effects at
 * each scatter symbol and flies them toward a fixed point. It then removes those clones in two
 * timed passes.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniLinq;
using HeavyDutyInspector;

public class Roller_47 : RollerType1 {
  [Comment("TX 倍率WILD", CommentType.Info)]
  public Text TxWild;
  [Comment("TX FreeGame", CommentType.Info)]
  public Text TxRed;
  [Comment("TX 累積選擇次數", CommentType.Info)]
  public Text TxChoicTimes;
  [Comment("左上方紅包", CommentType.Info)]
  public GameObject WildObj;
  [Comment("左上方Wild特效存放區", CommentType.Info)]
  public GameObject WildEffectContainer;
  [Comment("左上方FreeGame次數", CommentType.Info)]
  public GameObject FreeGameObj;
  [Comment("右上方金錢", CommentType.Info)]
  public GameObject CoinObj;
  private int FlyEffectID => 9;


  protected override void SetParams() {
    // Reel geometry: 5 columns of 3 rows, each symbol 194×190, stacked 190 apart. Columns sit
    // roughly symmetrically around x = 0.
    RollerRowNum = 3;
    RollerColumnNum = 5;

    maskXY = new Vector2(0, -20);

    SymbolContentWH = new Vector2[] {
      new Vector2(194, 190),
			new Vector2(194, 190),
			new Vector2(194, 190),
			new Vector2(194, 190),
			new Vector2(194, 190),
    };

    SymbolWH = new Vector2[] {
      new Vector2(194, 190),
			new Vector2(194, 190),
			new Vector2(194, 190),
			new Vector2(194, 190),
			new Vector2(194, 190),
    };

    SymbolContentSpaceXY = new Vector3[] {
      new Vector2(0, 190),
			new Vector2(0, 190),
			new Vector2(0, 190),
			new Vector2(0, 190),
			new Vector2(0, 190),
    };

    ReelXY = new Vector3[] {
      new Vector2(-407f,190), // 0
			new Vector2(-204f, 190), // 1
			new Vector2(0, 190), // 2
			new Vector2(203, 190), // 3
			new Vector2(407, 190), // 4
    };

    // The ready hand waits for BONUS symbols, counting at most one per reel. The sequence must
    // start on reel one and run across consecutive reels.
    ReadyHandSymbolType = new int[] { // 出現判斷所需
      (int)MainState_47.SymbolType.BONUS,
    };

    ReadyHandSymbolTypeOfNum = new int[] { // 出現聲音
      (int)MainState_47.SymbolType.BONUS,
    };

    WillShowReadyHandSymbolMaximum = new int[] { // 出現判斷所需
      1,1,1,1,1,
    };

    NeedReelOneReadyHandSymbol = true;
    NeedContinuousReadyHandSymbol = true; // 是否需要連排
    AllWinFreeGameSymbolNum = 5;
    // Three BONUS symbols win the free game, and five is the count for all reels.
    WinFreeGameNum = 3;
    FreeGameSoundIsUp = true;
    // Overlay objects start hidden; FreeSpinState_47 shows them when needed.
    WildObj.SetActive(false);
    CoinObj.SetActive(false);
    FreeGameObj.SetActive(false);
  }

  public override IEnumerator Spin() {
    // Registers the ready-hand handlers before the base spin runs, so READY_HAND events during
    // this spin can toggle column effects.
    SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_RUN, ReadyHandAniRun);
    SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_STOP, ReadyHandAniStop);
    return base.Spin();
  }

  private void ReadyHandAniRun(object[] param = null) {
    ExecuteReelAni(true, param);
  }

  private void ReadyHandAniStop(object[] param = null) {
    ExecuteReelAni(false, param);
  }

  private void ExecuteReelAni(bool show, object[] param) {
    if (param == null)
      return;
    // param[0] is the reel number, used to pick the child named "Column" plus that number under
    // the ready-hand effect layer.
    int reel = (int)param[0];
    Transform _EFFECT = _controller.GetSlotEffect((int)EffectZIndex.READY_HAND).Find("Column" + reel);
    _EFFECT.gameObject.SetActive(show);
  }

  private Transform AddScatterEffectByID(ref List<GameObject> list, int id) {
    Transform _EFFECT = _controller.GetSlotEffect(id).GetChild(0);
    // The clone is named after its effect id so DelayToDeletAnima can tell fly effects from the
    // others.
    GameObject _INIT = this.gameObject.ExAddChild(_EFFECT.gameObject);
    _INIT.name = id.ToString();
    list.Add(_INIT);
    return _INIT.transform;
  }

  public IEnumerator ShowRetriggerAni() {
    Json scatterData = _baseState.GameRunData["scatter"][0][0];
    List<GameObject> useAni = new List<GameObject>();
    // Each scatter position gets two clones: effect 8 at rest and the fly effect moved onto the
    // symbol.
    foreach (var column in scatterData) {
      Vector3 position = GetMcSymbol((int)column.Value).transform.position;
      // 該位置不知道怎麼算出來 我只找到 588,189
      Vector3 targetPosition = new Vector3(588, 189f, position.z);
      AddScatterEffectByID(ref useAni, 8);
      Transform effect = AddScatterEffectByID(ref useAni, FlyEffectID);
      effect.position = position;
      foreach (Transform fly in effect) {
        // Each fly child moves along a 1.5-second path after a 0.5-second delay, so it arrives
        // about 2.0 seconds after the start.
        fly.DOPath(new[] { fly.position, targetPosition }, 1.5f, PathType.CatmullRom, PathMode.Full3D, 10).SetDelay(0.5f);
      }
      SlotController.SlotSoundPool.Play(47131);
    }
    // Returns after 1.7 seconds and starts removal without waiting for it. Removal begins at 1.9
    // seconds with the non-fly clones. Everything else goes at 2.2 seconds, after the fly paths
    // end.
    yield return CoroutineV2.WaitTime(1.7f);
    CoroutineV2.StartCoroutine(DelayToDeletAnima(useAni));  // 慢一點一次刪
  }

  private IEnumerator DelayToDeletAnima(List<GameObject> useAni) {
    SlotController.SlotSoundPool.Play(47132);
    yield return CoroutineV2.WaitTime(0.2f);
    // Only clones not named after the fly id are destroyed in this first pass.
    useAni.Where(x => x.name != FlyEffectID.ToString()).ToList().ForEach(x => { Destroy(x); });
    yield return CoroutineV2.WaitTime(0.3f);
    // Second pass over the whole list, which also covers the fly effects left from the first pass.
    useAni.ForEach(x => { Destroy(x); });
  }
}
