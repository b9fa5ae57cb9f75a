using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;
using PokeGameRow = Common.Settings.TablesV3.PokeTable.GameTable.Row;

/// <summary>
/// 雲端奪寶 (1001, 訂製型遊戲 CustomizeState_1001) 的牌面: 戳一張蓋著的牌 (每戳一次付一次押注),
/// 伺服器給這張牌 (#poke#game 的編號), 翻開顯示它的圖示 (#poke#item) 與獎勵; 全部翻開後重新蓋牌
/// </summary>
public class Roller_1001 : BaseGameUI
{
    [HeavyDutyInspector.Comment("牌 (左到右, 上到下)", HeavyDutyInspector.CommentType.Info)]
    public List<PokeCoinButton> Cards = new List<PokeCoinButton>();

    [HeavyDutyInspector.Comment("牌的圖示 (#poke#item 的未開牌/已開牌圖示編號)", HeavyDutyInspector.CommentType.Info)]
    public Sprite[] PokeSprites;

    [HeavyDutyInspector.Comment("這一戳獲得的獎勵", HeavyDutyInspector.CommentType.Info)]
    public Text WinText;

    private bool _isPoking;

    private BaseCustomizeState _state
    {
        get { return (BaseCustomizeState)_baseState; }
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        CloseAllCards();
        yield break;
    }

    /// <summary>
    /// 戳牌 (牌的按鈕, index: 第幾張)
    /// </summary>
    public void OnClickCard(int index)
    {
        if (_isPoking || !Cards[index].interactable)
        {
            return;
        }
        CoroutineV2.Single(Poke(index)).Start(this);
    }

    private IEnumerator Poke(int index)
    {
        _isPoking = true;
        WinText.text = string.Empty;

        // 沒有拿到這一戳的結果時不翻牌
        SlotController.CommonData.setGameRunData(_state.TypeGame, null);
        yield return CoroutineV2.Single(_state.CheckCanRun()).Start(this);
        if (_state.GameRunData != null)
        {
            var card = CSSettingsV3.Poke.Game[(int)_state.GameRunData["poke"]];
            SetCard(Cards[index], card, true);
            WinText.text = string.Join(" ", _state.ResourceList.Select(x => x.NumStr).ToArray());
            yield return CoroutineV2.Single(_controller.CheckGetResoure(_state)).Start(this);
            DebugEx.Log("雲端奪寶 戳牌: ", index, " 牌: ", card.Id, " 獲得: ", WinText.text);
        }

        if (Cards.All(x => !x.interactable))
        {
            yield return CoroutineV2.WaitTime(1f).Start(this);
            CloseAllCards();
        }
        _isPoking = false;
    }

    /// <summary>
    /// 全部蓋牌
    /// </summary>
    private void CloseAllCards()
    {
        foreach (var card in Cards)
        {
            SetCard(card, null, false);
        }
    }

    /// <summary>
    /// 牌的圖示: 牌型與牌值對應的 #poke#item (未開牌 / 已開牌圖示), 翻開的牌顯示獎勵數量, 不能再戳
    /// </summary>
    private void SetCard(PokeCoinButton button, PokeGameRow card, bool isOpen)
    {
        button.interactable = !isOpen;
        var item = (card == null) ? null : CSSettingsV3.Poke.Item.FirstOrDefault(x => x.Type == card.Type && x.Value == card.Value);
        int pic = (item == null) ? 0 : (isOpen ? item.Last : item.Unopen);
        var image = button.transform.Find("Icon").GetComponent<Image>();
        if (pic < PokeSprites.Length)
        {
            image.sprite = PokeSprites[pic];
        }
        button.transform.Find("Text").GetComponent<Text>().text = isOpen ? card.Quantity.ExFormatNumberWithComma() : string.Empty;
    }
}
