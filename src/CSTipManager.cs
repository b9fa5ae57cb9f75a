/*
 * Builds floating tip cards for resource and item changes through the inherited ShowTip and
 * ShowNewTip. A positive amount or a true IsAdd flag picks an "add" tip style, and a negative
 * amount or false picks a "reduce" style. ShowIResourceItemsTip stacks one tip per item downwards
 * from a fixed start point. The Graphic overload of ShowResourceTip forwards to the position
 * overload with the graphic's rectTransform position.
 */
using UnityEngine;

public class CSTipManager : Engine.Tip.TipManager
{
    static int START_Y = 158; // 預設1-0扣卡 在準心 (600-442)
    static int TIP_HEIGH = 70;
    static int itemMaxLen = 9;   // 檯面上最多有9個
    static int START_X = 0;
    public static void ShowIResourceItemsTip(IResourceItem[] items)
    {
        TipID tipID;
        string con;
        Vector3 tipPos;
        
        int length = 0;
        // A null array throws NullReferenceException here; an empty array shows nothing.
        length = items.Length;

        for (int i = 0; i < length; i++)
        {
            IResourceItem resource = items[i];
            tipID = getItemPrefabID(resource.IsAdd);
            // The label is the name followed directly by NumStr, with no separator.
            con = resource.ResourceName + resource.NumStr;
            // Each tip sits TIP_HEIGH lower than the one before: i=0 gives y 158, i=1 gives 88,
            // i=2 gives 18 and i=3 gives -52.
            int yVal = START_Y - i * TIP_HEIGH;
            tipPos = new Vector3(START_X, yVal, 0);
            ShowNewTip(tipID, con, tipPos, null);
        }
    }

    public static void ShowResourceTip(int value, UnityEngine.UI.Graphic targetUI, bool useNew = false, GameObject target = null)
    {
        ShowResourceTip(value, targetUI.rectTransform.position, useNew, target);
    }

    /// <summary>
    /// 顯示數值增減字卡
    /// </summary>
    /// <param name="value">增減數值</param>
    /// <param name="target">如果不用停止,傳入空(null) ex:掛在主畫面道具Icon上,點右鍵可以立即消失字卡 傳入主畫面Icon</param>
    public static void ShowResourceTip(int value, Vector3 pos, bool useNew = false, GameObject target = null)
    {
        // Zero produces no tip at all.
        if (value == 0)
            return;

        TipID tipID;
        string con;
        if (value > 0)
        {
            tipID = TipID.TopTipAdd;
            con = "+";
        }
        else
        {
            tipID = TipID.TopTipReduce;
            con = "-";
        }

        // The sign comes from the branch and the digits from the magnitude, so -15 becomes "-" +
        // "15" = "-15".
        con += Mathf.Abs(value).ToString();

        if (useNew)
            ShowNewTip(tipID, con, pos, target);
        else
            ShowTip(tipID, con, pos, target);
    }

    public static void ShowSingleItemTip(IResourceItem item, Vector3 pos)
    {        
        TipID tipId = getItemPrefabID(item.IsAdd);
        // Unlike the list version, the label here is the item's own ToString() rather than name
        // plus NumStr.
        string con = item.ToString();
        ShowNewTip(tipId, con, pos, null);
    }
    /// <summary>
    /// 道具/資源增減選項判斷
    /// </summary>
    private static TipID getItemPrefabID(bool isAdd)
    {
        // Item tips use the ItemTip styles, while ShowResourceTip uses the separate TopTip styles.
        if (isAdd)
            return TipID.ItemTipAdd;
        else
            return TipID.ItemTipReduce;
    }
}
