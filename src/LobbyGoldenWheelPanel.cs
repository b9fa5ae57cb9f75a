/*
 * Shows the panel for the one-time gold wheel product. UIRequest_LobbyGoldenWheelPanel passes the
 * showMessage flag to ImplementReadyShow, which refreshes IAP data, finds the GoldWheel product,
 * fills sixteen sectors from a probability table and shows the content only while a purchase
 * remains. A purchase goes through IAPData.Purchase. OnComplete then reads the granted items and
 * the winning sector, and GetAwardShow and ShowAni spin the wheel to that sector and reveal the
 * prize. Skip jumps straight to the revealed state, and GetMoney adds the two granted items and
 * then closes the panel or sends flagged players to registration and logout.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using EngineU5.NetManagerV2;

using Engine;
using Engine.IAP;
using Engine.GameDatas;
using Engine.Message;
using Engine.Resource;
using Common;
using Common.Net;
using Common.Data;
using Common.Audio;
using Common.Settings;

public class UIRequest_LobbyGoldenWheelPanel : UIRequest
{
    /// <summary>
    /// showMessage is the only show argument, read as showData[0], and decides whether a message
    /// appears before closing when nothing can be bought.
    /// </summary>
    public UIRequest_LobbyGoldenWheelPanel(bool showMessage)
    {
        InitData = null;
        ShowData = new System.Object[] { showMessage };
        HideData = null;
        IsRecovery = false;
        ResultPanel = null;
    }

    /// <summary>
    /// ShowUI hands this request, with this resource path, to UIManager.CreateThenShowWaiting.
    /// </summary>
    public override string Path
    {
        get { return "Lobby/UI/LobbyGoldenWheelPanel"; }
    }
}
/// <summary>
/// 首次購買黃金輪盤
/// </summary>
public class LobbyGoldenWheelPanel : UIPanel
{
    /// <summary>
    /// Holds the server's get array from a completed purchase; OnComplete fills it, and
    /// RealGetMoney turns its first two entries into resource items and then clears it.
    /// </summary>
    Json resourceData;

    /// <summary>
    /// 奬金輪盤商品資料
    /// </summary>
    Common.Data.OtherProductData _productData;

    /// <summary>
    /// 用來測試輪盤，請在editor打開is test才會產生按鈕。
    /// </summary>
    public bool isTest;

    // 用來判斷輪盤規則的部分
    [HeavyDutyInspector.Comment("哪一區為第一區 逆時針", HeavyDutyInspector.CommentType.None)]
    public int startZoneOffset;
    /// <summary>
    /// OnComplete overwrites this with the sector from the server result, and OnClick_Skip also
    /// uses it as a child index into wheelMoneyGroup.
    /// </summary>
    [HeavyDutyInspector.Comment("目標區域", HeavyDutyInspector.CommentType.Info)]
    public int targetZone = 1;
    

    // UI的欄位
    public Button GetMoneyBtn;
    public GameObject GetMoneyGroup;
    public Text moneyText;
    // 自動寫入
    private long[] wheelMoney = new long[16];
    private string[] wheelPercentage = new string[16];

    public Button PurchaseBtn;

    public Button SkipBtn;

    public Button CancelBtn;

    public WheelModule2 wheelMod;

    public GameObject biggestPrize;


    public Text BigestPrizeTxt;

    public Text RemainingTxt;

    public Text VPTxt;
    /// <summary>
    /// Prepared in OnComplete and copied to VPTxt only when the prize is revealed, after the spin
    /// or on skip.
    /// </summary>
    private string tempVPTxt;

    public GameObject wheelMoneyGroup;

    public GameObject wheelPercentageGroup;

    public GameObject wheelMask;

    public GameObject SpinEffect;

    public GameObject[] SpinAwardEffect;

    /// <summary>
    /// Set in OnComplete for a first purchase by a player who is not a full member;
    /// OnClick_GetMoney then shows registration and logout instead of closing.
    /// </summary>
    bool isNeedLogOut = false;
    
    private bool showMessageWindow;

    private GameObject content;

    /// <summary>
    /// With isTest on, an Init button puts the panel back in its pre-purchase state.
    /// </summary>
    private void OnGUI()
    {
        if (isTest && GUILayout.Button("Init"))
        {
            Init();

        }
    }

    /// <summary>
    /// Stops the panel's coroutines and the wheel first, so a running spin cannot switch effects
    /// back on afterwards, then hides effects, the mask and the prize group and restores the
    /// purchase and cancel buttons.
    /// </summary>
    private void Init()
    {
        // 停止權杖
        this.StopCoroutinesBy(true);

        // 停止輪盤
        wheelMod.Skip();

        // 特效不要顯示
        SpinEffect.SetActive(false);

        for (int i = 0 ; i < SpinAwardEffect.Length ; i++)
        {
            SpinAwardEffect[i].SetActive(false);
        }
        
        // 按鈕狀態改變
        PurchaseBtn.interactable = true;

        // 按鈕狀態改變
        SkipBtn.gameObject.SetActive(false);
        CancelBtn.gameObject.SetActive(true);

        // 大獎打開
        biggestPrize.SetActive(true);
        GetMoneyGroup.SetActive(false);
        GetMoneyBtn.gameObject.SetActive(false);

        wheelMask.SetActive(false);
    }

    protected override void ImplementAwake()
    {
        base.ImplementAwake();

        // The first child holds all visible content, which stays hidden until ImplementReadyShow
        // finds a purchase remaining.
        content = this.transform.GetChild(0).gameObject;
        content.SetActive(false);
        // 特效先關起來
        SpinEffect.SetActive(false);

        for (int i = 0 ; i < SpinAwardEffect.Length ; i++)
        {
            SpinAwardEffect[i].SetActive(false);
        }
        
        wheelMask.SetActive(false);

        GetMoneyGroup.SetActive(false);
        GetMoneyBtn.gameObject.SetActive(false);
    }

    protected override IEnumerator ImplementReadyShow(System.Object[] showData)
    {
        showMessageWindow = (bool)showData[0];

        IAPData iapData = GameDatasManager.Get<IAPData>();
        // show前還是要先更新資料唷
        if (iapData.IsUpdateData)
        {
            yield return CoroutineV2.Single(IAPData.GetProductData()).Start();
        }

        List<ProductData> otherlist = iapData.GetAllProductData(PaymentType.Other);

        if (otherlist != null)
        {
            // Find gives null when no GoldWheel product is in the list, and ImplementShow then
            // closes the panel.
            _productData = (OtherProductData)otherlist.Find(o => (((OtherProductData)o).OtherType == OtherType.GoldWheel));
        }

        // 如果等於空表示首儲己購買完畢無法點擊
        if (_productData != null)
        {
            // The product's first type parameter is the id of the probability form row that lists
            // the sector amounts.
            int probabilityFormID = (int)_productData.TypeParameter[0];
            Common.Settings.TablesV3.ProbabilityFormTable.Row Prob_Row = Common.Settings.CSSettingsV3.ProbabilityForm[probabilityFormID];

            for ( int i = 0 ; i <wheelMoney.Length ; i++ )
            {
                object quantity;
                if (Prob_Row.TryGetValue("quantity_" + (i+1), out quantity))
                {
                        // Column quantity_N goes to sector (N-1+startZoneOffset) mod 16, so with
                        // offset 3 quantity_1 fills sector 3 and quantity_14 wraps to sector 0; a
                        // missing column leaves that sector's old value.
                        wheelMoney[(i + startZoneOffset) % 16] = (long)quantity;
                }
                else
                {
                    DebugEx.LogError("quantity_" + (i + 1) + " isn't exist!");
                }
            }
            
            SetWheelData();

            // A PurchaseParam of 1 or less means a single purchase, so no count is shown;
            // otherwise string 27020 gets the buyable count and the limit.
            if (_productData.PurchaseParam <= 1)
            {
                RemainingTxt.text = string.Empty;
            }
            else
            {
                RemainingTxt.text = string.Format(Common.Settings.CSSettingsV3.String.Get(27020), _productData.BuyableNum, _productData.PurchaseParam);
            }
            PurchaseBtn.GetComponentInChildren<Text>().text = _productData.Price;

            // Content is shown only while at least one purchase remains; ImplementShow closes the
            // panel in the other case.
            content.SetActive(_productData.BuyableNum >= 1);
        }
        else
        {
            content.SetActive(false);
        }
        
    }

    protected override IEnumerator ImplementShow()
    {
        // With nothing to buy, string 27024 is shown first if showMessage was set, and then the
        // panel closes.
        if (_productData == null || _productData.BuyableNum < 1)
        {
            if (showMessageWindow)
            {
                MessageManager.AddMessage(MessageNormalData.CreateYes(Common.Settings.CSSettingsV3.String.Get(27024)));
            }

            Close();
        }

        yield break;
    }

    /// <summary>
    /// Each amount is shown as amount × (1 + Set16 of the player's VIP row), truncated to long, so
    /// 10000 with a 0.2 bonus becomes 12000 before BMK formatting. VipLevel must be 0 to 5 to index
    /// the six bonuses.
    /// </summary>
    private void SetWheelData()
    {
        // 取大獎的部分
        long biggest = 0;

        // vip加成
        float[] vipPercent = new float[6];
        for ( int i = 0 ; i < vipPercent.Length ; i++ )
        {
            vipPercent[i] = Common.Settings.CSSettingsV3.Level.LevelVip.GetRow(i).Set16;   
        }

        // The biggest prize is picked from the raw amounts and scaled by the same bonus
        // afterwards.
        for ( int i = 0 ; i < wheelMoney.Length ; i++ )
        {
            // 取大獎
            if (wheelMoney[i] > biggest)
            {
                biggest = wheelMoney[i];
            }

            // 設定金額
            wheelMoneyGroup.transform.GetChild(i).GetComponent<Text>().text = ((long)(wheelMoney[i] * (1f + vipPercent[GameDatasManager.Get<UserData>().VipLevel]))).ExTransferToBMK(3);
            // 設定機率
            wheelPercentageGroup.transform.GetChild(i).GetComponent<Text>().text = wheelPercentage[i];
        } 

        BigestPrizeTxt.text = "$" + ((long)(biggest*(1f+vipPercent[GameDatasManager.Get<UserData>().VipLevel]))).ExTransferToBMK(3);

    }

    private IEnumerator GetAwardShow()
    {
        // Outside test mode the main control's empty mask is hidden before the prize animation.
        if (!isTest)
        {
            MainControl.Instance.HideMask(MainControl.MaskType.Empty);    
        }

        biggestPrize.SetActive(false);

        // 關閉Cancel按鈕
        CancelBtn.gameObject.SetActive(false);

        // 結果集送回去再處理吧
        yield return CoroutineV2.Single(ShowAni()).Start(this);
    }

    private IEnumerator ShowAni()
    {
        SpinEffect.SetActive(true);
        CSAudio.Play(439); // ※Audio:play:開始旋轉
        // Waits for the wheel to stop on targetZone; a skip stops this coroutine through
        // StopCoroutinesBy, so OnClick_Skip sets the final state itself.
        yield return wheelMod.StartSpinByTarget(targetZone);
        SpinEffect.SetActive(false);
        CSAudio.Play(440); // ※Audio:play:結束旋轉

        // 顯示扇形出現的金額閃光
        for (int i = 0 ; i < SpinAwardEffect.Length ; i++)
        {
            SpinAwardEffect[i].SetActive(true);
        }

        wheelMask.SetActive(true);

        // Stays 1.5 seconds on the highlighted sector, then reveals the amount and waits 1 second
        // more before showing the collect button.
        yield return CoroutineV2.WaitTime(1.5f).Start(this);

        CSAudio.Play(441); // ※Audio:play:結算欠現次
        GetMoneyGroup.SetActive(true);
        VPTxt.text = tempVPTxt;

        yield return CoroutineV2.WaitTime(1f).Start(this);
        
        // 按鈕狀態改變
        SkipBtn.gameObject.SetActive(false);
        GetMoneyBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// Purchase callback that disables buying and shows the remaining count already reduced by this
    /// purchase. It then stores the granted items and the winning sector and starts the reveal.
    /// </summary>
    void OnComplete(RequestTransaction req)
    {
        Json result = req.ServerResult;

        PurchaseBtn.interactable = false;

        if (_productData.PurchaseParam <= 1)
        {
            RemainingTxt.text = string.Empty;
        }
        else
        {
            RemainingTxt.text = string.Format(Common.Settings.CSSettingsV3.String.Get(27020), _productData.BuyableNum - 1, _productData.PurchaseParam);
        }


        LoginData login = GameDatasManager.Get<LoginData>();

        if (result != null && result.ContainsKey("get"))
        {
            resourceData = result["get"];
            // Entry 0 of the get array is shown as the prize amount, and entry 1 goes into the VP
            // text through string 27021; each entry's value is at index 1.
            moneyText.text = resourceData[0][1].IntValue.ExFormatNumberWithComma();

            tempVPTxt = string.Format(Common.Settings.CSSettingsV3.String.Get(27021), resourceData[1][1]);

            // 設定targetZone
            targetZone = result["gold_wheel"].IntValue - 2;

            // A returning consumer goes straight to the reveal; a first-time buyer is marked as
            // consumer and, if not a full member, flagged for logout after collecting.
            if (login.IsConsumer)
            {
                CoroutineV2.Single(GetAwardShow()).Start();
            }
            else
            {
                // 如果不是full member，回給客戶端超過兩次會被四
                if (!login.IsFullMember)
                {
                    isNeedLogOut = true;
                }

                login.IsConsumer = true;


                CoroutineV2.Single(GetAwardShow()).Start();
            }
        }
        else
        {
            // Without a get entry no reveal starts, and the panel stays with buying disabled.
            DebugEx.LogWarning("儲值成功, 卻沒收到品項");
        }
    }

    /// <summary>
    /// Adds exactly the first two items, each after its fly effect ends, and starts the second
    /// effect 0.2 seconds after the first. It needs resourceData from OnComplete and clears it at
    /// the end.
    /// </summary>
    IEnumerator RealGetMoney()
    {
        CSAudio.Play(442); // ※Audio:play:只是播買翻錢，蓋高和IOS
        DebugEx.Log("Enter Real Get Money");

        DebugEx.Log("After GetData");


        IResourceItem[] items = ResourceManager.GetResoureItemsFromServer(resourceData);
        DebugEx.Log("After GetResoureItemsFromServer");

        var effectCo1 = EffectItemFly.Show(GetMoneyBtn.gameObject, items[0].ResourceType,null, GetMoneyBtn.transform.position);
        yield return CoroutineV2.WaitTime(0.2f);
        var effectCo2 = EffectItemFly.Show(GetMoneyBtn.gameObject, items[1].ResourceType,null, GetMoneyBtn.transform.position);

        DebugEx.Log("After EffectItemFly.Show");

        yield return effectCo1;
        // 資料寫入
        ResourceManager.AddResourceItems(items[0]);

        yield return effectCo2;
        // 資料寫入
        ResourceManager.AddResourceItems(items[1]);

        DebugEx.Log("After AddResourceItems");

        resourceData = null;
    }

    #region 在Editor上填寫的按鈕們
    /// <summary>
    /// Stops the spin and ShowAni, resets the winning sector text's scale, and shows the effects,
    /// mask, prize amount and collect button that ShowAni would have shown.
    /// </summary>
    public void OnClick_Skip()
    {
        // 按鈕狀態改變
        SkipBtn.gameObject.SetActive(false);

        // 強制停止轉輪
        this.StopCoroutinesBy(true);
        // 轉盤快速結束
        wheelMod.Skip();

        // 中獎的區塊變大
        wheelMoneyGroup.transform.GetChild(targetZone).DOKill();
        wheelMoneyGroup.transform.GetChild(targetZone).localScale = Vector3.one;

        // 範圍顯示
        wheelMask.SetActive(true);
        for (int i =0 ; i <SpinAwardEffect.Length ; i++)
        {
            SpinAwardEffect[i].SetActive(true);
        }
        // 修正轉動
        SpinEffect.SetActive(false);

        // 修正贏多少錢
        moneyText.gameObject.SetActive(true);
        GetMoneyGroup.SetActive(true);
        VPTxt.text = tempVPTxt;
        GetMoneyBtn.enabled = true;
        GetMoneyBtn.gameObject.SetActive(true);

    }

    public void OnClick_GetMoney()
    {
        // Disabled first so a second tap does not start another collection.
        GetMoneyBtn.interactable = false;

        if (isNeedLogOut)
        {
            // For flagged players the items are collected, the content is hidden and the register
            // tips appear. Their callback reports the page, asks with string 268, and on
            // confirmation reports the button and logs out.
            CoroutineV2.Serial(
                RealGetMoney(),
                CoroutineV2.Action(
                    () =>
                    {
                        content.SetActive(false);
                    }),
                CoroutineV2.Action(
                    () =>
                    {
                        RegisterTipsPanel.ShowUI(MainControl.NowCanvas, () =>
                        {
                            NetManager.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.BecomeFullMemberPage));
                            MessageManager.AddMessage(MessageNormalData.CreateYes(CSSettingsV3.String.Get(268), x =>
                            {
                                NetManager.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.BecomeFullMemberBtn));
                                CoroutineV2.Single(MainControl.Instance.Logout(SID.LobbyController)).Start();
                            }));
                        });
                    })         
                ).Start();
        }
        else
        {
            CoroutineV2.Serial(
                RealGetMoney(),
                CoroutineV2.Action(
                    () =>
                    {
                        Close();
                    })

                ).Start();
        }
    }

    public void OnClick_Cancel()
    {
        Close();
    }

    /// <summary>
    /// Test mode spins to the current targetZone without a purchase; otherwise OnComplete handles
    /// the purchase result.
    /// </summary>
    public void OnClick_Purchase()
    {
        if (isTest)
        {
            PurchaseBtn.interactable = false;

            CoroutineV2.Single(GetAwardShow()).Start(this);
        }
        else
        {
            CoroutineV2.Single(IAPData.Purchase(Common.Net.Ftue_IapRequest.FtuePage.Golden_Wheel, _productData, OnComplete)).Start();
        }
    }

    #endregion

    #region Static Function

    /// <summary>
    /// 顯示
    /// </summary>
    public static Coroutine ShowUI(GameObject parent, bool showMessage = false)
    {
        UIRequest_LobbyGoldenWheelPanel uiRequest = new UIRequest_LobbyGoldenWheelPanel(showMessage);

        return CoroutineV2.Single(UIManager.Instance.CreateThenShowWaiting(parent, uiRequest)).Start();
    }

    /// <summary>
    /// 顯示(可先向Server詢問是否能顯示)
    /// </summary>
    public static IEnumerator ShowUIRoutines(GameObject parent, bool askServer)
    {
        // With askServer, the panel opens only when the data request succeeds and field a equals
        // 1; a failed request shows a network error.
        if (askServer)
        {
            GoldenWheel_DataRequest request = new GoldenWheel_DataRequest();

            yield return NetManager.SendAsync(request);
            CasinoResponse result = request.Result;

            if (result.IsValid)
            {
                if ((int)result.Data["a"] == 1)
                {
                    yield return ShowUI(parent);
                }
            }
            else
            {
                CSMessage.NetError(request.Method, result.Status);
            }
        }
        else
        {
            yield return ShowUI(parent);
        }
    }

    #endregion

}
