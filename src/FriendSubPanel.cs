/*
 * Base for the friend tabs: Open switches the object on and Close switches it off. Subclasses
 * override Open to load data before activating, and FriendPanel drives both calls.
 */
using UnityEngine;
using System.Collections;

public class FriendSubPanel : MonoBehaviour
{
    /// <summary>
    /// A coroutine, so overrides can wait on network calls; the base version finishes at once.
    /// </summary>
    public virtual IEnumerator Open(object[] param = null)
    {
        gameObject.SetActive(true);

        yield break;
    }

    public virtual void Close(object[] param = null)
    {
        gameObject.SetActive(false);
    }
}
