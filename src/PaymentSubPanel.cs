/*
 * Base for payment sub-panels: Open and Close toggle the GameObject, UpdateUI does nothing, and
 * subclasses override them.
 */
using UnityEngine;

public abstract class PaymentSubPanel : MonoBehaviour
{
    public virtual void Open(object[] param = null)
    {
        this.gameObject.SetActive(true);
    }

    public virtual void Close(object[] param = null)
    {
        this.gameObject.SetActive(false);
    }

    public virtual void UpdateUI(object[] param = null)
    {

    }
}
