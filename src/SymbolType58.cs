/*
 * Symbol view with a scatter bonus animation. HideAll hides only the four layers, leaving
 * scatterBonusAni as it is.
 */
using UnityEngine;

public class SymbolType58 : SymbolType1
{
    public GameObject scatterBonusAni;

    public override void HideAll()
    {
        Bg.SetActive(false);
        Mg.SetActive(false);
        Fg.SetActive(false);
        Ani.SetActive(false);
    }
}
