/*
 * Symbol view with an extra coin object. The coin is turned off in HideAll and before each base
 * sprite call, so a reused symbol starts every sprite change with the coin hidden.
 */
using UnityEngine;

public class SymbolType55 : SymbolType1
{
    public GameObject coinObj;

    /// <summary>
    /// Hides the four layers itself rather than calling the base version, and adds the coin.
    /// </summary>
    public override void HideAll()
    {
        Bg.SetActive(false);
        Mg.SetActive(false);
        Fg.SetActive(false);
        Ani.SetActive(false);
        coinObj.SetActive(false);
    }

    public override Sprite GetNewSprite(int type)
    {
        coinObj.SetActive(false);
        return base.GetNewSprite(type);
    }

    public override void SetSprite(GameObject obj, int type)
    {
        coinObj.SetActive(false);
        base.SetSprite(obj, type);
    }

    public override void ReSetSprite(int type, Sprite pic, Vector2 wh, bool fuzzy = false)
    {
        coinObj.SetActive(false);
        base.ReSetSprite(type, pic, wh, fuzzy);
    }
}
