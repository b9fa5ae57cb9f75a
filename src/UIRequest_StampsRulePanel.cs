/*
 * Shows the bonus stamp rules as six pages. On open it loads the rule prefab for the login
 * language under info and shows page 0. The previous and next buttons move one page at a time and
 * hide when there is no page beyond them. UIRequest_StampsRulePanel supplies the prefab path with
 * empty show data, and ShowUI creates and shows the panel through the UI manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Engine;
using Engine.GameDatas;
using Common.Data;
using Common.Net;
using UnityEngine;
using Engine.Datas;

using UnityEngine.UI;
using HeavyDutyInspector;
public class UIRequest_StampsRulePanel : UIRequest
{
    public UIRequest_StampsRulePanel()
    {
        ShowData = new object[0];
    }

    public override string Path
    {
        get { return "prefabs/UI/BonusStamp/BonusStampsRulePanel"; }
    }
}
public class BonusStampsRulePanel : UIPanel
{
    [Comment("info")]
    public GameObject info;
    [Comment("上頁按鈕")]
    public GameObject PreBtn;
    [Comment("下頁按鈕")]
    public GameObject NextBtn;
    //========================================//
    private int _pageIndex;
    private GameObject _pagePrefab;
    /// <summary>
    /// Must match the number of page children in the rule prefab, since ChangePageUI indexes that
    /// many children.
    /// </summary>
    private readonly int _pageMax = 6;

    protected override void ImplementAwake()
    {
        base.ImplementAwake();
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        _pageIndex = 0;
        checkPageBtn();
        SetPagePrefab();
        ChangePageUI();

        yield break;
    }

    protected override IEnumerator ImplementShow()
    {

        yield break;
    }
    public void OnClick_Cancel()
    {
        this.Close(null);
    }

    public void OnClick_Next()
    {
        // Stays on the last page instead of moving past it.
        if (_pageIndex != _pageMax - 1)
            _pageIndex++;

        ChangePageUI();
    }

    public void OnClick_Pre()
    {
        if (_pageIndex != 0)
            _pageIndex--;

        ChangePageUI();
    }
    private void ChangePageUI()
    {
        checkPageBtn();
        for (int i = 0; i < _pageMax; i++)
        {
            // Pages are the children of info's first child, the rule prefab added in
            // SetPagePrefab, and only the current page stays active.
            info.transform.GetChild(0).GetChild(i).gameObject.SetActive(i == _pageIndex);
        }
    }
    private void checkPageBtn()
    {
        PreBtn.SetActive(true);
        NextBtn.SetActive(true);

        // The last page hides Next and the first page hides Pre.
        if (_pageIndex == _pageMax - 1)
            NextBtn.SetActive(false);
        else if (_pageIndex == 0)
            PreBtn.SetActive(false);
    }
    private void SetPagePrefab()
    {
        _pagePrefab = (GameObject)Resources.Load("prefabs/UI/BonusStamp/BonusStampsRule" + langugePath());
        info.ExAddChild(_pagePrefab);
    }

    private string langugePath()
    {
        string code = String.Empty;

        // Picks the prefab suffix, and any language not listed falls back to English.
        switch (GameDatasManager.Get<LoginData>().Language)
        {
            case Language.zn_tw:
                code = "_zn_tw";
                break;
            case Language.zn_ch:
                code = "_zn_ch";
                break;
            case Language.en:
                code = "_en";
                break;
            default:
                code = "_en";
                break;
        }

        return code;
    }

    protected override void ImplementDestroy()
    {
        _pagePrefab = null;
        // Removes the added rule prefab so a later open does not stack a second copy under info.
        info.ExRemoveAllChildren();
        base.ImplementDestroy();
    }

    public static Coroutine ShowUI(GameObject parent)
    {
        var request = new UIRequest_StampsRulePanel();
        return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request)).Start(null);
    }
}
