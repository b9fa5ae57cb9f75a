/*
 * SymbolType_bs is a single reel cell made of background, middle, foreground and animation layers,
 * each a GameObject. SetIniData must be called first to store the cell's index, its roller layer,
 * the type-to-layer and type-to-size maps, and the sprite array. SetPosData then places the cell
 * by that index and sizes its layers. Each sprite change records NowType and looks up the layer
 * for that type, and it draws the cell only when that layer equals the roller's NowLayer;
 * otherwise every layer is hidden. Type 0 means an empty cell, which is hidden while
 * HideEmptySymbol is true.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using HeavyDutyInspector;

/// <summary>
/// 一般Symbol
/// </summary>
public class SymbolType_bs : MonoBehaviour
{
    /// <summary>
    /// This prefix is used by SetPosData to name the cell, for example "mcSymbol1" for index 1.
    /// </summary>
    static public string useName = "mcSymbol";
    static public string aniName = "mcSymbolAni";
    static public string baseAniName = "mcBaseSymbolAni";


    #region Init
    /// <summary>
    /// Symbol在Reel中的Index
    /// </summary>
    public int IndexInReel { get; set; }
    /// <summary>
    /// Symbol位置
    /// </summary>
    public Vector3 iniPos { get; set; }
    /// <summary>
    /// All symbols picture
    /// </summary>
    protected Sprite[] Symbols { get; private set; }
    /// <summary>
    /// Symbol For Layer
    /// </summary>
    [Comment("背景", CommentType.Info)]
    public GameObject Bg;
    [Comment("中景", CommentType.Info)]
    public GameObject Mg;
    [Comment("前景", CommentType.Info)]
    public GameObject Fg;
    [Comment("動畫", CommentType.Info)]
    public GameObject Ani;

    /// <summary>
    /// 所屬的SlotId
    /// </summary>
    public int SlotId { get; private set; }
    /// <summary>
    /// Symbol in wihich layer set dic, key:symbol id,value:layer
    /// </summary>
    public Dictionary<int, int> SymbolTypeInLayer { get; private set; }

    /// <summary>
    /// Symbol with Width、Height dic
    /// </summary>
    public Dictionary<int, Vector2> SymbolTypeWithWH { get; private set; }
    /// <summary>
    /// 該圖形所在Layer
    /// </summary>
    public int NowType { get; private set; }
    /// <summary>
    /// NowLayer is the roller's layer, from SetIniData, and ShowLayer is the layer of the current
    /// type; the cell is drawn only when they are equal.
    /// </summary>
    public int NowLayer { get; private set; }
    public int ShowLayer { get; private set; }
    /// <summary>
    /// When this is true, type 0 cells are hidden after a sprite change or a visibility check.
    /// </summary>
    protected bool HideEmptySymbol = true;

    /// <summary>
    /// 模糊
    /// </summary>
    Material SymbolFuzzy_Y { get; set; }
    /// <summary>
    /// 一般寬高
    /// </summary>
    Vector2 UsualWH { get; set; }
    #endregion Init

    #region Main
    /// <summary>
    /// Called when an enabled script instance is being loaded.
    /// </summary>
    void Awake()
    {
        // All layers start hidden until a sprite is set.
        HideAll();
    }
    /// <summary>
    /// Class - 依順序初始化
    /// </summary>
    /// <param name="indexInReel">判斷Screen裡上下的格子是哪個Index(上0、中1、下2)</param>
    /// <param name="indexInRoller">判斷在Roller裡面是第幾個Reel(左0、右4)</param>
    /// <param name="nowLayer">這個Roller在第幾個Layer</param>
    /// <param name="symbolTypeInLayer">哪個Symbol在哪個Layer</param>
    public void SetIniData(int indexInReel, int indexInRoller, int nowLayer, Dictionary<int, int> symbolTypeInLayer, Sprite[] symbols, Dictionary<int, Vector2> symbolTypeWithWH)
    {
        // SetPosData and the sprite methods read these values, so this must run first.
        IndexInReel = indexInReel;
        NowLayer = nowLayer;
        SymbolTypeInLayer = symbolTypeInLayer;
        Symbols = symbols;
        SymbolTypeWithWH = symbolTypeWithWH;
    }
    /// <summary>
    /// 設定初始位置
    /// </summary>
    /// <param name="spaceXY"></param>
    public void SetPosData(Vector3 spaceXY, Vector2 wh, Vector2 contentWh, dir dir = dir.D)
    {
        name = useName + IndexInReel;
        switch (dir)
        {
            case dir.U:
            case dir.D:
                        // The cell is offset from its current position by (IndexInReel - 1)
                        // spacings, downward for U/D. With spaceXY.y = 100 and y = 500, index 0
                        // goes to 600 and index 2 to 400.
                        iniPos = new Vector3(transform.position.x, transform.position.y - (IndexInReel - 1) * spaceXY.y, transform.position.z);
                break;
            case dir.L:
            case dir.R:
                        // For L/R the offset runs along x, so higher indexes move right.
                        iniPos = new Vector3(transform.position.x + (IndexInReel - 1) * spaceXY.x, transform.position.y, transform.position.z);
                break;
        }
        iniPosition();
        //ContentSize
        gameObject.GetComponent<RectTransform>().sizeDelta = contentWh;
        //Set image size
        Bg.GetComponent<RectTransform>().sizeDelta = wh;
        // UsualWH is kept as the fallback size for types missing from SymbolTypeWithWH.
        UsualWH = wh;
        Mg.GetComponent<RectTransform>().sizeDelta = wh;
        Fg.GetComponent<RectTransform>().sizeDelta = wh;
        Ani.GetComponent<RectTransform>().sizeDelta = wh;
    }
    #endregion Main


    /// <summary>
    /// 初始位置
    /// </summary>
    void iniPosition()
    {
        transform.position = iniPos;
    }

    Image getImgCom(GameObject obj)
    {
        Image img = obj.GetComponent<Image>();
        return img;
    }

    /// <summary>
    /// 取得圖片index
    /// </summary>
    /// <returns></returns>
    int GetShowLayer()
    {
        // When there is no map, or the type is not in it, the type is treated as layer 1.
        if (SymbolTypeInLayer == null || !SymbolTypeInLayer.ContainsKey(NowType))
            return 1;
        return SymbolTypeInLayer[NowType];
    }

    /// <summary>
    /// 取得目前寬高
    /// </summary>
    public Vector2 GetNowWH()
    {
        // This reads the middle layer's size, which SetSprite and ReSetSprite reset to the type's
        // size.
        return Mg.GetComponent<RectTransform>().sizeDelta;
    }
    /// <summary>
    /// 取得圖片寬高
    /// </summary>
    public Vector2 GetNewWH(int type)
    {
        // Types without an entry fall back to the size given in SetPosData.
        if (SymbolTypeWithWH == null || !SymbolTypeWithWH.ContainsKey(type))
            return UsualWH;
        return SymbolTypeWithWH[type];
    }

    /// <summary>
    /// 取得目前圖片
    /// </summary>
    /// <returns></returns>
    public Sprite GetNowSprite()
    {
        Image img = getImgCom(Mg);
        return img.sprite;
    }
    /// <summary>
    /// 取得圖片
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public virtual Sprite GetNewSprite(int type)
    {
        // Type 0 gives no sprite; other types are 1-based, so type 3 reads Symbols[2].
        return type == 0 ? null : Symbols[type - 1];
    }

    /// <summary>
    /// 取得圖片並設定
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="type"></param>
    public virtual void SetSprite(GameObject obj, int type)
    {
        NowType = type;
        ShowLayer = GetShowLayer();
        // The given object is shown only when the type's layer matches this roller's layer;
        // otherwise every layer, including obj, is hidden.
        bool isShow = NowLayer == ShowLayer;
        obj.SetActive(isShow);
        if (isShow)
        {
            Image img = obj.GetComponent<Image>();
            img.material = null;
            img.ExSetSprite(GetNewSprite(type), false);
            // The middle layer is resized even when obj is a different layer.
            Mg.GetComponent<RectTransform>().sizeDelta = GetNewWH(NowType);
        }
        else
        {
            HideAll();
        }
    }

    //可以模糊後改圖
    public virtual void ReSetSprite(int type, Sprite pic, Vector2 wh, bool fuzzy=false)
    {
        NowType = type;
        ShowLayer = GetShowLayer();
        bool isShow = NowLayer == ShowLayer;
        SetMgShow(isShow);
        if (isShow)
        {
            Image img = getImgCom(Mg);
            // Without blur, the material is cleared so no earlier blur material remains.
            if (fuzzy == false)
            {
                img.material = null;
            }
            else
            {
                img.material = SymbolFuzzy_Y;
            }
            img.ExSetSprite(pic, false);
            Mg.GetComponent<RectTransform>().sizeDelta = GetNewWH(NowType);
        }
        else
        {
            HideAll();
        }
        //special setting 空圖時不顯示symbol
        if (type == 0 && HideEmptySymbol == true)
        {
            // This runs after the layer check, so a type 0 cell is hidden even when its layer
            // matches.
            HideAll();
        }
    }


    /// <summary>
    /// 檢查這個物件是否要顯示
    /// ※ 這個專案，看到的圖應該都是Various類型的圖，所以NowType是什麼不會影響在其他Layer的圖
    /// </summary>
    public virtual void CheckMgShow()
    {
        // Visibility is recomputed from the current NowType without changing the sprite.
        ShowLayer = GetShowLayer();
        SetMgShow(NowLayer == ShowLayer);
        //special setting 空圖時不顯示symbol
        if (NowType == 0 && HideEmptySymbol == true)
        {
            HideAll();
        }
    }

    /// <summary>
    /// 隱藏自己
    /// </summary>
    public virtual void HideAll()
    {
        // Each of the four layers is deactivated.
        Bg.SetActive(false);
        Mg.SetActive(false);
        Fg.SetActive(false);
        Ani.SetActive(false);
    }

    /// <summary>
    /// 設定中景是否顯示
    /// </summary>
    public virtual void SetMgShow(bool show)
    {
        Mg.SetActive(show);
    }

    #region enum
    /// <summary>
    /// 動畫方向
    /// </summary>
    public enum dir
    {
        /// <summary>
        /// U and D share the vertical layout in SetPosData, and L and R share the horizontal
        /// layout.
        /// </summary>
        U = 1,
        D = 2,
        L = 3,
        R = 4,
    }
    #endregion enum
}
