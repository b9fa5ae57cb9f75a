/*
 * Opens a game UI at a path chosen by the caller and passes the controller, state and setting, in
 * that order, as its InitData.
 */
using UnityEngine;

public class UIRequest_BaseGameUI : UIRequest
{
    private string _path;

    public UIRequest_BaseGameUI(string path, SlotController controller, BaseState state, BaseSlotSetting setting)
    {
        this._path = path;
        this.InitData = new object[] { controller, state, setting };
    }

    public override string Path
    {
        get
        {
            return this._path;
        }
    }
}
