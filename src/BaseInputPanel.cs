/*
 * Runs a two-step input panel, with a data section and a verification-code section. The caller
 * passes a Type and a completion callback through showData. ImplementReadyShow stores them, sets
 * the title from the virtual GetTitle and opens the data section. The buttons run the virtual
 * SendData and SendVerify as coroutines; MailInputPanel's overrides, for example, call SetTimer
 * and ShowVerifyInput to move on to the code step. SetTimer keeps one countdown keyed on this
 * panel, which rewrites _timer and UITimer every second, and ImplementDestroy removes that
 * countdown.
 */
#define CLOSE_FUNCTION
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BaseInputPanel : UIPanel
{
    //-----
    // 宣告
    //-----
    #region [枚舉] 宣告
    /// <summary>
    /// [類型]
    /// </summary>
    public enum Type
    {
        Register,//註冊
        Login,//登入
    }


    #endregion

    //-----
    // 編輯器屬性
    //-----
    #region [編輯器屬性]
    [HeavyDutyInspector.Comment("寄送資料內容")]
    public GameObject SendDataContent;
    [HeavyDutyInspector.Comment("寄送驗證碼內容")]
    public GameObject SendVerifyContent;
    [HeavyDutyInspector.Comment("輸入資料欄位")]
    public InputField UIInputData;
    [HeavyDutyInspector.Comment("輸入驗證碼欄位")]
    public InputField UIInputVerify;
    [HeavyDutyInspector.Comment("標題")]
    public Text UITitle;
    [HeavyDutyInspector.Comment("驗證碼有效時間")]
    public Text UITimer;
    #endregion

    //-----
    // 欄位
    //-----
    #region [欄位]
    /// <summary>
    /// [類型]
    /// </summary>
    protected Type _type;
    /// <summary>
    /// [計時器]
    /// </summary>
    protected int _timer;
    /// <summary>
    /// [完成要處理的動作]
    /// </summary>
    protected System.Action<object[]> _onComplete;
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
        //_type
        _type = (Type)showData[0];

        //要處理的動作
        _onComplete = showData[1] as System.Action<object[]>;

        //標題
        UITitle.text = GetTitle();

        //切換到輸入畫面
        ShowDataInput();


        // Everything above runs synchronously before the first yield. showData must hold the Type
        // at index 0 and the callback at index 1; a value of any other type at index 1 becomes a
        // null _onComplete through the as-cast.
        yield break;
    }
    #endregion
    #region [覆寫 實踐刪除 ImplementDestroy]
    /// <summary>
    /// [覆寫 實踐刪除]
    /// </summary>
    protected override void ImplementDestroy()
    {
        // Base cleanup runs first, then the countdown registered under this panel by SetTimer is
        // removed along with it.
        base.ImplementDestroy();

        //去除時鐘
        TimerEx.RemoveTimer(this);
    }
    #endregion
    /// <summary>
    /// 顯示資料輸入 
    /// </summary>
    protected void ShowDataInput()
    {
        // Only one of the two sections is active at a time; ShowVerifyInput does the reverse
        // toggle.
        SendDataContent.SetActive(true);
        SendVerifyContent.SetActive(false);
    }
    /// <summary>
    /// 顯示驗證碼輸入 
    /// </summary>
    protected void ShowVerifyInput()
    {
        SendDataContent.SetActive(false);
        SendVerifyContent.SetActive(true);
    }
    /// <summary>
    /// [檢查輸入驗證]
    /// </summary>
    protected bool CheckInputVerify(string str)
    {
        // Empty input shows a Yes-only message box and returns false, so callers skip the request.
        // Any non-empty string passes, since no format check is done here.
        if (str.ExIsNullOrEmpty())
        {
            Engine.Message.MessageManager.AddMessage(MessageNormalData.CreateYes(DefaultString.Get(3023)));
            return false;
        }
        return true;
    }
    /// <summary>
    /// 設定計時器
    /// </summary>
    protected void SetTimer(int sec)
    {
        //計時秒數
        _timer = sec;

        //時間轉換為文字
        UITimer.text = _timer.ExFormatTimeMMSS();

        //去除原本的計時器
        TimerEx.RemoveTimer(this);

        //倒數計時器
        TimerEx.Countdown(this, sec).On1Second((x) =>
        {
            //取得時間
            _timer = (int)x;

            //時間轉換為文字
            UITimer.text = _timer.ExFormatTimeMMSS();

        }).Start();
    }

    //-----
    // 方法
    //-----
    protected virtual string GetTitle()
    {
        // The default title is empty; subclasses return a localized title for each _type.
        return string.Empty;
    }
    /// <summary>
    /// The default SendData and SendVerify finish at once, so the send buttons do nothing unless a
    /// subclass overrides them.
    /// </summary>
    protected virtual IEnumerator SendData()
    {
        yield break;
    }
    protected virtual IEnumerator SendVerify()
    {
        yield break;
    }
    #region [按鈕事件]
    /// <summary>
    /// 按下 寄送驗證碼動作
    /// </summary>
    public void OnClick_SendData()
    {
        // Wraps the overridden SendData in CoroutineV2.Single and starts it; the override decides
        // whether to switch to the verification section.
        CoroutineV2.Single(this.SendData()).Start();
    }
    /// <summary>
    /// 按下 寄送驗證碼動作
    /// </summary>
    public void OnClick_SendVerify()
    {
        // Runs the overridden SendVerify the same way; closing the panel and calling the callback
        // are left to that override.
        CoroutineV2.Single(this.SendVerify()).Start();
    }
    /// <summary>
    /// 按下 取消按鈕動作
    /// </summary>
    public void OnClick_Cancel()
    {
        // Cancel closes the panel without invoking _onComplete, so the caller gets no callback.
        this.Close();
    }
    #endregion
}
