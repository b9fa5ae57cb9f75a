/*
 * Holds one reel cell with background, middle, foreground and animation parts, and decides what
 * the middle image shows. SetIniData must run before the sprite calls, since they read the Symbols
 * array and the layer and size maps it stores. SetPosData then places the cell and sizes its
 * parts. SetSprite and ReSetSprite record the type and look up the layer that type belongs to.
 * They draw the image only when that layer equals the cell's own layer, and otherwise hide every
 * part. Subclasses override GetNewSprite, HideAll and SetMgShow to add text or overlays.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

public class SymbolType1 : MonoBehaviour
{
    [HeavyDutyInspector.Comment("背景", HeavyDutyInspector.CommentType.Info)]
    public GameObject Bg;
    [HeavyDutyInspector.Comment("中景", HeavyDutyInspector.CommentType.Info)]
    public GameObject Mg;
    [HeavyDutyInspector.Comment("前景", HeavyDutyInspector.CommentType.Info)]
    public GameObject Fg;
    [HeavyDutyInspector.Comment("動畫", HeavyDutyInspector.CommentType.Info)]
    public GameObject Ani;

    /// <summary>
    /// The use symbol name.
    /// </summary>
    public static string useName = "mcSymbol";
    public static string aniName = "mcSymbolAni";
    public static string baseAniName = "mcBaseSymbolAni";

    public enum dir
    {
        U = 1,
        D = 2,
        L = 3,
        R = 4
    }

    public Vector3 iniPos { get; set; }

    public int IndexInReel { get; set; }

    public int SlotId { get; private set; }

    public Dictionary<int, int> SymbolTypeInLayer { get; private set; }
    public Dictionary<int, Vector2> SymbolTypeWithWH { get; private set; }
    public int NowType { get; private set; }
    public int NowLayer { get; private set; }
    public int ShowLayer { get; private set; }

    protected bool HideEmptySymbol = true;

    protected Sprite[] Symbols { get; private set; }
    Material SymbolFuzzy_Y { get; set; }

    /// <summary>
    /// Starts with all four parts inactive, so nothing shows before a sprite is set.
    /// </summary>
    private void Awake()
    {
        HideAll();
    }

    /// <summary>
    /// Middle-image size set in SetPosData; GetNewWH falls back to it for types without their own
    /// size.
    /// </summary>
    Vector2 UsualWH { get; set; }

    public void SetIniData(int slotId, int indexInReel, int indexInRoller, int nowLayer, Dictionary<int, int> symbolTypeInLayer, Sprite[] symbols, Dictionary<int, Vector2> symbolTypeWithWH)
    {
        SlotId = slotId;
        IndexInReel = indexInReel;
        NowLayer = nowLayer;
        SymbolTypeInLayer = symbolTypeInLayer;
        Symbols = symbols;
        SymbolTypeWithWH = symbolTypeWithWH;
    }

    public void SetPosData(Vector3 spaceXY, Vector2 wh, Vector2 contentWh, dir dir = dir.D)
    {
        name = useName + IndexInReel;
        switch (dir)
        {
            case dir.U:
            case dir.D:
                // Vertical reels stack downward: with IndexInReel 3 and spaceXY.y 100, the cell
                // sits 200 below its current position.
                iniPos = new Vector3(transform.position.x, transform.position.y - (IndexInReel - 1) * spaceXY.y, transform.position.z);
                break;
            case dir.L:
            case dir.R:
                // Horizontal reels step to the right by spaceXY.x for each index after the first.
                iniPos = new Vector3(transform.position.x + (IndexInReel - 1) * spaceXY.x, transform.position.y, transform.position.z);
                break;
        }
        iniPosition();
        GetComponent<RectTransform>().sizeDelta = contentWh;
        Bg.GetComponent<RectTransform>().sizeDelta = wh;
        Vector2 mgWh = wh;
        Mg.GetComponent<RectTransform>().sizeDelta = mgWh;
        UsualWH = mgWh;
        Fg.GetComponent<RectTransform>().sizeDelta = wh;
        Ani.GetComponent<RectTransform>().sizeDelta = wh;
    }

    public void SetFuzzy()
    {
        SymbolFuzzy_Y = Resources.Load("Slot/UI/Reel/Materials/Fuzzy_Y", typeof(Material)) as Material;
    }

    void iniPosition()
    {
        transform.position = iniPos;
    }

    Image getImgCom(GameObject obj)
    {
        Image MgImg = obj.GetComponent<Image>();
        return MgImg;
    }

    int GetShowLayer()
    {
        // Types missing from SymbolTypeInLayer, or a null map, belong to layer 1.
        return
            (SymbolTypeInLayer == null || !SymbolTypeInLayer.ContainsKey(NowType)) ?
            1 : SymbolTypeInLayer[NowType];
    }

    public Vector2 GetNowWH()
    {
        return Mg.GetComponent<RectTransform>().sizeDelta;
    }

    public Vector2 GetNewWH(int type)
    {
        return
            (SymbolTypeWithWH == null || !SymbolTypeWithWH.ContainsKey(type)) ?
            UsualWH : SymbolTypeWithWH[type];
    }

    public Sprite GetNowSprite()
    {
        Image MgImg = getImgCom(Mg);
        return MgImg.sprite;
    }

    public virtual Sprite GetNewSprite(int type)
    {
        // Type 0 is the empty symbol with no sprite; type n uses Symbols[n - 1], so type 1 is the
        // first sprite.
        return
            (type == 0) ? null : Symbols[type - 1];
    }

    public virtual void SetSprite(GameObject obj, int type)
    {
        NowType = type;
        ShowLayer = GetShowLayer();
        // Only a cell whose NowLayer equals the type's layer draws it; a type placed on layer 2
        // stays hidden in a layer 1 cell.
        bool show = NowLayer == ShowLayer;
        obj.SetActive(show);
        if (show)
        {
            Image MgImg = obj.GetComponent<Image>();
            // Clears any blur material left from a ReSetSprite call made with fuzzy true.
            MgImg.material = null;
            MgImg.ExSetSprite(GetNewSprite(type));
            Mg.GetComponent<RectTransform>().sizeDelta = GetNewWH(NowType);
        }
        else
        {
            HideAll();
        }
    }

    public virtual void ReSetSprite(int type, Sprite pic, Vector2 wh, bool fuzzy = false)
    {
        NowType = type;
        ShowLayer = GetShowLayer();
        bool show = NowLayer == ShowLayer;
        SetMgShow(show);
        if (show)
        {
            Image MgImg = getImgCom(Mg);
            if (!fuzzy)
            {
                MgImg.material = null;
            }
            else
            {
                // SymbolFuzzy_Y stays null until SetFuzzy loads it.
                MgImg.material = SymbolFuzzy_Y;
            }
            MgImg.ExSetSprite(pic);
            Mg.GetComponent<RectTransform>().sizeDelta = GetNewWH(NowType);
        }
        else
        {
            HideAll();
        }
        // The empty type is hidden after the layer check unless a subclass turns HideEmptySymbol
        // off.
        if (type == 0 && HideEmptySymbol)
        {
            HideAll();
        }
    }

    public virtual void CheckMgShow()
    {
        // Recomputes visibility from the stored NowType, using the current layer map, without
        // assigning a new sprite.
        ShowLayer = GetShowLayer();
        SetMgShow(NowLayer == ShowLayer);
        if(NowType == 0 && HideEmptySymbol)
        {
            HideAll();
        }
    }

    public virtual void HideAll()
    {
        Bg.SetActive(false);
        Mg.SetActive(false);
        Fg.SetActive(false);
        Ani.SetActive(false);
    }

    public virtual void SetMgShow(bool show)
    {
        Mg.SetActive(show);
    }
}
