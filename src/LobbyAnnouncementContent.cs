/*
 * Holder that places an announcement tile into its Content object and reports the tile that was
 * already there.
 */
using HeavyDutyInspector;
using UnityEngine;

public class LobbyAnnouncementContent : MonoBehaviour
{
    /// <summary>
    /// The existing child tile is captured before obj is parented, so the return value is the
    /// previous occupant, or null if none; it is not removed or disabled here. Parenting with
    /// worldPositionStays false keeps obj's local layout.
    /// </summary>
    public BaseAnnouncementObj Replace(BaseAnnouncementObj obj)
    {
        BaseAnnouncementObj res = Content.GetComponentInChildren<BaseAnnouncementObj>(true);
        obj.transform.SetParent(Content.transform, false);
        obj.gameObject.SetActive(true);
        obj.Initial();
        return res;
    }

    /// <summary>
    /// 內容
    /// </summary>
    [SerializeField]
    [Comment("內容", CommentType.Info)]
    public GameObject Content;
}
