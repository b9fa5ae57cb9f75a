/*
 * Builds the request for the main bottom bar: it picks the portrait or landscape prefab by id and
 * passes init data holding the controller, then the slot id.
 */
using Common.Settings;
using Engine;
using UnityEngine.UI;
using UnityEngine;
using Common.Data;
using Common.Audio;
using DG.Tweening;

public class UIRequest_SlotBottomUI_Main : UIRequest
{
    private string _path;

    public UIRequest_SlotBottomUI_Main(int id, int slotid, SlotController controller)
    {
        _path = MainControl.Instance.IsPortrait
            ? "Slot/UI/BottomUI/SlotBottomUI_Main_Portrait_" + id
            : "Slot/UI/BottomUI/SlotBottomUI_Main_" + id;
        InitData = new object[] { controller, slotid };
    }

    public override string Path { get { return _path; } }
}
