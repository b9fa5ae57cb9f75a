using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 43 Roller
/// </summary>
public class Roller_43 : RollerType1
{
    /* Public */

    // 一般W出現的特效
    [Comment("聽牌特效容器", CommentType.Info)]
    public GameObject ReadyHandEffectContent;

    // 狂W超載快畫面特效
    private GameObject _readyHand2DEffect;

    // 王者之力特效
    private GameObject[] _kingsFortune2DEffect;

    // 閃電走珠2D特效
    private GameObject[] _lightningBg2DEffect;
    private GameObject[] _lightningReel232DEffect;
    private GameObject[] _lightningReel452DEffect;

    // Win 文字特效
    private GameObject _win2DEffect;

    // Free Spin 提示特效
    private GameObject _betweenMainAndFree2DEffect;

    // 減速
    public GameObject _wildSlowDown2DEffect;

    // 上次盤面
    public Json PreviousSlot;

    /* Private */

    // 新出現的W
    private bool _newWildFlag;

    /* Freespin */
    [Comment("Freespin", CommentType.Info)]

    // 免費遊戲轉輪
    public FreeSpinRoller_43 FreespinRoller;

    /* BONUS摇出10最多乘70倍W特效   */
    [Comment("贏分乘幾倍的文字", CommentType.Info)]

    // 贏分乘幾倍的文字
    public Text MultiWinNumTxt;

    /* Private   */

    // bonus換算後倍數
    private int _bonusMultiWin;

    private List<GameObject> _simpleBigWildAniObjs = new List<GameObject>();
    private List<GameObject> _bigWildAniBeforeFGObjs = new List<GameObject>();

    public static UpdateWildStatus WildStatusEvent { get; private set; }

    /// <summary>
    /// 拉霸速度判斷
    /// </summary>
    private int _wildReelFlag;
    private bool _reelMustSlowDown = false;
    private bool _escapeCheckSpeed = false;
    private int[] _wildAppearFlag = new int[2];
    public class UpdateWildStatus : BaseEvent<UpdateSlot43Type> { }
    public enum UpdateSlot43Type
    {
        Set,
        ChangeSpeed,
    }

    /// <summary>
    /// 初始化 狂野超急加載包
    /// </summary>
    private void InitSlotEffect()
    {
        _readyHand2DEffect = Instantiate(_controller.GetSlotEffect(1).gameObject);
        _readyHand2DEffect.transform.SetParent(ReadyHandEffectContent.transform);
        _readyHand2DEffect.transform.SetSiblingIndex(0);

        var kingsfortuneEffect = _controller.GetSlotEffect(2);
        _kingsFortune2DEffect = new GameObject[kingsfortuneEffect.childCount];
        for (int i = 0; i < _kingsFortune2DEffect.Length; i++)
        {
            _kingsFortune2DEffect[i] = kingsfortuneEffect.GetChild(i).gameObject;
        }

        var effect3 = Instantiate(_controller.GetSlotEffect(3).gameObject).transform;
        effect3.SetParent(_controller.SlotRollerContent.transform);
        effect3.SetAsFirstSibling();
        _lightningBg2DEffect = new GameObject[effect3.childCount];
        for (int i = 0; i < _lightningBg2DEffect.Length; i++)
        {
            _lightningBg2DEffect[i] = effect3.GetChild(i).gameObject;
        }

        var effect4 = _controller.GetSlotEffect(4);
        _lightningReel232DEffect = new GameObject[effect4.childCount];
        for (int i = 0; i < _lightningReel232DEffect.Length; i++)
        {
            _lightningReel232DEffect[i] = effect4.GetChild(i).gameObject;
        }

        var effect5 = _controller.GetSlotEffect(5);
        _lightningReel452DEffect = new GameObject[effect5.childCount];
        for (int i = 0; i < _lightningReel452DEffect.Length; i++)
        {
            _lightningReel452DEffect[i] = effect5.GetChild(i).gameObject;
        }

        _win2DEffect = _controller.GetSlotEffect(6).GetChild(0).gameObject;

        _betweenMainAndFree2DEffect = Instantiate(_controller.GetSlotEffect(7).GetChild(0).gameObject);
        _betweenMainAndFree2DEffect.transform.SetParent(_controller.SlotFreeSpinRollerContent.transform);

        _wildSlowDown2DEffect = _controller.GetSlotEffect(8).GetChild(0).gameObject;
    }

    /// <summary>
    /// 設定單一直图，狂野超级加载包底图
    /// </summary>
    /// <param name="column"></param>
    /// <param name="status"></param>
    private void SetReadyHandActive(int column, bool status)
    {
        var child = _readyHand2DEffect.transform.Find("Column" + column);
        child.gameObject.SetActive(status);
    }

    /// <summary>
    /// 設定王者之力特效
    /// </summary>
    /// <param name="status"></param>
    private void SetKingsFortuneActive(bool status)
    {
        if(status)
        {
            SlotController.SlotSoundPool.Play(43133);
        }

        foreach (var obj in _kingsFortune2DEffect)
        {
            if (status)
            {
                if (obj.activeInHierarchy)
                    continue;
            }
            obj.SetActive(status);
        }
    }

    /// <summary>
    /// 設定閃電背景特效
    /// </summary>
    /// <param name="status"></param>
    private void SetLightningBgActive(bool status)
    {
        foreach (var obj in _lightningBg2DEffect)
        {
            if (status)
            {
                if (obj.activeInHierarchy)
                    continue;
            }
            obj.SetActive(status);
        }
    }

    /// <summary>
    /// 設定閃電 2.3轉輪特效
    /// </summary>
    /// <param name="status"></param>
    private void SetLightningReel23Active(bool status)
    {
        foreach (var obj in _lightningReel232DEffect)
        {
            if (status)
            {
                if (obj.activeInHierarchy)
                    continue;
            }
            obj.SetActive(status);
        }
    }

    /// <summary>
    /// 設定閃電 4.5轉輪特效
    /// </summary>
    /// <param name="status"></param>
    private void SetLightningReel45Active(bool status)
    {
        foreach (var obj in _lightningReel452DEffect)
        {
            if (status)
            {
                if (obj.activeInHierarchy)
                    continue;
            }
            obj.SetActive(status);
        }
    }

    /// <summary>
    /// betweenMainAndFree
    /// </summary>
    public void SetBetweenMainAndFreeActive(bool status)
    {
        _betweenMainAndFree2DEffect.SetActive(status);
    }

    /// <summary>
    /// awake only run once when prefab be load
    /// </summary>
    protected override void ImplementAwake()
    {
        if (WildStatusEvent == null)
        {
            WildStatusEvent = new UpdateWildStatus();
        }
        else
        {
            WildStatusEvent.RemoveAllCallbacks();
        }
        WildStatusEvent.AddCallback(UpdateSlot43Type.Set, SetWildReelFlag);

        //add event
        base.ImplementAwake();
    }

    /// <summary>
    /// destroy, do something, ex event...
    /// </summary>
    protected override void ImplementDestroy()
    {
        //remove event
        if (WildStatusEvent != null)
        {
            WildStatusEvent.RemoveCallback(UpdateSlot43Type.Set, SetWildReelFlag);
        }

        base.ImplementDestroy();
    }

    protected override float AllLinWinShowTime
    {
        get { return 2.05f; }
    }

    protected override float LinWinShowTime
    {
        get { return 2.05f; }
    }

    protected override void SetParams()
    {
        RollerRowNum = 5;
        RollerColumnNum = 9;

        SymbolContentWH = new Vector2[]
        {
            new Vector2(228, 114),
            new Vector2(228, 114),
            new Vector2(228, 114),
            new Vector2(228, 114),
            new Vector2(228, 114),
            new Vector2(228, 114),
            new Vector2(228, 114),
            new Vector2(228, 114),
            new Vector2(228, 114)
        };

        SymbolWH = new Vector2[]
        {
            new Vector2(228, 114),
            new Vector2(228, 114),
            new Vector2(228, 114),
            new Vector2(228, 114),
            new Vector2(228, 114),
            new Vector2(228, 114),
            new Vector2(228, 114),
            new Vector2(228, 114),
            new Vector2(228, 114)
        };

        SymbolContentSpaceXY = new Vector3[]
        {
            new Vector2(0, 114),
            new Vector2(0, 114),
            new Vector2(0, 114),
            new Vector2(0, 114),
            new Vector2(0, 114),
            new Vector2(0, 114),
            new Vector2(0, 114),
            new Vector2(0, 114),
            new Vector2(0, 114)
        };

        ReelXY = new Vector3[]
        {
            new Vector2(-458, 210),
            new Vector2(-228, 210),
            new Vector2(0, 210),
            new Vector2(229, 210),
            new Vector2(457, 210),
            new Vector2(-228, 210),
            new Vector2(0, 210),
            new Vector2(229, 210),
            new Vector2(457, 210),
        };

        LayerNum = 2;

        //每種symbol個數
        SymbolTypeInLayer = new Dictionary<int, int>()
        {
            {1, 2},//W
            {2, 2},//"100"
            {3, 2},//"300"
            {4, 2},//"1000"
            {11, 2},//"A"
            {12, 2},//"J"
            {13, 2},//"K"
            {14, 2},//"Q"
            {15, 2},//"10"
            {16, 2},//"9"
            {17, 2},//"BN"			
            {18, 2},//"2倍球"
            {19, 2},//"3倍球"
            {20, 2},//"5倍球"
            {21, 2},//"8倍球"
            {22, 2},//"10倍球"
            {23, 2},//"超E仙境"
            {24, 2},//"15倍球"
            {25, 2},//"吉祥天使"
            {26, 2},//"20倍球"
            {27, 2},//"25倍球"
            {28, 2},//"30倍球"
            {29, 2},//"W3"
        };

        SymbolTypeWithWH = new Dictionary<int, Vector2>()
        {
            {1, new Vector2(228, 176)},
            {2, new Vector2(228, 114)},
            {3, new Vector2(228, 144)},
            {4, new Vector2(228, 144)},
            {11, new Vector2(228, 114)},
            {12, new Vector2(228, 114)},
            {13, new Vector2(228, 114)},
            {14, new Vector2(228, 114)},
            {15, new Vector2(228, 114)},
            {16, new Vector2(228, 114)},
            {17, new Vector2(228, 114)},	
            {18, new Vector2(228, 114)},
            {19, new Vector2(228, 114)},
            {20, new Vector2(228, 114)},
            {21, new Vector2(228, 114)},
            {22, new Vector2(228, 114)},
            {23, new Vector2(228, 114)},
            {24, new Vector2(228, 114)},
            {25, new Vector2(228, 114)},
            {26, new Vector2(228, 114)},
            {27, new Vector2(228, 114)},
            {28, new Vector2(228, 114)},
            {29, new Vector2(228, 114)}
        };

        ReadyHandSymbolType = new[] {1, 2, 11, 12, 13, 14, 15, 16, 17, 18, 19};
        ReadyHandSymbolTypeOfNum = new[] {1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1};
        WillShowReadyHandSymbolMaximum = new[] {1, 0, 0, 0, 0, 0, 1, 0, 1,};

        AllWinFreeGameSymbolNum = 3;
        WinFreeGameNum = 2;

        FreeGameSoundIsUp = true;
    }

    /// <summary>
    /// load(return prefab)
    /// </summary>
    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = (GameObject)Resources.Load("Slot/UI/Reel/ReelByRoller_43");
        mcSymbolPrefab = (GameObject)Resources.Load("Slot/UI/Symbol/McSymbolType_1");
    }

    /// <summary>
    /// creat carry...
    /// </summary>
    protected override void OtherCreateProcessing()
    {
        //建立上次盤面
        var slotArray = new int[RollerColumnNum * RollerRowNum];
        for (int i = 0; i < RollerColumnNum; i++)
        {
            var reel = GetReelType(i + 1);

            var symbols = reel.GetFirstCreat(RollerRowNum + 2);
            for (int j = 0; j < RollerRowNum; j++)
            {
                slotArray[j * 5 + i] = symbols[j + 1];
            }
        }

        StringBuilder sb = new StringBuilder("[");
        for (int i = 0; i < slotArray.Length; i++)
        {
            sb.Append(slotArray[i]);
            sb.Append(i == slotArray.Length - 1 ? "]" : ",");
        }
        PreviousSlot = Json.Parse(sb.ToString());

        //建立假免費遊戲轉輪
        FreespinRoller = _controller.SlotFreeSpinRollerContent.transform.GetChild(0).GetComponent<FreeSpinRoller_43>();
        
    }

    /// <summary>
    /// 建轉輪
    /// </summary>
    protected override void CreatRoller()
    {
        for (int layerIndex = 1; layerIndex <= LayerNum; layerIndex++)
        {
            ReelDic = new Dictionary<int, GameObject>();

            for (int i = 1; i <= RollerColumnNum; i++)
            {
                var reelObject = AllReelObj.ExAddChild(mcReelPrefab);
                var reelBase = reelObject.GetComponent<ReelBase>();

                var reel43 = reelBase as ReelByRoller_43;
                reel43.SetWild(false);

                CreateReel(layerIndex, i, reelBase);

                CreateSymbol(layerIndex, i, reelBase);

                if (i > 5 && i % 2 == 0)
                    reel43.PartnerReel = GetReelType(i - 4) as ReelByRoller_43;
            }

            AllReelDicByLayer.Add(layerIndex, ReelDic);
        }

        BackReelListToLayerOne();

        InitSlotEffect();
    }

    /// <summary>
    /// 狂野超急加载
    /// </summary>
    /// <param name="param"></param>
    void ReadyHandAniRun(object[] param = null)
    {
        var column = (int)param[0]-1;
        SetReadyHandActive(column, true);
        SetKingsFortuneActive(true);
        SetLightningBgActive(true);
        if (column == 2)
            SetLightningReel23Active(true);
        if (column == 4)
            SetLightningReel45Active(true);
    }

    /// <summary>
    /// 消除狂野超急加载
    /// </summary>
    /// <param name="param"></param>
    void ReadyHandAniStop(object[] param = null)
    {
        var column = (int)param[0]-1;
        if (column == 2 || column == 4)
        {
            SetReadyHandActive(column, false);

            if (column == 2)
                SetLightningReel23Active(false);
            if (column == 4)
                SetLightningReel45Active(false);
        }
    }

    /// <summary>
    /// 旋轉
    /// </summary>
    /// <returns></returns>
    public override IEnumerator Spin()
    {
        _reelMustSlowDown = false;
        _escapeCheckSpeed = false;
        SetWildFlagBeforeSpin();
        CoroutineV2.Single(CheckSpeed()).Start();
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_RUN, ReadyHandAniRun);
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_STOP, ReadyHandAniStop);
        SetKingsFortuneActive(false);
        SetLightningBgActive(false);

        _win2DEffect.SetActive(false);

        ChangeAniObj.ExRemoveAllChildren();
        SetUseReelList(2);

        for (int i = 1; i <= RollerColumnNum; i++)
        {
            var reel43 = GetReelType(i) as ReelByRoller_43;
            reel43.RevertWild();
        }

        BackReelListToLayerOne();

        yield return base.Spin();
    }

    /// <summary>
    /// 停止轉輪
    /// </summary>
    /// <param name="results"></param>
    /// <param name="readyHand"></param>
    /// <returns></returns>
    public override IEnumerator Stop(Json results, Json readyHand = null)
    {
        SetRollerStopParam(results, readyHand);

        //刪除轉停順序中無用的停止順序
        if (ReadyHand.Count != 0)
        {
            for (int i = 5; i < StopOrderReelAndDelay[1].Count; i++)
            {
                StopOrderReelAndDelay[1][i] = StopOrderReelAndDelay[1][4].IntValue;
            }
        }

        var orderReels = StopOrderReelAndDelay[0];
        var delays = StopOrderReelAndDelay[1];

        //將所有需要判斷是不是停了的停止順序找出來
        var needCheckStopIndex = SearchAllNeedCheckStopOrder43(orderReels);

        for (int order = 0; order < RollerColumnNum; order++)
        {
            var reelNum = (int)orderReels[order];
            if (!CheckUseReel(reelNum))
            {
                continue;
            }

            CoroutineV2.Single(DelayToStop(order, orderReels, delays, needCheckStopIndex)).Start();
        }

        yield return CoroutineV2.Single(CheckReelAllStop(orderReels)).Start();
    }

    /// <summary>
    /// 寻找所有需要检查是否转停的序号
    /// </summary>
    /// <param name="orderReels"></param>
    /// <returns></returns>
    private List<int> SearchAllNeedCheckStopOrder43(Json orderReels)
    {
        List<int> indexArray = new List<int>();
        if (ReadyHand == null)
            return indexArray;

        //取得轉輪停止順序
        int orderReelNum = 0;
        for (int i = 0+4; i < orderReels.Count; i += 4)
        {
            orderReelNum = (int)orderReels[i];
            if (ReadyHand[orderReelNum] == null || (int)ReadyHand[orderReelNum] <= 0)
            {
                continue;
            }
            indexArray.Add(i);
        }
        return indexArray;
    }

    /// <summary>
    /// 依照結果及停止順序轉停
    /// </summary>
    /// <param name="order"></param>
    /// <param name="orderReels"></param>
    /// <param name="delays"></param>
    /// <param name="allCheckStopIndex"></param>
    /// <returns></returns>
    protected override IEnumerator DelayToStop(int order, Json orderReels, Json delays, List<int> allCheckStopIndex)
    {
        yield return base.DelayToStop(order, orderReels, delays, allCheckStopIndex);

        PreviousSlot = Json.Parse(RollerResult.ToString());
    }

    /// <summary>
    /// 傳送要顯示的symbol動畫
    /// </summary>
    /// <param name="indexCon"></param>
    public override void ShowSymBolAni(Json indexCon)
    {
        var indexLen = indexCon.Count;

        if (indexLen == 0)
            return;

        const int W = 1;
        const int five = 2;

        string SpeEffectType = "1";
        int SpeSymbolType = 0;

        var slotData = _baseState.GameRunData["slot"];
        int index;
        int symbolType;
        foreach (KeyValuePair<string, Json> x in indexCon)
        {
            index = x.Value.IntValue;

            symbolType = slotData[index].IntValue;

            SpeEffectType = "1";
            SpeSymbolType = 0;
            if (symbolType == W)
            {
                SpeEffectType = "2";
            }

            if (MainState_43.IsWildSymbol(symbolType))
            {
                SpeEffectType = "3";
                if (symbolType != five)
                {
                    SpeSymbolType = five;
                }
            }

            // 開啟動畫
            CoroutineV2.StartCoroutine(showCurSymbolAni(index, SpeEffectType, SpeSymbolType));
        }
    }

    /// <summary>
    /// 拉霸動畫結束
    /// </summary>
    protected override void RollerAniEnd()
    {
        _escapeCheckSpeed = true;
        base.RollerAniEnd();
        var baseState = (MainState_43)_baseState;

        //清空上次盤面
        baseState.FreespinRow1Data = Json.Parse("[]");
        baseState.FreespinSlotData = Json.Parse("[]");

        SetUseReelList(1);
        for (int i = 1; i <= RollerColumnNum; i++)
        {
            if (i == 6)
                SetUseReelList(2);

            var reel43 = GetReelType(i) as ReelByRoller_43;
            baseState.FreespinRow1Data.AddItem(reel43.GetShowIndex());
            for (var j = 1; j <= reel43.SymbolNum; j++)
            {
                var idx = reel43.SymbolDicInReelByInRollerIndex[j];
                var symbol = reel43.SymbolDicInRoller[idx].GetComponent<SymbolType1>();
                baseState.FreespinSlotData[idx + 9] = symbol.NowType;
            }
        }
    }

    /// <summary>
    /// 有連線的線展示
    /// </summary>
    /// <param name="data">贏分資訊</param>
    /// <param name="money">總贏分</param>
    /// <returns></returns>
    public override IEnumerator AllLineWin(Json data, double money)
    {
        if (_baseState.GameRunData.ContainsKey("bm"))
        {
            yield return ShowMultiWin(_baseState.GameRunData["bm"].IntValue);
        }

        _win2DEffect.SetActive(true);
        yield return base.AllLineWin(data, money);
    }

    public override IEnumerator AllWayWin(Json data, double money)
    {
        if (_baseState.GameRunData.ContainsKey("bm"))
            yield return ShowMultiWin(_baseState.GameRunData["bm"].IntValue);
        yield return base.AllWayWin(data, money);
    }

    /// <summary>
    /// 設定特效
    /// </summary>
    public override void AddChangeAniObjNoDelay(int idx, string effectType = "1", int extraID = 0)
    {
        var symbolObject = GetMcSymbol(idx);

        var symbolType1 = symbolObject.GetComponent<SymbolType1>();

        int symbolType;
        if (extraID == 0)
        {
            var data = _baseState.GameRunData["slot"];
            symbolType = data[idx].IntValue;
        }
        else
        {
            symbolType = extraID;
        }

        var corporeal = CloneSymbolEffect(ChangeAniObj, symbolType, symbolType1.iniPos, effectType);

        if (corporeal != null)
        {
            corporeal.name = SymbolType1.aniName + idx + "_" + effectType;
            //ExtraWild
            if (idx == 23 && symbolType == 2)
            {
                if (effectType == "1")
                {
                    corporeal.transform.localPosition = new Vector3(-457, 36f, 0f);
                    _simpleBigWildAniObjs.Add(corporeal);
                }
                if (effectType == "2")
                {
                    corporeal.transform.localPosition = new Vector3(-457, 37f, 0f);
                    _bigWildAniBeforeFGObjs.Add(corporeal);
                }
            }

            //ExtraWild2
            if (idx == 25 && symbolType == 2)
            {
                if (effectType == "1")
                {
                    corporeal.transform.localPosition = new Vector3(0f, 36f, 0f);
                    _simpleBigWildAniObjs.Add(corporeal);
                }
                if (effectType == "2")
                {
                    corporeal.transform.localPosition = new Vector3(0f, 37f, 0f);
                    _bigWildAniBeforeFGObjs.Add(corporeal);
                }
            }
        }
    }

    /// <summary>
    /// 轉到指定轉輪後顯示在轉輪跳之前
    /// </summary>
    /// <param name="reelIndex"></param>
    protected override IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
    {
        yield return base.ReelAniEndToRunBeforBounce(reelIndex);

        const int bonus = 1;

        foreach (var pair in _baseState.GameRunData["slot"])
        {
            if ((int) pair.Value == bonus)
            {
                yield return showCurSymbolAni(int.Parse(pair.Key));
                break;
            }
        }
    }

    /// <summary>
    /// 判斷是否有新出現的W
    /// </summary>
    public void CheckNewWild(Json slotData)
    {
        if (PreviousSlot == null || PreviousSlot.Count != (RollerColumnNum * RollerRowNum))
        {
            _newWildFlag = false;
        }
        else
        {
            _newWildFlag = false;
            const int WTypeIndex = 2;
            for (var i = 0; i < (RollerColumnNum * RollerRowNum); i++)
            {
                if (PreviousSlot[i].IntValue != WTypeIndex && slotData[i].IntValue == WTypeIndex)
                {
                    _newWildFlag = true;
                    break;
                }
            }
        }
        FreespinRoller.NewWildFlag = _newWildFlag;
    }

    public int GetWheelClientIndex(int reelIndex)
    {
        if (reelIndex <= 0)
        {
            return -1;
        }
        else if (reelIndex <= 5)
        {
            return reelIndex;
        }
        else if (reelIndex <= 7)
        {
            return _newWildFlag ? 2002 : 3002;
        }
        else if (reelIndex <= 9)
        {
            return _newWildFlag ? 2004 : 3004;
        }
        return -1;
    }

    /// <summary>
    /// Spin前更新盤面資訊
    /// </summary>
    private void SetWildFlagBeforeSpin()
    {
        // 檢查是否要變慢
        CheckChangeSpeed();
    }

    /// <summary>
    /// 更新轉輪停輪時wild的LR狀態
    /// </summary>
    private void SetWildReelFlag(object[] param)
    {
        var index = (int)param[0];
        var status = (int)param[1];
        switch (index)
        {
            case 7:
                _wildAppearFlag[0] = status;
                break;
            case 9:
                _wildAppearFlag[1] = status;
                break;
        }
    }

    /// <summary>
    /// 確認是否要減速
    /// </summary>
    private void CheckChangeSpeed()
    {
        var mustReelSlowDown = (_wildAppearFlag[0] & _wildAppearFlag[1]) > 0;
        if (_reelMustSlowDown != mustReelSlowDown)
        {
            _reelMustSlowDown = mustReelSlowDown;
            _wildSlowDown2DEffect.SetActive(_reelMustSlowDown);
            WildStatusEvent.DispatchCallback(UpdateSlot43Type.ChangeSpeed, mustReelSlowDown);

            if (_reelMustSlowDown)
            {
                var id = SlotCommonData.GetSoundStartId(43, SlotDefaultSound.ReadyHand);

                SlotController.SlotSoundPool.Play(id);
            }
        }
    }

    private IEnumerator CheckSpeed()
    {
        YieldInstruction wait = new WaitForEndOfFrame();

        while (!_escapeCheckSpeed)
        {
            yield return wait;
            CheckChangeSpeed();
        }
        _wildSlowDown2DEffect.SetActive(false);
    }

    /// <summary>
    /// 移除BigWildBeforeFG動畫
    /// </summary>
    public void RemoveAllBigWildAniBeforeFGObj()
    {
        foreach (var obj in _bigWildAniBeforeFGObjs)
        {
            Destroy(obj);
        }
    }
    /// <summary>
    /// 變Wild動畫
    /// </summary>
    public IEnumerator ChangeWildAni()
    {
        SetUseReelList(2);
        var showBigWildAni = 0;
        ((MainState_43)_baseState).FullWildReels = new HashSet<int>();

        for (int i = 6; i <= 9; i++)
        {
            if ((((MainState_43)_baseState).WinWithWild & (1 << i)) > 0)
            {
                var reel = GetReelType(i) as ReelByRoller_43;
                if (reel.CheckBigWildAni(false))
                {
                    ((MainState_43)_baseState).FullWildReels.Add(i);
                    ((MainState_43)_baseState).FullWildReels.Add(i - 4);
                    showBigWildAni |= 1 << i;
                }
            }
        }

        if (showBigWildAni > 0)
        {
            yield return new WaitForSeconds(1f);
            SlotController.SlotSoundPool.Play(43131);
            for (int i = 6; i <= 8; i += 2)
            {
                if ((showBigWildAni & (1 << i)) > 0)
                {
                    AddChangeAniObjNoDelay(i - 1 + RollerColumnNum * 2, "1", 2);
                }
            }
            yield return new WaitForSeconds(2.1f);
        }

        BackReelListToLayerOne();

        if (((MainState_43)_baseState).WinWithWild > 0)
        {
            for (int i = 6; i <= 9; i++)
            {
                var reel = GetReelType(i);

                foreach (var symbolObj in reel.SymbolDicInReelByInRollerIndex)
                {
                    if(symbolObj.Key == 1 || symbolObj.Key == reel.SymbolNum) { continue; }
                    if (MainState_43.IsWildSymbol(_baseState.GameRunData["slot"][symbolObj.Value].IntValue))
                        AddChangeAniObjNoDelay(symbolObj.Value, "5", 2);
                }
            }

            //Destroy over extra wild ani
            foreach (var obj in _simpleBigWildAniObjs)
            {
                Destroy(obj);
            }
            _simpleBigWildAniObjs.Clear();

            if (showBigWildAni > 0)
                yield return new WaitForSeconds(AllLinWinHideTime);
        }
    }

    /// <summary>
    /// BigWild於Freespin前播放
    /// </summary>
    /// <param name="callback"></param>
    /// <returns></returns>
    public IEnumerator ChangeWildAniBeforeFreespin(Action callback)
    {
        SetUseReelList(2);
        var showBigWildAni = 0;

        for (int i = 6; i <= 9; i++)
        {
            var reel = GetReelType(i) as ReelByRoller_43;
            if (reel.CheckBigWildAni(true))
            {
                showBigWildAni |= 1 << i;
            }
        }
        if (showBigWildAni > 0)
        {
            for (int i = 6; i <= 8; i += 2)
            {
                if ((showBigWildAni & (1 << i)) > 0)
                    AddChangeAniObjNoDelay(i - 1 + RollerColumnNum * 2, "2", 2);
            }
            yield return new WaitForSeconds(2.4f);
        }
        else
        {
            if (callback != null)
                callback();
        }

        BackReelListToLayerOne();
    }

    /// <summary>
    /// 將Locked的Wild加到主遊戲轉輪上
    /// </summary>
    public void SetFreespinLockedWild()
    {
        FreespinRoller.LockedWildContent.ExRemoveAllChildren();

        SetUseReelList(2);

        for (int i = 5+1; i <= RollerColumnNum; i++)
        {
            var reel = GetReelType(i);
            for (int j = 2; j <= RollerRowNum+1; j++)
            {
                var symbolInRollerIndex = reel.SymbolDicInReelByInRollerIndex[j];
                var symbolObj = reel.GetSymbolTypeByRollerIndex(symbolInRollerIndex);

                if (MainState_43.IsWildSymbol(symbolObj.NowType))
                {
                    //先生成換過圖型的Wild
                    var copyObj = FreespinRoller.LockedWildContent.ExAddChild(symbolObj.gameObject);
                    var lockedWild = copyObj.GetComponent<SymbolType1>();

                    var toType = MainState_43.WildTypeMainGameToFreespin(symbolObj.NowType);
                    var image = lockedWild.Mg.GetComponent<Image>();
                    image.material = null;
                    image.ExSetSprite(symbolObj.GetNewSprite(toType), false);
                    lockedWild.Mg.GetComponent<RectTransform>().sizeDelta = symbolObj.GetNewWH(toType);
                    lockedWild.Mg.SetActive(true);
                    copyObj.transform.position = symbolObj.transform.position;
                    copyObj.SetActive(true);
                }
            }
        }
        BackReelListToLayerOne();
    }

    /// <summary>
    /// BONUS摇出10最多乘70倍W特效动画
    /// </summary>
    public IEnumerator ShowMultiWin(int bm)
    {
        if (bm <= 0)
            yield break;

        _bonusMultiWin = bm;
        int bonusIndex = -1;
        for (int i = 0; i < _controller.GetState(GameType.MAIN).GameRunData["slot"].Count; i++)
        {
            if (_controller.GetState(GameType.MAIN).GameRunData["slot"][i].IntValue == 1)
            {
                bonusIndex = i;
                break;
            }
        }

        //找到Bonus位置
        if (bonusIndex < 0)
            yield break;

        var symbol = GetMcSymbol(bonusIndex).GetComponent<SymbolType1>();

        //第一个W显示
        var copyObj = CloneSymbolEffect(AllSymbolAniObj, 1, symbol.iniPos, "3");
        copyObj.transform.GetChild(0).GetChild(0).Find("TxWin03").gameObject.GetComponent<Text>().text = _bonusMultiWin + "";
        yield return CoroutineV2.WaitTime(2.1f);
        SlotController.SlotSoundPool.Play(43134);

        //第二个W显示
        var copyObj2 = CloneSymbolEffect(AllSymbolAniObj, 1, symbol.iniPos + new Vector3(0, 45, 0), "4");

        copyObj2.transform.GetChild(0).GetChild(0).Find("TxWin03").gameObject.GetComponent<Text>().text = _bonusMultiWin + "";
        yield return CoroutineV2.WaitFrame();

        //第二个W动画
        var start = copyObj2.transform.position;
        Vector3 end = Vector2.zero;

        var delta = (Vector2)(end - start) / 60f;

        for (int i = 0; i < 60; i++)
        {
            copyObj2.transform.position += (Vector3)delta;
            yield return CoroutineV2.WaitTime(0.008333334f);
        }

        //第三个W显示
        var copyObj3 = CloneSymbolEffect(AllSymbolAniObj, 1, symbol.iniPos, "5");
        copyObj3.transform.GetChild(0).GetChild(0).Find("TxWin03").gameObject.GetComponent<Text>().text = _bonusMultiWin + "";
        copyObj3.transform.position = copyObj2.transform.position;
        SlotController.SlotSoundPool.Play(43135);
        yield return CoroutineV2.WaitTime(1f);

        AllSymbolAniObj.ExRemoveAllChildren();
    }

}
