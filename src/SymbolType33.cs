/*
 * Draws a cell with a jackpot backdrop and four multiplier backdrops, for 2, 3, 5 and 10. Before
 * each sprite change it sets the jackpot backdrop from bJp and hides the two animation objects. It
 * shows the one multiplier backdrop that matches multIndex only for types 4 to 7, then lets the
 * base class draw the sprite. SetMgShow repeats the multiplier choice whenever the middle image is
 * toggled, and CheckMgShow refreshes the jackpot backdrop.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

/// <summary>
/// Big 用
/// </summary>
public class SymbolType33 : SymbolType1
{
    /// <summary>
    /// Mult 倍值
    /// </summary>
    public int multIndex;
    /// <summary>
    /// 有無JP
    /// </summary>
    public bool bJp;

    /// <summary>
    /// JP背景隱藏(有symbol才顯示)
    /// </summary>
    public GameObject jpObj;
    /// <summary>
    /// Mult 2倍背景隱藏(有symbol才顯示)
    /// </summary>
    public GameObject mult2Obj;
    /// <summary>
    /// Mult 3倍背景隱藏(有symbol才顯示)
    /// </summary>
    public GameObject mult3Obj;
    /// <summary>
    /// Mult 5倍背景隱藏(有symbol才顯示)
    /// </summary>
    public GameObject mult5Obj;
    /// <summary>
    /// Mult 10倍背景隱藏(有symbol才顯示)
    /// </summary>
    public GameObject mult10Obj;
    /// <summary>
    /// Mult Ani
    /// </summary>
    public GameObject multAniObj;
    /// <summary>
    /// JP Ani
    /// </summary>
    public GameObject jpAniObj;

    /// <summary>
    /// 切換Symbol
    /// </summary>
    public override void SetSprite(GameObject obj, int type)
    {
        jpObj.SetActive(bJp);
        if (type >= 4 && type <= 7)
        {
            // A multIndex other than 2, 3, 5 or 10 leaves all four hidden; for example, multIndex
            // 4 on type 5 shows none.
            mult2Obj.SetActive(multIndex == 2);
            mult3Obj.SetActive(multIndex == 3);
            mult5Obj.SetActive(multIndex == 5);
            mult10Obj.SetActive(multIndex == 10);
        }
        else
        {
            mult2Obj.SetActive(false);
            mult3Obj.SetActive(false);
            mult5Obj.SetActive(false);
            mult10Obj.SetActive(false);
        }
        // The animation objects are optional and are switched off only when assigned.
        if (multAniObj)
        {
            multAniObj.SetActive(false);
        }
        if (jpAniObj)
        {
            jpAniObj.SetActive(false);
        }
        base.SetSprite(obj, type);
    }

    /// <summary>
    /// 切換Symbol(停輪)
    /// </summary>
    public override void ReSetSprite(int type, Sprite pic, Vector2 wh, bool fuzzy = false)
    {
        jpObj.SetActive(bJp);
        if (type >= 4 && type <= 7)
        {
            mult2Obj.SetActive(multIndex == 2);
            mult3Obj.SetActive(multIndex == 3);
            mult5Obj.SetActive(multIndex == 5);
            mult10Obj.SetActive(multIndex == 10);
        }
        else
        {
            mult2Obj.SetActive(false);
            mult3Obj.SetActive(false);
            mult5Obj.SetActive(false);
            mult10Obj.SetActive(false);
        }
        if (multAniObj)
        {
            multAniObj.SetActive(false);
        }
        if (jpAniObj)
        {
            jpAniObj.SetActive(false);
        }
        // The base call runs SetMgShow below, which resets the multiplier backdrops from NowType,
        // so a type on another layer ends with them hidden.
        base.ReSetSprite(type, pic, wh, fuzzy);
    }

    /// <summary>
    /// Symbol 設定中看見時，需要隨著改變Text的顯示
    /// </summary>
    public override void SetMgShow(bool show)
    {
        Mg.SetActive(show);
        mult2Obj.SetActive(false);
        mult3Obj.SetActive(false);
        mult5Obj.SetActive(false);
        mult10Obj.SetActive(false);
        // All four are hidden first, then one is reshown only when the middle image is visible and
        // the type is 4 to 7.
        if (show && NowType >= 4 && NowType <= 7)
        {
            mult2Obj.SetActive(multIndex == 2);
            mult3Obj.SetActive(multIndex == 3);
            mult5Obj.SetActive(multIndex == 5);
            mult10Obj.SetActive(multIndex == 10);
        }
    }

    /// <summary>
    /// Checks the mg show(方便開盤時檢查JP背景)
    /// </summary>
    public override void CheckMgShow()
    {
        jpObj.SetActive(bJp);
        base.CheckMgShow();
    }
}
