/*
 * Base sub-panel: Open and Close only show and hide the GameObject. Derived panels override Open
 * to load their data first.
 */
using System.Collections;
using UnityEngine;

public class GiftSubPanel : MonoBehaviour
{
  public virtual IEnumerator Open(bool anim, object[] param = null)
  {
    this.gameObject.SetActive(true);
    yield break;
  }
  public virtual void Close(object[] param = null)
  {
    this.gameObject.SetActive(false);
  }
}
