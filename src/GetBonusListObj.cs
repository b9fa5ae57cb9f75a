/*
 * One row of the promotion bonus list. GetBonusListData builds a row's values from one JSON array
 * entry, and GetBonusListObj formats them into four labels using templates from the settings
 * string table.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using HeavyDutyInspector;
using Common.Settings;

public class GetBonusListObj :MonoBehaviour
{
	[Comment("玩家名稱",CommentType.Info)]
	public Text NameTxt;
	[Comment("UID", CommentType.Info)]
	public Text UIDTxt;
	[Comment("領取紅利", CommentType.Info)]
	public Text GetBonusTxt;
	[Comment("時間",CommentType.Info)]
	public Text TimeTxt;

	/// <summary>
	/// Name, id and bonus go through format strings, while the time text is copied as already
	/// formatted.
	/// </summary>
	public void SetData(GetBonusListData data)
	{
        NameTxt.text = string.Format(CSSettingsV3.String.Get(20858), data.PlayerName);
        UIDTxt.text = string.Format(CSSettingsV3.String.Get(20865), data.UID);
		//玩家使用推廣碼獲得紅利
		//{0}獲得{1}紅利
        GetBonusTxt.text = string.Format(CSSettingsV3.String.Get(20860), data.GetBonus);
		//{0}/{1}/{2}:{3}
        TimeTxt.text = data.TimeStr;                  
	}
}
			
[Serializable]
public class GetBonusListData
{

	/// <summary>
	/// Reads a positional JSON array: index 0 is the player id, 1 the name, 2 the bonus amount, and
	/// 3 a Unix timestamp. The time is turned into UTC and each part is padded to two digits, for
	/// example March becomes "03".
	/// </summary>
	public GetBonusListData(Json data)
	{
		UID = (int)data[0];
		PlayerName = (string)data[1];
		GetBonus = ((int)data[2]).ExFormatNumberWithComma();
        DateTime realData = DateTimeEx.GetUTCByTimeStamp((int)data[3]);
        TimeStr = string.Format(CSSettingsV3.String.Get(20861), realData.Month.ToString("D2"), realData.Day.ToString("D2"), realData.Hour.ToString("D2"), realData.Minute.ToString("D2"));

	}

	public string PlayerName {
		set;
		get;
	}
	public int UID{
		set;
		get;
	}
	public string GetBonus{
		set;
		get;
	}
	public string TimeStr{
		set;
		get;
	}


}
