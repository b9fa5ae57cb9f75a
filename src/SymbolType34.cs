/*
 * Hosts one cloned prefab with an image, a number label and numbered JP children, and switches
 * among them by symbol type. SetInfo replaces any earlier clone, indexes its children, loads the
 * multiplier list for multId and refreshes the display. SetSprite and ReSetSprite draw through the
 * base class and then call CheckTypeShow, which shows only the child matching the type. The number
 * child shows a random multiplier times the bet, or the fixed answer once ShowAns is set.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

/// <summary>
/// 捕魚用
/// </summary>
public class SymbolType34 : SymbolType1
{
    GameObject _symbol { get; set; }
    Text _numText { get; set; }
    GameObject[] _jpObj { get; set; }
    int _multId { get; set; }
    long _betMoney { get; set; }

    Json _numRange { get; set; }
    int _rangLength { get; set; }
    long _ans { get; set; }

    public bool ShowAns { get; set; }

    /// <summary>
    /// 設定資訊
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="obj">Object.</param>
    public void SetInfo(long ans, long betMoney, int multId, GameObject obj)
    {
        ShowAns = false;

        _ans = ans;
        _betMoney = betMoney;
        _multId = multId;

        if (_symbol != null)
        {
            Destroy(_symbol);
        }
        _symbol = gameObject.ExAddChild(obj);
        _numText = obj.transform.Find("Num").GetComponent<Text>();
        _jpObj = new GameObject[6];
        foreach (Transform t in _symbol.transform)
        {
            if (t.name == "Image")
            {
                // Offsets the clone by the negative of its Image child's local position, which
                // puts that child at this cell's own position.
                _symbol.transform.localPosition = new Vector2(-t.localPosition.x, -t.localPosition.y);
            }
            else if (t.name == "Num")
            {
                _numText = t.gameObject.GetComponent<Text>();
                _jpObj[0] = t.gameObject;
            }
            else
            {
                // A child named like JP3 goes to slot 3 of the six; the number child takes slot 0.
                _jpObj[System.Convert.ToInt16(t.name.Replace("JP", ""))] = t.gameObject;
            }
        }
        _numRange = Common.Settings.CSSettingsV3.Slot034.Multiplier[_multId].Multi;
        _rangLength = _numRange.Count;
        CheckTypeShow(NowType);
    }

    /// <summary>
    /// 切換Type的Child顯示
    /// </summary>
    /// <param name="type">Type.</param>
    void CheckTypeShow(int type)
    {
        if (_symbol == null) { return; }

        // Maps type to child slot: 13 gives slot 0 (the number), 14 and 15 give 1 and 2, and 16
        // skips to 4, so no type selects slot 3.
        type -= 13;
        if (type >= 3)
        {
            type += 1;
        }
        for (int i = 0; i < _jpObj.Length; i++)
        {
            if (_jpObj[i] != null)
            {
                _jpObj[i].SetActive(i == type);
                if (type == 0)
                {
                    if (!ShowAns)
                    {
                        _numText.text = GetRandomNum(type);
                    }
                    else
                    {
                        _numText.text = GetRandomNum(type, _ans);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 取得與lose不相同的文字(lose)內容
    /// </summary>
    /// <returns>新的文字</returns>
    /// <param name="money">Money.</param>
    string GetRandomNum(int type, long money = -1)
    {
        int rIndx = 0;
        if (money == -1)
        {
            // Redraws until a non-negative entry comes up, then scales it by the bet: an entry of
            // 2 at a bet of 50 gives 100 before formatting.
            while (money < 0)
            {
                rIndx = RandomEx.GetInt(0, _rangLength);
                money = (long)_numRange[rIndx];
            }
            money *= _betMoney;
        }
        return money.ExTransferToBMK();
    }

    /// <summary>
    /// 切換Symbol
    /// </summary>
    public override void SetSprite(GameObject obj, int type)
    {
        base.SetSprite(obj, type);
        CheckTypeShow(type);
    }

    /// <summary>
    /// 切換Symbol(停輪)
    /// </summary>
    public override void ReSetSprite(int type, Sprite pic, Vector2 wh, bool fuzzy = false)
    {
        base.ReSetSprite(type, pic, wh, fuzzy);
        CheckTypeShow(type);
    }

    /// <summary>
    /// Symbol 全部隱藏
    /// </summary>
    public override void HideAll()
    {
        base.HideAll();
        if (_symbol != null)
        {
            foreach (Transform t in _symbol.transform)
            {
                if (t.name != "Image")
                {
                    t.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Left empty, so the base ReSetSprite and CheckMgShow calls that go through here do not change
    /// the middle image.
    /// </summary>
    public override void SetMgShow(bool show)
    {
    }
}
