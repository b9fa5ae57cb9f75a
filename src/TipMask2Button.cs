/*
 * Hides the shared tip when a left click's physics raycast hits a collider whose name matches this
 * GameObject's name.
 */
using UnityEngine;
using Engine.Tip;

public class TipMask2Button : MonoBehaviour
{

    void Update()
    {

if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.name == gameObject.name)
                    TipManager.HideTip();
            }
        }
    }
}
