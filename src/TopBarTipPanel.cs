/*
 * Shows a one-time top bar tip. ShowUI creates the panel only while the TopBarTip preference is
 * not 1, otherwise returning an empty routine so callers can yield on it either way. Clicking the
 * tip stores 1, closes it and opens the coin purchase panel, so the tip is not shown again after
 * one click.
 */
using System.Collections;
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

public class UIRequest_TopBarTipPanel : UIRequest
{
    public override string Path
    {
        get
        {
            return "prefabs/UI/TopBar/TopBarTipPanel";
        }
    }
}

public class TopBarTipPanel : UIPanel
{
    public void OnClick()
    {
        PlayerPrefs.SetInt(PlayerPrefsName.TopBarTip, 1);
        Close();
        PaymentPanel.ShowCoinUI(MainControl.NowCanvas);
    }

    public static IEnumerator ShowUI(GameObject parent)
    {
        if (PlayerPrefs.GetInt(PlayerPrefsName.TopBarTip, 0) != 1)
        {
            UIRequest_TopBarTipPanel request = new UIRequest_TopBarTipPanel();
            return UIManager.Instance.CreateThenShow(parent, request);
        }
        else
        {
            return new EmptyRoutine();
        }        
    }
}
