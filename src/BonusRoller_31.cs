/*
 * Drives a bonus reel strip that is four columns by one row by default. SetData runs once per
 * instance: it copies nine symbol sprites and effects from the slot setting, picks a reel strip
 * and a random start row per column from the wheel table, and builds the reels, their symbols and
 * a pool of clip masks. Spin starts the reels 0.2 s apart and waits until the bonus game's
 * TotalTime drops below 2. Stop then gives each reel its result after its own delay and waits
 * until every reel reports it has finished. RollerResult, set through SetRollerResult, is a flat
 * row-major list read by both stopping and reward playback, while RewardPlay and
 * RemoveAllSymbolAnimation move masks between the pool and AllSymbolAniObj to show and clear win
 * effects.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using HeavyDutyInspector;
using Common.Settings;
using Common.Audio;

public class BonusRoller_31 : BaseGameUI
{
    [Comment("放所有輪軸的元件", CommentType.Info)]
    public GameObject AllReelObj;

    [Comment("放中獎圖標動畫的元件", CommentType.Info)]
    public GameObject AllSymbolAniObj;

    [Comment("Symbols", CommentType.Info)]
    Sprite[] Symbols; //圖示
    [Comment("Symbols特效", CommentType.Info)]
    GameObject[] SymbolEffects; //圖示特效
    [Comment("各軸黑底", CommentType.Info)]
    public GameObject[] ReelBlack;

    [SerializeField]
    [Comment("ReelMask", CommentType.Info)]
    GameObject _reelMask;

    [SerializeField]
    [Comment("用於AllSymbolAni的Mask物件池", CommentType.Info)]
    GameObject _maskInAllSymbolAniPool; //all symbolAni mask of pool
    /// <summary>
    /// Passed unchanged to every reel's RunAni when Spin starts.
    /// </summary>
    public Type1SpinSetting SpinSettingParam;        //設定參數
    protected bool IsRunAni = false;                      //是否正在旋轉
    private int EffectID;
    private int StopReelWhenLightRunningAtLeast = 0; //當亮燈有跑到proc才下令下一輪停輪
    [Comment("中獎symbol動畫", CommentType.Info)]
    public Dictionary<int, GameObject> RewardAnimatorObjs = new Dictionary<int, GameObject>();
    /// <summary>
    /// Keyed by symbol index 0 to RollerColumnNum*RollerRowNum-1. Each mask sits under the pool
    /// while idle and is reparented under AllSymbolAniObj while a win effect plays inside it.
    /// </summary>
    Dictionary<int, GameObject> _maskInAllSymbolAniObj = new Dictionary<int, GameObject>(); //all symbol ani mask
    HashSet<int> _maskIndex = new HashSet<int>(); //used mask index
    public float LightRunningTime;  //LightRunningTime 亮燈閃爍時間
    public float AniTime;           //Ani播放時間
    /// <summary>
    /// Cleared by SetRollerStopParam and set again only when CheckReelAllStop has seen every reel's
    /// IsReelAniAllEnd.
    /// </summary>
    protected bool IsRunAniEndComple = true; //漸次停輪皆非等動畫結束才算停輪
    /// <summary>
    /// Each layer gets its own full set of reels in AllReelDicByLayer, keyed from 1, and ReelDic is
    /// pointed back at layer 1 whenever stop parameters are set.
    /// </summary>
    public int LayerNum = 1;
    //層
    protected Dictionary<int, Dictionary<int, GameObject>> AllReelDicByLayer = new Dictionary<int, Dictionary<int, GameObject>>();
    //行
    public int RollerRowNum = 1;
    //列
    public int RollerColumnNum = 4;
    //取得Roller最終結果
    protected Json RollerResult { get; set; }
    //檢查ReelDic
    protected Dictionary<int, GameObject> ReelDic { get; set; }
    //Symble寬高
    public Dictionary<int, Vector2> SymbolTypeWithWH { get; protected set; }
    //存所有symbol類型的層數
    public Dictionary<int, int> SymbolTypeInLayer { get; set; }

    /// <summary>
    /// The four Vector2 tables here are indexed by column (reel key minus 1), so RollerColumnNum
    /// may not exceed four. CreateAllSymbolAniMask also indexes them by mask number, which caps
    /// RollerColumnNum*RollerRowNum at four.
    /// </summary>
    Vector2[] SymbolWH = new Vector2[] { 
        new Vector2(172, 174),
        new Vector2(172, 174),
        new Vector2(172, 174),
        new Vector2(176, 174), 
    };
    Vector2[] SymbolContentWH = new Vector2[] { 
        new Vector2(172, 174), 
        new Vector2(172, 174), 
        new Vector2(172, 174), 
        new Vector2(176, 174), 
    };
    Vector2[] SymbolContentSpaceXY = new Vector2[] { 
        new Vector2(0, 176), 
        new Vector2(0,176), 
        new Vector2(0,176), 
        new Vector2(0,176),
    };

    /// <summary>
    /// Reel positions handed to CreateReel; CreateAllSymbolAniMask places each mask at the same x
    /// and at y minus the column's content step, e.g. (-296, 85-176 = -91) for column 0.
    /// </summary>
    Vector2[] ReelXY = new Vector2[]
    {
        new Vector2(-296,85),
        new Vector2(-101,85),
        new Vector2(93,85),
        new Vector2(288,85),
    };

    // get data of roller 
    public Json RollerData { get; set; }
    /// <summary>
    /// RollerRowIndex ==1
    /// </summary>
    private Json RollerRow1 { get; set; }
    GameObject mcReelPrefab { get; set; }
    GameObject mcSymbolPrefab { get; set; }

    /// <summary>
    /// 各軸開始停止音效 (key:reelIndex , value:玩法順序)
    /// </summary>
    public Dictionary<int, int> ReelStopSound { get; set; }

    public override void SetData(object[] initData)
    {
        // Later calls keep the reels, symbols and masks already built instead of creating a second
        // set.
        if (IsInit) return;

        // Symbol id n uses element n-1, so the SlotSymbolSource arrays need at least this many
        // entries.
        int totalSymbolCount = 9;

        var mainSymbols = ((BaseSlotSetting)initData[0]).SourceMainSymbol.GetComponent<SlotSymbolSource>();

        _setting = (BaseSlotSetting)initData[0];
        //Setting Symbol
        Symbols = new Sprite[totalSymbolCount];
        SymbolEffects = new GameObject[totalSymbolCount];
        for (int i = 0; i < totalSymbolCount; i++)
        {
            Symbols[i] = mainSymbols.Symbols[i];
            SymbolEffects[i] = mainSymbols.SymbolEffects[i];
        }
        if (initData.Length > 0)
        {

            // 初始化滾輪和盤面
            Json datas = new Json();
            datas["reel"] = Json.Parse("[]");
            datas["slot"] = Json.Parse("[]");

            RollerData = Json.Parse("[]");
            RollerRow1 = Json.Parse("[]"); // 上滾輪RollerRowIndex在RollerRow1=0時，是面板上的第一個

            for (int i = 0; i < RollerColumnNum; i++)
            {
                // Bonus strips come from wheel ids 101 to 100+RollerColumnNum, while the base game
                // reads ids from 1 upward.
                var symbols = (Json) CSSettingsV3.Slot031.WheelClient[(i + 101)]["symbol_list"]; //取相對應的軸
                RollerData[i] = symbols;
                // The random start row only decides what each reel shows before the first spin;
                // CreatRoller passes it to SetShowIndex.
                RollerRow1.AddItem((Json)(RandomEx.GetInt(0, symbols.Count - 1)));  // 上滾輪RollerRowIndex在RollerRow1=0時，是面板上的第一個
            }
            // CreatRoller reads RollerData and RollerRow1, so both must be filled before this
            // call.
            CreatRoller();
        }
        else
        {
            TestCode();
        }
        // The pool is emptied first inside CreateAllSymbolAniMask, so masks are never stacked on
        // top of old ones.
        CreateAllSymbolAniMask();
        IsInit = true;
    }
    /// <summary>
    /// 創建輪軸元件
    /// </summary>
    void CreatRoller()
    {
        mcReelPrefab = (GameObject)Resources.Load("Slot/UI/Reel/McReelType_1");
        mcSymbolPrefab = (GameObject)Resources.Load("Slot/UI/Symbol/McSymbolType_1");

        //創建層
        for (int i = 1; i <= LayerNum; i++)
        {
            // A fresh dictionary is made per layer; after the loop ReelDic is left at the last
            // layer built, which is layer 1 when LayerNum is 1.
            ReelDic = new Dictionary<int, GameObject>();

            //創建GameObject並加入ReelDic
            for (int k = 1; k <= RollerColumnNum; k++)
            {
                var reelObj = AllReelObj.ExAddChild(mcReelPrefab);
                var reel = reelObj.GetComponent<ReelBase>();

                reel.CreateReel(31, k, i, SymbolContentSpaceXY[k - 1], ReelXY[k - 1]); //創建輪軸
                reel.SetReelContent(RollerData[k - 1]);
                reel.SetShowIndex((int)RollerRow1[k - 1]);
                ReelDic.Add(k, reelObj);

                // Two more symbol objects than visible rows are created per reel, and their
                // indices fall outside the visible range.
                int totalCreat = RollerRowNum + 2;
                var firstCreat = reel.GetFirstCreat(totalCreat); //創建symble
                for (int n = 1; n <= totalCreat; n++)
                {
                    var symObj = reel.AllSymbol.ExAddChild(mcSymbolPrefab);
                    var sym = symObj.GetComponent<SymbolType1>();
                    //index = reelIndex + (ReelInRollerRow(1) - 1 = 0) * 四個輪軸 - 1 = RollerColumnNum = 4
                    int index = (n - 1) * RollerColumnNum + (k - 1) - RollerColumnNum;
                    sym.SetIniData(31, n, index, i, SymbolTypeInLayer, Symbols, SymbolTypeWithWH); //創建symbol
                    reel.SymbolDicInRoller.Add(index, symObj);
                    reel.SymbolDicInReelByInRollerIndex.Add(n, index);
                    sym.SetPosData(SymbolContentSpaceXY[k - 1], SymbolWH[k - 1], SymbolContentWH[k - 1], SymbolType1.dir.D);
                    // firstCreat is consumed front to back, one symbol id per created symbol, so
                    // it must hold at least totalCreat entries.
                    sym.SetSprite(sym.Mg, firstCreat.ExRemoveAt(0));  // key : index名, value :symbolId
                }
            }
            AllReelDicByLayer.Add(i, ReelDic);
        }
    }
    public void SetRollerResult(Json result)
    {
        RollerResult = result;
    }
    public override IEnumerator Spin()
    {
        IsRunAni = true;

        // Only reels in the current ReelDic are started; GetReel(i-1) maps back to key i.
        for (int i = 1; i <= ReelDic.Count; i++)
        {
            var reel = GetReel(i - 1);
            reel.RunAni(SpinSettingParam, false);
            // No wait follows the last reel, so four reels are all running after 0.6 s.
            if(i != ReelDic.Count) yield return new WaitForSeconds(0.2f);
        }

        // Spinning continues until TotalTime falls below 2, so SetRollerResult must have been
        // called by then or Stop receives the previous result.
        while (SlotBonusGame_31.Self.TotalTime >= 2f)
        {
            yield return null;
        }
        yield return Stop(RollerResult);
    }
    public override IEnumerator Stop(Json results, Json readyHand = null)
    {
        SetRollerStopParam(results);
        //停輪
        var orderReels = new Json();
        var delays = new Json();
        // Reels stop in key order 1..RollerColumnNum, with delays of 0, 0.2, 0.4 and 0.6 s for
        // four columns.
        for (int i = 0; i < RollerColumnNum; i++)
        {
            orderReels[i] = (Json)(i + 1);
            delays[i] = (Json)(i * 0.2f);
        }

        var needCheckStopIndex = new List<int>(); //各軸轉到此輪軸也結束的symbolIndex都會加進來,不同軸可在結束位置交叉所以為list,並用來特效檢查
        for (int i = 0; i < RollerColumnNum; i++)
        {
            // Every DelayToStop is started before any is awaited, so the delays overlap instead of
            // adding up.
            DelayToStop(i, orderReels, delays, needCheckStopIndex).Single().Start(this);
        }
        yield return CheckReelAllStop(orderReels).Single().Start(this); //檢查是否有完成停輪
    }
    private IEnumerator DelayToStop(int order, Json orderReels, Json delays, List<int> allCheckStopIndex)
    {
        int reelIndex = (int)orderReels[order];
        var delay = (float)delays[order];
        var reel = ReelDic[reelIndex].transform.GetComponent<ReelBase>();
        // A zero delay skips the wait, so the first reel gets its result in the same frame.
        if (delay != 0)
        {
            yield return CoroutineV2.WaitTime(delay).Start(reel);
        }
        // The result is applied only after the delay; the stop sound then waits until the reel's
        // own IsRunAniEndComple is true.
        SetReelStopParam(reelIndex);
        while (!reel.IsRunAniEndComple)
        {
            yield return null;
        }
        yield return ReelAniEndToRunBeforBounce(reelIndex).Single().Start(this); //動畫和反彈動畫
    }
    /// <summary>
    /// 設置Roller停止相關參數
    /// </summary>
    protected void SetRollerStopParam(Json results)
    {
        RollerResult = results;
        // Marks the roller as stopping; IsRunAniEndComple stays false until CheckReelAllStop
        // finishes.
        IsRunAni = false;
        IsRunAniEndComple = false;
    }
    /// <summary>
    /// 設置Roller停止相關參數
    /// </summary>
    protected void SetReelStopParam(int reelIndex)
    {
        //停輪結果
        var retRow = new List<int>();

        for (int k = 0; k < RollerRowNum; k++)
        {
            // Row k of reel r sits at r-1 + k*RollerColumnNum, because k + (RollerColumnNum-1)*k
            // equals k*RollerColumnNum. With four columns, reel 3 row 0 reads index 2 and row 1
            // would read index 6.
            retRow.Add((int)RollerResult[reelIndex - 1 + k + (RollerColumnNum - 1) * k]); //轉到此輪軸要停的symbolId位置
        }
        var slotResult = retRow.ToArray();

        // Every layer's reel at this key gets the same stop row, and ReelDic is swapped to each
        // layer in turn for the lookup.
        foreach (var o in AllReelDicByLayer)
        {
            ReelDic = AllReelDicByLayer[o.Key];
            var reelBase = ReelDic[reelIndex].GetComponent<ReelBase>();
            reelBase.SettingStop(slotResult, new Json(), 0, false); //入口
        }
        ReelDic = AllReelDicByLayer[1]; //初始為第一層
    }
    /// <summary>
    /// 確認是否有完成停輪
    /// </summary>  
    protected virtual IEnumerator CheckReelAllStop(Json orderReels)
    {
        int i = 0;
        int reelIndex = 0;
        // Reels are awaited one after another in stop order; a reel that finished earlier passes
        // at once, so the loop ends when the slowest reel is done.
        while (i < RollerColumnNum)
        {
            reelIndex = (int)orderReels[i];
            var reel = ReelDic[reelIndex].GetComponent<ReelBase>();
            while (!reel.IsReelAniAllEnd)
            {
                yield return null; //主要為檢查這個顯示結果有沒有播完
            }
            i++;
        }
        IsRunAniEndComple = true;
    }

    /// <summary>
    /// 輪軸停輪動畫結束後 , 要執行的動畫
    /// </summary>
    /// <returns></returns>
    protected virtual IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
    {
        // The default cue is one sound per reel: reel 1 plays the ReelStop start id, and reel 4
        // plays that id plus 3.
        var soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.ReelStop) + reelIndex - 1;

        if (ReelStopSound != null && ReelStopSound.Count != 0)
        {
            //有些軸可能會沒提示,固不是正好3種軸
            var symbolType = ReelStopSound[reelIndex];
            // A zero entry keeps the per-reel stop sound; a value v selects the
            // ReadyHandGotNumAndBigGo start id plus v-1.
            if (symbolType != 0)
            {
                soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.ReadyHandGotNumAndBigGo) + symbolType - 1;
            }
        }
        SlotController.SlotSoundPool.Play(soundId);

        yield break;
    }
    /// <summary>
    /// 展示獎勵symbol
    /// </summary>
    /// <param name="indexes">展示symbol的索引</param>
    public bool RewardPlay(Json indexes)
    {
        // Null or empty input plays no sound and returns false, leaving any running animations
        // untouched.
        if (indexes == null || indexes.Count == 0)
        {
            return false;
        }

        SlotController.SlotSoundPool.Play(31091);

        var allIndex = new List<int>();
        // The indices are visible-row symbol indices; with one row, index i is also column i,
        // which is why it can select ReelBlack[i].
        foreach (int i in indexes.Values)
        {
            CreateSymbolAnimator(i);
            allIndex.Add(i);
        }

        //判斷播放新symbol時須正常顯示的黑底
        for (int i = 0; i < ReelBlack.Length; i++)
        {
            // Columns without a win get their dark overlay and winning columns stay uncovered;
            // indexes [1,3] darken columns 0 and 2.
            ReelBlack[i].SetActive(!allIndex.Contains(i));
        }
        return true;
    }
    /// <summary>
    /// create symbol animator based on symbol object
    /// </summary>
    /// <param name="index"></param>
    void CreateSymbolAnimator(int index)
    {
        // An index that is already animating is skipped, so RewardPlay can be called again with
        // overlapping indexes.
        if (RewardAnimatorObjs.Keys.Contains(index)) return;

        var symbol = GetSymbol(index);
        // Only a symbol whose picture is visible is swapped. Its picture is hidden while the
        // effect plays in its place and is shown again by RemoveAllSymbolAnimation.
        if (symbol.Mg.activeInHierarchy)
        {
            symbol.Mg.SetActive(false);
            var symbolId = (int)RollerResult[index];
            // The mask with the same index leaves the pool, so the effect is cloned as its child
            // and clipped by its RectMask2D.
            _maskInAllSymbolAniObj[index].transform.SetParent(AllSymbolAniObj.transform);
            var effectObj = CloneSymbolEffect(_maskInAllSymbolAniObj[index], symbolId, symbol.gameObject.transform.position, "2");

            if (effectObj != null)
            {
                effectObj.name = "Effect";
                RewardAnimatorObjs.Add(index, effectObj);
                var animator = effectObj.transform.GetChild(0).GetComponent<Animator>();
                PlayTwice(animator);
            }
        }
    }


    /// <summary>
    /// Play the animation two times
    /// </summary>
    /// <param name="animator"></param>
    void PlayTwice(Animator animator)
    {
        // AniTime becomes twice the length of the state playing when the effect is cloned, e.g.
        // 1.2 s gives 2.4 s. RemoveAllSymbolAnimation resets it to 0.
        var length = animator.GetCurrentAnimatorStateInfo(0).length;
        var stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        animator.SetTrigger("loop");
        AniTime = 2.0f * length;
    }
    /// <summary>刪除所有獎勵動畫</summary>
    public void RemoveAllSymbolAnimation()
    {
        foreach (var mask in _maskInAllSymbolAniObj.Values)
        {
            // Clearing each mask's children also removes the effect clones parented there before
            // the mask goes back to the pool.
            mask.ExRemoveAllChildren();
            mask.transform.SetParent(_maskInAllSymbolAniPool.transform);
        }

        if (RewardAnimatorObjs.Any())
        {
            foreach (var aniObj in RewardAnimatorObjs)
            {
                //把要顯示獎勵的sym mg設回true(設false為了不顯示)
                var symbol = GetSymbol(aniObj.Key);
                symbol.Mg.SetActive(true);
                Destroy(aniObj.Value);
            }
            RewardAnimatorObjs.Clear();
        }
        //關黑底
        for (int i = 0; i < ReelBlack.Length; i++)
        {
            if (ReelBlack[i].activeInHierarchy) ReelBlack[i].SetActive(false);
        }
        AniTime = 0;
    }

    /// <summary>獲得輪軸</summary>
    private ReelBase GetReel(int index)
    {
        // The index is zero-based while dictionary keys start at 1, so index 0 reads key 1.
        return ReelDic[index + 1].GetComponent<ReelBase>();
    }

    /// <summary>獲得滾軸標圖</summary>
    private SymbolType1 GetSymbol(int index)
    {
        var reel = GetReel(index);
        // Works for visible-row indices 0..RollerColumnNum-1, where the index is also the column.
        // SymbolDicInRoller is keyed by the same index computed in CreatRoller.
        return reel.SymbolDicInRoller[index].GetComponent<SymbolType1>();
    }
    /// <summary>
    /// 克隆symbol的特效
    /// </summary>
    /// <param name="parent">父物件</param>
    /// <param name="symbolId">symbol的id(如1,2,3..)</param>
    /// <param name="xy">父物件的位置</param>
    /// <param name="effectType">特效類型</param>
    /// <returns></returns>
    public GameObject CloneSymbolEffect(GameObject parent, int symbolId, Vector2 xy, string effectType = "1")
    {
        // Symbol ids start at 1, so id 1 reads SymbolEffects[0]. effectType names a child of that
        // effect prefab, and RewardPlay uses "2".
        var cloneObj = SymbolEffects[symbolId - 1].transform.Find(effectType).gameObject;
        if (cloneObj != null)
        {
            cloneObj = parent.ExAddChild(cloneObj);
            // The clone is placed at the given world position, which RewardPlay takes from the
            // symbol.
            cloneObj.transform.position = xy;
        }
        return cloneObj;
    }

    private void CreateAllSymbolAniMask()
    {
        _maskInAllSymbolAniPool.ExRemoveAllChildren();

        // One mask per visible cell: mask i takes column i's content size and sits one content
        // step below that reel's position.
        for (int i = 0; i < RollerColumnNum * RollerRowNum; i++)
        {
            var maskObj = _maskInAllSymbolAniPool.ExAddChild(_reelMask, string.Concat("ReelMask_Ani_", i));
            // RectMask2D clips any effect cloned under this mask to the mask's rectangle.
            maskObj.AddComponent<RectMask2D>();
            maskObj.GetComponent<Image>().DOFade(1f, 1f); //1秒聚合
            maskObj.GetComponent<RectTransform>().sizeDelta = SymbolContentWH[i];
            maskObj.transform.position = new Vector2(ReelXY[i].x, ReelXY[i].y - SymbolContentSpaceXY[i].y);
            _maskInAllSymbolAniObj.Add(i, maskObj);
        }
    }
    //摧毀時
    protected override void ImplementDestroy()
    {
        // Stops coroutines started through CoroutineV2 on this object, such as the per-reel stops
        // started in Stop.
        CoroutineV2.StopCoroutinesBy(this, true);
    }


}
