/*
 * Drives a paged collection board where the player spends collect tokens to open buttons, each
 * revealing a bonus, a double or a money amount. The board lives in the shared
 * CommonData.SlotInData["c"][1] JSON: page p is stored under key p+1 with one value per button,
 * where -2 means unopened, -1 bonus, 0 double and a positive value the money won. Showing or
 * changing page rebuilds the buttons through BtnHideAll, CheckBtnStatus and
 * CheckUnlockSymbolStatus, in that order. A click sends an unlock request, writes the result back
 * into the shared data and plays the reveal. A bonus, or the opening of a page's last button, runs
 * _controller.OnFreeSpin before this panel is shown again.
 */
using Common.Net;
using Common.Resource;
using Common.Settings;
using Common.Data;
using DG.Tweening;
using Engine;
using Engine.GameDatas;
using EngineU5.NetManagerV2;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SlotCollectPanel_1 : BaseCollectPanel
{
    #region Field

    [HeavyDutyInspector.Comment("TxToken", HeavyDutyInspector.CommentType.Info)]
    public Text TxToken;

    [HeavyDutyInspector.Comment("LockSymbol", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] LockSymbol;

    [HeavyDutyInspector.Comment("UnLockSymbol", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] UnLockSymbol;

    [HeavyDutyInspector.Comment("BtnToken", HeavyDutyInspector.CommentType.Info)]
    public BtnToken[] Btns;

    #endregion Field
    #region Property

    MainState_54 _mainState
    {
        get
        {
            // Fetches and casts the main state on each access; the free-spin flags set after a
            // bonus or a finished page go through it.
            return (MainState_54)_controller.GetState(GameType.MAIN);
        }
    }

    Json _allPageType
    {
        get
        {
            // Holds every page's data plus the "d" entry that marks a repeat pick; it is read live
            // from shared data, so values written by SendNet show up at once.
            return CommonData.SlotInData["c"][1];
        }
    }

    Json _pageBtnType
    {
        get
        {
            // Row for the page on screen; pages are stored one key above their index, so page 0
            // reads key 1.
            return CommonData.SlotInData["c"][1][_currentPage + 1];
        }
    }

    //當前開啟頁面的解鎖數字
    int _clickBtnNeedTokenNum
    {
        get
        {
            // Token cost for the page on screen, read from the collect settings with the same +1
            // key offset as the board data.
            return CSSettingsV3.Collect001.Collect[_currentPage + 1].Tokens;
        }
    }

    private int _completePage { get; set; }     //完成整本的頁數

    private int _nowOpenedBtn { get; set; }     //現在開啟的幾個按鈕

    private bool _allUnLock { get; set; }       //945是否全部開啟(按最後的576)

    private bool _pickAgain { get; set; }       //是否要再選一次(當文本不是空時就要再選)

    private bool _canClick { get; set; }

    private IResourceItem[] _resourceList { get; set; } //Bonus內容

    GameObject _btnAni
    {
        get
        {
            // Template cloned under a clicked button as its "ani" child for the reveal; BtnHideAll
            // destroys that child again.
            return _controller.GetSlotEffect(3).GetChild(0).gameObject;
        }
    }

    //943的945左右抖動動畫
    Tween _tween { get; set; }
    #endregion Property

    #region Override

    protected override void ImplementInitial(object[] initData)
    {
        base.ImplementInitial(initData);

        //增加可用幣數變動的監聽
        CSResource.Event.AddCallback(ResourceItemType.CollectToken, CheckTokenInfo);
    }

    private void CheckTokenInfo(object[] param)
    {
        // The event's second parameter is taken as the new token count, which keeps the label
        // current after the value first written in ImplementReadyShow.
        TxToken.text = ((long)param[1]).ExFormatNumberWithComma();
    }

    protected override IEnumerator ImplementReadyShow(object[] showData = null)
    {
        yield return base.ImplementReadyShow(showData);

        //先顯示自己有的Token做圖層初始化
        TxToken.text = GameDatasManager.Get<Common.Data.UserData>().GetCollectToken(_collectId).ExFormatNumberWithComma();

        _completePage = CheckCompletePage();

        // With no show data the panel opens on the first page that still has an unopened button;
        // otherwise the page already held in _currentPage is kept.
        if (showData == null)
            _currentPage = _completePage;

        BtnHideAll();

        CheckBtnStatus();

        CheckUnlockSymbolStatus();

        // A non-null "d" entry means the next pick is a repeat pick; CheckBtnStatus, which hides
        // token icons for it, runs before this line and so uses the previous value.
        _pickAgain = _allPageType["d"] != null;

        // Clicks are accepted only once the board has been rebuilt.
        _canClick = true;
    }

    //找出已完成頁數
    private int CheckCompletePage()
    {
        // Returns the first page holding an unopened (-2) button, scanning pages in order; if
        // every page is fully open it returns the last page. Example: with 3 pages, page 0 fully
        // open and a -2 on page 1, the result is 1.
        for (int page_i = 0; page_i < _maxPage; page_i++)
        {
            for (int btnIndex = 0; btnIndex < Btns.Length; btnIndex++)
            {
                long value = _allPageType[page_i + 1][btnIndex];
                if (value == -2)
                {
                    return page_i;
                }
            }
        }
        return _maxPage - 1;
    }

    //隱藏所有物件
    private void BtnHideAll(int index = -1)
    {
        for (int i = 0; i < Btns.Length; i++)
        {
            // Index -1 resets every button; any other index resets just that button, as done
            // before a single click's reveal.
            if (index == -1 || (index != -1 && i == index))
            {
                BtnToken item = Btns[i];
                item.Money.gameObject.SetActive(false);
                item.Bonus.SetActive(false);
                item.Double.SetActive(false);

                item.Back.SetActive(false);
                item.Lock.SetActive(false);
                item.ObjToken.SetActive(false);
                // Each reset rewrites the cost label from the current page, so a page change also
                // refreshes the cost shown.
                item.TxToken.text = _clickBtnNeedTokenNum.ExFormatNumberWithComma();
                item.Btn.enabled = false;

                // Removes the reveal clone added by CheckClickRun, if one is left.
                Transform ani = item.Btn.transform.Find("ani");
                if (ani != null)
                    Destroy(ani.gameObject);

            }
        }
    }

    private void CheckBtnStatus()
    {
        // Starts as all-open and is cleared by any unopened or locked button; _nowOpenedBtn counts
        // revealed buttons for the end-of-page test in CheckClickRun.
        _allUnLock = true;
        _nowOpenedBtn = 0;

        for (int i = 0; i < Btns.Length; i++)
        {
            BtnToken item = Btns[i];

            long value = _pageBtnType[i];
            item.Btn.enabled = false;
            item.Btn.transform.Find("Mask").gameObject.SetActive(false);
            // Pages up to the first incomplete one are playable; later pages show only the lock.
            if (_currentPage <= _completePage)
            {
                if (value == -2)
                {
                    item.Back.SetActive(true);
                    item.ObjToken.SetActive(!_pickAgain);
                    item.Btn.enabled = true;
                    // An unopened button stays enabled but becomes non-interactable, with its Mask
                    // shown, when fewer tokens are held than the page costs; e.g. cost 10 with 7
                    // tokens held gives a masked button.
                    item.Btn.interactable = _clickBtnNeedTokenNum <= GameDatasManager.Get<Common.Data.UserData>().GetCollectToken(_collectId);
                    item.Btn.transform.Find("Mask").gameObject.SetActive(_clickBtnNeedTokenNum > GameDatasManager.Get<Common.Data.UserData>().GetCollectToken(_collectId));
                    _allUnLock = false;
                }
                else if (value == -1)
                {
                    item.Bonus.SetActive(true);
                    _nowOpenedBtn++;
                }
                else if (value == 0)
                {
                    item.Double.SetActive(true);
                    _nowOpenedBtn++;
                }
                else
                {
                    item.Money.gameObject.SetActive(true);
                    item.Money.text = value.ExTransferToBMK();
                    _nowOpenedBtn++;
                }
            }
            else
            {
                item.Lock.SetActive(true);
                foreach (Transform trans in item.Lock.transform)
                    trans.gameObject.SetActive(true);

                item.ObjToken.SetActive(true);
                _allUnLock = false;
            }
        }
    }

    /// <summary>
    /// LockSymbol and UnLockSymbol each have one parent, reached through element 0; only one of the
    /// two parents is shown and, under it, only the current page's symbol. Both arrays need at
    /// least _maxPage entries.
    /// </summary>
    private void CheckUnlockSymbolStatus()
    {
        if (_currentPage <= _completePage)
        {
            // The unlock symbol appears only for a playable page whose buttons are all open; every
            // other case shows the lock.
            if (_allUnLock)
            {
                LockSymbol[0].transform.parent.gameObject.SetActive(false);
                UnLockSymbol[0].transform.parent.gameObject.SetActive(true);

                for (int i = 0; i < _maxPage; i++)
                    UnLockSymbol[i].SetActive(i == _currentPage);
            }
            else
            {
                LockSymbol[0].transform.parent.gameObject.SetActive(true);
                UnLockSymbol[0].transform.parent.gameObject.SetActive(false);

                for (int i = 0; i < _maxPage; i++)
                    LockSymbol[i].SetActive(i == _currentPage);
            }
        }
        else
        {
            LockSymbol[0].transform.parent.gameObject.SetActive(true);
            UnLockSymbol[0].transform.parent.gameObject.SetActive(false);

            for (int i = 0; i < _maxPage; i++)
                LockSymbol[i].SetActive(i == _currentPage);
        }
    }

    protected override void SetPage(int page)
    {
        // Rebuilds the board for the new page in the same order as ImplementReadyShow.
        base.SetPage(page);

        BtnHideAll();

        CheckBtnStatus();

        CheckUnlockSymbolStatus();
    }

    public void OnClickObjToken(int index)
    {
        // Further clicks are ignored until CheckClickRun finishes or returns for a repeat pick.
        if (!_canClick)
            return;
        _canClick = false;

        SlotController.SlotSoundPool.Play(54132);       //可用幣旋轉音效

        CoroutineV2.Single(CheckClickRun(index)).Start();
    }
    /// <summary>與後台連線的結果進行動畫</summary>
    private IEnumerator CheckClickRun(int index)
    {
        // SendNet stores the new value and increments _nowOpenedBtn on success, so this comparison
        // already counts the button just opened.
        yield return SendNet(index);

        bool nowAllUnlock = _nowOpenedBtn >= Btns.Length;

        // Only the clicked button is cleared before its reveal clone is added; the rest of the
        // board keeps its state until the animation ends.
        BtnHideAll(index);

        GameObject ani = Btns[index].Btn.gameObject.ExAddChild(_btnAni, "ani", true);
        long type = _pageBtnType[index];
        var stateName = string.Empty;
        switch (type)
        {
            case -2:
            case -1:
            case  0:
                // Maps the code to an animator state by offset: -2 gives index 0 (empty name), -1
                // gives 1 ("GetBonus") and 0 gives 2 ("Get2X").
                stateName = new string[] { string.Empty, "GetBonus", "Get2X" }[type - -2];
                break;
            default:
                Text tx = ani.transform.Find("Text").GetComponent<Text>();
                long money = _pageBtnType[index];
                long diff = money;
                // Counts the label up from 0 (money - diff) to the money value over 0.5 seconds;
                // for 5000 it runs from 0 to 5000.
                DOTween.To(() => money - diff, x => tx.text = x.ExTransferToBMK(0), money, 0.5f);
                stateName = "GetText";
                break;
        }

        yield return ani.GetComponent<Animator>().ExStateNameAnimationAndWait(stateName);

        //如果有錢就加錢
        if (_pageBtnType[index] > 0)
            Engine.Resource.ResourceManager.AddResourceItems(_resourceList);

        //是否要再選第二次
        if (_pickAgain)
        {
            // For a repeat pick the visible token icons are hidden and the board is not rebuilt,
            // so the next click happens on the same layout.
            for (int i = 0; i < Btns.Length; i++)
            {
                BtnToken item = Btns[i];
                if (item.ObjToken.activeInHierarchy)
                    item.ObjToken.SetActive(false);
            }
            _canClick = true;
            yield break;
        }

        //將動畫關閉 這時才會更新投注圖用到的可用幣數
        BtnHideAll();

        // This rebuild after the reveal is what picks up the token count changed by the unlock.
        CheckBtnStatus();

        if (_pageBtnType[index] == -1)
        {
            // A bonus closes the panel, flags a collect game with page -1, sets the pay-up from
            // Fixed[1060], replaces both resource lists with empty ones, then runs the free spins
            // counted by Fixed[1002] before reopening this panel and running CheckGetResoure.
            _controller.SlotMask.SetActive(true);       //讓畫面暫時不會動

            OnCanel();

            _mainState.FreeState.IsCollectGame = true;  //Bonus成立了
            _mainState.FreeRoller.NowCollectPage = -1;  //jackpot
            SlotFreeSpinGetPanel_54 script = _controller.SlotFreeSpinGetContent.GetComponentInChildren<SlotFreeSpinGetPanel_54>(true);
            script.CheckOpenCollect(false);
            int payUp = (int)CSSettingsV3.Collect001.Fixed[1060].CValue;
            script.CheckPayUp(true, payUp);

            _mainState.ExResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(Json.Parse("[]")); //寫null的目的是因為bonus沒結算完 如果後面沒get的話判定會false
            _mainState.ResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(Json.Parse("[]"));   //寫null的目的是因為bonus沒結算完 如果後面沒get的話判定會false
            yield return _controller.OnFreeSpin((int)CSSettingsV3.Collect001.Fixed[1002].BValue);

            yield return UIManager.Instance.Show(this);  //顯示933 收集界面        

            yield return CoroutineV2.Single(_controller.CheckGetResoure(_mainState)).Start();
        }

        if (nowAllUnlock)
        {
            _controller.SlotMask.SetActive(true);       //讓畫面暫時不會動

            if (_pageBtnType[index] == -1)     //當bonus跟39512同時發生時順序會要求
                yield return CoroutineV2.WaitTime(0.5f);

            // Marks the page finished; with _allUnLock set and _currentPage no longer above
            // _completePage, the CheckUnlockSymbolStatus call below shows the unlock symbol for
            // this page.
            _completePage++;
            _allUnLock = true;                          //讓961顯示鎖

            // Scales the lock group to 1.2 and back (two yoyo loops of 0.3 s); auto-kill is off,
            // so the tween object remains for ImplementDestroy to kill.
            _tween = LockSymbol[0].transform.parent.DOScale(1.2f, 0.3f).SetLoops(2, LoopType.Yoyo).SetAutoKill(false);    //動畫
            yield return _tween.ExWaitForCompletion();

            //讓961顯示鑰匙   
            CheckUnlockSymbolStatus();

            yield return CoroutineV2.WaitTime(0.5f);

            //解鎖941的內容(全設成-2)
            if (_completePage == _maxPage)
            {
                CommonData.SlotInData["c"][1]["d"] = null;

                for (int i = 0; i < _maxPage; i++)
                    for (int j = 0; j < Btns.Length; j++)
                        CommonData.SlotInData["c"][1][i + 1][j] = -2;
            }

            OnCanel();

            _mainState.FreeState.IsCollectGame = true; //Bonus成立了
            _mainState.FreeRoller.NowCollectPage = _currentPage;//雖說是Bonus進來的 但Roller裡面已經設原本想執行哪種Jackpot
            SlotFreeSpinGetPanel_54 script = _controller.SlotFreeSpinGetContent.GetComponentInChildren<SlotFreeSpinGetPanel_54>(true);
            script.CheckOpenCollect(false);
            // Settings keys derive from the page index: page 0 reads 2060 here and 2002 for the
            // spin count, page 1 reads 3060 and 3002.
            int payUp = (int)CSSettingsV3.Collect001.Fixed[1000 * _currentPage + 2060].CValue;
            script.CheckPayUp(true, payUp);

            _mainState.ExResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(Json.Parse("[]")); //寫null的目的是因為Bonus沒結算完 如果後面沒Get2X的話判定會false
            _mainState.ResourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(Json.Parse("[]")); //寫null的目的是因為Bonus沒結算完 如果後面沒Get2X或FreeSpin的話判定會false
            yield return _controller.OnFreeSpin((int)CSSettingsV3.Collect001.Fixed[1000 * _currentPage + 2002].BValue);

            yield return UIManager.Instance.Show(this, null);  //顯示933 收集界面

            yield return CoroutineV2.Single(_controller.CheckGetResoure(_mainState)).Start();
        }

        // The bonus and page-complete paths both end here, which restores clicks and removes the
        // mask they set.
        _canClick = true;
        _controller.SlotMask.SetActive(false);
    }

    #endregion Override

    #region Function
    //傳後台和後台連線 因為可能會丟-3過來就會要求再送一次
    private IEnumerator SendNet(int index)
    {
        Slot54_CollectUnlockRequest request = new Slot54_CollectUnlockRequest(index);
        yield return NetManager<Common.Net.Internal.CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        CasinoResponse result = request.Result;
        // On success the pay is credited at once, while the get items wait in _resourceList and
        // are credited by CheckClickRun after the reveal only when the stored value is positive.
        if (result.IsValid)
        {
            Json data = result.Data;
            if (data["pay"] != null)
                Engine.Resource.ResourceManager.AddResourceItemsFromServer(data["pay"]);

            if (data["get"] == null)    //這個if是因為要讓GetByServer不報錯誤 所以給空字串方式
                data["get"] = Json.Parse("[]");
            _resourceList = Engine.Resource.ResourceManager.GetResoureItemsFromServer(data["get"]);

            //在39393的Response裡獲得MONEY的話回傳的"r"會是0 如果要再選 要設定成獲得的MONEY
            double total = 0;
            // Money items are summed; a positive total becomes the stored button value, otherwise
            // the server's "r" is stored. Example: money items of 300 and 200 store 500.
            foreach (var item in _resourceList)
            {
                if (item.ResourceType == ResourceItemType.Money)
                    total += ((MoneyItem)item).Count;
            }
            if (total > 0)
                CommonData.SlotInData["c"][1][_currentPage + 1][index] = total;
            else
                CommonData.SlotInData["c"][1][_currentPage + 1][index] = data["r"];

            // An "r" of 0 requests another pick.
            _pickAgain = (int)data["r"] == 0;

            _nowOpenedBtn++;
        }
        else
        {
            // On failure only an error is shown; the board value, _resourceList and counters stay
            // as they were.
            CSMessage.NetError(request.Method, result.Status);
        }
    }

    protected override void ImplementDestroy()
    {
        // Kills the lock tween that SetAutoKill(false) kept alive, then removes the token callback
        // added in ImplementInitial.
        if (_tween != null)
            _tween.Kill();

        CSResource.Event.RemoveCallback(ResourceItemType.CollectToken, CheckTokenInfo);

        base.ImplementDestroy();
    }

    /// <summary>按鈕介面</summary>
    [System.Serializable]
    public class BtnToken
    {
        /// <summary>
        /// Btn.enabled marks a playable unopened button; interactable separately reflects whether
        /// enough tokens are held.
        /// </summary>
        [HeavyDutyInspector.Comment("Btn", HeavyDutyInspector.CommentType.Info)]
        public Button Btn;

        [HeavyDutyInspector.Comment("Money", HeavyDutyInspector.CommentType.Info)]
        public Text Money;

        [HeavyDutyInspector.Comment("Bonus", HeavyDutyInspector.CommentType.Info)]
        public GameObject Bonus;

        [HeavyDutyInspector.Comment("Double", HeavyDutyInspector.CommentType.Info)]
        public GameObject Double;

        [HeavyDutyInspector.Comment("Back", HeavyDutyInspector.CommentType.Info)]
        public GameObject Back;

        [HeavyDutyInspector.Comment("Lock", HeavyDutyInspector.CommentType.Info)]
        public GameObject Lock;

        [HeavyDutyInspector.Comment("ObjToken", HeavyDutyInspector.CommentType.Info)]
        public GameObject ObjToken;

        [HeavyDutyInspector.Comment("TxToken", HeavyDutyInspector.CommentType.Info)]
        public Text TxToken;
    }

    #endregion Function
}
