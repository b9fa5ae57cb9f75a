/*
 * Base class for a slot machine's row of bet buttons. SetUI stores the slot and callback, picks
 * the player's level tier from CSSettingsV3.Level.LevelBet, and loads that slot's shown bet ranks
 * for the tier. It then labels four buttons with total bets and locks each button whose rank is
 * not in the tier's BetRange. A click sends the slot ID and chosen rank once through the callback.
 * Subclasses override setTx and setIcon to add captions and icons.
 */
using Common.Settings;
using Common.Data;
using UnityEngine;
using System;
using UnityEngine.UI;
using Engine.GameDatas;
using Engine;
using Engine.Utility;


/// <summary>
/// 類型後綴絕對不更動，只能往後新增類型(不能刪除舊的)
/// </summary>
public class SlotBetBtnTypeBase : MonoBehaviour {

    [HeavyDutyInspector.Comment("按鈕",HeavyDutyInspector.CommentType.Info,0)]
    public UnityEngine.UI.SimpleButton[] BetBtn;
    [HeavyDutyInspector.Comment("lock",HeavyDutyInspector.CommentType.Info,0)]
    public UnityEngine.GameObject[] Lock;

    private Action<object[]> _SlotInCallback;
    protected int slotID;
    /// <summary>
    /// One flag per button. This length of 4 sets the loop in setBetBtnLock, so BetBtn and Lock
    /// need at least four entries.
    /// </summary>
    private bool[] _unlockBet = new bool[4];
    public Json BetRank = new Json();
    private bool _bLock = false;
    private int _id = 0;
    /// <summary>
    /// Reset in SetUI and set on the first click, so each SetUI allows only one callback.
    /// </summary>
    private bool _enterGame;

    protected Json rightStyle { get { return CSSettingsV3.Slotset[slotID].RightStyle; } }
    private int _lv { get { return GameDatasManager.Get<UserData>().Level; } }
    #region 外部呼叫
    /// <summary>
    /// Order matters: checkID sets _id before setBetRank and the lock step use it, and BetRank must
    /// be loaded before setBetBtnTx reads it.
    /// </summary>
    public virtual void SetUI(SlotMachineData slotData,Action<object[]> callback)
    {
        _SlotInCallback = callback;
        _bLock = slotData.bLock;
        slotID = slotData.ID;
        _enterGame = false;
        _id = checkID();
        setBetRank();
        setBetBtnTx();
        setBetBtnLock();
    }

    #endregion
    protected virtual void setTx() { }
    protected virtual void setIcon() { }
    #region 遊戲邏輯按鈕呼叫
    /// <summary>
    /// idx is 1-based: idx 1 reads BetRank[0]. The callback gets { slotID, rank }.
    /// </summary>
    public void OnClick_SlotBetSelect(int idx)
    {
        if (!_enterGame)
        {
            _enterGame = true;
            _SlotInCallback(new object[] { slotID, (int)BetRank[idx - 1] });
        }
    }
    #endregion


    #region 拉霸遊戲邏輯

    protected void setBetBtnTx()
    {
        for (int i = 0; i < 4; i++)
        {
            // Each label is string 27404 formatted with that button's total bet, using comma
            // grouping.
            GetCurBtnsText(i).text = string.Format(CSSettingsV3.String.Get(27404),GetTotalBet(i).ExFormatNumberWithComma());
        }
    }

    private Text GetCurBtnsText(int idx)
    {
        // Each button must have a child path Groups/Text holding its Text.
        return GetCurBtns(idx).transform.Find("Groups").Find("Text").GetComponent<Text>();
    }

    private UnityEngine.UI.SimpleButton GetCurBtns(int idx)
    {
        return BetBtn[idx];
    }

    private long GetTotalBet(int idx)
    {
       return  GameDatasManager.Get<SlotData>().GetTotalBet(slotID,(int)BetRank[idx]);
    }

    private void setBetRank()
    {
        BetRank = getBetShow();
    }

    private SlotType GetSlotType()
    {
        return GameDatasManager.Get<SlotData>().SlotType;
    }

    protected void setBetBtnLock()
    {
        setkUnlockBet();
        for (int i = 0; i < _unlockBet.Length; i++)
        {
            Lock[i].SetActive(!_unlockBet[i]);
            GetCurBtns(i).interactable = _unlockBet[i];
        }
    }

    /// <summary>
    /// A button is unlocked only if its shown rank is in the tier's BetRange. Example: shown ranks
    /// [1,2,3,4] and BetRange {1,2,3} lock only the fourth button.
    /// </summary>
    private void setkUnlockBet()
    {
        for(int i=0;i<_unlockBet.Length;i++)
            _unlockBet[i] = checkCurBetUnlock((int)betShow(_id)[i]);
    }

    /// <summary>
    /// 檢查是否有該顆按鈕
    /// </summary>
    private bool checkCurBetUnlock(int id)
    {
        for (int i = 0; i < betRange(_id).Count; i++)
        {
            if ((int)betRange(_id)[i] == id)
                return true;
        }
        return false;
    }

    /// <summary>
    /// 檢查第幾排按鈕
    /// </summary>
    private int checkID()
    {
        // Scans tiers from the highest down and returns the first whose BetUnlock is at or below
        // the player's level, or 0 if none. Example: level 15 with unlocks 1, 10 and 20 for tiers
        // 1 to 3 returns 2.
        for (int i = CSSettingsV3.Level.LevelBet.Count; i >= 1; i--)
        {
            if (_lv >= betUnlock(i))
                return i;
        }
        return 0;
    }

    private Json getBetShow()
    {
        return betShow(_id);
    }

    private int betUnlock(int id) { return CSSettingsV3.Level.LevelBet[id].BetUnlock; }
    private Json betRange(int id) { return CSSettingsV3.Level.LevelBet[id].BetRange; }
    private Json betShow(int id) {DebugEx.Log("betShow:" + slotID, id); return CSSettingsV3.SlotBetShow(slotID,id); }
    #endregion

}
