/*
 * Runs the pre-spin check for a custom reel. CheckCanRun waits for the game-run request. When no
 * data came back, it clears the recorded rewards and yields StopRun. Otherwise it applies the
 * server's pay items and records the get and ext_get items as ResourceList and ExResourceList.
 * TypeGame reports MAIN, and the CheckUseFunc override does nothing.
 */
using System.Collections;
using Cyrevio;
using Engine.Resource;
using Engine.Utility;
using System.Collections.Generic;
using Common.Data;
using System;
using System.Linq;
/// <summary>
/// 訂製型轉輪狀態
/// </summary>
public class BaseCustomizeState : BaseState
{
    /// <summary>
    /// 狀態執行
    /// </summary>
    protected enum RunState
    {
        None,
        StopRun,
        SkipRun,
    }


    /// <summary>
    /// 初始化
    /// </summary>
    public BaseCustomizeState()
    {
    }

    /// <summary>
    /// 訂製型轉輪，不會作用於任何遊戲，通常是main。
    /// </summary>
    public override GameType TypeGame
    {
        get
        {
            return GameType.MAIN;
        }
    }

    /// <summary>
    /// 製作型轉輪不原本就紀錄免費連中曲
    /// </summary>
    protected override void CheckUseFunc()
    {
    }

    /// <summary>
    /// 訂製型轉輪先確定是否有取得資源可執行
    /// </summary>
    /// <returns></returns>
    public IEnumerator CheckCanRun()
    {
        // Waits for the request to finish, so GameRunData holds the server reply before the null
        // check reads it.
        yield return GetGameRunData().Single().Start();

        // Null means the server gave nothing for this run. StopRun is yielded as a value, and the
        // caller reads it from the enumerator.
        if (GameRunData == null) {

            //紀錄獲得資源
            ResourceList = null;
            ExResourceList = null;

            //如果沒有資源可獲得就停止
            yield return RunState.StopRun;
        }
        else {

            //加入付出資源
            ResourceManager.AddResourceItemsFromServer(GameRunData["pay"]);

            //紀錄獲得資源
            ResourceList = ResourceManager.GetResoureItemsFromServer(GameRunData["get"]);
            ExResourceList = ResourceManager.GetResoureItemsFromServer(GameRunData["ext_get"]);
        }


    }
}
