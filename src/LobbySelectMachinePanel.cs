/*
 * Drives the lobby machine-selection screen. On show it fetches main-banner and carousel
 * announcements from the server and preloads their images, then builds the scroll list and feeds
 * the carousel. The scroll list puts every main-banner ad first, then the slot machines, with
 * consecutive wide machines paired into shared rows. Pushed announcement updates arrive through
 * CheckUpdateList, which rebuilds a list only when its set of ids changed and reuses the existing
 * data objects so their loaded textures survive. Scroll cells are filled through SetGameBox from
 * _slotScollerData, so that list and GameGroup.itemCount have to change together.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Data;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using Engine.GameDatas;
using Engine.Message;
using EngineU5.NetManagerV2;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class LobbySelectMachinePanel : UIPanel
{
    [Comment("機台選單", CommentType.Info)]
    public ScrollRectV2 GameGroup;

    [Comment("廣告輪播區", CommentType.Info)]
    public LobbyADCarousel ADCarousel;

    private List<AnnouncementLobbyData> _adMainDatas = new List<AnnouncementLobbyData>(); //第一常駐廣告

    private List<AnnouncementLobbyData> _adCarouselDatas = new List<AnnouncementLobbyData>(); //輪播廣告

    /// <summary>
    /// Rows backing GameGroup. SetGameBox indexes into this list, so UpdateList replaces it
    /// together with itemCount.
    /// </summary>
    private List<BaseScrollerItem> _slotScollerData = new List<BaseScrollerItem>(); //機台Scroll列出的List

    protected override void ImplementAwake()
    {
        // Subscribed for the panel's whole life and removed again in ImplementDestroy.
        AnnouncementData.Event.AddCallback(UpdateAnnouncementType.Lobby, CheckUpdateList);
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        // Both fetch coroutines are awaited before the list and carousel are built, so the ads and
        // images they load are present in the first layout.
        yield return CoroutineV2.Serial(GetMainDatas(), GetCarouselDatas()).Start();

        UpdateList();
        UpdateAdCarousel();

        //RedPoint資料要Null來刷新 (此顯示是取舊的GameId出來)
        GameDatasManager.Get<SlotData>().SetSlotId(0);
    }

    protected override void ImplementDestroy()
    {
        AnnouncementData.Event.RemoveCallback(UpdateAnnouncementType.Lobby, CheckUpdateList);

        ADCarousel.Clear();

        // Textures are released on each announcement before its list is emptied;
        // UnloadUnusedAssets then frees assets that are no longer referenced.
        _adMainDatas.ForEach(x => x.ClearTexture());
        _adMainDatas.Clear();

        _adCarouselDatas.ForEach(x => x.ClearTexture());
        _adCarouselDatas.Clear();

        //清除圖檔
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Requests main-banner announcements. On a valid result it replaces _adMainDatas and waits
    /// until all their images load; on an invalid result the previous list stays as it is.
    /// </summary>
    private IEnumerator GetMainDatas()
    {
        var request = new Announcement_LobbyRequest(Announcement_LobbyRequest.Type.MainBanner);
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        var result = request.Result;
        if (result.IsValid)
        {
            _adMainDatas.Clear();
            foreach (var v in result.Data)
            {
                _adMainDatas.Add(new AnnouncementLobbyData(v.Value));
            }

            //預載公告圖片
            yield return CoroutineV2.Single(SingleAnnouncementImageData.ParallelGetTextures(_adMainDatas)).Start();
        }
    }

    /// <summary>
    /// 取得輪播廣告Datas
    /// </summary>
    private IEnumerator GetCarouselDatas()
    {
        var request = new Announcement_LobbyRequest(Announcement_LobbyRequest.Type.CarouselBanner);
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        var result = request.Result;
        if (result.IsValid)
        {
            _adCarouselDatas.Clear();
            foreach (var v in result.Data)
            {
                _adCarouselDatas.Add(new AnnouncementLobbyData(v.Value));
            }

            //預載公告圖片
            yield return CoroutineV2.Single(SingleAnnouncementImageData.ParallelGetTextures(_adCarouselDatas)).Start();
        }
    }

    /// <summary>
    /// Handles a pushed lobby announcement update: param[0] is a Json holding the banner type and
    /// that banner's full list. Ids must be unique, because Dictionary.Add throws on a repeated
    /// key. Types other than the two banners are ignored.
    /// </summary>
    private void CheckUpdateList(object[] param)
    {
        var data = (Json)param[0];
        var type = (Announcement_LobbyRequest.Type)(int)data["type"];

        var newDatas = new Dictionary<int, AnnouncementLobbyData>();
        foreach (var v in data["list"])
        {
            var itemData = new AnnouncementLobbyData(v.Value);
            newDatas.Add(itemData.Id, itemData);
        }

        switch (type)
        {
            case Announcement_LobbyRequest.Type.MainBanner:
                //有異動多載公告圖片
                if (IsChangeAnnouncementData(newDatas, _adMainDatas))
                    CoroutineV2.Single(UpdateAdMainList(newDatas)).Start();
                break;
            case Announcement_LobbyRequest.Type.CarouselBanner:
                //有異動多載公告圖片
                if (IsChangeAnnouncementData(newDatas, _adCarouselDatas))
                    CoroutineV2.Single(UpdateAdCarouselList(newDatas)).Start();
                break;
        }
    }

    /// <summary>
    /// 檢察輪播公告是否有更動
    /// </summary>
    /// <param name="newDatas">Dictionary<公告id, 公告Data></param>
    private bool IsChangeAnnouncementData(Dictionary<int, AnnouncementLobbyData> newDatas, List<AnnouncementLobbyData> oldDatas)
    {
        // Compares only the count and the ids, so an announcement whose content changed under the
        // same id counts as unchanged. Example: old {3, 5} and new {3, 7} have equal counts, but 5
        // is missing, so the result is true; old {3, 5} and new {5, 3} give false.
        var isChange = false;

        if (oldDatas.Count != newDatas.Count)
        {
            isChange = true;
        }
        else
        {
            foreach (var v in oldDatas)
            {
                if (!newDatas.ContainsKey(v.Id))
                    isChange = true;
            }
        }

        DebugEx.Log("檢查公告異動: ", isChange);

        return isChange;
    }

    /// <summary>
    /// 更新主廣告Data
    /// </summary>
    /// <param name="newDatas">Dictionary<公告id, 公告Data></param>
    private IEnumerator UpdateAdMainList(Dictionary<int, AnnouncementLobbyData> newDatas)
    {
        // For each id still present, the existing data object replaces the fresh one, so its
        // loaded texture is reused and only new ids need loading; ids no longer listed drop out of
        // the list.
        foreach (var mainData in _adMainDatas)
        {
            if (newDatas.ContainsKey(mainData.Id))
            {
                newDatas[mainData.Id] = mainData;
            }
        }

        // The rebuilt list follows the dictionary's enumeration order, not the old list's order.
        _adMainDatas = newDatas.Values.ToList();

        //預載公告圖片
        yield return CoroutineV2.Single(SingleAnnouncementImageData.ParallelGetTextures(_adMainDatas)).Start();

        //目的為刷新機台ScrollView為第0項
        GameDatasManager.Get<SlotData>().ClickSlotIndex = 0;
        // This runs only after the images have loaded, so new ad rows appear with their textures.
        UpdateList();
    }

    /// <summary>
    /// 更新輪播廣告Data
    /// </summary>
    /// <param name="newDatas">Dictionary<公告id, 公告Data></param>
    private IEnumerator UpdateAdCarouselList(Dictionary<int, AnnouncementLobbyData> newDatas)
    {
        // Uses the same reuse as UpdateAdMainList, but refreshes the carousel instead of the
        // machine list and leaves the scroll position alone.
        foreach (var carouselData in _adCarouselDatas)
        {
            if (newDatas.ContainsKey(carouselData.Id))
            {
                newDatas[carouselData.Id] = carouselData;
            }
        }

        _adCarouselDatas = newDatas.Values.ToList();

        //預載公告圖片
        yield return CoroutineV2.Single(SingleAnnouncementImageData.ParallelGetTextures(_adCarouselDatas)).Start();

        UpdateAdCarousel();
    }

    /// <summary>
    /// 更新輪播廣告
    /// </summary>
    private void UpdateAdCarousel()
    {
        ADCarousel.SetData(_adCarouselDatas);
    }

    /// <summary>
    /// 更新機台列表
    /// </summary>
    private void UpdateList()
    {
        // Rebuilds every row from the current ads and SlotData, then sizes the scroll view to the
        // row count.
        _slotScollerData = GetScrollerList();

        GameGroup.itemCount = _slotScollerData.Count;

        //是否已收資料
        if (GameGroup.itemCount > 0)
            //移動至上次所在位置
            GameGroup.ScrollToItem(GameDatasManager.Get<SlotData>().ClickSlotIndex, false);
    }

    /// <summary>
    /// 取得機台ScrollView資料
    /// </summary>
    /// <returns></returns>
    private List<BaseScrollerItem> GetScrollerList()
    {
        // listIndex tracks the index of the last row added. It starts at -1 so the first row is 0,
        // and each machine's ScrollerIndex records the row it lands in.
        List<BaseScrollerItem> item = new List<BaseScrollerItem>();

        int listIndex = -1;

        //加入ListAD到item裡
        foreach (AnnouncementLobbyData data in _adMainDatas)
        {
            listIndex++;

            item.Add(new ADScrollerItem(data));
        }

        //加入MachineList到item裡
        {
            // Machine 1001 is removed from the returned list before layout. The loop breaks right
            // after Remove, so the enumerator never advances over the modified list.
            List<SlotMachineData> slotDatas = GameDatasManager.Get<SlotData>().GetAllSlotMachine();

            //移除雲端奪寶的資料
            foreach (SlotMachineData slotData in slotDatas)
            {
                //找到雲端奪寶(ID:1001)的LOGO
                if (slotData.ID == 1001)
                {
                    //因為1001是2X1的資料，沒有2兩個物件呈現，所以這邊把它移除
                    slotDatas.Remove(slotData);
                    break;
                }
            }

            // Holds a wide machine waiting for its partner. A machine is held only when a next
            // machine exists, so nothing is left pending after the loop.
            List<SlotMachineData> btwLogoList = new List<SlotMachineData>();

            // Example with two ads and machine sizes [0, 1, 1, 1, 0]: the ads take rows 0 and 1
            // and the size-0 machine gets row 2. The next two wide machines share row 3. The
            // fourth machine is followed by a size-0 one, so it gets row 4 alone, and the last
            // machine gets row 5, giving six rows.
            for (int i = 0; i < slotDatas.Count; ++i)
            {
                //如果是1x1的物件
                if (slotDatas[i].LogoSize == 0)
                {
                    listIndex++;

                    slotDatas[i].ScrollerIndex = listIndex;
                    item.Add(new MachineScrollerItem(slotDatas[i]));
                }
                //如果是2x1的物件
                else
                {
                    //如果slot不等於0且不等兩個方格存過的做法
                    if (btwLogoList.Count == 0)
                    {
                        // Nothing is pending, so this wide machine starts a new row. It is held
                        // for a partner only when the next machine has LogoSize 1; otherwise it
                        // fills the row alone. The partner then takes the pending branch, which
                        // does not advance listIndex, so both get the same ScrollerIndex.
                        listIndex++;

                        //如果下一個物件是2x1的話
                        if ((i + 1 < slotDatas.Count) && slotDatas[i + 1].LogoSize == 1)
                        {
                            //存取此值
                            btwLogoList.Add(slotDatas[i]);
                        }
                        else
                            item.Add(new MachineScrollerItem(slotDatas[i]));
                    }
                    else
                    {
                        //存取此值
                        btwLogoList.Add(slotDatas[i]);

                        //把已存的兩個物件做成一個2x1
                        item.Add(new MachineScrollerItem(btwLogoList.ToArray()));

                        //把存起來的兩筆資料清掉
                        btwLogoList.Clear();
                    }

                    //設定要移動到這邊scrollview的index
                    slotDatas[i].ScrollerIndex = listIndex;
                }
            }

            return item;
        }
    }

    /// <summary>
    /// 取得ScrollView的GameObject
    /// </summary>
    public void SetGameBox(int index, GameObject go)
    {
        // index is a row of _slotScollerData and must be below GameGroup.itemCount; the cell's
        // LobbySlotSource decides how the row is drawn.
        go.GetComponent<LobbySlotSource>().SetData(index, _slotScollerData[index]); //加入機台資訊
    }

    /// <summary>
    /// 進入百服平台按鈕點選事件
    /// </summary>
    public void OnClick_Experience()
    {
        // The switch request is sent only when the current SlotType differs, so pressing the
        // active platform does nothing. The message travels up the hierarchy and is ignored if
        // nothing receives it.
        if (GameDatasManager.Get<SlotData>().SlotType != SlotType.EXPERIENCE)
            SendMessageUpwards("OnResultMessage_GoExperience", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 進入黃金平台按鈕點選事件
    /// </summary>
    public void OnClick_Plebeian()
    {
        if (GameDatasManager.Get<SlotData>().SlotType != SlotType.PLEBEIAN)
        {
            // Members who are not full members get a one-button message with a localized settings
            // string instead of switching.
            if (GameDatasManager.Get<LoginData>().IsFullMember)
                SendMessageUpwards("OnResultMessage_GoPlebeian", SendMessageOptions.DontRequireReceiver);
            else
                MessageManager.AddMessage(MessageNormalData.CreateYes(CSSettingsV3.String.Get(110)));
        }
    }

    /// <summary>
    /// 進入鑽石平台按鈕點選事件
    /// </summary>
    public void OnClick_Regal()
    {}

    /// <summary>
    /// 進入奪寶平台按鈕點選事件
    /// </summary>
    public void OnClick_PlayGround()
    {}
}
