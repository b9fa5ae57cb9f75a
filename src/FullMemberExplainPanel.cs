/*
 * Explains full membership and offers two routes to it. On show it fills three texts by formatting
 * localized templates from CSSettingsV3.String with comma-grouped numbers read from
 * CSSettingsV3.Fixed, then hands off to the base ImplementReadyShow. The bind-phone and
 * first-purchase buttons each send an Ftue_SetRequest naming the choice before opening their flow;
 * the cancel button just closes the panel.
 */
#define CLOSE_FUNCTION
using Common.Net;
using Common.Settings;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRequest_FullMemberExplainPanel : UIRequest
{
    public UIRequest_FullMemberExplainPanel()
    {
    }

    public override string Path { get { return @"prefabs/UI/Register/FullMemberExplainPanel"; } }
}

public class FullMemberExplainPanel : UIPanel
{
    //-----
    // 欄位
    //-----
    #region [欄位]



    #endregion
    //-----
    // 編輯器屬性
    //-----
    #region [編輯器屬性]
    [HeavyDutyInspector.Comment("FirstTx")]
    public Text FirstTx;
    [HeavyDutyInspector.Comment("TextFristTip")]
    public Text TextFristTip;
    [HeavyDutyInspector.Comment("SecondTx")]
    public Text SecondTx;
    #endregion
    //-----
    // 宣告
    //-----
    #region [宣告]


    #endregion
    //-----
    // 方法
    //-----
    #region [覆寫 協程就緒顯示 ImplementReadyShow]
    /// <summary>
    /// [ 覆寫 ]
    /// [初始化]
    /// </summary>
    /// <param name="showData">[顯示資料]</param>
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        // This amount stays a double, while the next two are cast to int, which drops any fraction
        // before formatting.
        double HaveMax = CSSettingsV3.Fixed[10354].Value;
        FirstTx.text = string.Format(CSSettingsV3.String.Get(25603), NumberExtension.ExFormatNumberWithComma(HaveMax));

        // For example, a setting of 50000.0 becomes 50000 and is formatted with grouping
        // separators before being inserted into the template.
        int BindFreeCoin = (int)CSSettingsV3.Fixed[10304].Value;
        TextFristTip.text = string.Format(CSSettingsV3.String.Get(25604), NumberExtension.ExFormatNumberWithComma(BindFreeCoin));

        int PayFreeCoin = (int)CSSettingsV3.Fixed[10303].Value;
        SecondTx.text = string.Format(CSSettingsV3.String.Get(25605), NumberExtension.ExFormatNumberWithComma(PayFreeCoin));
        // The base coroutine is returned instead of yielded, so all three texts are set
        // synchronously before the base logic runs.
        return base.ImplementReadyShow(showData);
    }
    #endregion
    #region [按鈕事件]
    /// <summary>
    /// 按下 取消按鈕動作
    /// </summary>
    public void OnClick_Cancel()
    {
        this.Close();
    }
    public void OnClick_BindPhone()
    {
        // The Ftue request is sent without waiting for a reply, then RegisterPhone runs with
        // false. This method does not close the panel.
        NetManager.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.FullMemberPageGoPhoneRegister));
        RegisterPhone registerPhone = new RegisterPhone(RegisterPhone.Type.Normal);
        registerPhone.Run(false);
    }
    public void OnClick_FirstPurchase()
    {
        // As with phone binding, the choice is reported first and the coin payment panel opens on
        // the current canvas, with this panel left open.
        NetManager.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.FullMemberPageGoPurchase));
        PaymentPanel.ShowCoinUI(MainControl.NowCanvas, true);
    }
    #endregion
    /// <summary>
    /// 開啟正式會員說明面板 
    /// </summary>
    public static Coroutine ShowUI(GameObject parent)
    {
        // The request carries no show data; ImplementReadyShow reads everything from settings.
        UIRequest_FullMemberExplainPanel request = new UIRequest_FullMemberExplainPanel();
        return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request)).Start();
    }
}
