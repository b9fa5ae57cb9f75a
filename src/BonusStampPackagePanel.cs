/*
 * Shows a stamp pack popup. The static ShowUI builds a request from a Json whose first entry
 * indexes the stamp pack settings, and the panel picks the pack's picture and title from that
 * pack's Type. When BonusStampsData.AutoShowPanel is set, the panel is shown directly and also
 * closes itself on the ClearStampPanl event; otherwise it is shown through the waiting path. Both
 * buttons end in closeUI, which closes the panel, stops the data's wait state and drops the event
 * callback; only the cancel button sets NoOpenPackage first.
 */
using System.Collections;
using Common.Audio;
using Common.Data;
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 郵票包
/// </summary>
public class BonusStampPackagePanel : UIPanel
{
    /// <summary>
    /// Values match the Type field of the stamp pack settings; setImage checks only for Normal and
    /// sends every other value down the Bonus branch.
    /// </summary>
    public enum StampsPackageType
    {
        Normal = 1,
        Bonus = 2
    }
    #region 欄位
    /// <summary>
    /// 標題Tx
    /// </summary>
    [HeavyDutyInspector.Comment("標題Tx")]
    public Text TitleTx;
    /// <summary>
    /// 郵票包Img
    /// </summary>
    [HeavyDutyInspector.Comment("郵票包Img")]
    public Image Img;
    /// <summary>
    /// 郵票包datas
    /// </summary>
    private Json _datas;

    private int _type;

    #endregion

    #region 私有方法
    /// <summary>
    /// 關閉自己
    /// </summary>
    /// <param name="param"></param>
    private void closeUI(object[] param = null)
    {
        // Runs from both buttons and, in auto-show mode, from the ClearStampPanl event; the
        // RemoveCallback here pairs with the AddCallback in ImplementReadyShow.
        this.Close();

        Engine.GameDatas.GameDatasManager.Get<BonusStampsData>().StopWaitPanl();
        BonusStampsData.Event.RemoveCallback(UpdateStampsType.ClearStampPanl, closeUI);
    }
    protected override void ImplementAwake()
    {
        base.ImplementAwake();
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        CSAudio.Play(703);

        if (BonusStampsData.AutoShowPanel)
        {
            BonusStampsData.Event.AddCallback(UpdateStampsType.ClearStampPanl, closeUI);
        }

        // showData[0] is the Json passed to ShowUI; setImage reads its first element as a stamp
        // pack index.
        _datas = (Json)showData[0];

        yield break;
    }

    protected override IEnumerator ImplementShow()
    {
        showUI();

        yield break;
    }

    private void showUI()
    {
        setImage();
    }

    private void setImage()
    {
        // The sprites are read from the component on the prefab asset itself, which is loaded here
        // but never instantiated.
        GameObject prefab = (GameObject)Resources.Load("prefabs/UI/BonusStamp/BonusStampSource");
        BonusStampSymbolSource BS = prefab.GetComponent<BonusStampSymbolSource>();
        Sprite s = null;
        _type = CSSettingsV3.StampBook.StampPack[(int)_datas[0]].Type;
        if (_type == (int)StampsPackageType.Normal)
        {
            s = BS.Symbols[1];
            setTitleTx(40163);
        }
        else
        {
            setTitleTx(40161);
            s = BS.Symbols[5];
        }

        Img.ExSetSprite(s);
    }
    private void setTitleTx(int strID)
    {
        TitleTx.text = string.Format(CSSettingsV3.String.Get(strID), 1);
    }

    protected override void ImplementDestroy()
    {
        base.ImplementDestroy();
    }
    #endregion

    #region 按鈕事件
    public void OnClick_BonusPackage()
    {
        closeUI();
    }
    public void OnClick_Cancel()
    {
        BonusStampsData.NoOpenPackage = true;
        closeUI();
    }
    #endregion

    #region UI管理
    /// <summary>
    /// 打開前
    /// </summary>
    /// <returns>標準回傳值</returns>
    public static Coroutine ShowUI(GameObject parent, Json datas)
    {
        var request = new UIRequest_StampPackagePanel(datas);
        if (BonusStampsData.AutoShowPanel)
        {
            return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request)).Start();
        }
        else
        {
            return CoroutineV2.Single(UIManager.Instance.CreateThenShowWaiting(parent, request)).Start();
        }
    }

    /// <summary>
    /// 打開前協程
    /// </summary>
    /// <param name="parent"></param>
    /// <returns>標準回傳值</returns>
    public static IEnumerator ShowUIRoutines(GameObject parent, Json datas)
    {
        yield return ShowUI(parent, datas);
    }


    #endregion
}
