/*
 * Redirects a symbol type to another type's sprite through SymbolTypeToSourceIndex, and sets
 * HideEmptySymbol off so empty symbols are not hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SymbolType2 : SymbolType1
{
    public Dictionary<int, int> SymbolTypeToSourceIndex = new Dictionary<int, int>();

    private void Awake()
    {
        HideEmptySymbol = false;
    }

    public override Sprite GetNewSprite(int type)
    {
        return Symbols[GetChangedSourceType(type) - 1];
    }

    public int GetChangedSourceType(int type)
    {
        return (SymbolTypeToSourceIndex.ContainsKey(type)) ? SymbolTypeToSourceIndex[type] : type;
    }
}
