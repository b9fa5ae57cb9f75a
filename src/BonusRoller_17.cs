/*
 * Runs the bonus round on a 4-row by 5-column reel grid. RunBonus plays one spin per entry in the
 * result list and merges each round's landed symbols into a shared 20-cell grid (SlotDatas), so
 * cells filled earlier stay filled. Each spin starts the reels with a stagger, stops them on the
 * grid and animates only the cells that were new that round. After the last round,
 * ShowCurHatGetMoney walks the grid, turns each filled cell into Bet times that symbol's
 * configured multiple, and adds it to Num. SetData must run first, because it sets Bet, the reels
 * and the multiplier labels.
 */
using DG.Tweening;
using HeavyDutyInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class BonusRoller_17 : RollerType1
{
    private enum SlotType
    {
        MAIN,
        FREE_SPIN
    }

    [Comment("金額的文字", CommentType.Info, 0)]
    public Text MoneyText;
    [Comment("場次的文字", CommentType.Info, 0)]
    public Text SpinText;

    [Comment("用來跑結果特效", CommentType.Info, 0)]
    public GameObject EffectsContent;

    [Comment("放閃錢的特效", CommentType.Info, 0)]
    public GameObject MoneyAniContent;

    /// <summary>
    /// Running bonus total. ShowCurHatGetMoney resets it and adds to it, showNumTx tweens it, and
    /// GetTotalMoney returns it.
    /// </summary>
    private double Num = 0;

    /// <summary>
    /// Cell indices that changed in the current round. TurnResultDatas rebuilds it each round, and
    /// ShowSymbolAni reads it to animate only those cells.
    /// </summary>
    private Json ShowAniJson;
    /// <summary>
    /// Accumulated grid of 20 cells, indexed 0..19. Each value is the symbol id in that cell, or 0
    /// if the cell is empty.
    /// </summary>
    private Json SlotDatas;
    private int[] wildSymbolAry;

    /// <summary>
    /// Multiplier labels indexed by symbol id minus 1. Entries 0..16 are empty strings, and entries
    /// 17..29 hold the value followed by "*".
    /// </summary>
    private Json _multipleDatas;

    public float LightRunningTime;
    private int EffectID;
    /// <summary>
    /// Total bet, read once in SetData. GetMoney multiplies it by a symbol's configured multiple.
    /// </summary>
    private double Bet;

    protected override void SetParams()
    {
        RollerRowNum = 4;
        RollerColumnNum = 5;

        maskXY = new Vector2(0, -27);

        SymbolContentWH = new Vector2[] {
            new Vector2(198, 142),
            new Vector2(198, 142),
            new Vector2(198, 142),
            new Vector2(198, 142),
            new Vector2(198, 142)
        };
        SymbolWH = new Vector2[] {
            new Vector2(198, 142),
            new Vector2(198, 142),
            new Vector2(198, 142),
            new Vector2(198, 142),
            new Vector2(198, 142)
        };
        SymbolContentSpaceXY = new Vector3[] {
            new Vector2(0, 153),
            new Vector2(0, 153),
            new Vector2(0, 153),
            new Vector2(0, 153),
            new Vector2(0, 153)
        };
        ReelXY = new Vector3[] {
            new Vector2(-450, 230),
            new Vector2(-223, 230),
            new Vector2(0, 230),
            new Vector2(223, 230),
            new Vector2(450, 230)
        };
    }
    /// <summary>
    /// IsInit guards against running setup twice. With data, initData[0] supplies the symbol
    /// sprites and initData[1] supplies "reel" and "slot". The labels are built before SetRoller so
    /// that CreateSymbol can hand them to every symbol.
    /// </summary>
    public override void SetData(params object[] initData)
    {
        if (IsInit)
        {
            return;
        }
        Bet = SlotController.CommonData.GetTotalBet(_setting.ID);
        if (initData.Length > 0)
        {
            AddSymbolObj(((BaseSlotSetting)initData[0]).SourceMainSymbol);
            Json data = (Json)initData[1];
            RollerData = data["reel"];
            RollerRow1 = data["slot"];
            _multipleDatas = BuildSymbolStr();
            SetRoller();
        }
        else
        {
            TestCode();
        }
        IsInit = true;
    }

    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = (GameObject)Resources.Load("Slot/UI/Reel/McReelType_1");
        mcSymbolPrefab = (GameObject)Resources.Load("Slot/UI/Symbol/McSymbolType_3");
    }

    protected override void CreateSymbol(int layer, int reelIndex, ReelBase mcReelType)
    {
        // Each reel holds two symbols more than the visible rows, so 6 per reel.
        int needNum = RollerRowNum + 2;
        List<int> firstReel = mcReelType.GetFirstCreat(needNum);
        for (int j = 1; j <= needNum; j++)
        {
            GameObject symbolObj = mcReelType.AllSymbol.ExAddChild(mcSymbolPrefab);
            SymbolType3 symbol = symbolObj.GetComponent<SymbolType3>();
            symbol.SetStringData(_multipleDatas);
            // Keys run row-major across the 5 columns. For reel 1, j=1 gives -5 and j=2 gives 0.
            // For reel 5, j=5 gives 19 and j=6 gives 24. Only j=2..5 therefore land on the grid
            // keys 0..19 that SlotDatas uses.
            int keyValue = (j - 1) * RollerColumnNum + (reelIndex - 1) - RollerColumnNum;
            symbol.SetIniData(_setting.ID, j, keyValue, layer, SymbolTypeInLayer, Symbols, SymbolTypeWithWH);
            mcReelType.SymbolDicInRoller.Add(keyValue, symbolObj);
            mcReelType.SymbolDicInReelByInRollerIndex.Add(j, keyValue);
            symbol.SetPosData(SymbolContentSpaceXY[(reelIndex - 1)], SymbolWH[(reelIndex - 1)], SymbolContentWH[(reelIndex - 1)], SymbolType1.dir.D);
            // Takes sprites from the front of the reel's starting strip, one per created symbol in
            // top-to-bottom order.
            symbol.SetSprite(symbol.Mg, firstReel.ExRemoveAt(0));
        }
    }
    /// <summary>
    /// Builds the 30 label strings. Index i is read as symbol id i+1 by showCurSymbolAni, so only
    /// ids 18 to 30 show a multiplier text.
    /// </summary>
    private Json BuildSymbolStr()
    {
        Json data = Json.Parse("[]");
        string ohms = string.Empty;
        for (int i = 0; i < 30; i++)
        {
            if (i<17)
            {
                data[i] = (Json)ohms;
            }
            else { 
                double drx = Getmultiple(i); 
                ohms = string.Format("{0}*", drx);
                data[i] = (Json)ohms;
            }
        }
        return data;
    }

    /// <summary>
    /// Money for label index idx. For example, a multiple of 2 with a Bet of 100 gives 200.
    /// </summary>
    private double GetMoney(int idx) { return (double)(Getmultiple(idx) * Bet); }
    private double Getmultiple(int idx)
    {
        // The multiple for index idx comes from the fixed config value at key 1184 + idx for this
        // slot.
        return (double)Common.Settings.CSSettingsV3.SlotFixedBvalue(_setting.ID, 1184 + idx);
    }
    /// <summary>
    /// One round: spin, wait the minimum run time, stop on the accumulated grid, then animate the
    /// cells that were new.
    /// </summary>
    private IEnumerator Run(Json result)
    {
        yield return Spin().Single().Start();
        yield return CoroutineV2.WaitTime(SpinSettingParam.CanStopRunTime).Start();
        yield return Stop(result).Single().Start();
        yield return ShowSymbolAni(ShowAniJson).Single().Start();
    }
    public override IEnumerator InitialUI()
    {
        // Stops every coroutine tied to the state, this roller and the reels, then hides the mask
        // and clears symbol animations left from an earlier run.
        CoroutineV2.StopCoroutinesBy(_baseState, true);
        CoroutineV2.StopCoroutinesBy(this, true);
        CoroutineV2.StopCoroutinesBy(AllReelObj, true);
        RollerMask.SetActive(false);
        RemoveAllSymBolAni();
        RemoveAniInSymbol();
        yield break;
    }
    public IEnumerator RunBonus(Json result)
    {

        yield return CoroutineV2.Single(InitialUI()).Start();
        SlotDatas = Json.Parse("[]");
        int SpinNum = 1;
        MoneyText.text = string.Empty;
        SetSpinText(SpinNum);
        // Starts all 20 cells empty (0) before the first round is merged.
        for (int slotIndex = 0; slotIndex < 20; slotIndex++)
        {
            SlotDatas[slotIndex] = (Json)0;
        }
        for (int i = 0; i < result.Count; i++)
        {
            // Merges this round into the running grid. The whole grid, not just the new cells,
            // becomes the stop result for the spin.
            SlotDatas = TurnResultDatas(SlotDatas, result[i]);
            yield return CoroutineV2.Single(Run(SlotDatas));
            // On every round except the last, the spin counter goes up. The last round shows the
            // fixed text 22012 instead of a count.
            if (SpinNum < result.Count)
            {
                SpinNum++;
                SetSpinText(SpinNum);

            }
            else
            {
                SpinText.text = Common.Settings.CSSettingsV3.String.Get(22012);
            }
            // The money tally runs once, after the final round's spin.
            if (i == result.Count - 1)
            {
                yield return CoroutineV2.Single(ShowCurHatGetMoney());
            }
        }
    }
    private void SetSpinText(int t) {
        // Shows the remaining spins as the config value 1092 minus t. If that value were 3, round
        // 1 would show 2.
        SpinText.text = string.Format(Common.Settings.CSSettingsV3.String.Get(22011), (int)Common.Settings.CSSettingsV3.SlotFixedBvalue(_setting.ID, 1092) - t);
    }
    /// <summary>
    /// data maps a symbol id (as a string key) to an array of cell indices. For example,
    /// {"18":[3,7]} sets cells 3 and 7 to 18 and leaves ShowAniJson as [3,7]. An empty round leaves
    /// the grid unchanged and ShowAniJson empty. SlotData is changed in place and returned.
    /// </summary>
    private Json TurnResultDatas(Json SlotData,Json data)
    {
        ShowAniJson = Json.Parse("[]");

        if (!string.IsNullOrEmpty((string)data))
        {
            foreach (var child in data)
            {
                for (int i = 0; i < child.Value.Count; i++)
                {
                    int idx = (int)child.Value[i];
                    ShowAniJson.AddItem((Json)idx);
                    SlotData[idx]=(Json)Convert.ToInt16(child.Key);
                }
            }
        }
        return SlotData;
    }
    public override IEnumerator Stop(Json results, Json readyHand = null)
    {
        SetRollerStopParam(results);
        Json orderReels = new Json();
        Json delays = new Json();

        // Reels stop in order 1..5, with delays of 0, 0.2, 0.4, 0.6 and 0.8 seconds.
        for (int i = 0; i < RollerColumnNum; i++)
        {
            orderReels[i] = (Json)(i + 1);
            delays[i] = (Json)(i * 0.2f);
        }
        List<int> needCheckStopIndex = new List<int>();
        for (int i = 0; i < RollerColumnNum; i++)
        {
            // Every reel's stop is started without waiting. The single wait that follows is on
            // CheckReelAllStop.
            DelayToStop(i, orderReels, delays, needCheckStopIndex).Single().Start();
        }
        yield return CheckReelAllStop(orderReels).Single().Start();
    }

    public override IEnumerator Spin()
    {
        IsRunAni = true;
        for (int reelIndex = 1; reelIndex <= ReelDic.Count; reelIndex++)
        {
            ReelBase reel = GetReelType(reelIndex);
            reel.RunAni(SpinSettingParam);
            // Waits 0.2 seconds between reel starts but not after the last reel, so five reels
            // take 0.8 seconds to all be running.
            if (reelIndex != ReelDic.Count)
            {
                yield return new WaitForSeconds(0.2f);
            }
        }
        yield break;
    }
    private IEnumerator ShowSymbolAni(Json indexCon)
    {
        yield return new WaitForSeconds(0.1f);
        int length = indexCon.Count;
        // Rounds with no new cells skip the sound and both animation passes.
        if (length == 0)
        {
            yield break;
        }
        SlotController.SlotSoundPool.Play(17136);
        foreach (var child in indexCon)
        {
            // The cells' effect clones are started together and not awaited. The fixed 1 second
            // wait below gives them time before the award animation looks them up.
            CoroutineV2.StartCoroutine(showCurSymbolAni((int)child.Value));
        }
        yield return new WaitForSeconds(1f);
        foreach (var child in indexCon)
        {
            ShowGetAwardAni((int)child.Value);
        }
    }
    /// <summary>
    /// Only acts on cells whose main graphic is still visible, and hides that graphic. When extraID
    /// is 0, the symbol id comes from SlotDatas. An existing animation of the same effect type is
    /// moved to AllSymbolAniObj and reused. One of a different type is cleared, and a new clone is
    /// made.
    /// </summary>
    public override IEnumerator showCurSymbolAni(int idx, string effectType = "1", int extraID = 0)
    {
        if (SlotDatas != null)
        {
            GameObject obj = GetMcSymbol(idx);
            SymbolType3 symbol = obj.GetComponent<SymbolType3>();
            if (symbol.Mg.activeInHierarchy)
            {
                symbol.SetMgShow(false);
                int symbolID;
                if (extraID == 0)
                {
                    symbolID = (int)SlotDatas[idx];
                }
                else
                {
                    symbolID = extraID;
                }
                if (symbol.Ani.activeInHierarchy)
                {
                    symbol.Ani.SetActive(false);
                    // The effect type is read back from the child's name, which was built as
                    // aniName + idx + "_" + type.
                    int type = Convert.ToInt16(symbol.Ani.transform.GetChild(0).name.Replace(SymbolType1.aniName + idx + "_", ""));
                    if (Convert.ToInt16(effectType) == type)
                    {
                        symbol.Ani.transform.GetChild(0).SetParent(AllSymbolAniObj.transform);
                        yield break;
                    }
                    else
                    {
                        symbol.Ani.ExRemoveAllChildren();
                    }
                }
                obj = CloneSymbolEffect(AllSymbolAniObj, symbolID, symbol.iniPos, effectType);
                if (obj != null)
                {
                    // This name is what ShowGetAwardAni and ShowCurHatGetMoney search for with the
                    // "_1" suffix. With the default effectType, they find this clone.
                    obj.name = SymbolType1.aniName + idx.ToString() + "_" + effectType;
                    // Fills the effect's text with the multiplier label for this symbol id.
                    obj.transform.GetChild(0).GetChild(0).transform.GetComponentInChildren<Text>().text = (string)_multipleDatas[symbolID - 1];
                }
            }
        }
    }
    /// <summary>
    /// Plays the award animation on the clone named for cell idx and effect type "1".
    /// </summary>
    private void ShowGetAwardAni(int idx)
    {
        if (SlotDatas == null)
        {
            return;
        }
        AllSymbolAniObj.transform.Find(SymbolType1.aniName + idx + "_1").GetChild(0).GetComponentInChildren<Animator>().Play("Slot17_Bonus_hatSymbol");
    }
    public double GetTotalMoney() { return Num; }
    public void ClearAllAni()
    {
        AllSymbolAniObj.ExRemoveAllChildren();
    }
    public override GameObject CloneSymbolEffect(GameObject parent, int symbolId, Vector3 xy, string effectType = "1")
    {
        if (SymbolEffects.Length == 0)
        {
            return null;
        }
        // Symbol ids are 1-based into SymbolEffects. An empty entry yields null, so no clone is
        // made.
        GameObject obj = (SymbolEffects[symbolId-1]) ? SymbolEffects[symbolId - 1] : null;
        if (obj != null)
        {
            obj = parent.ExAddChild(obj);
            obj.transform.position = xy;
        }
        return obj;
    }
    /// <summary>
    /// Scans cells 0..19 in order, which is row by row from left to right. For each filled cell it
    /// shows an effect, clears the cell's multiplier text, flies a text effect to the money display
    /// and then adds that cell's money to Num. Each filled cell takes about 0.5 seconds, and the
    /// method ends with a 2 second hold.
    /// </summary>
    IEnumerator ShowCurHatGetMoney()
    {
        double Money = 0;
        Num = 0;
        MoneyAniContent.SetActive(false);
        // The flashing money effect is added hidden, and is only shown for 0.2 seconds as each
        // cell's money is added.
        MoneyAniContent.ExAddChild(_controller.GetSlotEffect(7).Find("TextEffect3").gameObject);
        MoneyText.text = "0";
        for (int i = 0; i < SlotDatas.Count; i++)
        {
            if ((int)SlotDatas[i] != 0)
            {
                GameObject obj = GetMcSymbol(i);
                SymbolType3 symbol = obj.GetComponent<SymbolType3>();

                GameObject effectObj = _controller.GetSlotEffect(5).Find("TextEffect1").gameObject;
                effectObj.transform.position = new Vector2(symbol.iniPos.x, symbol.iniPos.y + 20);
                effectObj = EffectsContent.ExAddChild(effectObj);
                yield return CoroutineV2.WaitTime(0.1f).Start();
                AllSymbolAniObj.transform.Find(SymbolType1.aniName + i + "_1").GetChild(0).GetComponentInChildren<Text>().text = string.Empty;

                GameObject RunObj = _controller.GetSlotEffect(6).Find("TextEffect2").gameObject;
                RunObj.transform.position = new Vector2(symbol.iniPos.x, symbol.iniPos.y);
                RunObj = EffectsContent.ExAddChild(RunObj);
                // The moving effect tweens over 0.33 seconds to 10 units above the money display.
                RunObj.transform.DOMove(new Vector2(MoneyAniContent.transform.position.x, MoneyAniContent.transform.position.y + 10), 0.33f);
                SlotController.SlotSoundPool.Play(17137);
                yield return CoroutineV2.WaitTime(0.2f).Start();

                MoneyAniContent.SetActive(true);

                // The symbol id minus 1 selects the same index used for the label. For example,
                // symbol 18 uses multiple index 17.
                Money = GetMoney((int)SlotDatas[i]-1);
                float ShowMoneyTime = 0.2f;
                Num += Money;
                MoneyText.text = NumberExtension.ExFormatNumberWithComma(Num);
                yield return CoroutineV2.WaitTime(ShowMoneyTime).Start();
                MoneyAniContent.SetActive(false);
            }
        }
        MoneyAniContent.ExRemoveAllChildren();
        // Clears all spawned effects once every filled cell has been counted.
        EffectsContent.ExRemoveAllChildren();
        yield return CoroutineV2.WaitTime(2f).Start();
    }

    /// <summary>
    /// Tweens Num from its current value to num over time seconds. The money text is refreshed on
    /// every update, so Num ends equal to num.
    /// </summary>
    public void showNumTx(double num, float time = 1)
    {
        Tween DoAdd = DOTween.To(() => Num, x => { Num = x; }, num, time);
        DoAdd.OnUpdate(delegate
        {
            UpdateMoneyTextTween(Num);
        });
    }

    public void UpdateMoneyTextTween(double num)
    {
        MoneyText.text = NumberExtension.ExFormatNumberWithComma(num);
    }
}
