/*
 * Runs the main-game round for this slot. It builds a starting board with random stops, sends a
 * spin bet and, in CheckCanRun, registers the server's pool and reward data, spins the reels and
 * works out which reels get a ready-hand slow stop and sound. It scans the flat result in
 * FindSymbolOnRoller and orders it by reel stop in FindReadyHandReel. CheckFreeSpin moves into the
 * free round after a result that awards it, and the StepAction array sets the order in which all
 * these steps run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Audio;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using Engine;
using Engine.Resource;
using EngineU5.Logging;
using EngineU5.NetManagerV2;
using UnityEngine;
using Logger = EngineU5.Logging.Logger;
using Object = UnityEngine.Object;

public class MainState_21 : BaseMainState
{
    /// <summary>
    /// Values start at 1 and count up, so Scatter_A is 2 and Scatter_B is 3; FindReadyHandReel
    /// compares against these numbers.
    /// </summary>
    public enum SymbolType
    {
        JackPot = 1,
        Scatter_A, Scatter_B,
        Bonus_A, Bonus_B,
        Wild, Wild_F,
        SA, SB, SC,
        MA, MB, MC,
        A, K, Q, J,
    }
    #region 參數
public Dictionary<int, List<int>> WildDataByReel = new Dictionary<int, List<int>>();
    public Dictionary<int, int> ScaleDataByIndex = new Dictionary<int, int>();
    public Dictionary<int, int> LineDataByIndex = new Dictionary<int, int>();
#endregion


    #region 屬性
    public Roller_21 _roller
    {
        // The cast throws InvalidCastException if the roller assigned to _rollerType1 is not a
        // Roller_21.
        get { return ((Roller_21)this._rollerType1); }
    }
    #endregion

	#region 設定方法
	protected override void CheckUseFunc()
	{
		this.StepAction = new IEnumerator[]
		{
			this.CheckCanRun(),
			this.StopGetGameRunDataAni(),
			this.ShowChangAniBeforGet(),
			this.ShowResult(),
			this.CheckJp(),
			this.ShowAllRewardWin(),
			this.CheckBigWin(),
			this.ShowChangAniAfterGet(),
            this.CheckFreeSpin(),
			this.CheckGetResoure()
		};
	}
	#endregion

#region 功能方法
    public override IEnumerator GetGameInData()
    {
        Json json = new Json();

        json["reel"] = Json.Parse("[]");
        json["slot"] = Json.Parse("[]");

        for (int i = 1; i <= this._rollerType1.RollerColumnNum; i++)
        {
            // Main-game strips are keyed by the plain column number, unlike the 1000-offset keys
            // the free round uses.
            Json jsonReel = (Json)CSSettingsV3.Slot021.WheelClient[i]["symbol_list"];
            json["reel"].AddItem(jsonReel);

            // 假資料
            json["slot"].AddItem(RandomEx.GetInt(0, jsonReel.Count - 1));
        }

        this.GameInData = json;

        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        // The bet sent with the request is the total bet for this game's setting ID.
        Slot21_SpinRequest request = new Slot21_SpinRequest(this.CommonData.GetTotalBet(this._setting.ID));
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        CasinoResponse result = request.Result;
        if (result.IsValid)
        {
            this.GameRunData = result.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status);
        }
    }

    /// <summary>
    /// 檢查可執行遊戲
    /// </summary>
    protected override IEnumerator CheckCanRun()
    {
        // With no result, the resource lists are cleared and StopRun ends the round before any
        // later step runs.
        if (GameRunData == null)
        {
            this.ResourceList = null;
            this.ExResourceList = null;
            yield return RunState.StopRun;
        }
        else
        {
            if (this.GameRunData["ext_get"] == null)
            {
                // A missing ext_get is replaced with an empty array, so ExResourceList is built
                // from an empty list rather than from a null value.
                this.GameRunData["ext_get"] = Json.Parse("[]");
            }

            // 添加蓄積獎池資料到資源管理
            ResourceManager.AddResourceItemsFromServer(this.GameRunData["pay"]);

            // 中獎獎池資料
            this.ResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(this.GameRunData["get"]);
            this.ExResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(this.GameRunData["ext_get"]);

            // 盤面轉動
            yield return CoroutineV2.Single(this._controller.OnSpin(this)).Start();

            // Scatter positions are counted per reel on the final board and then turned into the
            // per-reel ready-hand map.
            this.ReadyHandData = this.FindSymbolOnRoller(this.RollerBase.RollerData, this.GameRunData["slot"], this._rollerType1.ReadyHandSymbolType);
            this.ReadyHandData = this.FindReadyHandReel(this.ReadyHandData);
        }
    }

    protected Json FindReadyHandReel(Json symbolNumCon)
    {
        Json result = Json.Parse("[]");
        if (symbolNumCon.Count == 0)
        {
            return result;
        }

        // Reels are walked in their stop order, because the ready-hand state for a reel depends on
        // the scatters already shown on reels that stop before it.
        Json jsonReel = this._rollerType1.StopOrderReelAndDelay[0];
        // sumNum is one fewer than the scatters needed to win, so the slow stop starts once just
        // one more is missing.
        int sumNum = this._rollerType1.WinFreeGameNum - 1;

        int nowReel = 0, nowCount = 0;
        bool isFirst = true;
        int soundNum = 1;

        for (int i = 0; i < jsonReel.Count; i++)
        {
            nowReel = (int)jsonReel[i];
            int soundNumMax = GetReelReadyHandSymbolMaxNum(nowReel);

            if (soundNumMax == 0)
            { // 不能take上限格，則不紀錄
                result[nowReel] = null;
                this._rollerType1.ReelStopSound[nowReel] = 0;
                continue;
            }

            if (symbolNumCon.ContainsKey(nowReel))
            {
                //can not take格不看，只計算
                Json jsonSymobolNum = symbolNumCon[nowReel];
                foreach (var v in jsonSymobolNum)
                {
                    // A reel adds at most one to nowCount, because of the break, so nowCount
                    // counts reels holding a scatter rather than scatter symbols.
                    if (Convert.ToInt16(v.Key) == (int)SymbolType.Scatter_A || Convert.ToInt16(v.Key) == (int)SymbolType.Scatter_B)
                    {
                        nowCount += 1;
                        Debug.Log("<color=red>數量= </color>" + nowCount);
                        break;
                    }
                }

                //如果還剩最後一個要刻意慢轉
                if (nowCount + this._rollerType1.EveryReelReadyHandSymbolNotShowTotalNum[nowReel] >= sumNum + 1)
                {
                    if (this._rollerType1.FreeGameSoundIsUp)
                    {
                        this._rollerType1.ReelStopSound[nowReel] = soundNum;
                        soundNum++;
                    }
                    else
                    {
                        this._rollerType1.ReelStopSound[nowReel] = soundNum;
                    }
                }
                else
                {
                    this._rollerType1.ReelStopSound[nowReel] = 0;
                }
            }
            else
            {
                this._rollerType1.ReelStopSound[nowReel] = 0;
            }

            // With WinFreeGameNum 3 and scatters on the first two reels to stop, result is 0 on
            // the second reel, and each reel after it holds the running count, 2.
            if (nowCount >= sumNum && isFirst != false)
            {
                isFirst = false;
                result[nowReel] = 0;
            }
            else if (nowCount >= sumNum && !isFirst)
            {
                result[nowReel] = nowCount;
            }
        }
        return result;
    }

    public Json FindSymbolOnRoller(Json rollerData, Json rollerCon, params int[] smybolId)
    {
        int conCount = rollerCon.Count;
        Json symbolNum = Json.Parse("{}");
        int con;
        for (int i = 0; i < conCount; i++)
        {
            // The flat result is mapped to reels by taking the index modulo 6, so indexes 0, 6 and
            // 12 all land on reel 1.
            int reel = i % 6 + 1;

            con = (int)rollerCon[i];

            // Each requested ID that matches adds one, so the result has the form {reel:
            // {symbolId: count}}, and a reel appears only if it has a match.
            foreach (int sid in smybolId)
            {
                if (con == sid)
                {
                    if (symbolNum[reel].ExIsNull())
                    {
                        symbolNum[reel] = Json.Parse("{}");
                        symbolNum[reel][sid] = 0;
                    }

                    symbolNum[reel][sid] = (int)symbolNum[reel][sid] + 1;
                }
            }
        }

        return symbolNum;
    }

    /// <summary>
    /// 檢測Free場次
    /// </summary>
    protected override IEnumerator CheckFreeSpin()
    {
        if (!this.CheckGetFreeSpinData())
        {
            yield break;
        }

        // free[0] is passed to the scatter animation, and free[1] is passed to OnFreeSpin as an
        // integer.
        this._roller.ShowScatterSymBolAni(GameRunData["free"][0]);

        yield return CoroutineV2.WaitTime(2).Start();

        yield return CoroutineV2.Single(BeforFreeSpinAni()).Start();

        CSAudio.StopMusic();

        yield return CoroutineV2.Single(this._controller.OnFreeSpin((int)GameRunData["free"][1], string.Empty)).Start();

        // Symbol animations are cleared only after OnFreeSpin returns.
        this.RollerBase.RemoveAllSymBolAni();
    }

#endregion
}
