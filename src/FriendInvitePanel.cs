/*
 * Tab panel for the Invite sub panel; it adds nothing to FriendSubPanel, so it only switches its
 * object on when opened and off when closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendInvitePanel : FriendSubPanel
{
}
