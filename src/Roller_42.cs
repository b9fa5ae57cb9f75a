/*
 * Drives the main 3 by 5 reel view of slot 42 and hands off to a separate hold-and-spin respin
 * roller. SetParams fixes the grid layout and symbol layers, reads the weight table, and creates
 * the static ChangeBetEvent. Every symbol built in CreateSymbol subscribes to that event, so a bet
 * change reaches all of them. CreatOtherUI builds and loads the respin roller that RunReSpin later
 * uses: RunReSpin hides these reels, shows the respin roller, runs the respin rounds and then
 * restores the reels. Symbols of type 2 and of type 13 and above get lightning effects as reels
 * stop, and the collect and money counters accumulate until reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Common.Audio;
using Common.Settings;
using DG.Tweening;
using Engine.GameDatas;
using Common.Data;

public class Roller_42 : RollerType1
{
    [HeavyDutyInspector.Comment("ReSpinRoller", HeavyDutyInspector.CommentType.Info)]
    public GameObject ReSpinRollerContent = null;

    [HeavyDutyInspector.Comment("holdSpinMoneyObj", HeavyDutyInspector.CommentType.Info)]
    public GameObject holdSpinMoneyObj = null;

    [HeavyDutyInspector.Comment("holdSpinMoneyMainText", HeavyDutyInspector.CommentType.Info)]
    public Text holdSpinMoneyText = null;

    [HeavyDutyInspector.Comment("holdSpinCollectObj", HeavyDutyInspector.CommentType.Info)]
    public GameObject holdSpinCollectObj = null;

    [HeavyDutyInspector.Comment("holdSpinCollectText", HeavyDutyInspector.CommentType.Info)]
    public Text holdSpinCollectText = null;

    /// <summary>
    /// Per-entry weights read from the settings table by setProbability, handed to every symbol and
    /// to the respin roller together with ssWeightTotal.
    /// </summary>
    public List<int> ssWeights;

    /// <summary>
    /// Sum of ssWeights; for example, weights 50, 30 and 20 give 100.
    /// </summary>
    public int ssWeightTotal;

    public enum UpdateSlot42Type
    {
        ChangeBet,
    }

    public class UpdateChangeBetEvent : BaseEvent<UpdateSlot42Type> {};

    /// <summary>
    /// Static, so it is replaced each time SetParams runs; symbols created afterwards register on
    /// the new instance, and BetClickEvent dispatches through it.
    /// </summary>
    public static UpdateChangeBetEvent ChangeBetEvent { get; set; }

    /// <summary>
    /// Running total shown in holdSpinMoneyText; it grows through setHoldSpinMoneyText and is
    /// zeroed by resetHoldSpinMoney.
    /// </summary>
    private double holdSpinMoney;

    /// <summary>
    /// Running total behind holdSpinCollectText; it grows through setCollectText and is zeroed by
    /// resetCollectNum.
    /// </summary>
    private int collectNum;

    private const string ReSpinRollerPath = "Slot/UI/BonusGame/Bonus42/ReSpinRoller_42";

    private BaseMainState ReSpinState;

    private ReSpinRoller_42 ReSpinRoller = null;

    public GameObject choicePage;
    
    private SlotChoicePage_42 slotChoicePage_42;

    public GameObject holdSpinAniObj = null;

    public GameObject topAniObj = null;

    public GameObject lightAniObj = null;

    public GameObject wildAniObj = null;

    private bool EndReSpin;

    private bool Reel1Stop = false;

    /// <summary>
    /// Grid cells already covered by a wild column animation, so later cells of the same column
    /// don't start another one.
    /// </summary>
    public List<int> wildIndex;

    protected override float AllLinWinShowTime
    {
        get
        {
            return 2.0f;
        }
    }

    protected override void SetParams()
    {
        // Grid cells are indexed row by row: index = row * 5 + column, from 0 to 14, the order the
        // slot array in GameRunData is read in.
        RollerRowNum = 3;
        RollerColumnNum = 5;
        maskXY = new Vector2(0,-42);

        SymbolContentWH = new Vector2[] {
        new Vector2(218, 188),
        new Vector2(218, 188),
        new Vector2(218, 188),
        new Vector2(218, 188),
        new Vector2(218, 188),
        };

        SymbolWH = new Vector2[] {
        new Vector2(218, 188),
        new Vector2(218, 188),
        new Vector2(218, 188),
        new Vector2(218, 188),
        new Vector2(218, 188),
        };

        SymbolContentSpaceXY = new Vector3[]{
        new Vector2(0, 173),
        new Vector2(0, 173),
        new Vector2(0, 173),
        new Vector2(0, 173),
        new Vector2(0, 173)
        };

        ReelXY = new Vector3[] {
        new Vector2(-408, 170),
        new Vector2(-205, 170),
        new Vector2(-2, 170),
        new Vector2(201, 170),
        new Vector2(404, 170),
        };

        LayerNum = 2;

        // Symbol types 1, 2 and 13 to 27 are drawn on layer 2; the map has no entries for the
        // other types.
        SymbolTypeInLayer = new Dictionary<int, int>() {
        {1, 2},
        {2, 2},

        {13, 2},
        {14, 2},
        {15, 2},
        {16, 2},
        {17, 2},
        {18, 2},
        {19, 2},
        {20, 2},
        {21, 2},
        {22, 2},
        {23, 2},
        {24, 2},
        {25, 2},
        {26, 2},
        {27, 2},
        };

        // Type 1 alone is drawn larger than the 218 by 188 cell.
        SymbolTypeWithWH = new Dictionary<int, Vector2>() {
        { 1, new Vector2 (266, 205) },
        };

        ReadyHandSymbolType = new int[]{};

        ReadyHandSymbolTypeOfNum = new int[]{};

        WillShowReadyHandSymbolMaximum = new int[5];

        AllWinFreeGameSymbolNum = 15;

        WinFreeGameNum = 3;

        FreeGameSoundIsUp = true;

        setProbability();

        // Must exist before the reels are built, because CreateSymbol registers every symbol on
        // it.
        ChangeBetEvent = new UpdateChangeBetEvent();

        // Both hold-and-spin panels start hidden; RunReSpin shows them only while the respin runs.
        setCollectObj(false);

        setHoldSpinMoneyObj(false);

        _controller.NormalLight.gameObject.SetActive(true);

        // These attached effects are the ones RunReSpin and playLightAni later reach by child
        // index.
        holdSpinAniObj.ExAddChild(_controller.GetSlotEffect(6).gameObject);

        lightAniObj.ExAddChild(_controller.GetSlotEffect(7).gameObject);
    }

    public override IEnumerator CreatOtherUI()
    {
        ReSpinState = ((BaseMainState)_baseState).OnReSpinState;

        ReSpinState.SetData(_controller, _setting, ReSpinRoller);

        // ReSpinRoller is assigned by the callback passed to Create, so the calls after this line
        // can use the created instance.
        yield return BaseGameUI.Create(ReSpinRollerContent, ReSpinRollerPath, _controller, ReSpinState, _setting, (x) => ReSpinRoller = (ReSpinRoller_42)x).Single().Start(null);

        ((ReSpinState_42)ReSpinState).SetParentParam(_baseState.TypeGame, this, ReSpinRoller);

        // Respin data must be loaded before SetData passes GameInData to the roller.
        yield return ReSpinState.GetGameInData().Single().Start(null);

        // Gives the respin roller the same weights and bet event as the main symbols.
        ReSpinRoller.setProbability(ChangeBetEvent, ssWeights, ssWeightTotal);

        ReSpinRoller.SetData(ReSpinState.GameInData);
    }


    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = (GameObject)Resources.Load("Slot/UI/Reel/McReelType_1");

        mcSymbolPrefab = (GameObject)Resources.Load("Slot/UI/Symbol/McSymbolType_42");
    }

    protected override void CreateSymbol(int layer, int reelIndex, ReelBase mcReelType)
    {
        // One hidden symbol above and one below the three visible rows, so five per reel.
        int num3 = RollerRowNum + 2;

        List<int> lastTypes = mcReelType.GetFirstCreat (num3);

        for (int i = 1; i <= num3; i++)
        {
            GameObject oneSymbol = mcReelType.AllSymbol.ExAddChild(mcSymbolPrefab);

            SymbolType42 symbolType42 = oneSymbol.GetComponent<SymbolType42>();

            symbolType42.UpdateBetNum(GameDatasManager.Get<SlotData>().GetTotalBet(42));

            symbolType42.SetProbability(ssWeights, ssWeightTotal);

            // Each symbol listens for bet changes, so BetClickEvent passes the new total bet to
            // it.
            ChangeBetEvent.AddCallback(UpdateSlot42Type.ChangeBet, symbolType42.UpdateBetNum);

            // Maps position i in the reel to a grid index. For reel 1, i = 1 to 5 gives -5, 0, 5,
            // 10, 15, so the visible rows get 0, 5 and 10 and the buffers fall outside 0 to 14.
            // Reel 3 gives -3, 2, 7, 12, 17.
            int iniIndex = (i - 1) * RollerColumnNum + (reelIndex - 1) - RollerColumnNum;

            symbolType42.SetIniData( _setting.ID, i, iniIndex, layer, SymbolTypeInLayer, Symbols, SymbolTypeWithWH );

            mcReelType.SymbolDicInRoller.Add( iniIndex, oneSymbol );

            mcReelType.SymbolDicInReelByInRollerIndex.Add( i, iniIndex );

            symbolType42.SetPosData( SymbolContentSpaceXY[reelIndex - 1], SymbolWH[reelIndex - 1], SymbolContentWH[reelIndex - 1], SymbolType42.dir.D );

            // Consumes the initial types front to back, one per symbol.
            symbolType42.SetSprite( symbolType42.Mg, lastTypes.ExRemoveAt(0) );

            // Each symbol gets its own lightning effect with its inner objects switched on; the
            // lightningAni object itself is toggled when the symbol lands.
            symbolType42.lightningAni.ExAddChild(_controller.GetSlotEffect(2).gameObject);
            symbolType42.lightningAni.transform.GetChild(0).gameObject.SetActive(true);
            symbolType42.lightningAni.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hands a round over to the respin roller and back again. With bWait, the intro animation
    /// plays for three seconds first.
    /// </summary>
    public IEnumerator RunReSpin(bool bWait = true)
    {
        yield return new WaitForSeconds(1.0f);

        RemoveAllSymBolAni();

        SlotController.SlotSoundPool.Play (42407u);

        if(bWait)
        {
            holdSpinAniObj.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            yield return new WaitForSeconds(3.0f);
            holdSpinAniObj.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        }

        // Hides every reel of every layer. SetUseReelList switches which layer GetReel reads, and
        // BackReelListToLayerOne restores the default afterwards.
        foreach (KeyValuePair<int, Dictionary<int, GameObject>> item in AllReelDicByLayer)
        {
            SetUseReelList(item.Key);

            for (int i = 1; i <= RollerColumnNum; i++)
            {
                GetReel(i).SetActive(false);
            }
        }

        BackReelListToLayerOne();



        CSAudio.StopMusic();

        CSAudio.PlaySlotUse(_setting, SlotDefaultSound.BonusBg);


        ((ReSpinState_42)ReSpinState).SetParentParam(_baseState.TypeGame, this, ReSpinRoller);

        yield return ReSpinState.GetGameInData().Single().Start(null);

        // The second argument is true when the main game's run data holds a "hi2" entry.
        ReSpinRoller.ReSetRollerData42(ReSpinState.GameInData, _baseState.GameRunData.ContainsKey("hi2"));

        Reel1Stop = true;

        yield return UIManager.Instance.Show(ReSpinRoller).Single().Start(null);

        setCollectObj(true);

        setHoldSpinMoneyObj(true);

        SlotController.SlotSoundPool.Play (42133u);

        // Counts the label up from 1 to the configured respin count, one step every 0.25 s, in the
        // same text used for the money total.
        for (int i = 1; i <= (int)CSSettingsV3.Slot042.Fixed[30].BValue; i++)
        {
            setHoldSpinCountText( string.Format(CSSettingsV3.String.Get(22320), i) );

            yield return new WaitForSeconds(0.25f);
        }

        // Started without waiting, so it runs alongside the following half-second pause.
        playTopAni().Single().Start(null);

        yield return new WaitForSeconds(0.5f);

        // The same configured value as the count-up above, so the label ends on the number of
        // rounds run.
        int reSpinNum =  (int)CSSettingsV3.Slot042.Fixed[30].BValue;

        // Waits until all respin rounds finish.
        yield return _controller.OnRespin( _baseState, reSpinNum, false ).Single().Start(null);

        // Zeroed here so the next respin starts from 0; the collect count is reset separately
        // through resetCollectNum.
        resetHoldSpinMoney();

        setCollectObj(false);

        setHoldSpinMoneyObj(false);

        yield return CoroutineV2.WaitTime(1.0f).Start(null);

        // Switches on the lightning effect of every type-2 or type-13-and-above symbol of the main
        // grid, the same test ReelAniEndToRunAfterBounce uses, before the respin roller is hidden.
        for (int i = 0; i < 15; i++)
        {
            if((int)_baseState.GameRunData["slot"][i] >= 13 || (int)_baseState.GameRunData["slot"][i] == 2)
            {
                GameObject targetObj = GetMcSymbol(i);
                SymbolType42 csSymbol = targetObj.GetComponent<SymbolType42>();
                csSymbol.lightningAni.SetActive(true);
            }
        }

        yield return UIManager.Instance.Hide(ReSpinRoller).Single().Start(null);

        foreach (KeyValuePair<int, Dictionary<int, GameObject>> item in AllReelDicByLayer)
        {
            SetUseReelList(item.Key);

            for (int i = 1; i <= RollerColumnNum; i++)
            {
                GetReel(i).SetActive(true);
            }
        }

        BackReelListToLayerOne();

        EndReSpin = true;

        CSAudio.PlaySlotUse(_setting, SlotDefaultSound.Bg);
    }

    /// <summary>
    /// Shows the win animation for grid cell idx, reusing an existing animation when its effect
    /// type matches. An extraID other than 0 overrides the type read from the slot array.
    /// </summary>
    public override IEnumerator showCurSymbolAni(int idx, string effectType= "1" , int extraID = 0 )
    {
        if (_baseState.GameRunData == null)
            yield break;
        GameObject obj = GetMcSymbol( idx );
        SymbolType42 csSymbol = obj.GetComponent<SymbolType42>();
        if (!csSymbol.Mg.activeInHierarchy)
            yield break;
        csSymbol.SetMgShow( false );
        int symbolType;
        if( extraID == 0 )
        {
            Json sIdxs = _baseState.GameRunData["slot"];
            symbolType = (int)sIdxs[idx];
        }else
        {
            symbolType = extraID;
        }

        if( csSymbol.Ani.activeInHierarchy )
        {
            csSymbol.Ani.SetActive( false );

            // Recovers the effect type from the child's name, which the end of this method sets to
            // aniName + idx + "_" + effectType; for idx 7 and effect "1" the name ends in "7_1",
            // which gives 1.
            int oldType = System.Convert.ToInt16( csSymbol.Ani.transform.GetChild(0).name.Replace( SymbolType1.aniName + idx + "_", string.Empty) );

            if( System.Convert.ToInt16( effectType ) == oldType )
            {
                // Same effect type: the existing animation is moved back under AllSymbolAniObj
                // instead of being rebuilt.
                csSymbol.Ani.transform.GetChild(0).SetParent( AllSymbolAniObj.transform );
                yield break;
            }else
            {
                csSymbol.Ani.ExRemoveAllChildren();
            }
        }

        GameObject obj2 = null;

        if(symbolType == 3)
        {
            if(!wildIndex.Contains(idx))
            {
                // Starts at the top cell of idx's column and walks down to the first wild; for idx
                // 12 that is column 2, checking 2, then 7, then 12.
                int idxFirst = idx % RollerColumnNum;

                while((int)_baseState.GameRunData["slot"][idxFirst] != 3)
                {
                    idxFirst += RollerColumnNum;
                }
                
                int WildNum = 1;

                wildIndex.Add(idxFirst);

                // Counts wilds below the first one in the same column; from idxFirst 2 it checks 7
                // and 12 and stops before 17. Every counted cell goes into wildIndex.
                for (int i = 1; i * RollerColumnNum + idxFirst < 15; i++)
                {

                    if((int)_baseState.GameRunData["slot"][ i * RollerColumnNum + idxFirst] == 3)
                    { 
                        WildNum++;
                        wildIndex.Add(i * RollerColumnNum + idxFirst);
                    }
                }

                SymbolType42 NewCsSymbol = GetMcSymbol( idxFirst ).GetComponent<SymbolType42>();

                // One clone at the topmost wild covers the whole column, and the count picks its
                // animator state, for example "Wild_2" for two wilds.
                obj2 = CloneSymbolEffect( wildAniObj, symbolType, NewCsSymbol.iniPos, "1" );

                Animator wildAni = obj2.transform.GetChild(0).GetComponent<Animator>();

                wildAni.Play("Wild_" + WildNum);
            }
        }else if(symbolType < 13)
            obj2 = CloneSymbolEffect( AllSymbolAniObj, symbolType, csSymbol.iniPos, effectType );
        else 
            obj2 = CloneSymbolEffect( AllSymbolAniObj, 2, csSymbol.iniPos, effectType );

        // Stays null when idx already belongs to a wild column, so no name is set.
        if( obj2 != null )
            obj2.name = SymbolType1.aniName + idx + "_" + effectType;
    }

    /// <summary>
    /// Rebuilds the weights and the total from the settings table, discarding earlier values.
    /// </summary>
    public void setProbability()
    {
        ssWeights = new List<int>();

        ssWeightTotal = 0;

        Json sProbability = (Json)CSSettingsV3.Slot042.Ss[1]["weight"];

        for(int i = 0; i < sProbability.Count; i ++)
        {
            ssWeights.Add( (int)sProbability[i] );

            ssWeightTotal +=  (int)sProbability[i];
        }
    }

    /// <summary>
    /// Sends the current total bet to every symbol subscribed in CreateSymbol.
    /// </summary>
    public override void BetClickEvent()
    {
        ChangeBetEvent.DispatchCallback(UpdateSlot42Type.ChangeBet, GameDatasManager.Get<SlotData>().GetTotalBet(42));
    }

    public void setCollectObj(bool bOpen)
    {
        holdSpinCollectObj.SetActive(bOpen);
    }

    /// <summary>
    /// Adds num to the running count rather than replacing it; 3 and then 2 shows 5.
    /// </summary>
    public void setCollectText(int num)
    {
        collectNum += num;

        holdSpinCollectText.text = collectNum.ToString();
    }

    /// <summary>
    /// Changes only the count; the label keeps its text until the next setCollectText.
    /// </summary>
    public void resetCollectNum()
    {
        collectNum = 0;
    }

    public int getCollectNum()
    {
        return collectNum;
    }


    public void setHoldSpinMoneyObj(bool bOpen)
    {
        holdSpinMoneyObj.SetActive(bOpen);
    }

    public void setHoldSpinMoneyText(double num)
    {
        holdSpinMoney += num;
        holdSpinMoneyText.text = holdSpinMoney.ExFormatNumberWithComma();
    }

    /// <summary>
    /// Shares the money label, so this text stays until setHoldSpinMoneyText writes the formatted
    /// total again.
    /// </summary>
    public void setHoldSpinCountText(string numText)
    {
        holdSpinMoneyText.text = numText;
    }

    public void resetHoldSpinMoney()
    {
        holdSpinMoney = 0.0f;
    }

    public double GetHoldSpinMoney()
    {
        return holdSpinMoney;
    }

    /// <summary>
    /// Value of a hold-and-spin symbol. Types 25 and up map to jackpots 1, 2 and 3 for types 25, 26
    /// and 27 at the current bet level. Lower types read fixed value 1200 + type - 13 (1200 for
    /// type 13, 1211 for type 24) and multiply it by the total bet.
    /// </summary>
    public double getHoldSpinNum(int type)
    {
        double num = 0.0f;

        if(type >= 25)
            num = GameDatasManager.Get<SlotData>().GetJP((SlotJackpotType)(type - 25 + 1), 42, SlotController.CommonData.GetBetLevel(42));
        else
            num = CSSettingsV3.SlotFixedBvalue(42, 1200 + type - 13) * SlotController.CommonData.GetTotalBet(42);

        return num;
    }

    /// <summary>
    /// Lights child index, and pot child potIndex unless it is 0, for 0.6 s, then plays a sound and
    /// waits another 0.6 s, 1.2 s in total. Because 0 means no pot, child 0 can't serve as a pot.
    /// </summary>
    public IEnumerator playLightAni(int index, int potIndex = 0)
    {
        if(potIndex != 0)
            lightAniObj.transform.GetChild(0).GetChild(potIndex).gameObject.SetActive(true);

        lightAniObj.transform.GetChild(0).GetChild(index).gameObject.SetActive(true);

        yield return new WaitForSeconds(0.6f);

        if(potIndex != 0)
            lightAniObj.transform.GetChild(0).GetChild(potIndex).gameObject.SetActive(false);

        lightAniObj.transform.GetChild(0).GetChild(index).gameObject.SetActive(false);

        SlotController.SlotSoundPool.Play (42408u);

        yield return new WaitForSeconds(0.6f);
    }

    /// <summary>
    /// Before a stopping reel bounces, starts an effect for each cell of type 13 or above in that
    /// column and plays the sound once if any was found. The cells are reelIndex - 1 + row * 5, so
    /// reel 3 gives 2, 7 and 12.
    /// </summary>
    protected override IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
    {
        int index = 0;

        bool bPlayMusic = false;

        {
            for (int i = 0; i < RollerRowNum; i++)
            {
                index = reelIndex - 1 + i * RollerColumnNum;

                if((int)_baseState.GameRunData["slot"][index] >= 13)
                {
                    bPlayMusic = true;
                    
                    showCurSymbolAni42(index).Single().Start(this);
                }
            }
        }

            if(bPlayMusic)
            {
                SlotController.SlotSoundPool.Play (42132u);
            }

        yield return base.ReelAniEndToRunBeforBounce(reelIndex).Single().Start(null);
    }

    /// <summary>
    /// After the bounce, switches on the lightning effect of each type-2 or type-13-and-above cell
    /// in the stopped reel.
    /// </summary>
    protected override IEnumerator ReelAniEndToRunAfterBounce(int reelIndex)
    {
            int index = 0;

            for (int i = 0; i < RollerRowNum; i++)
            {
                index = reelIndex - 1 + i * RollerColumnNum;

                if((int)_baseState.GameRunData["slot"][index] >= 13 || (int)_baseState.GameRunData["slot"][index] == 2)
                {
                    GameObject targetObj = GetMcSymbol(index);
                    SymbolType42 csSymbol = targetObj.GetComponent<SymbolType42>();
                    csSymbol.lightningAni.SetActive(true);
                }
            }

        yield return base.ReelAniEndToRunAfterBounce(reelIndex).Single().Start(null);
    }

    /// <summary>
    /// Looks up the symbol at idx and finishes after half a second.
    /// </summary>
    public IEnumerator showCurSymbolAni42(int idx)
    {
        GameObject obj = GetMcSymbol(idx);
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Finishes after one second; RunReSpin starts it without waiting for it.
    /// </summary>
    public IEnumerator playTopAni()
    {
        yield return new WaitForSeconds(1.0f);
    }
}
