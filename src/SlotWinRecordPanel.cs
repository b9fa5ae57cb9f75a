/*
 * Shows a slot machine's win records, one tab per record type. For the selected tab, the panel
 * requests that type's rows from the casino server for the current slot, parses each JSON row into
 * a SlotWinRecordListData and hands the rows to a scroll list. ShowUI passes the slot id in the
 * request, and ImplementReadyShow reads it, picks the first tab on the first show and starts
 * GetListData; clicking a tab repeats the fetch. NowType, from 1 to 3, is shared state that
 * decides the request type, how rows are parsed and shown, and which header, empty and tip texts
 * appear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyrevio;

using Cyrevio.UI;

using Common.Data;
using Common.Net;
using Common.Settings;

using DG.Tweening;

using Engine.GameDatas;
using Engine.Utility;


using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;

/// <summary>
/// Parsed form of one record row; it reads JSON fields by position, and the field layout depends on
/// the record type.
/// </summary>
public class SlotWinRecordListData
{
    /// <summary>
    /// index is the 0-based position in the response, type is the panel's NowType, and timeStr is
    /// the string-table id of the date template.
    /// </summary>
    public SlotWinRecordListData(int index, Json data,int type,int timeStr)
    {
        // Stored 1-based, so the first row becomes rank 1.
        this.Index = index + 1;
        this.SerialNum = (ulong)data[0]; // 唯一索引
        this.Aid = (int)data[1];
        this.Name = (string) data[2];
        var _winOri = 0;
        var _win = 0.0d;
        // Types 1 and 2 read the level from [3], the win amount from [4] and the win timestamp
        // from [5].
        if (type <= 2)
        {
            ulong exp = (ulong)data[3];
            this.Lv = (string)data[3];
            _win = (double)data[4];
            _winOri = (int) data[5];
        }
        else if (type == 3)
        {
            // Type 3 carries a number in [2] and uses string 500 plus that number as the name, so
            // "3" becomes string 503; [3] is the win and [4] the timestamp.
            this.Name = CSSettingsV3.String.Get(500 + Convert.ToInt32(this.Name));
            _win = (double) data[3];
            _winOri = (int) data[4];
        }

        if (type == 1)
        {
            // Only type 1 uses ExFormatNumberWithComma; other types use plain ToString.
            this.Win = _win.ExFormatNumberWithComma();
        }
        else
        {
            this.Win = _win.ToString();
        }
        
        DateTime datetime = DateTimeEx.GetUTCByTimeStamp(_winOri);
        // The template receives the year, then the month, day, hour and minute padded to two
        // digits, so 2 becomes "02".
        this.TimeStr = string.Format(CSSettingsV3.String.Get(timeStr), datetime.Year, datetime.Month.ToString("D2"),
            datetime.Day.ToString("D2"), datetime.Hour.ToString("D2"), datetime.Minute.ToString("D2"));
    }

    public int Index { get; set; }
    private ulong SerialNum { get; set; }
    public int Aid { get; set; }
    public string Name { get; set; }
    private long _exp { get; set; }
    public string Lv { get; set; }

    public string Win { get; set; }

    public string TimeStr { get; set; }
}

//--------------------------------------------------------------------------------
/// <summary>
/// 注意 : 類別排序會和proto 綁定
/// </summary>
//--------------------------------------------------------------------------------
public class SlotWinRecordPanel : UIPanel
{
    // tab list
    [HeavyDutyInspector.Comment("TAB選單", HeavyDutyInspector.CommentType.Info)]
    public TabButton[] TabButtons;
    //--------------------------------------------------------------------------------
    /// <summary>
    /// List選單
    /// </summary>
    //--------------------------------------------------------------------------------
    [HeavyDutyInspector.Comment("LSIT選單", HeavyDutyInspector.CommentType.Info)]
    public ScrollRectV2 Lists;
    //--------------------------------------------------------------------------------
    /// <summary>
    /// 標題 等級(排名)文字
    /// </summary>
    //--------------------------------------------------------------------------------
    [HeavyDutyInspector.Comment("TITLE (INDEX)LV TX", HeavyDutyInspector.CommentType.Info)]
    public Text UILvTx;
    //--------------------------------------------------------------------------------
    /// <summary>
    /// 標題 分數文字
    /// </summary>
    //--------------------------------------------------------------------------------
    [HeavyDutyInspector.Comment("TITLE (Score)Rate TX", HeavyDutyInspector.CommentType.Info)]
    public Text UIRateTx;
    //--------------------------------------------------------------------------------
    /// <summary>
    /// 無資料提示
    /// </summary>
    //--------------------------------------------------------------------------------
    [HeavyDutyInspector.Comment("NO DATA TX", HeavyDutyInspector.CommentType.Info)]
    public Text UINoDataTx;
    //--------------------------------------------------------------------------------
    /// <summary>
    /// tip
    /// </summary>
    //--------------------------------------------------------------------------------
    [HeavyDutyInspector.Comment("Tip", HeavyDutyInspector.CommentType.Info)]
    public GameObject UITip;


    //--------------------------------------------------------------------------------
    /// <summary>
    /// 全部類別的資料 
    /// </summary>
    //--------------------------------------------------------------------------------
    private List<SlotWinRecordListData> _allListData
    {
        get;
        set;
    }
//------------------------------------------------
    /// <summary>
    /// 當前選擇的TAB
    /// </summary>
    private TabButton NowTab
    {
        get;
        set;
    }

    /// <summary>
    /// 當前選中項
    /// </summary>
    private int NowType
    {
        // Record type from 1 to 3, parsed from the selected tab's name; the server request uses
        // NowType - 1.
        get;
        set;
    }

    /// <summary>
    /// Slot id passed in by ShowUI and sent with every list request.
    /// </summary>
    private int SlotId
    {
        get;
        set;
    }


    /// <summary>
    /// Opens the panel under parent; slotId arrives as showData[0] in ImplementReadyShow.
    /// </summary>
    public static Coroutine ShowUI(GameObject parent,int slotId)
    {
        UIRequest_SlotWinRecordPanel Request = new UIRequest_SlotWinRecordPanel(slotId);
        Request.IsRecovery = true;

        return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, Request))
            .Start();
    }

    //--------------------------------------------------------------------------------
    /// <summary>
    /// 要顯示的會在這裡處理呀...
    /// </summary>
    /// <param name="showData">顯示內容.</param>
    //--------------------------------------------------------------------------------
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        if (_allListData.ExIsNull())
        {
            _allListData = new List<SlotWinRecordListData>();
        }

        this.SlotId = (int)showData[0];
        // This runs only on the first show, and later shows keep the last tab. Tab names must have
        // the form Button_N, so Button_2 gives type 2.
        if (NowTab.ExIsNull())
        {
            NowTab = this.TabButtons[0];
            this.NowType = Convert.ToInt16(NowTab.name.Replace("Button_", string.Empty));
        }

        // Marks only the current tab as on.
        for (int i = 0; i < TabButtons.Length; i++)
        {
            TabButton button = TabButtons[i];
            if (button == NowTab)
            {
                button.IsOn = true;
            }
            else
            {
                button.IsOn = false;
            }
        }
        
        // The show step waits until the list has been fetched.
        yield return CoroutineV2.Single(this.GetListData()).Start();
    }

    //--------------------------------------------------------------------------------
    /// <summary>
    /// 網路訊息要求
    /// </summary>
    //--------------------------------------------------------------------------------
    private IEnumerator GetListData()
    {
        // The server types are 0-based, so tab type 1 is sent as 0, which matches the tab order
        // noted on the class.
        CasinoRequest request = new SlotWinRecordRequest(NowType - 1, SlotId);
        yield return EngineU5.NetManagerV2.NetManager<Common.Net.Internal.CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        CasinoResponse result = request.Result;

        // On failure the old rows stay and a network error message is shown.
        if (result.IsValid == true)
        {
            // The list is rebuilt from scratch so rows from the previous tab do not remain.
            _allListData.Clear();
            for (int i = 0; i < result.Data.Count; i++)
            {
                // 27113 is passed as the string id of the time template.
                SlotWinRecordListData Data = new SlotWinRecordListData(i, result.Data[i], NowType, 27113);
                _allListData.Add(Data);
            }
            UpdateUI();
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status, string.Empty);
        }
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    //--------------------------------------------------------------------------------
    private void UpdateUI()
    {
        int count = _allListData.Count;

        // Setting itemCount updates how many rows the scroll list holds.
        this.Lists.itemCount = count;

        this.UINoDataTx.gameObject.SetActive(count == 0);

        if (count == 0)
        {
            // Each type has its own block of three config entries and strings. For example, type 3
            // with SlotType 1 reads Fixed[13308] and fills string 27127 with the slot name from
            // string 103 and that value.
            var tempVar = ((this.NowType - 1) * 3) ;

            var value = CSSettingsV3.Fixed[13301 + (int)GameDatasManager.Get<SlotData>().SlotType + tempVar].Value;
            string behindData = NumberExtension.ExFormatNumberWithComma((int)value);
            this.UINoDataTx.text = string.Format(CSSettingsV3.String.Get(27121 + tempVar), CSSettingsV3.String.Get(102 + (int)GameDatasManager.Get<SlotData>().SlotType),behindData);


            // Types 1 and 2 replace that text with their own templates and values.
            if (NowType == 1)
            {
                this.UINoDataTx.text = string.Format(CSSettingsV3.String.Get(27121), NumberExtension.ExFormatNumberWithComma((int)CSSettingsV3.Fixed[13302].Value));
            }
            else if (NowType == 2)
            {
                this.UINoDataTx.text = string.Format(CSSettingsV3.String.Get(27136), CSSettingsV3.Fixed[13312].Value);
            }

        }

        // Header texts are set for types 1 and 2 only.
        if (NowType == 1)
        {
            this.UILvTx.text = CSSettingsV3.String.Get(27104);
            this.UIRateTx.text = CSSettingsV3.String.Get(27106);
        }
        else if (NowType == 2)
        {
            this.UILvTx.text = CSSettingsV3.String.Get(27128);
            this.UIRateTx.text = CSSettingsV3.String.Get(27132);
        }
    }
 //-----------------------------------------------------------------
    /// <summary>
    /// 點擊類別
    /// </summary>
    /// <param name="button"></param>
    //-----------------------------------------------------------------
    public void OnClick_ChangeType(TabButton button)
    {
        // Clicking the current tab does nothing, which avoids a second fetch.
        if (!NowTab.ExIsNull() && NowTab == button)
        {
            return;
        }
        NowTab = button;
        this.NowType = Convert.ToInt16(button.name.Replace("Button_", string.Empty));
        // Stops running scroll coroutines and inertia before the list is refilled.
        this.Lists.StopAllCoroutines();
        this.Lists.StopMovement();
        CoroutineV2.Single(this.GetListData()).Start();
    }
 //-----------------------------------------------------------------
    /// <summary>
    /// 點擊説明
    /// </summary>
    //-----------------------------------------------------------------
    public void OnClick_Tip()
    {
        Vector3 TipPos;
        Vector3 _temptip = this.UITip.transform.position;
        // The tip anchor is the top edge of UITip: its center y plus half its height, so y 300
        // with height 80 gives 340.
        TipPos = new Vector3(_temptip.x, this.UITip.transform.position.y + this.UITip.GetComponent<RectTransform>().sizeDelta.y / 2);

        if (NowType == 1)
        {
            SlotCommonData.ShowTip(27114, TipPos);
        }
        else if (NowType == 2)
        {
            string s = string.Format(CSSettingsV3.String.Get(27134), CSSettingsV3.Fixed[13310].Value, (int)CSSettingsV3.Fixed[13312].Value);
            SlotCommonData.ShowTip(s, TipPos);
        }
        else if (NowType == 3)
        {
            // Type 3 picks its config entry by slot type, so SlotType 2 reads Fixed[13309].
            var tempValue = (int)CSSettingsV3.Fixed[13307 + (int) GameDatasManager.Get<SlotData>().SlotType]
                .Value;

            string s = string.Format(CSSettingsV3.String.Get(27116), CSSettingsV3.Fixed[13311].Value, NumberExtension.ExFormatNumberWithComma(tempValue));
           
            SlotCommonData.ShowTip(s, TipPos);
        }
    }
    public void OnClick_Cancel()
    {
        Close();
    }

    /// <summary>
    /// Fills the row object for index. With no data the object is hidden; otherwise index must be
    /// below the row count.
    /// </summary>
    public void SetListContent(int index, GameObject go)
    {
        if (_allListData.Count == 0)
        {
            go.SetActive(false);
            return;
        }
        
        go.SetActive(true);
        SlotWinRecordListObj Obj = go.GetComponent<SlotWinRecordListObj>();
        
        SlotWinRecordListData dataC = _allListData[index];
        Obj.SetData(NowType,dataC);
    }
}
