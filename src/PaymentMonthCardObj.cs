/*
 * Fills one package card in the shop scroll view from a PackageProductData: gold and VP amounts,
 * price, ad image, purchase-limit text and a remaining-time label. SetData stores the product and
 * a click callback, then UpdateInfo rebuilds every field and, when time remains, starts a
 * per-second countdown on TimerEx registered under this component. UpdateInfo is also hooked to
 * VipPoint resource events in Awake, so it can run before SetData; in that case it returns early
 * because no product is set. Timers for this card are removed on disable, on destroy and at the
 * start of each UpdateInfo, before a new countdown may be started.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaymentMonthCardObj : MonoBehaviour
{
    [HeavyDutyInspector.Comment("金幣數量", HeavyDutyInspector.CommentType.Info)]
    public Text UICoinNum;

    [HeavyDutyInspector.Comment("VP數量", HeavyDutyInspector.CommentType.Info)]
    public Text UIVPNum;

    [HeavyDutyInspector.Comment("剩餘時間文字", HeavyDutyInspector.CommentType.Info)]
    public Text UIOffTime;

    [HeavyDutyInspector.Comment("獎勵限制文字", HeavyDutyInspector.CommentType.Info)]
    public Text UIShowInfo;

    [HeavyDutyInspector.Comment("花費", HeavyDutyInspector.CommentType.Info)]
    public Text UIPrice;

    [HeavyDutyInspector.Comment("購買按鈕", HeavyDutyInspector.CommentType.Info)]
    public Button UIPurchase;

    [HeavyDutyInspector.Comment("購買按鈕無效時的 Tip 鈕", HeavyDutyInspector.CommentType.Info)]
    public Button UIBtnTip;

    [HeavyDutyInspector.Comment("AD圖", HeavyDutyInspector.CommentType.Info)]
    public RawImage UIAD;

    [HeavyDutyInspector.Comment("按鈕 - 已達限制", HeavyDutyInspector.CommentType.Info)]
    public Text UILimited;

    [HeavyDutyInspector.Comment("Item物件", HeavyDutyInspector.CommentType.Info)]
    public GameObject ItemObj;

    [HeavyDutyInspector.Comment("Tip物件", HeavyDutyInspector.CommentType.Info)]
    public Text ItemTip;

    /// <summary>
    /// Seconds per day and per hour; UpdateTime compares against them to choose between a day
    /// count, an hour-limited format and a plain HH:MM:SS.
    /// </summary>
    private const int OneDaySeconds = 86400;
    private const int OneHourSeconds = 3600;
    /// <summary>
    /// Format pattern for the ad texture path; {0} is replaced by the settings row's Ad value, and
    /// portrait layout uses its own asset variant.
    /// </summary>
    private string AD_URL => MainControl.Instance.IsPortrait ? "images/Other/Package/Package_{0}_Portrait" : "images/Other/Package/Package_{0}";

    /// <summary>
    /// Localized labels read once in Awake and handed to UpdateTime on every tick.
    /// </summary>
    private string _strLastTime;
    private string _strOverOneDay;
    private string _strInOneHour;

    private Common.Data.PackageProductData _productData;
    /// <summary>
    /// Invoked first in OnClick_Buy; the month-card panel passes its StopCarousel here, so a buy
    /// tap halts auto-scrolling.
    /// </summary>
    private System.Action _purchaseClickCallback;

    private void Awake()
    {
        _strLastTime = Common.Settings.CSSettingsV3.String.Get(1516);
        _strOverOneDay = Common.Settings.CSSettingsV3.String.Get(1525);
        _strInOneHour = Common.Settings.CSSettingsV3.String.Get(1526);

        // Re-runs UpdateInfo whenever VIP points change; the matching RemoveCallback in OnDestroy
        // keeps the handler from outliving the card.
        Common.Resource.CSResource.Event.AddCallback(ResourceItemType.VipPoint, UpdateInfo);
    }

    private void OnDestroy()
    {
        TimerEx.RemoveTimer(this);

        Common.Resource.CSResource.Event.RemoveCallback(ResourceItemType.VipPoint, UpdateInfo);
    }

    /// <summary>
    /// Stops the countdown while hidden; a new one starts only when UpdateInfo runs again.
    /// </summary>
    private void OnDisable() { TimerEx.RemoveTimer(this); }

    /// <summary>
    /// Called from the panel's page binding each time this card is assigned a page, so a reused
    /// card gets the new product and a fresh countdown.
    /// </summary>
    public void SetData(Common.Data.PackageProductData productData, System.Action purchaseClick)
    {
        _purchaseClickCallback = purchaseClick;
        _productData = productData;
        UpdateInfo();
    }

    private void UpdateInfo(object[] param = null)
    {
        // Removing timers comes before the null check, so a card without a product keeps no
        // countdown running.
        TimerEx.RemoveTimer(this);

        var showInfo = string.Empty;

        if (_productData == null)
            return;

        // Settings row for this package ID; the VP amount is the third entry of its Item2 array,
        // and the ad name, texture version and debug price also come from this row.
        var adInfo = Common.Settings.CSSettingsV3.Shop.ShopPackage[_productData.ID];

        UICoinNum.text = _productData.FirstGoldNum.ExFormatNumberWithComma();
        UIVPNum.text = ((int)adInfo.Item2[2]).ExFormatNumberWithComma();
        // Outside IAP debug mode the store's price string is shown as given; in debug mode it is
        // built from the table price with a leading dollar sign.
        UIPrice.text = !Engine.IAP.IAPManager.IsDebug ? _productData.Price : "$" + adInfo.Price.ExFormatNumberWithComma();

        UIAD.ExSetTextureFromBundle(LanguageMethod.GetImgPath(string.Format(AD_URL, adInfo.Ad)), adInfo.Ver, Engine.Datas.StorageType.WeakSave);

        var strLimited = !_productData.IsBuyable ? Common.Settings.CSSettingsV3.String.Get(1522) : Common.Settings.CSSettingsV3.String.Get(1527);

        // Limit text per purchase type: CountDays shows MailType only when it is positive, the two
        // limit types show PurchaseParam, and any other type leaves the text empty so the info row
        // is hidden below.
        switch (_productData.PurchaseType)
        {
            case PurchaseType.CountDays:
                showInfo = (_productData.MailType > 0) ? string.Format(Common.Settings.CSSettingsV3.String.Get(1518), _productData.MailType) : string.Empty;
                break;
            case PurchaseType.LimitByDay:
                showInfo = string.Format(Common.Settings.CSSettingsV3.String.Get(1519), _productData.PurchaseParam);
                break;
            case PurchaseType.Limit:
                showInfo = string.Format(Common.Settings.CSSettingsV3.String.Get(1520), _productData.PurchaseParam);
                break;
        }

        // Daily packages keep the item block at the origin and show the daily-gold tip; every
        // other package hides the tip and moves the block down by 20 units in portrait or 15 in
        // landscape.
        switch (_productData.PackageType)
        {
            case PackageType.Everyday:
            case PackageType.EverydayV2:
                ItemObj.transform.localPosition = Vector3.zero;
                ItemTip.gameObject.SetActive(true);
                ItemTip.text = string.Format(Common.Settings.CSSettingsV3.String.Get(1564), _productData.DayGoldNum.ExFormatNumberWithComma());
                break;
            default:
                ItemObj.transform.localPosition = MainControl.Instance.IsPortrait ? new Vector2(0, -20) : new Vector2(0, -15);
                ItemTip.gameObject.SetActive(false);
                break;
        }

        if (showInfo == string.Empty)
        {
            UIShowInfo.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            UIShowInfo.transform.parent.gameObject.SetActive(true);
            UIShowInfo.text = showInfo;
        }

        // Buying requires both flags; whenever the button is not interactable the tip button
        // appears instead, and its click goes to OnClick_NotBuyable.
        UIPurchase.interactable = _productData.IsBuyable && _productData.IsAvailable;
        UIBtnTip.gameObject.SetActive(!UIPurchase.interactable);

        // Only an available but not buyable product swaps the price for the limit label; an
        // unavailable product still shows its price.
        if (_productData.IsAvailable && !_productData.IsBuyable)
        {
            UILimited.gameObject.SetActive(true);
            UIPrice.gameObject.SetActive(false);
        }
        else
        {
            UILimited.gameObject.SetActive(false);
            UIPrice.gameObject.SetActive(true);
        }

        // Draws the time label immediately so it is right before the first tick.
        UpdateTime(_strLastTime, _productData.AvailableSec, _strOverOneDay, _strInOneHour);

        // Zero or negative AvailableSec, including -1, starts no countdown; for -1 UpdateTime also
        // hides the time row.
        if (_productData.AvailableSec <= 0)
            return;

        // Each second redraws the label from the seconds left; when the countdown completes,
        // UpdateInfo rebuilds the whole card from _productData.
        TimerEx.Countdown(this, _productData.AvailableSec)
            .On1Second(t => { UpdateTime(_strLastTime, (int)t, _strOverOneDay, _strInOneHour); })
            .OnCompleted(t => { UpdateInfo(); })
            .Start();
    }

    /// <summary>
    /// Builds the prefix label plus a duration. A value of -1 gives an empty string, which hides
    /// the time row. Above one day it shows whole days, e.g. 200000 seconds gives 200000 / 86400 =
    /// 2 inserted into strOverOneDay; at or below one hour the HH:MM:SS text is wrapped in
    /// strInOneHour; between the two the bare HH:MM:SS is appended. Zero falls in the one-hour
    /// branch.
    /// </summary>
    private void UpdateTime(string str, int sec, string strOverOneDay, string strInOneHour)
    {
        var timeStr = string.Empty;

        if (sec != -1)
        {
            timeStr = str + " ";

            if (sec > OneDaySeconds)
            {
                timeStr += string.Format(strOverOneDay, sec / OneDaySeconds);
            }
            else
            {
                timeStr += (sec <= OneHourSeconds)
                    ? string.Format(strInOneHour, sec.ExFormatTimeHHMMSS())
                    : sec.ExFormatTimeHHMMSS();
            }
        }

        UIOffTime.text = timeStr;

        if (timeStr == string.Empty)
        {
            UIOffTime.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            UIOffTime.transform.parent.gameObject.SetActive(true);
            UIOffTime.text = timeStr;
        }
    }

    /// <summary>
    /// Chooses the tip for the disabled button: unavailable products get one message, available
    /// ones get a CountDays message with PurchaseParam or a general one, and a newbie product
    /// overrides either choice. The tip appears 50 units above the purchase button.
    /// </summary>
    public void OnClick_NotBuyable()
    {
        var tip = string.Empty;

        if (!_productData.IsAvailable)
            tip = Common.Settings.CSSettingsV3.String.Get(1528);
        else
            tip = _productData.PurchaseType != PurchaseType.CountDays ? Common.Settings.CSSettingsV3.String.Get(1529) : string.Format(Common.Settings.CSSettingsV3.String.Get(1530), _productData.PurchaseParam);

        tip = _productData.IsNewbie ? Common.Settings.CSSettingsV3.String.Get(1534) : tip;

        Engine.Tip.TipManager.ShowTip(TipID.DescribeTip, tip, new Vector3(UIPurchase.transform.position.x, UIPurchase.transform.position.y + 50));
    }

    /// <summary>
    /// Runs the panel callback first. An available product starts the purchase flow for the Package
    /// page and refreshes the card only when verification reports SUCCESS; an unavailable one
    /// queues a message and refreshes at once.
    /// </summary>
    public void OnClick_Buy()
    {
        _purchaseClickCallback?.Invoke();

        if (_productData.IsAvailable)
        {
            CoroutineV2.Single(Common.Data.IAPData.Purchase(Common.Net.Ftue_IapRequest.FtuePage.Package, _productData, x =>
            {
                if (x.VerifiedState == Engine.IAP.TransactionVerifyState.SUCCESS)
                    UpdateInfo();
            })).Start();
        }
        else
        {
            Engine.Message.MessageManager.AddMessageAsync(MessageNormalData.CreateYes(Common.Settings.CSSettingsV3.String.Get(1554)));
            UpdateInfo();
        }
    }
}
