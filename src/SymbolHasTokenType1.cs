/*
 * Keeps per-type collect tokens on a symbol. SetCollectObj clones a template under it, stores the
 * clone and its first Text by type, and hides it. CheckCollectTokenNum later writes a count into
 * that Text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SymbolHasTokenType1 : SymbolType1
{
    public Dictionary<int, GameObject> CollectTokenObj { get; private set; }
    Dictionary<int, Text> CollectTokenText { get; set; }

    /// <summary>
    /// 設定TokenObj
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="obj">Object.</param>
    public void SetCollectObj(int type, GameObject obj)
    {
        if (CollectTokenObj.ExIsNull())
        {
            CollectTokenObj = new Dictionary<int, GameObject>();
            CollectTokenText = new Dictionary<int, Text>();
        }
        obj = gameObject.ExAddChild(obj);
        CollectTokenObj.Add(type, obj);
        CollectTokenText.Add(type, obj.GetComponentsInChildren<Text>()[0]);
        obj.SetActive(false);
    }

    public void CheckCollectTokenNum(int type, bool show, int num = 0)
    {
        // A count of 0 hides the token even when show is true. A symbol whose own layer is not the
        // shown layer also keeps it hidden.
        show = (show && NowLayer == ShowLayer && num != 0);
        CollectTokenText[type].text = num.ToString();
        CollectTokenObj[type].SetActive(show);
    }
}
