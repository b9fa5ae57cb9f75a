/*
 * Runs the bet selection panel for one slot machine: it shows the slot's icon, name and
 * description, builds a machine prefab and a bet prefab chosen from the slot's style settings, and
 * lets the player step through the unlocked slot games. ImplementReadyShow reads the show data and
 * builds the game list, then ImplementShow calls updateUI, which each later slot change reuses.
 * updateUI clears both containers, loads the two prefabs, and passes them to setMachineType and
 * setBetType to be added and set up. Last, it shows or hides the jackpot object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using Common.Settings;
using Common.Data;
using System;
using System.Linq;
using Common;
using Common.BalanceSystem;
using Engine.GameDatas;
using HeavyDutyInspector;


public class SlotBetSelectPanel : UIPanel
{
    [Comment("機台樣式", CommentType.Info)]
    public GameObject MachineObj;

    [Comment("下注區", CommentType.Info)]
    public GameObject BetObj;

    [Comment("活動圖標", CommentType.Info)]
    public Image ActivityIcon;

    [Comment("機台圖示", CommentType.Info)]
    public RawImage SlotImg;

    [Comment("機台名稱圖示", CommentType.Info)]
    public RawImage SlotNameImg;

    [Comment("JP物件", CommentType.Info)]
    public GameObject JPObj;

    [Comment("選注頁機台介紹Text", CommentType.Info)]
    public Text Text_Explain;

    private SlotBetMachineTypeBase _slotBetMachine;
    private GameObject _machineObj;
    private GameObject _betObj;
    private SlotBetBtnTypeBase _slotBet;

    private int _slotID;
    private bool _enterGame;
    private double _oldJp;
    private int _listIdx;
    private Action<object[]> _SlotInCallback;
    private Json _leftStyle
    {
        get
        {
            return CSSettingsV3.Slotset[_slotID].LeftStyle;
        }
    }
    private Json _rightStyle
    {
        get
        {
            return CSSettingsV3.Slotset[_slotID].RightStyle;
        }
    }

    private Tween TweenMaxwin;

    /// <summary>
    /// Opens the panel through the UI manager. showData holds the slot ID, an optional click index
    /// and the callback given to the bet prefab, in that order.
    /// </summary>
    public static Coroutine ShowUI(GameObject parent, params object[] showData)
    {
        var r = new UIRequest_SlotBetSelectPanel(showData);
        r.IsRecovery = true;
        return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, r))
              .Start();
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        _enterGame = false;
        _slotID = (int)showData[0];
        setGameList();
       
        // The click index is optional; when present it is stored in the shared slot data.
        if (!ObjectExtension.ExIsNull(showData[1]))
        {
            GameDatasManager.Get<SlotData>().ClickSlotIndex = (int)showData[1];
        }
        _SlotInCallback = (Action<object[]>)showData[2];

        yield break;
    }

    protected override IEnumerator ImplementShow()
    {
        //初始介面設置
        updateUI(_slotID);
        yield break;
    }

    private void setMachineType()
    {
        // ExAddChild receives the prefab loaded by LoadNeedPrefab, and its result replaces
        // _machineObj. That object's SlotBetMachineTypeBase component then gets the slot's data.
        _machineObj = MachineObj.ExAddChild(_machineObj);
        _slotBetMachine = _machineObj.GetComponent<SlotBetMachineTypeBase>();
        _slotBetMachine.SetUI(getCurslotData(_slotID));

    }

    private void setBetType()
    {
        _betObj = BetObj.ExAddChild(_betObj);
        _slotBet = _betObj.GetComponent<SlotBetBtnTypeBase>();
        _slotBet.SetUI(getCurslotData(_slotID), _SlotInCallback);
    }

    private SlotMachineData getCurslotData(int id)
    {
        return GameDatasManager.Get<SlotData>().GetSlotMachine(id);
    }

    protected void LoadNeedPrefab()
    {
        _machineObj = null;
        _betObj = null;
        _slotBetMachine = null;
        _slotBet = null;

        // Prefab names come from the style settings, so this must run after _slotID is set.
        _machineObj = (GameObject)Resources.Load("prefabs/UI/SlotBetSelect/MachineType/" + machineTypeStr());
        _betObj = (GameObject)Resources.Load("prefabs/UI/SlotBetSelect/BetType/" + betType());
    }

    //betType種類
    private string betType()
    {
        var betType = (int)_rightStyle[0];
        return "BetType_" + betType;
    }

    //machineType種類
    private string machineTypeStr()
    {
        var typeInt = (int)_leftStyle[0];
        string str = "MType" + typeInt;
        // Types 4 and above have one prefab per slot: type 4 for slot 12 gives MType4_12, while
        // type 2 gives MType2.
        if (typeInt >= 4)
        {
            str = str + "_" + _slotID;
        }
        return str;
    }

    private void setTopUI()
    {
        // Description strings are numbered from 27510 by slot ID, so slot 3 reads string 27513.
        Text_Explain.text = CSSettingsV3.String.Get(27510 + _slotID);
        setSlotSmallIcon(_slotID, SlotImg, SlotNameImg);
    }

    private void setSlotSmallIcon(int slotID, RawImage imgBg, RawImage imgName)
    {
        LanguageMethod.SetSlotSmallIcon(slotID, imgBg);
        imgName.ExSetTexture(LanguageMethod.GetImgPath($"images/Lobby/SlotSmallIcon/Name/SlotSmallIconName_{slotID}"));


        CSSettingsV3.Slotset.LanguageIcon.SetBetIconRect(imgName, slotID);   //投顯主題icon大小不同，故調整尺寸
    }

    private void updateUI(int slotID)
    {
        MachineObj.ExRemoveAllChildren();
        BetObj.ExRemoveAllChildren();
        _slotID = slotID;
        // An ID missing from the list falls back to index 0.
        _CurSlotIndex = CheckCurSlotIndex(slotID);

        LoadNeedPrefab();
        setTopUI();

        //上半部實例化(機台圖示及JP部分)
        setMachineType();

        //下半部實例化(注組)
        setBetType();

        //顯示JP
        checkJP();
    }

    private void setGameList()
    {
        _games = GameDatasManager.Get<SlotData>().GetAllSlotMachine();
        // Walking backwards keeps the indexes not yet visited valid while entries are removed.
        // Games that are not slots or are locked are dropped, and the rest are sorted by Index.
        for (int i = _games.Count - 1; i >= 0; i--)
        {
            if (CasinoGameType.Get(_games[i].ID) != CasinoGameTypeEnum.Slot)
            {
                _games.Remove(_games[i]);
            }
            else if (_games[i].bLock)
            {
                _games.Remove(_games[i]);
            }
        }
        _games = _games.OrderBy(o => o.Index).ToList();
    }

    private int CheckCurSlotIndex(int id)
    {
        for (int i = 0; i < _games.Count; i++)
        {
            if (_games[i].ID == id)
            {
                return i;
            }
        }
        return 0;
    }

    // jp物件
    private void checkJP()
    {
        // Shown only when the main jackpot at the maximum bet level is nonzero.
        JPObj.SetActive(!(GameDatasManager.Get<SlotData>().GetJP(SlotJackpotType.JACKPOT, _slotID, GameDatasManager.Get<SlotData>().GetMaxBetLevel()) == 0));
    }

    protected override void ImplementDestroy() { }

    protected override IEnumerator ImplementHide(object[] hideData)
    {
        yield break;
    }

    private List<SlotMachineData> _games = new List<SlotMachineData>();
    private int _CurSlotIndex;

    //取消
    public void OnClick_Cancel()
    {
        Close(null);
    }

    public void OnClick_NextSlot()
    {
        // Wraps around: with five games, index 4 goes to 0. The list must not be empty, since the
        // new index is used directly.
        if (_CurSlotIndex == _games.Count - 1)
        {
            _CurSlotIndex = 0;
        }
        else
        {
            _CurSlotIndex++;
        }
        updateUI(_games[_CurSlotIndex].ID);
    }

    public void OnClick_PreSlot()
    {
        // Wraps from the first game back to the last.
        if (_CurSlotIndex == 0)
        {
            _CurSlotIndex = _games.Count - 1;
        }
        else
        {
            _CurSlotIndex--;
        }
        updateUI(_games[_CurSlotIndex].ID);
    }
}
