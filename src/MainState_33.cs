/*
 * Runs a paid base-game spin of slot 33 as a chain of coroutine steps. GetGameRunData sends the
 * total bet and stores the server result. CheckCanRun then builds client reel strips from the
 * three wheel sets prepared by setWheelClient, resets the roller's multiplier and jackpot display
 * state, registers paid and won resources and works out the ready-hand reels. The later steps play
 * result sounds, show wins and the jackpot, and start free spins when the server awards them. The
 * multiplier container is moved out of view during those displays and returned to the origin after
 * free spins. GetGameInData calls setWheelClient before any wheel is built.
 */
using Common.Audio;
using Common.Net;
using Common.Net.Internal;
using DG.Tweening;
using Engine;
using Engine.Resource;
using Prime31;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class MainState_33 : BaseMainState
{
    /// <summary>
    /// Symbol ids on the reels. The unassigned members count up from SA, so SB is 5 and so on up to
    /// Jp at 13; setWheelClient puts SA to SD (4 to 7) where the strips list SS (1).
    /// </summary>
    public enum SymbolType
    {
        SS = 1,
        Scatter = 2,
        Wild = 3,
        SA = 4,
        SB,
        SC,
        SD,
        A,
        K,
        Q,
        J,
        Num10,
        Jp
    }

    /// <summary>
    /// Strip variants read at wheel index - 4. In the normal game firstWheel feeds column 1 and
    /// normalWheel the other columns; when fm is 1, featureWheel feeds every column.
    /// </summary>
    private Json[] firstWheel;
    private Json[] normalWheel;
    private Json[] featureWheel;
    private bool bFeature;
    /// <summary>
    /// Typed view of the base roller; the cast throws InvalidCastException if the roller is not a
    /// Roller_33.
    /// </summary>
    protected Roller_33 _SpinRoller => (Roller_33)_rollerType1;

    protected override void CheckUseFunc()
    {
        // Base-game step order; compared with the free-spin state, it ends with the free-spin
        // trigger and resource steps instead of a retrigger check.
        StepAction = new IEnumerator[] {CheckCanRun(),    
            StopGetGameRunDataAni(),
            ShowChangAniBeforGet(),   
            ShowResult(),                  
            ShowAllRewardWin(),
            CheckJp(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckFreeSpin(),
            CheckGetResoure()
        };
    }

    protected override IEnumerator CheckCanRun()
    {   
        // A failed request leaves GameRunData unset; both reward lists are cleared and the step
        // yields StopRun.
        if (GameRunData == null)
        {
            ResourceList = null;
            ExResourceList = null;
            yield return BaseMainState.RunState.StopRun;
            yield break;
        }

        // Only ext_get gets an empty-array default; get and pay are used as received.
        if (GameRunData["ext_get"] == null)
        {
            GameRunData["ext_get"] = Json.Parse("[]");
        }
        // bFeature has to be set before GetGameInDataWheel, which uses it to choose the feature
        // strips over the first and normal ones.
        bFeature = (int)GameRunData["fm"] == 1;
        GetGameInDataWheel((int)GameRunData["c"]);
        _SpinRoller.ReSetData(GameInData);
        _SpinRoller.ResetMultIndex();
        _SpinRoller.allMultsAniList = new Dictionary<int, string>();
        _SpinRoller.allMultAniObj.ExRemoveAllChildren();
        _SpinRoller.allMultAniObj.transform.localPosition = new Vector3(10000f, 10000f, 0f);
        _SpinRoller.bShowAllWinMultAni = false;
        // Also clears bWaitAni, which the free-spin state leaves alone.
        _SpinRoller.bWaitAni = false;

        // A truthy jp forces jg to 32 before jackpot display data is picked; CheckJp reads the
        // same jp field as an amount.
        if ((bool)GameRunData["jp"])
        {
            GameRunData["jg"] = 32;
        }
        _SpinRoller.GetRandomJp((int)GameRunData["jg"], GameType.MAIN);
        // Each wild array value is passed to setMultIndex together with its parsed string key; a
        // non-numeric key makes int.Parse throw.
        if ((bool)GameRunData["wild"])
        {
            foreach (KeyValuePair<string, Json> keyValuePair in GameRunData["wild"])
            {
                for (int j = 0; j < keyValuePair.Value.Count; j++)
                {
                    _SpinRoller.setMultIndex((int)keyValuePair.Value[j], int.Parse(keyValuePair.Key));
                }
            }
        }

        // Paid resources are registered first, then the won lists from get and ext_get are read.
        ResourceManager.AddResourceItemsFromServer(GameRunData["pay"]);
        ResourceList = ResourceManager.GetResoureItemsFromServer(GameRunData["get"]);
        ExResourceList = ResourceManager.GetResoureItemsFromServer(GameRunData["ext_get"]);
        yield return CoroutineV2.Single(_controller.OnSpin(this)).Start();

        // Ready-hand data is computed once the controller's spin coroutine completes, from the
        // server's slot grid.
        ReadyHandData = FindSymbolOnRoller33(RollerBase.RollerData, GameRunData["slot"], _rollerType1.ReadyHandSymbolType);
        ReadyHandData = FindReadyHandReel33(ReadyHandData);
    }

    public override IEnumerator GetGameInData()
    {
        setWheelClient();
        GetGameInDataWheel();
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        // The request carries this slot's total bet; on failure an error message is shown and
        // GameRunData is not assigned.
        Slot33_SpinRequest request = new Slot33_SpinRequest(CommonData.GetTotalBet(_setting.ID));
        request = new Slot33_SpinRequest(CommonData.GetTotalBet(_setting.ID));
        yield return NetManager.SendAsync(request);
        CasinoResponse result = request.Result;
        if (result.IsValid)
        {
            GameRunData = result.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status);
        }
        yield break;
    }

    /// <summary>
    /// Builds firstWheel from WheelClient[1], normalWheel from WheelClient[11] and featureWheel
    /// from WheelClient[1001], four copies each. Copy i replaces every "1" entry with 1 + i + 3 and
    /// keeps the others; copy 3, for example, holds 7 wherever the list holds 1.
    /// </summary>
    public void setWheelClient()
    {
        firstWheel = new Json[4];
        normalWheel = new Json[4];
        featureWheel = new Json[4];
        Json count = (Json)Common.Settings.CSSettingsV3.Slot033.WheelClient[1]["symbol_list"];

        for (int i = 0; i < 4; i++)
        {
            featureWheel[i] = new Json();
            normalWheel[i] = new Json();
            firstWheel[i] = new Json();
        }

		for (int j = 0; j < count.Count;j++)
		{
            for (int i = 0; i < 4; i++)
            {
                if ((string)count[j] != "1")
                {
                    firstWheel[i].AddItem(count[j]);
                }
                else
                {
                    firstWheel[i].AddItem((int)count[j] + i+3);
                }
            }
        }
		count = (Json)Common.Settings.CSSettingsV3.Slot033.WheelClient[11]["symbol_list"];
		for (int j = 0; j < count.Count;j++)
		{
			for (int i = 0; i < 4; i++) 
			{
				if((string)count[j] != "1")
				{
					normalWheel[i].AddItem (count[j]);
				}
				else
				{
					normalWheel[i].AddItem((int)count[j] + i+3);
				}
			}
		}

		count = (Json)Common.Settings.CSSettingsV3.Slot033.WheelClient[1001]["symbol_list"];
		for (int j = 0; j < count.Count;j++)
		{
			for (int i = 0; i < 4; i++) 
			{
				if((string)count[j] != "1")
				{
					featureWheel[i].AddItem (count[j]);
				}
				else
				{
					featureWheel[i].AddItem((int)count[j] + i+3);
				}
			}
		}
    }

    /// <summary>
    /// Chooses a strip for each column: featureWheel[index - 4] for all columns when bFeature,
    /// otherwise firstWheel for column 1 and normalWheel for the rest. An index of 0 means a random
    /// pick via RandomEx.GetInt(4, 7), and any value outside 4 to 7 throws on the array access.
    /// Each column also gets a random start slot from 0 to Count - 1.
    /// </summary>
    private void GetGameInDataWheel(int index = 0)
	{
        if (index == 0)
        {
            index = RandomEx.GetInt(4, 7);
        }

        Json json = new Json();
        json["reel"] = Json.Parse("[]");
        json["slot"] = Json.Parse("[]");
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            Json item=null;
            if (bFeature)
            {
                item = featureWheel[index - 4];
            }
			else 
			{
				if(i==1)
				{
					item = firstWheel[index-4];
				}
				else
					item =normalWheel[index-4] ;
			}
            json["reel"].AddItem(item);
            json["slot"].AddItem(RandomEx.GetInt(0, item.Count - 1));
        }
        GameInData = json;
    }

	/// <summary>
	/// Builds a reel-to-symbol-to-count map from the flat grid, with the reel taken as i % 5 + 1;
	/// entry 12, for example, counts toward reel 3. Reels with no wanted symbol are left out.
	/// </summary>
	public Json FindSymbolOnRoller33(Json rollerData, Json rollerCon, int[] smybolId)
	{
		int count = rollerCon.Count;

		Json json = Json.Parse("{}");
		for (int i = 0; i < count; i++)
		{
			int reelIndex = i % 5 + 1;
			int item = (int)rollerCon[i];
			foreach (int num4 in smybolId)
			{
				if (item == num4)
				{
					if (json[reelIndex].ExIsNull())
					{
						json[reelIndex] = Json.Parse("{}");
						json[reelIndex][num4] = 0;
					}
					Json json2 = json[reelIndex];
					int position = num4;
					int num5 = (int)json2[position] + 1;
					json2[position] = num5;
				}
			}
		}
		return json;
	}

	/// <summary>
	/// Sets a stop sound index and a ready-hand entry for each reel, walking the reels in the first
	/// stop order and keeping a weighted running total of symbols across them. With WinFreeGameNum
	/// 3, if the total reaches 2 on the second reel stopped, that reel gets entry 0 and later reels
	/// get entries; a reel gets a stop sound once the total plus its hidden count reaches 3.
	/// </summary>
	public Json FindReadyHandReel33(Json symbolNumCon)
	{
		Json json = Json.Parse("[]");
		if (symbolNumCon.Count == 0)
		{
			return json;
		}
        Json reelOrder = _rollerType1.StopOrderReelAndDelay[0];
        int num = _rollerType1.WinFreeGameNum - 1;
        int num2 = 0;
        int num3 = 0;
        bool flag = true;
        int num4 = 1;
		for (int i = 0; i < reelOrder.Count; i++)
		{
			num2 = (int)reelOrder[i];
            int reelReadyHandSymbolMaxNum = GetReelReadyHandSymbolMaxNum(num2);
			// Reels that can't show the symbol get a null entry, sound 0 and no contribution to
			// the total.
			if (reelReadyHandSymbolMaxNum == 0)
			{
                json[num2] = null;
                _rollerType1.ReelStopSound[num2] = 0;
			}
			else
			{
				if (symbolNumCon.ContainsKey(num2))
				{
					Json json2 = symbolNumCon[num2];
					foreach (KeyValuePair<string, Json> keyValuePair in json2)
					{
                        for (int k = 0; k < _rollerType1.ReadyHandSymbolType.Length; k++)
                        {
                            if (Convert.ToInt16(keyValuePair.Key) == _rollerType1.ReadyHandSymbolType[k])
                            {
                                num3 += (int)keyValuePair.Value * _rollerType1.ReadyHandSymbolTypeOfNum[k];
                            }
                        }
					}
                    if (num3 + _rollerType1.EveryReelReadyHandSymbolNotShowTotalNum[num2] >= num + 1)
					{
						// With FreeGameSoundIsUp, qualifying reels take sound indices 1, 2, 3 in
						// stop order; otherwise each takes 1.
						if (_rollerType1.FreeGameSoundIsUp)
						{
                            _rollerType1.ReelStopSound[num2] = num4;
							num4++;
						}
						else
						{
                            _rollerType1.ReelStopSound[num2] = num4;
						}
					}
					else
					{
                        _rollerType1.ReelStopSound[num2] = 0;
					}
				}
				else
				{
                    _rollerType1.ReelStopSound[num2] = 0;
				}
				// Only the first reel to reach the threshold gets entry 0; flag then routes later
				// reels to the branch below.
				if (num3 >= num && flag != false)
				{
					flag = false;
					json[num2] = 0;
				}
				else if (num3 >= num && !flag)
				{
					// An index above 5 copies the entry five reels back, and a lower index stores
					// the current running total.
					if (num2 > 10)
					{
						json[num2] = json[num2 - 10];
					}
					if (num2 > 5)
					{
						json[num2] = json[num2 - 5];
					}
					else
					{
						json[num2] = num3;
					}
				}
			}
		}
		return json;
	}

    /// <summary>
    /// Skips the step when jp is null; otherwise it reads jp as the jackpot amount.
    /// </summary>
    protected override IEnumerator CheckJp()
    {
        Json jpData = GameRunData["jp"];
        if (jpData == null)
        {
            yield break;
        }
        // The symbol animation is not awaited and runs through the one-second wait and the
        // controller's jackpot coroutine.
        CoroutineV2.Single(_SpinRoller.showJpSymbolAni()).Start();
        RollerBase.RollerMask.SetActive(true);

        yield return CoroutineV2.WaitTime(1f).Start();
        yield return CoroutineV2.Single(_controller.OnJackpot(5, (double)jpData, this)).Start();
        // The amount is added to the spin win after the jackpot coroutine finishes.
        JoinWinMoney((double)jpData);
    }

    /// <summary>
    /// In auto mode or when there is a jackpot, it hides the multiplier container and shows no win
    /// cycle. Otherwise line wins come before ways, and a scatter-only result goes through the line
    /// display with a null line list. The display is started as a coroutine tied to this state and
    /// isn't awaited.
    /// </summary>
    protected override void CheckNoAutoToRewardWin()
    {
        if ((int)_controller.IsAutoMode != 0 || (bool)GameRunData["jp"])
        {
            _SpinRoller.allMultAniObj.transform.localPosition = new Vector3(10000f, 10000f, 0f);
            return;
        }
        if (GameRunData["line"] != null)
        {
            CoroutineV2.Single(ShowLineScatterWin(GameRunData["line"], GameRunData["scatter"], true)).Start(this);

        }
        else if (GameRunData["way"] != null)
        {
            CoroutineV2.Single(ShowWayScatterWin(GameRunData["way"], GameRunData["scatter"], true)).Start(this);
        }
        else if (GameRunData["scatter"] != null)
        {
            CoroutineV2.Single(ShowLineScatterWin(GameRunData["line"], GameRunData["scatter"], true)).Start(this);
        }
    }

    /// <summary>
    /// Plays the free-spin sound for two seconds when free spins were won, otherwise the bonus
    /// sound when a bonus was won, otherwise the roller's no-win wait; free spins take priority
    /// over the bonus.
    /// </summary>
    protected override IEnumerator ShowResult()
    {
        if (_setting.IsHaveFreeSpin && CheckGetFreeSpinData())
        {
            int soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.OnFreeSpin);
            SlotController.SlotSoundPool.Play(soundId);
            yield return CoroutineV2.WaitTime(2).Start();
            SlotController.SlotSoundPool.Stop(soundId);
        }
        else if (_setting.IsHaveBonusGame && CheckGetBonusData())
        {
            int soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.OnBonus);
            SlotController.SlotSoundPool.Play(soundId);
            yield return CoroutineV2.WaitTime(2).Start();
            SlotController.SlotSoundPool.Stop(soundId);
        }
        else
        {
            yield return CoroutineV2.Single(RollerBase.NoRewardResultWait()).Start();
        }
        // Symbol animations are cleared whichever branch ran.
        RollerBase.RemoveAllSymBolAni();
    }

    /// <summary>
    /// Turns on the roller's multiplier animation for the full-win display; CheckCanRun turns it
    /// off at the next spin.
    /// </summary>
    protected override IEnumerator ShowAllRewardWin()
    {
        _SpinRoller.bShowAllWinMultAni = true;
        yield return CoroutineV2.Single(base.ShowAllRewardWin()).Start();
    }

    /// <summary>
    /// Unlike the free-spin state, it removes symbol animations only after the controller's
    /// free-spin coroutine returns, and then brings the multiplier container back to the origin.
    /// </summary>
    protected override IEnumerator CheckFreeSpin()
    {
        if (!CheckGetFreeSpinData())
        {
            yield break;
        }
        Json freeData = GameRunData["free"];
        RollerBase.RollerMask.SetActive(true);
        // The multiplier container is hidden while the trigger symbols from free[0] animate;
        // free[1] gives the number of spins.
        _SpinRoller.allMultAniObj.transform.localPosition = new Vector3(10000f, 10000f, 0f);
        RollerBase.ShowSymBolAni(freeData[0]);
        yield return CoroutineV2.WaitTime(2f).Start();
        yield return CoroutineV2.Single(BeforFreeSpinAni()).Start();
        CSAudio.StopMusic();
        yield return CoroutineV2.Single(_controller.OnFreeSpin((int)freeData[1], string.Empty)).Start();
        RollerBase.RemoveAllSymBolAni();
        _SpinRoller.allMultAniObj.transform.localPosition = Vector3.zero;
    }
}
