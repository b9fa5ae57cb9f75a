/*
 * Displays one slot machine inside a lobby row and handles its buttons. SetData binds the machine,
 * picks the large or small icon, and shows the jackpot, badges and lock text before applying the
 * state. Update reapplies the state every frame, so download progress and state changes show
 * without another SetData call. While the component exists it listens for jackpot pushes and
 * animates the shown value toward the new jackpot of the bound machine. The row index given to
 * SetData is handed on when a game is entered, so the lobby can scroll back to that row.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Data;
using Common.Settings;
using DG.Tweening;
using Engine.GameDatas;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class LobbySlotMachine : MonoBehaviour
{
    [Comment("JP內容", CommentType.Info)]
    public GameObject JPContent;

    [Comment("下載內容", CommentType.Info)]
    public GameObject DownloadContent;

    [Comment("下載中內容", CommentType.Info)]
    public GameObject DownloadingContent;

    [Comment("敬請期待內容", CommentType.Info)]
    public GameObject ComingSoonContent;

    [Comment("未達開放館別", CommentType.Info)]
    public GameObject LockGameContent;

    [Comment("未達開放館別", CommentType.Info)]
    public Text LockGameText;

    [Comment("紅利圖片", CommentType.Info)]
    public GameObject LockGameContributionObj;

    [Comment("紅利開放文字", CommentType.Info)]
    public Text LockGameContributionText;

    [Comment("機台圖示", CommentType.Info)]
    public RawImage UIImg;

    [Comment("機台圖示名稱", CommentType.Info)]
    public RawImage UIImgName;

    [Comment("JP物件", CommentType.Info)]
    public GameObject JPObj;

    [Comment("JP數量", CommentType.Info)]
    public Text UIJPNum;

    [Comment("New物件", CommentType.Info)]
    public GameObject NewObj;

    [Comment("Hot物件", CommentType.Info)]
    public GameObject HotObj;
    
    [Comment("進度調", CommentType.Info)]
    public Text UIProgressNum;

    [Comment("進入遊戲按鈕", CommentType.Info)]
    public Button BtnInGame;

    [Comment("ReleaseContent", CommentType.Info)]
    public GameObject ReleaseContent;

    [Comment("ReleaseTx", CommentType.Info)]
    public Text ReleaseDateTx;

    [Comment("集郵bonus提示", CommentType.Info)]
    public GameObject BonusStampTip;

    /// <summary>
    /// Null until SetData runs; Update and UpdateJpData do nothing while it is null.
    /// </summary>
    private SlotMachineData _data;

    /// <summary>
    /// Row index in the lobby list. It is passed to the bet panel or stored as ClickSlotIndex when
    /// a game is entered.
    /// </summary>
    private int ListIndex;

    //JP最後一次跑的ＪＰ數值
    private double _oldJp = 0f;

    //奇獎跑數字的Tween
    private Tween TweenMaxwin;

    private void Awake()
    {
        // Receives pushes for every machine; UpdateJpData filters out the ones for other machines.
        SlotData.JpEvent.AddCallback(UpdateSlotType.JP, UpdateJpData);
    }

    private void OnDestroy()
    {
        // The tween is created with SetAutoKill(false), so it stays alive after completing and has
        // to be killed here.
        if (TweenMaxwin != null)
        {
            TweenMaxwin.Kill();
        }

        SlotData.JpEvent.RemoveCallback(UpdateSlotType.JP, UpdateJpData);
    }

    /// <summary>
    /// 給初始值
    /// </summary>
    public void SetData(int listIndex, SlotMachineData data)
    {
        // _data has to be set first, because SetSlotIcon, InitialJp and setBonusStampTip all read
        // it.
        _data = data;

        SetSlotIcon();

        ListIndex = listIndex;
        
        InitialJp();
        
        setBonusStampTip();

        NewObj.SetActive(_data.IsNew);
        HotObj.SetActive(_data.IsHot);

        // A string id takes priority over a level requirement; with neither set, LockGameText
        // keeps its previous text.
        if (_data.LockGameStrId != 0)
        {
            LockGameText.text = CSSettingsV3.String.Get(_data.LockGameStrId);
        }
        else if (_data.LockGameLevel > 0)
        {
            // The level is inserted into a localized format string.
            LockGameText.text = string.Format(CSSettingsV3.String.Get(20914) , _data.LockGameLevel);
        }

        if (!(_data.LockGameStrId == 0 && _data.LockGameLevel <= 0))
        {
            if (CSSettingsV3.Slotset[_data.ID].BonusOpen != 0)
            {
                LockGameContributionText.text = CSSettingsV3.Slotset[_data.ID].BonusOpen.ToString();
                LockGameContributionObj.SetActive(false);
            }
            else
            {
                LockGameContributionObj.SetActive(false);
            }
        }
        else
        {
            LockGameContributionObj.SetActive(false);
        }

        // Applied last so the panels match the state after every other field has been filled.
        UpdateState();
    }


    /// <summary>
    /// 設定wheel點數提示
    /// </summary>
    private void setBonusStampTip()
    {
        // Hidden first so a reused cell does not keep the tip of a previous machine; it is shown
        // if this ID appears anywhere in the bonus list.
        BonusStampTip.SetActive(false);
        
        List<int> slotDatas = GameDatasManager.Get<BonusStampsData>().SlotBonusTip();

        for (int i = 0; i < slotDatas.Count; ++i)
        {
            if (slotDatas[i] == _data.ID)
            {
                BonusStampTip.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 設定機台的LOGO
    /// </summary>
    private void SetSlotIcon()
    {
        //取得目前是大還小的圂示
        int logoSize = GameDatasManager.Get<SlotData>().GetSlotMachine(_data.ID).LogoSize;

        // The logo size comes from SlotData's record for this ID rather than from _data. A size of
        // 0 selects the large icon and anything else the small one.
        if (logoSize == 0)
            LanguageMethod.SetSlotIcon(_data.ID, UIImg, UIImgName);
        else
            LanguageMethod.SetSlotSmallIcon(_data.ID, UIImg, UIImgName);
    }


    /// <summary>
    /// 初始化JP
    /// </summary>
    private void InitialJp()
    {
        //取得JP
        _oldJp = GameDatasManager.Get<SlotData>().GetJP(SlotJackpotType.JACKPOT, _data.ID, GameDatasManager.Get<SlotData>().GetMaxBetLevel());

        //JP大於0，JP顯示
        if (_oldJp > 0)
        {
            // The value read is the JACKPOT amount at the highest bet level. A running count-up
            // from a previous binding is killed so it cannot overwrite the text set below.
            if (TweenMaxwin != null)
            {
                TweenMaxwin.Kill();
            }

            UIJPNum.text = _oldJp.ExFormatNumberWithComma();
            JPObj.SetActive(true);
        }
        else
        {
            JPObj.SetActive(false);
        }
    }

    /// <summary>
    /// 設定敬請期待是否顯示
    /// </summary>
    private void SetComingSoonActive(bool show)
    {
        if (show)
        {
            // An empty OpenDate shows the generic coming-soon panel; otherwise the release panel
            // shows the date text exactly as stored in settings.
            if (CSSettingsV3.Slotset[_data.ID].OpenDate.ExIsNullOrEmpty())
            {
                ReleaseContent.SetActive(false);
                ComingSoonContent.SetActive(true);
            }
            else
            {
                ReleaseContent.SetActive(true);
                ComingSoonContent.SetActive(false);
                ReleaseDateTx.text = CSSettingsV3.Slotset[_data.ID].OpenDate;
            }
            
        }
        else
        {
            ReleaseContent.SetActive(false);
            ComingSoonContent.SetActive(false);
        }
    }

    private void UpdateJpData(object[] param)
    {
        // param[0] is the slot id of the changed jackpot. Pushes for other machines, or those
        // arriving before SetData, are ignored.
        if (_data != null)
        {
            //SlotId
            int slotId = (int)param[0];

            //檢查SlotId
            if (slotId == _data.ID)
            {
                //最新的JP
                double nowJp = GameDatasManager.Get<SlotData>().GetJP(SlotJackpotType.JACKPOT, _data.ID, GameDatasManager.Get<SlotData>().GetMaxBetLevel());
                
                if (TweenMaxwin != null)
                {
                    TweenMaxwin.Kill();
                }

                // Counts the displayed number from _oldJp to the new jackpot over 5 seconds, and
                // _oldJp is updated only on completion. Example: with _oldJp at 1,000 and nowJp at
                // 1,500 the text counts up over 5 seconds. If another push arrives after 2
                // seconds, the running tween is killed and the new one starts again from 1,000,
                // because _oldJp has not been updated yet.
                TweenMaxwin = DOTween.To(() => _oldJp, x =>
                {
                    UIJPNum.text = x.ExFormatNumberWithComma();
                }, nowJp, 5).OnComplete(() =>
                {
                    //記下Jp
                    _oldJp = nowJp;
                }).SetAutoKill(false);
            }
        }
    }

    /// <summary>
    /// 更新狀態
    /// </summary>
    private void UpdateState()
    {
        // Every listed state sets each content panel and the button explicitly, so switching
        // states never leaves a previous panel visible; a state that is not listed changes
        // nothing.
        switch (_data.State)
        {
            case SlotMachineData.StateType.NeedDownload:
                JPContent.SetActive(true);
                DownloadingContent.SetActive(false);
                LockGameContent.SetActive(false);
                DownloadContent.SetActive(true);
                SetComingSoonActive(false);
                BtnInGame.interactable = true;
                break;

            case SlotMachineData.StateType.Downloading:
                JPContent.SetActive(true);
                DownloadingContent.SetActive(true);
                LockGameContent.SetActive(false);
                DownloadContent.SetActive(false);
                // Progress is shown as a whole percentage and is refreshed every frame through
                // Update.
                UIProgressNum.text = _data.Progress + "%";
                SetComingSoonActive(false);
                BtnInGame.interactable = true;
                break;

            case SlotMachineData.StateType.DownloadComplete:
                JPContent.SetActive(true);
                DownloadingContent.SetActive(false);
                LockGameContent.SetActive(false);
                DownloadContent.SetActive(false);
                SetComingSoonActive(false);
                BtnInGame.interactable = true;
                break;

            case SlotMachineData.StateType.ComingSoon:
                JPContent.SetActive(false);
                DownloadContent.SetActive(false);
                DownloadingContent.SetActive(false);
                LockGameContent.SetActive(false);
                SetComingSoonActive(true);
                BtnInGame.interactable = false;
                break;
            
            case SlotMachineData.StateType.LockGame:
                JPContent.SetActive(false);
                DownloadContent.SetActive(false);
                DownloadingContent.SetActive(false);
                LockGameContent.SetActive(true);
                SetComingSoonActive(false);
                BtnInGame.interactable = false;
                break;
        }
    }

    /// <summary>
    /// Model下載
    /// </summary>
    private IEnumerator OnDownload()
    {
        // Returns the data's own download coroutine, which OnClick_Download starts.
        return _data.Download();
    }

    private void Update()
    {
        // UpdateState only toggles objects and sets text, so this per-frame call is the only thing
        // that keeps the state display current.
        if (_data != null)
            UpdateState();
    }

    #region Button

    /// <summary>
    /// 下載
    /// </summary>
    public void OnClick_Download()
    {
        // Starts the bound machine's download; progress then shows through the per-frame
        // UpdateState.
        CoroutineV2.Single(OnDownload()).Start();
    }

    /// <summary>
    /// 進入遊戲
    /// </summary>
    public void OnClick_InGame()
    {
        // A locked machine prompts phone registration only for members who are not full members,
        // and only when guests are not allowed; in every other locked case the tap does nothing.
        if (_data.State == SlotMachineData.StateType.LockGame)
        {
            var isFullMenber = GameDatasManager.Get<LoginData>().IsFullMember;

            //尚未綁定會員&&不開遊客會員
            if (!isFullMenber && CSSettingsV3.Slotset[_data.ID].GuestOpen == 0)
            {
                new RegisterPhone(RegisterPhone.Type.Normal).Run();
            }
        }
        else
        {
            // Slot-type games go through the bet selection panel, which receives the row index and
            // calls CallSlotIn when it finishes. Other games record the row as ClickSlotIndex and
            // request entry directly with the machine id.
            if (CasinoGameType.Get(_data.ID) == CasinoGameType.SLOT)
            {
                var finish = new System.Action<object[]>(CallSlotIn);

                SlotBetSelectPanel.ShowUI(MainControl.NowCanvas, _data.ID, ListIndex, finish);
            }
            else
            {
                GameDatasManager.Get<SlotData>().ClickSlotIndex = ListIndex;

                //顯示loding字後進入遊戲
                SendMessageUpwards("OnResultMessage_ClickMachine", new object[] { _data.ID },
                    SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// 開啟歷史紀錄
    /// </summary>
    public void OnClick_Recording()
    {
        // Opens the win history panel for this machine id on the current canvas.
        SlotWinRecordPanel.ShowUI(MainControl.NowCanvas, _data.ID);
    }

    /// <summary>
    /// Forwards whatever the bet panel passes straight upward as the payload of the click-machine
    /// message.
    /// </summary>
    private void CallSlotIn(object[] datas)
    {
        //顯示loding字後進入遊戲
        SendMessageUpwards("OnResultMessage_ClickMachine", datas, SendMessageOptions.DontRequireReceiver);
    }

    #endregion
}
