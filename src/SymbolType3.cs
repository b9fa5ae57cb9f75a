using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

public class SymbolType3 : SymbolType1
{
    [HeavyDutyInspector.Comment("文字欄位", HeavyDutyInspector.CommentType.Info)]
    public Text Text;
    Json TextData;

    /// <summary>
    /// 更新數據
    /// </summary>
    /// <param name="datas"></param>
    public void SetStringData(Json datas = null)
    {
        TextData = datas;
    }

    /// <summary>
    /// 取得Symbol的字串
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public override Sprite GetNewSprite(int type)
    {
        if (type != 0)
        {
            // TextData must be set through SetStringData before a nonzero type is shown.
            Text.text = (string)TextData[type - 1];
            Text.gameObject.SetActive(true);
            return Symbols[type - 1];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 外部需要改變Symbol物件時，需要隨著改變Text的顯示與否
    /// </summary>
    /// <param name="type"></param>
    /// <param name="pic"></param>
    /// <param name="wh"></param>
    /// <param name="fuzzy"></param>
    public override void ReSetSprite(int type, Sprite pic, Vector2 wh, bool fuzzy = false)
    {
        // The base call runs SetMgShow or HideAll, which decides whether Text is visible. The text
        // itself is written only when the symbol is on its layer.
        base.ReSetSprite(type, pic, wh, fuzzy);
        bool show = NowLayer == ShowLayer;
        if (show)
        {
            Text.text = (string)TextData[type - 1];
        }
    }

    /// <summary>
    /// Symbol 全部隱藏
    /// </summary>
    public override void HideAll()
    {
        base.HideAll();
        Text.gameObject.SetActive(false);
    }

    /// <summary>
    /// Symbol 設定中看見時，需要隨著改變Text的顯示
    /// </summary>
    /// <param name="show"></param>
    public override void SetMgShow(bool show)
    {
        Mg.SetActive(show);
        // Text visibility always follows Mg.
        Text.gameObject.SetActive(show);
    }
}
