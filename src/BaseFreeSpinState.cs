/*
 * Base state for free-spin rounds: it reports TypeGame as FREESPIN and holds the round counters.
 * CheckCanRun prepares each spin. It resets the per-spin win and stops when there is no game-run
 * data. Otherwise it records the rewarded items, adds them to the main game through the
 * controller, waits for the controller's spin routine and then finds the ready-hand reels.
 * CheckRunState turns the resulting RunState into the next StepNum index into StepAction.
 */
using System.Collections;
using UnityEngine;
using Engine.Resource;

/// <summary>
/// Slot 基本免費轉輪狀態
/// </summary>
public abstract class BaseFreeSpinState : BaseMainState
{

    protected BaseFreeSpinState()
    {
    }

    /// <summary>
    /// TypeGame
    /// </summary>
    public override GameType TypeGame
    {
        get { return GameType.FREESPIN; }
    }

    /// <summary>
    /// 是否蒐集遊戲
    /// </summary>
    public bool IsCollectGame { get; set; }

    /// <summary>
    /// 免費次數
    /// </summary>
    public int SpinRound { get; set; }

    /// <summary>
    /// FreeSpin 總次數
    /// </summary>
    public int SpinMaxRound { get; set; }

    /// <summary>
    /// FreeSpin 的免費次數限制
    /// </summary>
    public int SpinLimitRound { get; protected set; }

    /// <summary>
    /// 檢查運行狀態
    /// </summary>
    /// <param name="check"></param>
    protected override void CheckRunState(RunState check)
    {
        // None moves on one step. SkipRun and StopRun both set StepNum to StepAction.Length, one
        // past the last index. ReSpinRun sets it to the last index; with five steps, StepNum
        // becomes 4.
        switch (check)
        {
            case RunState.None:
                StepNum += 1;
                break;
            case RunState.SkipRun:
                StepNum = StepAction.Length;
                break;
            case RunState.StopRun:
                StepNum = StepAction.Length;
                break;
            case RunState.ReSpinRun:
                StepNum = (StepAction.Length - 1);
                break;
        }
    }

    /// <summary>
    /// 檢查是否可以執行
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator CheckCanRun()
    {
        // Reset before the data check, so a spin that stops here leaves the per-spin win at zero.
        OneSpinWinMoney = 0;
        if (GameRunData == null) {

            ResourceList = null;

            yield return RunState.StopRun;
        }
        else {

            //多補確認使用者突然遊戲退出
            if (GameRunData["get"] == null)
                GameRunData["get"] = Json.Parse("[]");
            // Like the get entry above it, a missing ext_get is replaced with an empty JSON array,
            // so the conversion below receives an array instead of null.
            if (GameRunData["ext_get"] == null)
                GameRunData["ext_get"] = Json.Parse("[]");

            //紀錄獲得資源
            ResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(GameRunData["get"]);
            ExResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(GameRunData["ext_get"]);

            //加上銀行資源
            _controller.AddResourceToMain(ResourceList);
            _controller.AddExResourceToMain(ExResourceList);

            //身上資料
            yield return _controller.OnSpin(this).Single().Start();

            //尋找聽牌
            ReadyHandData = this.CommonData.FindSymbolOnRoller(RollerBase.RollerData, GameRunData["slot"], _rollerType1.ReadyHandSymbolType);
            // The symbols found on the reels for the slot result are narrowed by
            // FindReadyHandReel, and that result replaces the raw list.
            ReadyHandData = FindReadyHandReel(ReadyHandData);
        }
    }

}
