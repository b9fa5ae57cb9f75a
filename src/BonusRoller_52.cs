/*
 * Builds and drives the reel strip of a slot bonus round. SetData copies nine symbol sprites and
 * effect prefabs from the setting, takes each column's strip from the wheel table and picks a
 * random start position. CreatRoller then instantiates one reel per column and layer, each holding
 * the visible row plus one extra symbol above and below it. Spin starts the reels 0.2 seconds
 * apart, waits until the bonus game's remaining time falls to 2 or less, and then runs Stop with
 * the result stored earlier through SetRollerResult. Stop hands each column its result with
 * staggered delays, plays a stop sound as each reel settles, and sets IsRunAniEndComple once every
 * reel reports its animation finished; RewardPlay and RemoveAllSymbolAnimation then add and remove
 * win effects and dark overlays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;
using HeavyDutyInspector;
using Common.Settings;
using UniLinq;

/// <summary>
/// 老虎機 Bonus 輪軸
/// </summary>
public class BonusRoller_52 : BaseGameUI
{
	/// <summary>
	/// Parent object that CreatRoller adds every reel instance under.
	/// </summary>
	[HeavyDutyInspector.Comment("放所有輪軸的元件", HeavyDutyInspector.CommentType.Info)]
	public GameObject AllReelObj;
    [HeavyDutyInspector.Comment("放中獎圖標動畫的元件", HeavyDutyInspector.CommentType.Info)]
    public GameObject AllSymbolAniObj;
	[HeavyDutyInspector.Comment("中獎symbol動畫", HeavyDutyInspector.CommentType.Info)]
	public Dictionary<int, GameObject> RewardAnimatorObjs = new Dictionary<int, GameObject>();
    [HeavyDutyInspector.Comment("Symbols", HeavyDutyInspector.CommentType.Info)]
    Sprite[] Symbols;
    [HeavyDutyInspector.Comment("Symbols特效", HeavyDutyInspector.CommentType.Info)]
    GameObject[] SymbolEffects;
    [HeavyDutyInspector.Comment("各軸黑底", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] ReelBlack;
    [HeavyDutyInspector.Comment("放symbol遮罩用", HeavyDutyInspector.CommentType.Info)]
    public GameObject SymbolMaskObj;
    /// <summary>
    /// Set by PlayTwice to twice the current clip length, and reset to 0 when the win effects are
    /// removed.
    /// </summary>
    public float AniTime;

    [SerializeField]
    [HeavyDutyInspector.Comment("ReelMask", HeavyDutyInspector.CommentType.Info)]
    private GameObject _reelMask;

	/// <summary>
	/// Passed unchanged to every reel's RunAni when Spin starts them.
	/// </summary>
	public Type1SpinSetting SpinSettingParam;
    int EffectID;
	int StopReelWhenLightRunningAtLeast;
    public float LightRunningTime;
    private Dictionary<int, GameObject> _maskInAllSymbolAniObj = new Dictionary<int, GameObject>();

    #region 輪軸參數

    /// <summary>
    /// 輪軸結果
    /// </summary>

    protected Json RollerResult
    {
        get;
        set;
    }
    /// <summary>
    /// 是否在執行轉動表演
    /// </summary>
    protected bool IsRunAni;
    /// <summary>
    /// 是否在執行轉動表演且轉軸停止動畫完全結束
    /// </summary>

    protected bool IsRunAniEndComple = true;
    /// <summary>
    /// 輪軸字典;
    /// Key;在100001中要第幾個軸
    /// Value:該軸
    /// </summary>

    protected Dictionary<int, GameObject> ReelDic
    {
        get;
        set;
    }
    /// <summary>
    /// 在所有輪軸字典中的字典
    /// 前者為層數，後者為該字典
    /// </summary>

    protected Dictionary<int, Dictionary<int, GameObject>> AllReelDicByLayer = new Dictionary<int, Dictionary<int, GameObject>>();

    /// <summary>
    /// 圖標種類與寬高
    /// </summary>

    public Dictionary<int, Vector2> SymbolTypeWithWH
    {
        get;
        protected set;
    }
    /// <summary>
    /// 特殊圖標存在第幾層
    /// </summary>
    public Dictionary<int, int> SymbolTypeInLayer
    {
        get;
        set;
    }
    /// <summary>
    /// 幾層輪軸
    /// </summary>

    public int LayerNum = 1;
    /// <summary>
    /// 一軸幾列
    /// </summary>
    public int RollerRowNum = 1;
    /// <summary>
    /// 幾軸
    /// </summary>
    public int RollerColumnNum = 4;
    /// <summary>
    /// 輪軸資料
    /// Row(層)>Column(軸)
    /// </summary>
    public Json RollerData
    {
        get;
        set;
    }

    /// <summary>
    /// Random start position per column, picked in SetData and applied to each reel through
    /// SetShowIndex.
    /// </summary>
    private Json RollerRow1
    {
        get;
        set;
    }
	/// <summary>
	/// 轉軸所有軸寬高
	/// </summary>
	Vector2[] SymbolWH = new Vector2[]
	{
		new Vector2(172,160),
		new Vector2(172,160),
		new Vector2(172,160),
		new Vector2(172,160)
	};
	/// <summary>
	/// 轉軸顯示寬高
	/// </summary>
	Vector2[] SymbolContentWH = new Vector2[]
	{
		new Vector2(172,160),
		new Vector2(172,160),
		new Vector2(172,160),
		new Vector2(172,160)
	};

	/// <summary>
	/// 軸與軸之間間距
	/// </summary>
	Vector2[] SymbolContentSpaceXY = new Vector2[]
	{
        new Vector2(0,162),
        new Vector2(0,162),
        new Vector2(0,162),
        new Vector2(0,162)
	};

	/// <summary>
	/// 轉軸中心點
	/// </summary>
	Vector2[] ReelXY = new Vector2[]
	{
        new Vector2(-277,136),
        new Vector2(-93,136),
        new Vector2(94,136),
        new Vector2(278,136)
	};
    #endregion

    #region 預製物
    /// <summary>
    /// 輪軸元件
    /// </summary>
    private GameObject mcReelPrefab
    {
        get;
        set;
    }
    /// <summary>
    /// symbol GameObject
    /// </summary>
    private GameObject mcSymbolPrefab
    {
        get;
        set;
    }
    #endregion

    #region Data
    /// <summary>
    /// Reel 停止音效對應
    /// </summary>
    /// <value>The reel stop sound.</value>
    public Dictionary<int, int> ReelStopSound { get; set; }
    #endregion
    /// <summary>
    /// 創建該軸的內容物件
    /// </summary>
    /// <param name="initData"> 0:BaseSlotSetting</param>
    public override void SetData(params object[] initData)
    {
        // Initialisation runs once. Any later call returns here without rebuilding the reels.
        if (IsInit)
        {
            return;
        }
        // Only the first nine sprites and effects of the source are copied, so the source must
        // hold at least nine of each.
        int poolingCount = 9;
		//設置資料
		SlotSymbolSource data = ((BaseSlotSetting)initData[0]).SourceMainSymbol.GetComponent<SlotSymbolSource>();
        _setting = (BaseSlotSetting)initData[0];
        Symbols = new Sprite[poolingCount];
        SymbolEffects = new GameObject[poolingCount];
        for (int i = 0; i < poolingCount; i++)
        {
            Symbols[i] = data.Symbols[i];
            SymbolEffects[i] = data.SymbolEffects[i];
        }

		// Column i takes its strip from wheel table row i + 101, so with four columns rows 101 to
		// 104 are read. The start position is drawn with RandomEx.GetInt between 0 and the strip
		// length minus one.
		if(initData.Length > 0)
        {
            Json neckAnimData = new Json();
            neckAnimData["reel"] = Json.Parse("[]");
            neckAnimData["slot"] = Json.Parse("[]");
            RollerData = Json.Parse("[]");            
            RollerRow1 = Json.Parse("[]");            
            for (int i = 0; i < RollerColumnNum; i++)
            {
                Json middleArr = (Json)CSSettingsV3.Slot052.WheelClient[i + 101]["symbol_list"];
                RollerData[i] = middleArr;
                RollerRow1.AddItem((Json)RandomEx.GetInt(0, (int)middleArr.Count - 1));
            }
			// CreatRoller reads RollerData and RollerRow1, so it must run after both are filled
			// above.
			CreatRoller();
        }
        else
        {
            TestCode();
        }
        IsInit = true;
    }

    private void CreatRoller()
    {
        mcReelPrefab = Resources.Load("Slot/UI/Reel/McReelType_1") as GameObject;
        mcSymbolPrefab = Resources.Load("Slot/UI/Symbol/McSymbolType_52") as GameObject;
        // Layers are numbered from 1. Within a layer, column j reads the layout arrays at j - 1,
        // and those arrays hold four entries.
        for (int i = 1; i <= LayerNum; i++)
        {
            // Each layer gets its own dictionary, keyed by column from 1. After the loop, ReelDic
            // is left pointing at the last layer built, and AllReelDicByLayer keeps every layer
            // keyed by layer number.
            ReelDic = new Dictionary<int, GameObject>();
            for (int j = 1; j <= RollerColumnNum; j++)
            {
                GameObject tempReelObj = AllReelObj.ExAddChild(mcReelPrefab);
                ReelBase tempReel = tempReelObj.GetComponent<ReelBase>();
                tempReel.CreateReel(52, j, i, SymbolContentSpaceXY[j - 1], ReelXY[j - 1]);
                tempReel.SetReelContent(RollerData[j - 1]);
                tempReel.SetShowIndex((int)RollerRow1[j - 1]);
                ReelDic.Add(j, tempReelObj);
                // With RollerRowNum 1 this gives 3 symbols: one visible, plus one above and one
                // below for the scrolling motion.
                int maxSymbolNum = RollerRowNum + 2;//動態顯示以及跑前與跑後

                // Sprite ids for the new symbols. The loop below takes them from the front with
                // ExRemoveAt(0), one per symbol.
                List<int> randomList = tempReel.GetFirstCreat(maxSymbolNum);
                for (int k = 1; k <= maxSymbolNum; k++)//盤面上
                {
                    // Symbol index is row-major and shifted up by one row, so the top extra symbol
                    // is negative. With 4 columns and column j = 2: k = 1 gives -3, k = 2 gives 1
                    // (the visible cell), and k = 3 gives 5. The visible row's index therefore
                    // equals its column index.
                    int tempNum = (k - 1) * RollerColumnNum + (j - 1);
                    int tempIndex = tempNum - RollerColumnNum;
                    GameObject tempSymbol = tempReel.AllSymbol.ExAddChild(mcSymbolPrefab);

					((SymbolType1)tempSymbol.GetComponent<SymbolType1>()).SetIniData(52, k, tempIndex, i, SymbolTypeInLayer, Symbols, SymbolTypeWithWH);

                    // Two lookups are kept: symbol index to object, and slot position k to symbol
                    // index. GetSymbol relies on the visible symbol's index matching its column
                    // index.
                    tempReel.SymbolDicInRoller.Add(tempIndex, tempSymbol);
                    tempReel.SymbolDicInReelByInRollerIndex.Add(k, tempIndex);
					((SymbolType1)tempSymbol.GetComponent<SymbolType1>()).SetPosData(SymbolContentSpaceXY[j - 1], SymbolWH[j - 1], SymbolContentWH[j - 1], SymbolType1.dir.D);
					((SymbolType1)tempSymbol.GetComponent<SymbolType1>()).SetSprite(((SymbolType1)tempSymbol.GetComponent<SymbolType1>()).Mg, randomList.ExRemoveAt(0));
                }
            }
            AllReelDicByLayer.Add(i, ReelDic);
        }
    }

    /// <summary>
    /// 設置結果
    /// </summary>
    /// <param name="result"></param>
    public void SetRollerResult(Json result)
    {
        // Spin passes this value to Stop once its wait ends, so it must be set before then.
        RollerResult = result;
    }
    #region Spin
    public override IEnumerator Spin()
    {
        IsRunAni = true;
        // Reels start in column order from 1, with 0.2 seconds between them and no wait after the
        // last one.
        for (int i = 1; i <= ReelDic.Count; i++)
        {
            ReelBase reel = GetReel(i - 1);
            reel.RunAni(SpinSettingParam);
            if (i != ReelDic.Count)
            {
                yield return new WaitForSeconds(0.2f);
            }
        }
        // Polls every frame until the bonus game's TotalTime is 2 or less, so the reels keep
        // spinning for the rest of the round.
        while (SlotBonusGame_52.Self.TotalTime > 2)
        {
            yield return null;
        }
        yield return Stop(RollerResult);
    }

    #endregion

    #region Stop
    /// <summary>
    /// 停輪動畫
    /// </summary>
    /// <param name="results">輪軸結果</param>
    public override IEnumerator Stop(Json results, Json readyHand = null)
    {
        // Clears IsRunAni and marks the stop sequence unfinished. CheckReelAllStop sets it back to
        // true at the end.
        SetRollerStopParam(results);
        Json orderReels = new Json();
        Json delays = new Json();
        // Stop order is left to right. With four columns the delays are 0, 0.2, 0.4 and 0.6
        // seconds.
        for (int i = 0; i < RollerColumnNum; i++)
        {
            orderReels[i] = i + 1;
            delays[i] = i * 0.2f;
        }
        List<int> needCheckStopIndex = new List<int>();
        for (int i = 0; i < RollerColumnNum; i++)
        {
            // All column stops run at the same time. Only the all-stop check below is awaited, so
            // Stop finishes when every reel's animations have ended.
            CoroutineV2.Single(DelayToStop(i, orderReels, delays, needCheckStopIndex)).Start(this);
        }
        //檢查所有輪軸是否轉停
        yield return CoroutineV2.Single(CheckReelAllStop(orderReels)).Start(this);
    }

    private IEnumerator DelayToStop(int order, Json orderReels, Json delays, List<int> allCheckStopIndex)
    {
        int reelIndex = (int)orderReels[order];
        float delay = (float)delays[order];

        ReelBase reel = ReelDic[reelIndex].transform.GetComponent<ReelBase>();
        // The first column has delay 0, so it stops without waiting.
        if (delay != 0)
        {
            yield return CoroutineV2.WaitTime(delay).Start(reel);
        }
        // The stop sound waits until this reel reports its run animation complete.
        SetReelStopParam(reelIndex);

        while (!reel.IsRunAniEndComple)
        {
            yield return null;
        }
        yield return CoroutineV2.Single(ReelAniEndToRunBeforBounce(reelIndex)).Start(this);
    }

    /// <summary>
    /// 設置表演參數
    /// </summary>
    /// <param name="results"></param>
    protected void SetRollerStopParam(Json results)
    {
        RollerResult = results;
        IsRunAni = false;
        IsRunAniEndComple = false;
    }

    /// <summary>
    /// 設置軸停止時候的參數
    /// </summary>
    /// <param name="reelIndex"></param>
    protected void SetReelStopParam(int reelIndex)
    {
        //設置停止軸結果
        List<int> tempstopReelResult = new List<int>();
        for (int i = 0; i < RollerRowNum; i++)
        {
			// (reelIndex - 1) + i + (cols - 1) * i simplifies to (reelIndex - 1) + i * cols, a
			// row-major read of the flat result. With 4 columns, reel 3 and row 0 read
			// RollerResult[2].
			tempstopReelResult.Add((int)RollerResult[(reelIndex - 1) + i + (RollerColumnNum-1) * i]);
        }

        int[] stopReelResult = tempstopReelResult.ToArray();
        // The same result goes to this column's reel in every layer. ReelDic is swapped to each
        // layer in turn along the way.
        foreach (var item in AllReelDicByLayer)
        {
            ReelDic = AllReelDicByLayer[item.Key];
            
            ReelBase reel = ReelDic[reelIndex].GetComponent<ReelBase>();
            reel.SettingStop(stopReelResult, new Json(), 0, false);
        }
		// Points ReelDic back at layer 1, because GetReel, Spin and CheckReelAllStop read it.
		ReelDic = AllReelDicByLayer[1];
    }

    /// <summary>
    /// 輪軸停止時間點
    /// </summary>
    /// <param name="reelIndex"></param>
    /// <returns></returns>
    protected virtual IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
    {
        // By default the sound is the game's reel-stop base id plus the reel offset, so reel 1
        // uses the base id itself.
        int soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.ReelStop) + reelIndex - 1;
        if (ReelStopSound != null && ReelStopSound.Count != 0)
        {
            // When the map is not empty it is indexed directly, so it needs an entry for every
            // reel index. A value of 0 keeps the default sound.
            int symbolId = ReelStopSound[reelIndex];
            if (symbolId != 0)
            {
                soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.ReadyHandGotNumAndBigGo) + symbolId - 1;
            }
        }
        SlotController.SlotSoundPool.Play(soundId);
        yield break;
    }

    /// <summary>
    /// 檢查軸是否轉停
    /// </summary>
    /// <returns></returns>
    protected virtual IEnumerator CheckReelAllStop(Json orderReels)
    {
        int i = 0;
        int reelIndex = 0;
        // Waits on each reel in stop order. The flag is only set after every reel has finished,
        // whatever order they actually settle in.
        while (i < RollerColumnNum)
        {
            reelIndex = (int)orderReels[i];
            ReelBase reel = ReelDic[reelIndex].GetComponent<ReelBase>();
            while (!reel.IsReelAniAllEnd)
            {
                yield return null;
            }
            i++;
        }
        IsRunAniEndComple = true;
    }
    #endregion

    #region 中獎
    /// <summary>
    /// 表演
    /// </summary>
    /// <param name="indexes">key:欄, value為中線的index</param>
    /// <returns>true : 表演"動畫"或"物件", false : 無表演"動畫"或"物件"</returns>
    public bool RewardPlay(Json indexes)
    {
        // Returns false and leaves the overlays untouched when there is nothing to show.
        if (indexes == null || indexes.Count == 0)
            return false;
        List<int> hasReward = new List<int>();
        int index;
        foreach (Json i in indexes.Values)
        {
            index = (int)i;
            CreateSymbolAnimator(index);
            hasReward.Add(index);
        }
        // Overlays are indexed by column while hasReward holds symbol indices. The two match
        // because a visible symbol's index equals its column index.
        for (int i = 0; i < ReelBlack.Length; i++)
        {
            ReelBlack[i].SetActive(!hasReward.Contains(i));
        }
        return true;
    }
    /// <summary>
    /// 創發圖的動畫
    /// </summary>
    /// <param name="index">Symbol Index</param>
    void CreateSymbolAnimator(int index)
    {
        // An index that already has an effect is skipped, so repeated winning indices do not stack
        // effects.
        if (RewardAnimatorObjs.Keys.Contains(index))
        {
            return;
        }
        SymbolType1 symbol = GetSymbol(index);
        // Only acts while the symbol's base image is showing. The image is hidden so the effect
        // replaces it.
        if (symbol.Mg.activeInHierarchy)
        {
            symbol.Mg.SetActive(false);
            int id = (int)RollerResult[index];
            //不用蓋住圖標，因為旁邊有render
            Vector3 pos = new Vector3(symbol.gameObject.transform.position.x, symbol.gameObject.transform.position.y, symbol.gameObject.transform.position.z - 100);
            // Uses the child named "2" of the symbol's effect prefab. No effect is added if that
            // child is missing.
            GameObject effect = CloneSymbolEffect(AllSymbolAniObj, id, pos, index, "2");//建立勝利表演特效
            if (effect != null)
            {
                effect.name = "Effect";
                effect.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                RewardAnimatorObjs.Add(index, effect);
                // Expects the effect's first child to carry the Animator.
                Animator effectAni = effect.transform.GetChild(0).GetComponent<Animator>();
                PlayTwice(effectAni);
            }
        }
    }

     void PlayTwice(Animator animator)
    {
        // Reads the length of the clip currently in layer 0 at the moment of the call. For
        // example, a 1.5-second clip gives AniTime 3 after the "loop" trigger.
        float time = animator.GetCurrentAnimatorStateInfo(0).length;
        
        animator.SetTrigger("loop");
        AniTime = time * 2;
            
    }

    /// <summary>
    /// 清除中獎動畫
    /// </summary>
    public void RemoveAllSymbolAnimation()
    {
        // Each symbol's base image is restored before its effect is destroyed, and the map is
        // cleared after the loop so it is not modified while iterating.
        if (RewardAnimatorObjs.Any())
        {
            foreach (var item in RewardAnimatorObjs)
            {
                GetSymbol(item.Key).Mg.SetActive(true);
                Destroy(item.Value);
            }
            RewardAnimatorObjs.Clear();
        }
        for (int i = 0; i < ReelBlack.Length; i++)
        {
            if (ReelBlack[i].activeInHierarchy)
            {
                ReelBlack[i].SetActive(false);
            }
        }
        AniTime = 0;
    }

    /// <summary>
    /// 取得第幾個軸
    /// </summary>
    /// <param name="index">從0開始，代表第幾個軸</param>
    /// <returns></returns>
    ReelBase GetReel(int index)
    {
        // The index is zero-based while ReelDic keys start at 1.
        return ReelDic[index + 1].GetComponent<ReelBase>();
    }

    /// <summary>
    /// 取得第幾個Symbol
    /// </summary>
    /// <param name="index">從Reel層數開始，代表第幾個軸，再用第幾個</param>
    SymbolType1 GetSymbol(int index)
    {
        // The same index picks both the reel and the symbol, which only holds for the visible row.
        // Index 2 gives reel 3 and symbol key 2.
        ReelBase reel = GetReel(index);
        return reel.SymbolDicInRoller[index].GetComponent<SymbolType1>();
    }

    /// <summary>
    /// 複製特效
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="symbolId"></param>
    /// <param name="pos"></param>
    /// <param name="effectType">特效種類，預設為"1"</param>
    /// <returns></returns>
    public GameObject CloneSymbolEffect(GameObject parent, int symbolId, Vector3 pos, int idx, string effectType = "1")
    {
        // Looks up a child named effectType under the effect prefab and returns null when there is
        // none, so callers must check for null.
        Transform effectTransform = SymbolEffects[symbolId - 1].transform.Find(effectType);
        GameObject go = effectTransform != null ? effectTransform.gameObject : null;
        if (go != null)
        {
            go = parent.ExAddChild(go);
            go.transform.position = pos;
            // Tags the clone with its symbol index plus 51, so index 0 gets ID 51.
            go.AddComponent<RectItem3D>().ID = idx + 51;
            //不會獨立創建效果啥，全部都由外部所控制，
        }
        return go;
    }
    #endregion

    #region Destroy
    /// <summary>
    /// 實作銷毀
    /// </summary>
    protected override void ImplementDestroy()
    {
        // Stops the coroutines started with this object as owner, including the per-column stop
        // routines.
        CoroutineV2.StopCoroutinesBy(this);
    }
    #endregion

}
