/*
 * Declares game 8's fixed settings. The ID and the free-spin roller ID are both 8, free spins and
 * a free-spin background are on, and one bundle is listed for early loading.
 */
using UnityEngine;
using Common.Settings;
using Common.Net;

public class Setting8 : BaseSlotSetting
{
    public override int ID
    {
        get { return 8; }
    }

    public override int FreeSpinRollerID
    {
        get { return 8; }
    }

    public override bool IsHaveFreeSpin
    {
        get
        {
            return true;
        }
    }

    public override bool IsHaveFreeSpinBg
    {
        get
        {
            return true;
        }
    }
    //新增 提早載入 Bundle檔
    public override string[] BoneBodys
    {
        get
        {
            return new string[] { "SlotMain_8.psd" };
        }
    }
}
