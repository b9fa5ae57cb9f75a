/*
 * Stamp album announcement button with a bonus tip. The tip follows the bonus tip event while
 * alive and, at initial setup, shows only when the bonus list is non-empty. A click dispatches an
 * open-panel event with 1 and then shows the bonus stamps main panel.
 */
using Common.Data;
using Engine.GameDatas;
using UnityEngine;

public class AnnouncementStampAlbumObj : BaseAnnouncementObj
{
    public override LobbyBottomPanel.AnnouncementType Type  { get { return LobbyBottomPanel.AnnouncementType.StampAlbum; } }
    
	[HeavyDutyInspector.Comment("Bonus提示", HeavyDutyInspector.CommentType.Info)]
    public GameObject BonusTip;

	private void Awake()
	{
		BonusStampsData.Event.AddCallback(UpdateStampsType.UpdataIconBonusTip, updateTipEvent);
	}

	private void OnDestroy()
	{
		BonusStampsData.Event.RemoveCallback(UpdateStampsType.UpdataIconBonusTip, updateTipEvent);
	}

	public override void Initial()
	{
		DebugEx.Log("Initial:" + GameDatasManager.Get<BonusStampsData>().BonusList.Count);
		BonusTip.SetActive(GameDatasManager.Get<BonusStampsData>().BonusList.Count > 0);

		base.Initial();
	}

	/// <summary>
	/// param[0] must be a bool; a missing or non-bool argument throws.
	/// </summary>
	private void updateTipEvent(object[] param = null)
	{
		BonusTip.SetActive((bool)param[0]);
	}

    public void OnClick()
    {
        BonusStampsData.Event.DispatchCallback(UpdateStampsType.OpenPanl, 1);
		BonusStampsMainPanel.ShowUI(MainControl.NowCanvas, 0);
    }
}
