/*
 * Per-slot reel variants built on ReelBase. Four of them repeat the base CreateReel setup but
 * place the reel by local position, so IniPos equals the given iniPos. ReelByReSpinRoller_34 keeps
 * the base world placement, then moves the reel to iniPos as a local position, and marks symbols
 * that receive answer 13.
 */
using UnityEngine;

public class ReelByReSpinRoller_16 : ReelBase
{
    public override void CreateReel(int slotId, int index, int layer, Vector3 spaceXY, Vector3 iniPos)
    {
        SlotId = slotId;
        ReelIndex = index;
        NowLayer = layer;
        SpaceXY = spaceXY;
        // iniPos is applied as a local position here, unlike in ReelBase, and the same value is
        // kept in IniPos for ReSetSymbolPos.
        transform.localPosition = iniPos;
        IniPos = transform.localPosition;
        name = "Reel" + index;

        SymbolDicInRoller = new System.Collections.Generic.Dictionary<int, GameObject>();

        SymbolDicInReelByInRollerIndex = new System.Collections.Generic.Dictionary<int, int>();

        BeforBounceAniEnd = true;
        AfterBounceAniEnd = true;
        if (SymbolTable == null)
        {
            SetSymbolTable();
        }

        IniPosition();
    }
}

public class ReelByReSpinRoller_25 : ReelBase
{
    public override void CreateReel(int slotId, int index, int layer, Vector3 spaceXY, Vector3 iniPos)
    {
        SlotId = slotId;
        ReelIndex = index;
        NowLayer = layer;
        SpaceXY = spaceXY;
        // Same local placement as ReelByReSpinRoller_16.
        transform.localPosition = iniPos;
        IniPos = transform.localPosition;
        name = "Reel" + index;

        SymbolDicInRoller = new System.Collections.Generic.Dictionary<int, GameObject>();

        SymbolDicInReelByInRollerIndex = new System.Collections.Generic.Dictionary<int, int>();

        BeforBounceAniEnd = true;
        AfterBounceAniEnd = true;
        if (SymbolTable == null)
        {
            SetSymbolTable();
        }

        IniPosition();
    }
}

public class ReelByReSpinRoller_34 : ReelBase
{
    public override void CreateReel(int slotId, int index, int layer, Vector3 spaceXY, Vector3 iniPos)
    {
        base.CreateReel(slotId, index, layer, spaceXY, iniPos);
        // IniPos was already captured by the base call from the world placement, so ReSetSymbolPos
        // restores that value rather than this local one.
        transform.localPosition = iniPos;
    }

    protected override int UpdateShowParam(int ans)
    {
        {
            if (IsRunAni || ReadyHandT != -1 || ans == -1)
            {
                return GetShowType();
            }

            ShowAnsTimes++;
            // When answer 13 is placed, the top symbol, which is about to take the answer sprite,
            // gets ShowAns set; its component must be a SymbolType34 or the cast throws.
            if (ans == 13)
            {
                var oldIndex = SymbolDicInReelByInRollerIndex[1];
                var oldSymbol = (SymbolType34)GetSymbolTypeByRollerIndex(oldIndex);
                oldSymbol.ShowAns = true;
            }
        }
        return ans;
    }
}
public class ReelByReSpinRoller_42 : ReelBase
{
    public override void CreateReel(int slotId, int index, int layer, Vector3 spaceXY, Vector3 iniPos)
    {
        SlotId = slotId;
        ReelIndex = index;
        NowLayer = layer;
        SpaceXY = spaceXY;
        transform.localPosition = iniPos;
        IniPos = transform.localPosition;
        name = "Reel" + index;

        SymbolDicInRoller = new System.Collections.Generic.Dictionary<int, GameObject>();

        SymbolDicInReelByInRollerIndex = new System.Collections.Generic.Dictionary<int, int>();

        BeforBounceAniEnd = true;
        AfterBounceAniEnd = true;
        if (SymbolTable == null)
        {
            SetSymbolTable();
        }

        IniPosition();
    }
}
public class ReelByReSpinRoller_49 : ReelBase
{
    public override void CreateReel(int slotId, int index, int layer, Vector3 spaceXY, Vector3 iniPos)
    {
        SlotId = slotId;
        ReelIndex = index;
        NowLayer = layer;
        SpaceXY = spaceXY;
        // Same local placement as ReelByReSpinRoller_16.
        transform.localPosition = iniPos;
        IniPos = transform.localPosition;
        name = "Reel" + index;

        SymbolDicInRoller = new System.Collections.Generic.Dictionary<int, GameObject>();

        SymbolDicInReelByInRollerIndex = new System.Collections.Generic.Dictionary<int, int>();

        BeforBounceAniEnd = true;
        AfterBounceAniEnd = true;
        if (SymbolTable == null)
        {
            SetSymbolTable();
        }

        IniPosition();
    }
}
