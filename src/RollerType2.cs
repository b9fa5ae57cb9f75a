using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Roller type2 (All object in Child1-3)
/// </summary>
public abstract class RollerType2 : RollerType1
{
    [HeavyDutyInspector.Comment("Reel3DMask", HeavyDutyInspector.CommentType.Info)]
    public GameObject Reel3DMask;
    private int allLineLayerIndx;
    private int lineMoneyLayerIndx;

    /// <summary>
    /// Implements the initial.
    /// </summary>
    /// <param name="initData">Initial data.</param>
    protected override void ImplementInitial(object[] initData)
    {
        base.ImplementInitial(initData);
        Check3DLayer();
    }

    /// <summary>
    /// Gets the game type content idx.
    /// </summary>
    /// <value>The game type content idx.</value>
    int gameTypeContentIdx
    {
        get
        {
            // TypeGame is 1-based here: a value of 1 selects child 0 of each layer container. A
            // value of 0 would give -1, and GetChild would throw.
            return ((int)_baseState.TypeGame) - 1;
        }
    }

    /// <summary>
    /// Gets the get content2.
    /// </summary>
    /// <value>The get content2.</value>
    GameObject getContent2
    {
        get
        {
            // Transform.Find searches only direct children by exact name and returns null when
            // there is no match, so a missing "Content2" throws here. Each access searches again.
            return gameObject.transform.Find("Content2").gameObject;
        }
    }

    /// <summary>
    /// Gets the get content3.
    /// </summary>
    /// <value>The get content3.</value>
    GameObject getContent3
    {
        get
        {
            return gameObject.transform.Find("Content3").gameObject;
        }
    }

    /// <summary>
    /// Check3s the DL ayer.
    /// </summary>
    protected void Check3DLayer()
    {
        // Starts a chain of moves that must run in this order. Each step looks up "AllLine" or
        // "LineMoney" by index after the earlier steps have removed the children in front of it.
        setUnderLine3DLayer();
    }

    /// <summary>
    /// Checks the obj layer.
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="nameStr">Name string.</param>
    int checkObjLayer(GameObject obj, string nameStr)
    {
        // Returns the index of the first direct child whose name matches exactly, or -1 if there
        // is none.
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            if (obj.transform.GetChild(i).name == nameStr)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Sets the under line3 D layer.
    /// </summary>
    void setUnderLine3DLayer()
    {
        Transform gm = _controller.UnderLineSymbol3DLayer.transform;
        // Every child before "AllLine" goes to the under-line layer. With -1 (not found) the loop
        // does not run.
        int tLine = checkObjLayer(getContent2, "AllLine");
        for (int i = 0; i < tLine; i++)
        {
            // Always takes child 0, because each reparent shifts the remaining children down. With
            // "AllLine" at index 3, three moves leave it at index 0.
            getContent2.transform.GetChild(0).transform.SetParent(gm.GetChild(gameTypeContentIdx), false);
        }
        setLineCanvas();
    }

    /// <summary>
    /// Sets the line canvas.
    /// </summary>
    void setLineCanvas()
    {
        Transform gm = _controller.LineCanvas.transform;
        // Searched again because the previous step changed the indices. "AllLine" itself now moves
        // to the line canvas.
        int tLine = checkObjLayer(getContent2, "AllLine");
        if (tLine > -1)
        {
            getContent2.transform.GetChild(tLine).transform.SetParent(gm.GetChild(gameTypeContentIdx), false);
        }
        setOverLineSymbol3DLayer();
    }

    /// <summary>
    /// Sets the over line symbol3 D layer.
    /// </summary>
    void setOverLineSymbol3DLayer()
    {
        Transform gm = _controller.OverLineSymbol3DLayer.transform;
        // "AllLine" and everything before it are gone by now, so this moves only the children
        // between "AllLine" and "LineMoney".
        int tLine = checkObjLayer(getContent2, "LineMoney");
        for (int i = 0; i < tLine; i++)
        {
            getContent2.transform.GetChild(0).transform.SetParent(gm.GetChild(gameTypeContentIdx), false);
        }
        SetMoneyCanvas();
    }

    /// <summary>
    /// Sets the money canvas.
    /// </summary>
    void SetMoneyCanvas()
    {
        Transform gm = _controller.MoneyCanvas.transform;
        // "LineMoney" itself goes to the money canvas once the children in front of it have been
        // moved.
        int tLine = checkObjLayer(getContent2, "LineMoney");
        if (tLine > -1)
        {
            getContent2.transform.GetChild(tLine).transform.SetParent(gm.GetChild(gameTypeContentIdx), false);
        }
        setOverLineMoney3DLayer();
    }

    /// <summary>
    /// Sets the over line money3 D layer.
    /// </summary>
    void setOverLineMoney3DLayer()
    {
        Transform gm = _controller.OverMoney3DLayer.transform;
        // Content3 is moved as a whole rather than child by child.
        getContent3.transform.SetParent(gm.GetChild(gameTypeContentIdx), false);
    }

    /// <summary>
    /// Shows the current symbol ani.
    /// </summary>
    /// <returns>The current symbol ani.</returns>
    /// <param name="idx">Index.</param>
    /// <param name="effectType">Effect type.</param>
    public override IEnumerator showCurSymbolAni(int idx, string effectType = "1", int extraID = 0)
    {
        // 如果遊戲主體有資料
        if (_baseState.GameRunData != null)
        {
            // 檢查Idx(1...)位置的Symbol內容物件
            GameObject mSymbol = GetMcSymbol(idx);
            // Nothing happens unless the symbol's Mg is active, so a cell that is already
            // animating is not cloned again.
            SymbolType1 comSymbol = mSymbol.GetComponent<SymbolType1>();
            // 如果該Symbol內容物件的內容為Active
            if (comSymbol.Mg.activeInHierarchy)
            {
                comSymbol.Mg.SetActive(false);
                // A nonzero extraID replaces the symbol id from the slot data.
                int symbolId = (extraID == 0) ? (int)_baseState.GameRunData["slot"][idx] : extraID;
                // 如果該Symbol有動畫物件則取代動畫顯示
                if (comSymbol.Ani.activeInHierarchy)
                {
                    comSymbol.Ani.SetActive(false);
                    // 如果該動畫與目標效果類型一直則不重新產生動畫
                    int curEffectType = Convert.ToInt16(comSymbol.Ani.transform.GetChild(0).name.Replace(SymbolType1.aniName + idx + "_", ""));
                    if (Convert.ToInt16(effectType) == curEffectType)
                    {
                        // The same effect type moves the existing animation into AllSymbolAniObj
                        // instead of building a new one.
                        comSymbol.Ani.transform.GetChild(0).SetParent(AllSymbolAniObj.transform, false);
                        yield break;
                    }
                    else
                    {
                        comSymbol.Ani.ExRemoveAllChildren();
                    }
                }
                yield return new WaitForSeconds(.1f);

                mSymbol = CloneSymbolEffect(AllSymbolAniObj, symbolId, comSymbol.iniPos, effectType);
                if (mSymbol != null)
                {
                    // This name is what the parse above reads on the next call.
                    mSymbol.name = SymbolType1.aniName + idx + "_" + effectType;
                    RectItem3D rect = mSymbol.AddComponent<RectItem3D>();
                    rect.ID = idx + 1;
                    rect.UpdateParent();
                }
            }
        }
        yield return null;
    }

    /// <summary>
    /// Clones the symbol effect.
    /// </summary>
    /// <returns>GameObject.</returns>
    /// <param name="parent">Parent.</param>
    /// <param name="symbolId">Symbol identifier.</param>
    /// <param name="xy">The y coordinate.</param>
    /// <param name="effectType">Effect type.</param>
    public override GameObject CloneSymbolEffect(GameObject parent, int symbolId, Vector3 xy, string effectType = "1")
    {
        GameObject sAni = CheckSymbolEffect(symbolId, effectType);
        if (sAni != null)
        {
            sAni = parent.ExAddChild(sAni);
            Debug.Log("CloneSymbolEffect:" + xy.ToString());
            // Keeps x and y from the symbol's start position but takes z from the parent, so the
            // clone sits in the parent's depth plane.
            sAni.transform.position = new Vector3(xy.x, xy.y, parent.transform.position.z);
        }
        return sAni;
    }
}
