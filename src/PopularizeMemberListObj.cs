/*
 * One row of the promotion member list. SetData keeps the member record and fills nickname,
 * points, days and accumulated bonus; OnClick_Head later opens that member's profile from the kept
 * record.
 */
using Common.Data;
using Common.Settings;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class PopularizeMemberListObj : MonoBehaviour
{
	#region Field

	[Comment("暱稱", CommentType.Info)]
	public Text UINickname;

	[Comment("紅利點", CommentType.Info)]
	public Text UIPoint;

	[Comment("剩餘天數", CommentType.Info)]
	public Text UIDay;

	[Comment("總累積紅利", CommentType.Info)]
	public Text UIAccumulate;

	[Comment("說明字串", CommentType.Info)]
	public Text UIDescription;

	[Comment("記後面的點", CommentType.Info)]
	public GameObject PointContent;
	#endregion

	#region Property

	protected SinglePopularizeMemberData _data;
	#endregion

	#region Method

	public void SetData(SinglePopularizeMemberData data)
	{
		_data = data;
		UINickname.text = data.NickName;
		UIPoint.text = data.Point.ToString();
		// The day count fills {0} of a localized format string, while the accumulated total is
		// simply appended after its label.
		UIDay.text = string.Format(CSSettingsV3.String.Get(CSString.Strings.PROPULARIZEMEMBERDAY), data.Day);
		UIAccumulate.text = CSSettingsV3.String.Get(CSString.Strings.PROPULARIZEACCUMLATE) + data.Accumulate;
		// Any IsFullMember above zero picks the PROPULARIZEMEMBERMORE text and shows PointContent;
		// zero or less picks PROPULARIZEMEMBERLESS and hides it.
		if (data.IsFullMember > 0)
		{
			UIDescription.text = CSSettingsV3.String.Get(CSString.Strings.PROPULARIZEMEMBERMORE);
			PointContent.SetActive(true);
		}
		else
		{
			UIDescription.text = CSSettingsV3.String.Get(CSString.Strings.PROPULARIZEMEMBERLESS);
			PointContent.SetActive(false);
		}
	}
	#endregion
	#region Event

	public void OnClick_Head()
	{
		// Reads _data.Aid, so SetData must have run first.
		CoroutineV2.Single(ProfilePanel.ShowUI(MainControl.NowCanvas, _data.Aid)).Start();
	}
	#endregion
}
