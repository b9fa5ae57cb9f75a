/*
 * Runs the main game of game 8 as a fixed chain of step coroutines fed by one server spin result.
 * Before the results, wild symbols on winning lines show their multiplier one by one, reel by
 * reel. After the results, a bonus symbol in the last column triggers a sweeping effect that
 * converts symbols reel by reel and may replay the chain with the bonus lines as the win.
 * HandleLineFromServer must fill LineDataByIndex before HandleWildFromServer reads it, and
 * Roller_8 reads ScaleDataByIndex to label symbol animations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EngineU5;
using Common.Settings;
using Common.Audio;
//玩法機制程式化註解說明範例
public class MainState_8 : BaseMainState
{
    public enum SymbolType
    {
        JackPot = 1,
        Wild = 2,
        Wild_B = 3,
        Bonus = 4,
        Scatter = 5,
        SS = 6,
        SA = 7,
        SB = 8,
        SC = 9,
        SD = 10,
        A = 11,
        K = 12,
        Q = 13,
        J = 14
    }

    /// <summary>
    /// Rebuilt on each wild reveal: keys are reel numbers 1 to 5, and values are the sorted board
    /// indices of multiplied wilds on that reel.
    /// </summary>
    public Dictionary<int, List<int>> WildDataByReel = new Dictionary<int, List<int>>();//轉輪盤for效果
    /// <summary>
    /// Filled together with WildDataByReel; an index appears only if it lies on a winning line and
    /// its multiplier is not 1.
    /// </summary>
    public Dictionary<int, int> ScaleDataByIndex = new Dictionary<int, int>();//key=index value=scale
    /// <summary>
    /// Acts as a set of board positions taken from the winning lines; the stored value is always 1.
    /// </summary>
    public Dictionary<int, int> LineDataByIndex = new Dictionary<int, int>();//key=index value=1

    protected override void CheckUseFunc()
    {
        StepAction = new[]
        {
            CheckCanRun(),//檢查可否執行
            StopGetGameRunDataAni(),//收到伺服器資料可以停止等待
            ShowChangAniBeforGet(),//會影響遊戲數值的先演
            ShowResult(),//顯示中獎線
            CheckJp(),//必要時演出JP
            ShowAllRewardWin(),//演出得分
            CheckBigWin(),//偵測是否有大獎
            ShowChangAniAfterGet(),//演出大獎或是表演情境
            CheckFreeSpin(),//偵測是否有免費遊戲
            CheckGetResoure()
        };
    }


    public override IEnumerator GetGameInData()
    {
        GameInData = new Json();
        GameInData["reel"] = Json.Parse("[]");
        GameInData["slot"] = Json.Parse("[]");
        //產生進場表演資料
        for (int reelIndex = 1; reelIndex <= _rollerType1.RollerColumnNum; ++reelIndex)
        {
            Json symbols = (Json)CSSettingsV3.Slot008.WheelClient[reelIndex]["symbol_list"];
            GameInData["reel"].AddItem(symbols);
            GameInData["slot"].AddItem(RandomEx.GetInt(0, symbols.Count - 1));
        }
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        // The request carries the current total bet for this slot's ID.
        var request = new Common.Net.Slot8_SpinRequest(CommonData.GetTotalBet(_setting.ID));
        yield return Common.Net.CasinoNet.SendAsync(request);
        var response = request.Result;
        if (response.IsValid)
        {
            GameRunData = response.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, response.Status, string.Empty);
        }
    }

    /// <summary>
    /// A spin counts as paying if any of line, scatter, free or jp is present; bonus alone does not
    /// count.
    /// </summary>
    protected override bool CheckGetMoney()
    {
        if (GameRunData["line"] != null) return true;
        if (GameRunData["scatter"] != null) return true;
        if (GameRunData["free"] != null) return true;
        if (GameRunData["jp"] != null) return true;
        return false;
    }

    //表演變色
    protected override IEnumerator ShowChangAniBeforGet()
    {
        if (!CheckGetMoney())
        {
            if (GameRunData["bonus"] == null)
            {
                yield return RunState.SkipRun;
            }
            else
            {
                // A no-win spin that holds a bonus is not skipped; StepNum is set to 6 so the
                // chain moves on toward the later steps.
                StepNum = 6;
            }
            yield break;
        }

        Json data = GameRunData["wild"];
        if (data == null)
        {
            yield break;
        }

        // The line set must be built first, since HandleWildFromServer keeps only wilds found on a
        // winning line.
        HandleLineFromServer();
        HandleWildFromServer();

        for (int reel = 1; reel <= 5; reel++)//轉軸號碼
        {
            if (!WildDataByReel.ContainsKey(reel))
            {
                continue;
            }
            
            List<int> indexList = WildDataByReel[reel];
            for (int i = 0; i < indexList.Count; i++)
            {
                int index = indexList[i];
                //水果倍數表現
                int scale = ScaleDataByIndex[index];
                SlotController.SlotSoundPool.Play(8133);
                // Each wild's multiplier becomes the animation label, followed by a half-second
                // pause, so reveals play from reel 1 to 5 in ascending index order.
                yield return CoroutineV2.Single(RollerBase.showCurSymbolAni(index, scale.ToString())).Start();
                yield return CoroutineV2.WaitTime(0.5f);
            }
        }
    }
    
    //表演小獎的機關
    protected override IEnumerator ShowChangAniAfterGet()
    {
        // Indices 4, 9, 14 and 19 are the last column of the four rows, since a board index is row
        // × 5 + column; 0 can mean not found because it is never one of them.
        Json checkIndex = Json.Parse("[4,9,14,19]");
        int bonusIndex = 0;//星星
        for (int i = 0; i < checkIndex.Count; i++)
        {
            int tempIndex = (int)checkIndex[i];
            int tempSymbol = (int)GameRunData["slot"][tempIndex];
            if (tempSymbol == (int)SymbolType.Bonus)
            {
                bonusIndex = tempIndex;
                break;
            }
        }

        if (bonusIndex == 0)
        {
            yield break;
        }
        
        RollerBase.RollerMask.SetActive(true);
        RollerBase.ShowSymBolAni(Json.Parse("[" + bonusIndex + "]"));
        
        yield return CoroutineV2.WaitTime(0.5f).Start();
        //change server data
        //設定要轉換的符號
        Dictionary<int, List<int>> changeIdx = new Dictionary<int, List<int>>();
        Json convData = GameRunData["conv"];
        foreach (var con in convData)
        {
            for (int itemCount = 0; itemCount < con.Value.Count; itemCount++)
            {
                int itemIndex = (int)con.Value[itemCount];
                // Board index to reel number: index 13 gives 13 % 5 + 1 = 4.
                int reel = (itemIndex % 5) + 1;
                if (!changeIdx.ContainsKey(reel))
                {
                    changeIdx.Add(reel, new List<int>());
                }
                changeIdx[reel].Add(itemIndex);
            }
        }
        
        // Converted symbols are written into the server data here, but they are redrawn only when
        // the sweep reaches their reel.
        foreach (var con in convData)
        {
            changeSlotData(con.Value, con.Key);
        }
        
        Json runXgoChang = Json.Parse("{6:800,5:200,4:20,3:-150,2:-330,1:-500,0:-800}");//2=>中間
        float needT = 3f;
        float totalX = 1600f;
        // Seconds per unit of x, so the full 1600-unit sweep from 800 to -800 takes 3 s; the first
        // move, 800 to 200, takes 600 × 3 / 1600 = 1.125 s.
        float checkT = needT / totalX;
        
        int nowEffectIndex = 6;
        var effect = _controller.GetSlotEffect(2);
        effect.position = new Vector2((float)runXgoChang[nowEffectIndex], 0.0f);
        effect.GetChild(0).gameObject.SetActive(true);
        
        SlotController.SlotSoundPool.Play(8131);
        while (nowEffectIndex >= 0)
        {
            int runIndex = nowEffectIndex - 1;
            
            float nowX = (float) runXgoChang[nowEffectIndex];
            float runX = (float) runXgoChang[runIndex];

            float totalT = (nowX - runX) * checkT;
            DG.Tweening.Tween moveTween;
            if (nowEffectIndex != 0)
            {
                moveTween = effect.DOMoveX(runX, totalT)
                    .OnComplete(() =>
                    {
                        // Arriving at a position reveals the reel with the same number; the sweep
                        // passes 5 down to 1, and position 0 has no entry, so it returns early.
                        showChange(runIndex, changeIdx);
                    })
                    .SetEase(Ease.Linear);
            }
            else
            {
                moveTween = effect.DOMoveX(runX, totalT)
                    .OnComplete(() =>
                    {
                        // The final move hides the effect instead of revealing a reel and keeps
                        // the default ease.
                        effect.GetChild(0).gameObject.SetActive(false);
                    });
            }

            yield return moveTween.WaitForCompletion();

            nowEffectIndex--;
        }

        Json bonusData = GameRunData["bonus"];
        if (bonusData == null || bonusData.Count == 0)
        {
            yield break;
        }

        // The bonus lines replace the paying lines and bonus is cleared, so the next pass stops
        // before this point. The steps are rebuilt from StepNum 1 to replay the results with them.
        GameRunData["line"] = GameRunData["bonus"]["line"];
        GameRunData["bonus"] = null;
        StepNum = 1;
        CheckUseFunc();
    }

    /// <summary>
    /// Sorts the reel's converted indices, redraws each one, then animates them together; a reel
    /// with no conversions plays no sound.
    /// </summary>
    private void showChange(int reel, Dictionary<int, List<int>> changeIdx)
    {
        if (!changeIdx.ContainsKey(reel))
        {
            return;
        }
        
        SlotController.SlotSoundPool.Play(8132);
        var idxs = changeIdx[reel];
        idxs.Sort();
        var json = Json.Parse("[]");
        for (int i = 0; i < idxs.Count; i++)
        {
            json.AddItem(idxs[i]);
            RollerBase.ReSetSymbolSprit(idxs[i], 0);
        }
        RollerBase.ShowSymBolAni(json);
    }
    
    private void HandleLineFromServer()
    {

        LineDataByIndex = new Dictionary<int, int>();
        if (GameRunData["line"] == null)
        {
            return;
        }
        Json lineData = GameRunData["line"];
        Dictionary<int, int> winIndexItems = new Dictionary<int, int>();
        foreach (var line in lineData)
        {
            // Each line's first element goes through GetNoRepeatKey, whose result is carried into
            // the next line.
            winIndexItems = this.CommonData.GetNoRepeatKey(winIndexItems, line.Value[0]);
        }
            
        foreach (var item in winIndexItems)
        {
            LineDataByIndex.Add(item.Key, 1);
        }
    }

    public void HandleWildFromServer()
    {
        Json wildData = GameRunData["wild"];
        int reel = 0;
        int count = 0;
        WildDataByReel = new Dictionary<int, List<int>>();
        ScaleDataByIndex = new Dictionary<int, int>();
        foreach (var slot in wildData)
        {
            // The key is the multiplier and the value the board indices; multiplier 1 needs no
            // reveal and is skipped.
            count = Convert.ToInt16(slot.Key);
            if (count == 1)
            {
                continue;
            }
            
            Json data = slot.Value;
            foreach (var idx in data)
            {
                if (!LineDataByIndex.ContainsKey((int) idx.Value))
                {
                    continue;
                }
                
                reel = ((int) idx.Value % 5) + 1;
                if (!WildDataByReel.ContainsKey(reel))
                {
                    WildDataByReel.Add(reel, new List<int>());
                }
                WildDataByReel[reel].Add((int) idx.Value);
                // Add throws if the same index appears under two multipliers.
                ScaleDataByIndex.Add((int) idx.Value, count);
            }
        }
        
        foreach (var wildDatas in WildDataByReel)
        {
            wildDatas.Value.Sort();
        }
    }

    protected override IEnumerator CheckFreeSpin()
    {
        Json freeData = GameRunData["free"];
        if (freeData == null)
        {
            yield break;
        }
        
        SlotController.SlotSoundPool.Play(8134);
        RollerBase.RollerMask.SetActive(true);
        // freeData[0] holds the indices to animate, and freeData[1] is the count passed to
        // OnFreeSpin.
        RollerBase.ShowSymBolAni(freeData[0]);
        yield return CoroutineV2.WaitTime(2f).Start();
        
        yield return CoroutineV2.Single(BeforFreeSpinAni()).Start();
        CSAudio.StopMusic();
        // The fade-in is not awaited, so it runs alongside the switch to free spins; it also sets
        // the flag Roller_8 needs to play the fade-out later.
        CoroutineV2.Single(((Roller_8) RollerBase).FadeInAni()).Start();
        yield return CoroutineV2.Single(_controller.OnFreeSpin((int) freeData[1])).Start();
        RollerBase.RemoveAllSymBolAni();
    }
}
