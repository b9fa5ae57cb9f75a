/*
 * Lobby announcement popup that pages through announcements, each with a fetched image and an
 * action button. The static ShowUI fetches the announcements under a loading mask and downloads
 * their textures in parallel. Only then does it create the panel, which receives the panel type
 * and the list as show data. The panel type decides navigation: the news list offers next and
 * previous buttons and closes on cancel, while the latest-announcement mode steps forward on
 * cancel and closes after the last entry. Payment entries look up store products and start
 * purchases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Data;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using Engine.IAP;
using static Common.Settings.TablesV3.ShopTable;
using Engine;
using Engine.GameDatas;
using EngineU5.NetManagerV2;
using UnityEngine;
using UnityEngine.UI;

public class LobbyAnnouncementPanel : UIPanel
{
    public enum PanelType
    {
        Type_1, //公告.NEWS列表
        Type_2, //公告.最新公告(1張黑幕含通用按鈕)
    }

    [HeavyDutyInspector.Comment("廣告圖片", HeavyDutyInspector.CommentType.Info)] 
    public RawImage                 UIImg;
    [HeavyDutyInspector.Comment("通用內容", HeavyDutyInspector.CommentType.Info)] 
    public GameObject               CommonContent;
    [HeavyDutyInspector.Comment("客製內容", HeavyDutyInspector.CommentType.Info)] 
    public GameObject               CustomizationContent;

    [HeavyDutyInspector.Comment("通用按鈕名稱", HeavyDutyInspector.CommentType.Info)]
    public Text                     UICommonBtnName;
    [HeavyDutyInspector.Comment("Next鈕", HeavyDutyInspector.CommentType.Info)]
    public GameObject               BtnNext;
    [HeavyDutyInspector.Comment("Previous鈕", HeavyDutyInspector.CommentType.Info)]
    public GameObject               BtnPrevious;

    private PanelType                       _type;
    /// <summary>
    /// Index of the shown entry; Open keeps it within the list bounds.
    /// </summary>
    private int                             _currentIndex;
    /// <summary>
    /// The panel owns this list once shown, and destroy clears each entry's texture and empties it.
    /// </summary>
    private List<SingleAnnouncementFullData> _announcementDatas = new List<SingleAnnouncementFullData>();

    protected override void ImplementAwake()
    {
        base.ImplementAwake();
    }
    
    /// <summary>
    /// showData[0] must be a PanelType and showData[1] the announcement list. The first entry opens
    /// before the navigation buttons are set.
    /// </summary>
    protected override IEnumerator ImplementReadyShow(params object[] showData)
    {
        _type = (PanelType)showData[0];
        _announcementDatas = (List<SingleAnnouncementFullData>)showData[1];
        
        Open(0);

        switch (_type)
        {
            // 公告.NEWS列表
            case PanelType.Type_1:
                BtnNext.SetActive(true);
                BtnPrevious.SetActive(true);
                break;
            // 公告.最新公告(1張黑幕含通用按鈕)
            case PanelType.Type_2:
                BtnNext.SetActive(false);
                BtnPrevious.SetActive(false);
                break;
        }
        
        yield break;
    }

    protected override void ImplementDestroy()
    {
        base.ImplementDestroy();

        // Textures are cleared and the list emptied before Unity is asked to unload unused assets.
        _announcementDatas.ForEach(x => { x.ClearTexture(); });
        _announcementDatas.Clear();
        
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Wraps the index at both ends: with 3 entries, 3 becomes 0 and -1 becomes 2. An empty list
    /// leaves the panel untouched.
    /// </summary>
    private void Open(int index)
    {
        var count = _announcementDatas.Count;

        if (count > 0)
        {
            if (index >= count)
            {
                index = 0;
            }

            if (index < 0)
            {
                index = count - 1;
            }
            
            _currentIndex = index;
            
            var announcementDatas = _announcementDatas[_currentIndex];
            UIImg.texture = announcementDatas.Texture;
            // Every open restores the common content and removes custom children left by an
            // earlier multiple-payment entry.
            CommonContent.SetActive(true);
            CustomizationContent.SetActive(false);
            CustomizationContent.ExRemoveAllChildren();
            switch (announcementDatas.Type)
            {
                case SingleAnnouncementData.AnnouncementType.None:
                    UICommonBtnName.text = CSSettingsV3.String.Get(151);
                    break;
                case SingleAnnouncementData.AnnouncementType.DirectPayment:
                    // The button stays blank until the product lookup fills in a price, and it
                    // stays blank if no product is found.
                    UICommonBtnName.text = string.Empty;
                    CoroutineV2.Single(CheckProductForDirectPayment((string) announcementDatas.Value)).Start();
                    break;
                case SingleAnnouncementData.AnnouncementType.MultipleDirectPayment:
                    CommonContent.SetActive(false);
                    CustomizationContent.SetActive(true);
                    CoroutineV2.Single(CheckProductForMultipleDirectPayment(announcementDatas.Value)).Start();
                    break;
                default:
                    UICommonBtnName.text = CSSettingsV3.String.Get(152);
                    break;
            }
        }
    }

    /// <summary>
    /// Reloads product data first when IAPData flags it for update. In IAP debug mode it shows the
    /// table price with thousands separators; otherwise it shows the store price string.
    /// </summary>
    private IEnumerator CheckProductForDirectPayment(string bundleId)
    {
        var data = GameDatasManager.Get<IAPData>();
        if (data.IsUpdateData)
            yield return CoroutineV2.Single(IAPData.GetProductData()).Start();

        var productData = data.GetProductData(bundleId);
        if (productData == null)
            yield break;
        ShopPackageTable.Row row = CSSettingsV3.Shop.ShopPackage[productData.ID];
        UICommonBtnName.text = Engine.IAP.IAPManager.IsDebug ? "$" + row.Price.ExFormatNumberWithComma() : productData.Price;
    }

    /// <summary>
    /// value holds the bundle id, the custom object type as an int, and a parameter, in that order.
    /// The product looked up, null or not, is passed to the object created under
    /// CustomizationContent.
    /// </summary>
    private IEnumerator CheckProductForMultipleDirectPayment(Json value)
    {
        var bundleId = (string) value[0];
        var type = (BaseAnnouncementPanelObj.Type) (int) value[1];
        var param = value[2];

        var data = GameDatasManager.Get<IAPData>();
        if (data.IsUpdateData)
            yield return CoroutineV2.Single(IAPData.GetProductData()).Start();

        var productData = data.GetProductData(bundleId);
        BaseAnnouncementPanelObj.Create(CustomizationContent, type, productData, param);
    }

    /// <summary>
    /// Forwards to OnClick_Enter, so it follows the purchase path for the current entry.
    /// </summary>
    public void OnResultMessage_MultipleDirectPayment()
    {
        OnClick_Enter();
    }

    /// <summary>
    /// Relies on Open to wrap from the last entry back to the first, and the reverse for Previous.
    /// </summary>
    public void OnClick_Next()
    {
        Open(_currentIndex + 1);
    }

    public void OnClick_Previous()
    {
        Open(_currentIndex - 1);
    }

    /// <summary>
    /// Payment entries purchase only when the product is known, and after a verified success they
    /// advance or close through OnClick_Cancel. A None entry just cancels. Any other type runs its
    /// own action and closes the panel.
    /// </summary>
    public void OnClick_Enter()
    {
        var data = _announcementDatas[_currentIndex];
        switch (data.Type)
        {
            case SingleAnnouncementData.AnnouncementType.DirectPayment:
                var productData = GameDatasManager.Get<IAPData>().GetProductData((string) data.Value);
                if (productData != null)
                {
                    CoroutineV2.Single(IAPData.Purchase(Ftue_IapRequest.FtuePage.Announce, productData, x =>
                    {
                        if (x.VerifiedState == TransactionVerifyState.SUCCESS)
                            OnClick_Cancel();
                    })).Start();
                }

                break;
            case SingleAnnouncementData.AnnouncementType.MultipleDirectPayment:
                // For multiple-payment entries, the bundle id is the first element of the value.
                var productDatas = GameDatasManager.Get<IAPData>().GetProductData((string) data.Value[0]);
                if (productDatas != null)
                {
                    CoroutineV2.Single(IAPData.Purchase(Ftue_IapRequest.FtuePage.Announce, productDatas, x =>
                    {
                        if (x.VerifiedState == TransactionVerifyState.SUCCESS)
                            OnClick_Cancel();
                    })).Start();
                }

                break;
            case SingleAnnouncementData.AnnouncementType.None:
                OnClick_Cancel();
                break;
            default:
                data.OnRun();
                Close();
                break;
        }
    }

    private void CallSlotIn(object[] datas)
    {
        LobbyController.OnSlot((int)datas[0], (int)datas[1]);
    }

    /// <summary>
    /// Type_2 never wraps: with 3 entries, cancelling on index 2 gives 3, which closes the panel
    /// instead of showing index 0.
    /// </summary>
    public void OnClick_Cancel()
    {
        switch (_type)
        {
            // 公告.NEWS列表
            case PanelType.Type_1:
                Close();
                break;
            // 公告.最新公告(1張黑幕含通用按鈕)
            case PanelType.Type_2:
                var index = _currentIndex + 1;
                if (index >= _announcementDatas.Count)
                {
                    Close();
                }
                else
                {
                    Open(index);
                }
                break;
        }
    }

    /// <summary>
    /// Does nothing when bShow is false or the login data disables announcements. The DelayLoad
    /// mask is removed on both success and failure, and the panel is created only when at least one
    /// announcement was parsed.
    /// </summary>
    public static IEnumerator ShowUI(GameObject parent, PanelType panelType, Announcement_DataRequest.Type dataType, bool bShow = true)
    {
        if (!bShow)
            yield break;
        
        if(GameDatasManager.Get<LoginData>().IsShowAnnouncement)
        {
            // 跑Loading直到公告界面完成
            MainControl.Instance.ShowMask(MainControl.MaskType.DelayLoad);

            List<SingleAnnouncementFullData> datas = new List<SingleAnnouncementFullData>();
            var request = new Announcement_DataRequest(dataType);
            yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
            var response = request.Result;
            
            if (response.IsValid)
            {
                // Each value in the response data becomes one entry and the keys are ignored, so
                // the order follows the Json enumeration.
                foreach (KeyValuePair<string, Json> data in response.Data)
                {
                    datas.Add(new SingleAnnouncementFullData(data.Value));
                }
                
                // Textures are fetched before the panel is created, so Open can assign each image
                // directly.
                yield return CoroutineV2.Single(SingleAnnouncementImageData.ParallelGetTextures(datas)).Start();
            }
            else
            {
                CSMessage.NetError(request.Method, response.Status);
            }

            // 完成公告界面並且結束Loading
            MainControl.Instance.HideMask(MainControl.MaskType.DelayLoad);

            if (datas.Count > 0)
            {
                UIRequest_LobbyAnnouncementPanel uiRequest = new UIRequest_LobbyAnnouncementPanel(panelType, datas);
                yield return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, uiRequest)).Start();
            }
        }
    }

    /// <summary>
    /// Shows an already loaded list in Type_2 mode, without the announcement flag check, server
    /// request or mask.
    /// </summary>
    public static IEnumerator ShowCurAnnouncementUI(GameObject parent, List<SingleAnnouncementFullData> _announcementDatas)
    {
        UIRequest_LobbyAnnouncementPanel uiRequest = new UIRequest_LobbyAnnouncementPanel(PanelType.Type_2, _announcementDatas);
        yield return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, uiRequest)).Start();
    }
}
