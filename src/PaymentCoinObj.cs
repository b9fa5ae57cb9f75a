/*
 * Renders one coin product entry in the coin shop list and handles its buy and detail buttons.
 * PaymentCoinPanel hands it a list index and a MoneyProductData through SetData. UpdateInfo then
 * fills the texts, badge, background, bonus and gift icons from the ShopMoney table row keyed by
 * the product ID. The entry re-renders whenever a VipPoint resource event fires, hooked in Awake
 * and unhooked in OnDestroy, and after a verified purchase. OnClickObjShowInfo toggles the parent
 * panel's shared detail popup, moving this object under the panel while the popup is open and back
 * to its first parent when it closes.
 */
using UnityEngine;
using UnityEngine.UI;
using Engine;
using Common.Settings;
using Common.Settings.TablesV3;
using static Common.Settings.TablesV3.ShopTable;
using HeavyDutyInspector;
using Common.Data;
using Engine.IAP;
using Common.Net;
using DG.Tweening;
using Common.Resource;

public class PaymentCoinObj : MonoBehaviour
{
    [Comment("全部金幣數量", CommentType.Info)]
    public Text UITotalCoinNum;
    [Comment("VP數量", CommentType.Info)]
    public Text UIVPNum;
    [Comment("花費", CommentType.Info)]
    public Text UIPrice;
    [Comment("UIBonus Content", CommentType.Info)]
    public GameObject UIBonusContent;
    [Comment("UIBonus擴充%數", CommentType.Info)]
    public Text UIBonusPercentTx;
    [Comment("NormalContent", CommentType.Info)]
    public GameObject UIPopularContent;
    [Comment("SpecialContent", CommentType.Info)]
    public GameObject UISpecialContent;
    [Comment("BG1", CommentType.Info)]
    public GameObject BG1;
    [Comment("BG2", CommentType.Info)]
    public GameObject BG2;

    [Comment("InfoItemCon", CommentType.Info)]
    public GameObject InfoItemCon;
    [Comment("InfoItemObj", CommentType.Info)]
    public GameObject InfoItemObj;

    private PaymentCoinPanel _parentPanel
    {
        get;
        set;
    }
    private int _index
    {
        get;
        set;
    }
    private MoneyProductData _productData
    {
        get;
        set;
    }
    private bool MainPack
    {
        get;
        set;
    }
    private Transform _oriParent
    {
        get;
        set;
    }
    /// <summary>
    /// Selects which of the parent's two InfoUpDown popups is used: 0 for index 3 or more, 1
    /// otherwise.
    /// </summary>
    private int _infoUpDown
    {
        get;
        set;
    }

    private void Awake()
    {
        CSResource.Event.AddCallback(ResourceItemType.VipPoint, UpdateInfo);
    }
    void OnDestroy()
    {
        CSResource.Event.RemoveCallback(ResourceItemType.VipPoint, UpdateInfo);
    }
    public void SetData(PaymentCoinPanel parentPanel, int index, MoneyProductData productData)
    {
        this._parentPanel = parentPanel;
        this._index = index;
        this._productData = productData;
        // The current parent is kept so OnClickObjShowInfo can return the object there after
        // reparenting it to the panel.
        _oriParent = transform.parent;
        UpdateInfo(null);
    }

    void UpdateInfo(object[] param = null)
    {
        // The VipPoint event can arrive before SetData, when there is no product to draw yet.
        if (_productData == null)
            return;

        ShopMoneyTable.Row shopProduct = CSSettingsV3.Shop.ShopMoney[_productData.ID];
        UITotalCoinNum.text = _productData.GoldNum.ExFormatNumberWithComma();

        // In IAP debug mode the table price is shown with a "$" prefix; otherwise the store's own
        // price string is used as is.
        UIPrice.text = !Engine.IAP.IAPManager.IsDebug ? _productData.Price : "$" + shopProduct.Price.ExFormatNumberWithComma();

        // Special 1 shows the special badge on BG1, 2 the popular badge on BG1, and any other
        // value no badge on BG2.
        if (shopProduct.Special == 1)
        {
            UISpecialContent.SetActive(true);
            UIPopularContent.SetActive(false);

            BG1.SetActive(true);
            BG2.SetActive(false);
        }
        else if (shopProduct.Special == 2)
        {
            UISpecialContent.SetActive(false);
            UIPopularContent.SetActive(true);

            BG1.SetActive(true);
            BG2.SetActive(false);
        }
        else
        {
            UISpecialContent.SetActive(false);
            UIPopularContent.SetActive(false);

            BG1.SetActive(false);
            BG2.SetActive(true);
        }


        {
            // The bonus block appears only for a positive Bonus; Bonus 20 renders as "20%".
            UIBonusContent.gameObject.SetActive(shopProduct.Bonus > 0);
            UIBonusPercentTx.text = string.Format("{0}%", shopProduct.Bonus.ExFormatNumberWithComma());
        }

        // Each gift row is a pair: part 0 holds the icon child name and an amount at index 2, and
        // part 1 holds a show flag at index 0, where 0 skips the row, plus a string id at index 2.
        // Only the child of the InfoItemObj template whose name matches is turned on before the
        // template is added to InfoItemCon.
        InfoItemCon.ExRemoveAllChildren();
        InfoItemObj.SetActive(false);
        Json gifts = shopProduct.Gift;
        int count = 0;
        for (int i = 0; i < gifts.Count; i++)
        {
            Json array = gifts[i][0];
            Json item20 = gifts[i][1];
            if ((int)item20[0] == 0)
                continue;
            count++;
            bool Activation = false;
            foreach (Transform go in InfoItemObj.transform)
            {
                bool active = go.name == (string)array[0];
                go.gameObject.SetActive(active);
                if (active)
                {
                    Activation = true;
                    // Children named "10" and "11" show a string-table text. For "11" the count is
                    // the stamp pack's Promise plus Num, so a pack with Promise 3 and Num 5 shows
                    // "+8"; other children show the amount from part 0.
                    if (go.name == 10.ToString() || go.name == 11.ToString())
                    {
                        go.transform.Find("Text").GetComponent<Text>().text = CSSettingsV3.String.Get((int)item20[2]);
                        if (go.name == 11.ToString())
                        {
                            int StampbookPackNum = CSSettingsV3.StampBook.StampPack[(int)array[1]].Promise + CSSettingsV3.StampBook.StampPack[(int)array[1]].Num;
                            go.transform.Find("Num").GetComponent<Text>().text = "+" + StampbookPackNum.ExFormatNumberWithComma();
                        }
                    }
                    else
                    {
                        go.transform.Find("Num").GetComponent<Text>().text = "+" + array[2].IntValue.ExFormatNumberWithComma();
                    }
                }
            }
            if (Activation)
            {
                InfoItemCon.ExAddChild(InfoItemObj);
            }
            // The loop stops after index 3, so at most the first four gift rows are examined,
            // skipped rows included.
            if (i >= 3)
                break;
        }
    }

    public void OnClick()
    {
        // The entry is redrawn only when the transaction verifies as SUCCESS.
        CoroutineV2.Single(IAPData.Purchase(Ftue_IapRequest.FtuePage.Money, _productData, (x) => {
            if (x.VerifiedState == TransactionVerifyState.SUCCESS)
            {
                UpdateInfo();
            }
        })).Start();
    }

    public void OnClickObjShowInfo()
    {
        // An active InfoContent means the popup is open: this click closes it, drops the overlay
        // listener and moves the object back.
        if (_parentPanel.InfoContent.activeInHierarchy)
        {
            _parentPanel.InfoContent.GetComponent<Button>().onClick.RemoveAllListeners();
            transform.SetParent(_oriParent);
            _parentPanel.InfoContent.SetActive(false);
        }
        else
        {
            // Entries at index 3 or more use popup 0, which sits above the entry; earlier ones use
            // popup 1 below it.
            _infoUpDown = _index >= 3 ? 0 : 1;
            _parentPanel.InfoItemObj.SetActive(false);
            _parentPanel.InfoContent.SetActive(true);
            // Clicks on the InfoContent overlay call this method again, which takes the close
            // branch.
            _parentPanel.InfoContent.GetComponent<Button>().onClick.AddListener(OnClickObjShowInfo);
            // SetParent appends the object as the panel's last child, so it draws after the
            // overlay.
            transform.SetParent(_parentPanel.transform);
            GameObject infoUpDown = _parentPanel.InfoUpDownItemCon[_infoUpDown];
            infoUpDown.ExRemoveAllChildren();
            _parentPanel.InfoUpDown[_infoUpDown].SetActive(true);
            // Popup 0 sits 140 units below the entry in portrait and 60 above it in landscape;
            // popup 1 sits 330 below in portrait and 60 below in landscape.
            if (_infoUpDown == 0)
            {
                if (MainControl.Instance.IsPortrait)
                {
                    _parentPanel.InfoUpDown[_infoUpDown].transform.position = new Vector2(_parentPanel.InfoUpDown[_infoUpDown].transform.position.x, this.transform.position.y - 140);
                }
                else
                {
                    _parentPanel.InfoUpDown[_infoUpDown].transform.position = new Vector2(_parentPanel.InfoUpDown[_infoUpDown].transform.position.x, this.transform.position.y + 60);
                }
            }
            else
            {
                if (MainControl.Instance.IsPortrait)
                {
                    _parentPanel.InfoUpDown[_infoUpDown].transform.position = new Vector2(_parentPanel.InfoUpDown[_infoUpDown].transform.position.x, this.transform.position.y - 330);
                }
                else
                {
                    _parentPanel.InfoUpDown[_infoUpDown].transform.position = new Vector2(_parentPanel.InfoUpDown[_infoUpDown].transform.position.x, this.transform.position.y - 60);
                }
            }
            // Hides the other popup: index 3 or more uses popup 0 and hides popup 1.
            _parentPanel.InfoUpDown[_index >= 3 ? 1 : 0].SetActive(false);

            // Unlike UpdateInfo, every gift row is listed with no show flag check or row limit,
            // and the name and amount come from string ids at indexes 1 and 2 of part 1.
            Json gifts = CSSettingsV3.Shop.ShopMoney[_productData.ID].Gift;
            for (int i = 0; i < gifts.Count; i++)
            {
                Json array = gifts[i][0];
                Json item20 = gifts[i][1];
                bool Activation = false;
                foreach (Transform go in _parentPanel.InfoItemObj.transform)
                {
                    bool active = go.name == (string)array[0];
                    go.gameObject.SetActive(active);
                    if (active)
                    {
                        Activation = true;
                        go.transform.Find("ItemName_text").GetComponent<Text>().text = CSSettingsV3.String.Get((int)item20[1]);
                        go.transform.Find("ItemNum_text").GetComponent<Text>().text = CSSettingsV3.String.Get((int)item20[2]);
                    }
                }
                if (Activation)
                {
                    _parentPanel.InfoUpDownItemCon[_infoUpDown].ExAddChild(_parentPanel.InfoItemObj);
                }
            }
        }
    }
}
