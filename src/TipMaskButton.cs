using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Engine.Tip;

/// <summary>
/// Hides the shared tip when the pointer presses on this UI element.
/// </summary>
public class TipMaskButton : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData data)
    {
        TipManager.HideTip();
    }
}
