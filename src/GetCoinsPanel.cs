/*
 * Picks what to offer a player who lacks coins for a given bet. ShowUI passes the bet through
 * showData. On show, full members and players without the bind-phone notice go straight to
 * GetNoMoneyShow, while the rest run the RegisterPhone flow first and reach GetNoMoneyShow only
 * from its cancel callback. GetNoMoneyShow fetches a list of Nomoney entry IDs, and NextUIShow
 * sorts them and shows the entry at _showIndex as a package, the coin shop or an announcement.
 * When a package or announcement cannot be shown, GoNext moves to the next entry and counts
 * failures in _failCount, so it stops after one failed pass over the list.
 */
#define CLOSE_FUNCTION
using Common.Data;
using Common.Net;
using Common.Settings;
using Engine.GameDatas;
using EngineU5.NetManagerV2;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRequest_GetCoinsPanel : UIRequest
{
    public UIRequest_GetCoinsPanel(long bet)
    {
        this.ShowData = new object[] { bet };
    }

    public override string Path { get { return @"prefabs/UI/Register/GetCoinsPanel"; } }
}

public class GetCoinsPanel : UIPanel
{
    //-----
    // 宣告
    //-----
    #region [枚舉] 宣告

    private enum pageType
    {
        /// <summary>
        /// These values are compared with the numeric Type of each Nomoney setting; a number
        /// matching no member hits no case and only advances the index.
        /// </summary>
        Package = 1,
        Coin = 2,//購買金幣
        Adv = 3//廣告
    }

    /// <summary>
    /// The bet is sent with Announcement_Nomoney so the server can choose which entries apply.
    /// </summary>
    private long nowBet;
    private List<int> _noMoneyShowList { get; set; }
    /// <summary>
    /// _showIndex outlives a single call, so repeated triggers rotate through the entries instead
    /// of always showing the first one.
    /// </summary>
    private int _showIndex { get; set; }
    /// <summary>
    /// _failCount counts consecutive entries that could not be shown; a successful show resets it
    /// to zero.
    /// </summary>
    private int _failCount;
    #endregion

    private IEnumerator NextUIShow()
    {
        // The list is sorted in place by each entry's Sort value on every call, so _showIndex
        // always refers to the sorted order.
        _noMoneyShowList.Sort((x, y) => (CSSettingsV3.Shop.Nomoney[x].Sort.CompareTo(CSSettingsV3.Shop.Nomoney[y].Sort)));
        int showID;
        // An index past the end falls back to the first entry rather than indexing out of range.
        if (_showIndex >= _noMoneyShowList.Count)
        {
            showID = _noMoneyShowList[0];
        }
        else
        {
            showID = _noMoneyShowList[_showIndex];
        }
        pageType type = (pageType)CSSettingsV3.Shop.Nomoney[showID].Type;
        int item = CSSettingsV3.Shop.Nomoney[showID].Item;
        switch (type)
        {
            case pageType.Package:
                var requestPackage = CheckProductData(item);
                yield return CoroutineV2.Single(requestPackage).Start();
                // Current is read after the wrapped run to get the bool it yielded last. False
                // means the package is not offered, so GoNext takes over and this call returns
                // without touching the index.
                if (requestPackage.Current is bool && !(bool)requestPackage.Current)
                {
                    GoNext();
                    yield break;
                }
                PaymentPanel.ShowMonthCardUI(MainControl.NowCanvas, item);
                break;

            case pageType.Coin:
                // The coin shop has no availability check, so this branch always counts as a
                // successful show.
                PaymentPanel.ShowCoinUI(MainControl.NowCanvas, true);
                break;

            case pageType.Adv:
                var requestAdv = CallAnnouncementGet(item);
                yield return CoroutineV2.Single(requestAdv).Start();

                // False means the announcement request was not valid, so the next entry is tried.
                if (requestAdv.Current is bool && !(bool)requestAdv.Current)
                {
                    GoNext();
                    yield break;
                }
                break;
        }
        // Reaching this point means an entry was shown, so the failure streak resets and the index
        // advances, wrapping after the last entry. With 3 entries, the index goes 0, 1, 2, 0.
        _failCount = 0;
        if (_showIndex >= _noMoneyShowList.Count - 1)
        {
            _showIndex = 0;
        }
        else
        {
            _showIndex++;
        }
    }

    private void GoNext()
    {
        // After as many consecutive failures as there are entries (for example 3 out of 3), the
        // streak resets and nothing more is tried. Otherwise the index advances with the same wrap
        // rule and NextUIShow starts again on its own coroutine.
        if (++_failCount >= _noMoneyShowList.Count)
        {
            _failCount = 0;
            return;
        }
        if (_showIndex >= _noMoneyShowList.Count - 1)
        {
            _showIndex = 0;
        }
        else
        {
            _showIndex++;
        }
        CoroutineV2.StartCoroutine(NextUIShow());
    }

    private IEnumerator CheckProductData(int id)
    {
        List<ProductData> productDatas = new List<ProductData>();
        // Fills productDatas with package products from the server, then yields true only if the
        // requested ID is found, available and buyable.
        yield return CoroutineV2.Single(GameDatasManager.Get<IAPData>().GetProductDataByServer(productDatas, PaymentType.Package)).Start();

        // If no product has this ID, product is null and the method yields false.
        PackageProductData product = (PackageProductData)productDatas.Find(x => x.ID == id);
        if (!product.ExIsNull() && product.IsAvailable && product.IsBuyable)
        {
            yield return true;
        }
        else
        {
            yield return false;
        }
    }

    private IEnumerator CallAnnouncementGet(int ID)
    {

        // On a valid response, the announcement is built from the response data and its texture is
        // awaited before display. A one-item list then goes to the announcement panel, which is
        // started without waiting.
        Announcement_GetRequest request = new Announcement_GetRequest(ID);

        yield return NetManager.SendAsync(request);

        CasinoResponse response = request.Result;

        if (response.IsValid)
        {
            List<SingleAnnouncementFullData> datas = new List<SingleAnnouncementFullData>();

            SingleAnnouncementFullData data = new SingleAnnouncementFullData(response.Data);

            yield return CoroutineV2.Single(data.GetTexture()).Start();
            datas.Add(data);
            CoroutineV2.Single(LobbyAnnouncementPanel.ShowCurAnnouncementUI(MainControl.NowCanvas, datas)).Start();
            yield return true;
        }
        else
        {
            yield return false;
        }
    }

    //-----
    // 編輯器屬性
    //-----
    #region [編輯器屬性]

    #endregion

    #region [覆寫 協程就緒顯示 ImplementReadyShow]
    /// <summary>
    /// [ 覆寫 ]
    /// [初始化]
    /// </summary>
    /// <param name="showData">[顯示資料]</param>
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        _noMoneyShowList = new List<int>();
        // showData[0] must unbox to long, as UIRequest_GetCoinsPanel packs it, and the ID list
        // starts empty each time the panel gets ready.
        nowBet = (long)showData[0];
        yield break;
    }
    #endregion

	#region [覆寫 實踐顯示 ImplementShow]
	/// <summary>
	/// [ 覆寫 ]
	/// [初始化介面]
	/// </summary>
	protected override IEnumerator ImplementShow()
    {
        if (GameDatasManager.Get<LoginData>().IsFullMember)
        {
            // Each branch starts GetNoMoneyShow on a separate coroutine, so ImplementShow itself
            // returns immediately.
            CoroutineV2.StartCoroutine(GetNoMoneyShow());
        }
		else if (GameDatasManager.Get<LoginData>().IsShowBindPhoneNotification)
		{
            RegisterPhone registerPhone = new RegisterPhone(RegisterPhone.Type.Normal);
            // For players shown the bind-phone notice, the offers start only when the phone reward
            // panel is cancelled.
            registerPhone.OnPhoneRewardPanelCancel = () =>
            {
                CoroutineV2.StartCoroutine(GetNoMoneyShow());
            };
            registerPhone.Run(true);
		}
        else
        {
            CoroutineV2.StartCoroutine(GetNoMoneyShow());
        }
          
        yield break;
    }
    #endregion

    private IEnumerator GetNoMoneyShow()
    {
        // An invalid response leaves the list unchanged and shows nothing.
        Announcement_Nomoney checkRequest = new Announcement_Nomoney(nowBet);

        yield return NetManager.SendAsync(checkRequest);

        {
            CasinoResponse response = checkRequest.Result;

            if (response.IsValid)
            {
                _noMoneyShowList.Clear();
                Json array = checkRequest.Result.Data;
                for (int i = 0; i < array.Count; i++)
                {
                    // Each JSON element is cast to int and used as a key into
                    // CSSettingsV3.Shop.Nomoney.
                    _noMoneyShowList.Add((int)array[i]);
                }
                CoroutineV2.StartCoroutine(NextUIShow());
            }
        }
    }

    //-----
    // 讀取介面
    //-----
    /// <summary>
    /// 開啟取得金幣面板 
    /// </summary>
    public static Coroutine ShowUI(GameObject parent, long bet)
    {
        UIRequest_GetCoinsPanel request = new UIRequest_GetCoinsPanel(bet);
        request.IsRecovery = true;
        return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request)).Start();
    }
}
