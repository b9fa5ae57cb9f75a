/*
 * Builds profile view data from server JSON and wraps it in a request that opens the profile panel
 * prefab. ProfileData has two constructors. The one for another player takes almost every field
 * from the JSON. The one for the local player takes name, money, VIP level, level, flag and
 * rename-card count from cached user data, and the Facebook ID from login data. Each slot record
 * is parsed by position into ProfileSlotRecord, with win totals formatted as comma-grouped
 * strings.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Common.Settings;

public class ProfileData
{
    public bool IsSelf { get; private set; }
    public int Aid { get; private set; }
    public string Message { get; private set; }
    public string Nickname { get; private set; }
    public double Money { get; private set; }
    public int Contribution { get; private set; }
    public int VipLevel { get; private set; }
    public ulong Exp { get; private set; }
    public int Level { get; private set; }
    public CountryType Flag { get; private set; }
    public bool IsGuest { get; private set; }
    public string FBID { get; private set; }

    public int TrophyTotalCount { get; private set; }
    public int GoldCardDay { get; private set; }
    public int SliverCardDay { get; private set; }
    //機台最高成績
    public ProfileSlotRecord[] SlotRecords { get; private set; }
    public bool bFreeChangeName { get; private set; }
	public int ChangeNameCardNum { get; private set; }

	/// <summary>
	/// Constructor for another player: IsSelf is false and both rename fields stay off. An empty
	/// fbId falls back to a friend-data lookup by Aid. CountryType.CASINO is passed to
	/// Country.Parse as the fallback flag.
	/// </summary>
	public ProfileData(Json data, string fbId)
	{
        Aid      = (int)data["aid"];
        Message  = (string)data["message"];
        Nickname = (string)data["nickname"];
        Flag     = Country.Parse((string)data["flag"], CountryType.CASINO);
        IsGuest  = (bool)data["guest"];
        Money    = (double)data["money"];
        // The JSON carries VIP points rather than a level, and the settings table converts the
        // points to a level.
        VipLevel = CSSettingsV3.Level.LevelVip.GetLevel((int)data["vp"]);

        Exp        = (ulong)data["exp"];
        Level      = (int)data["lv"];
        Contribution = (int)data["bonus"];
        FBID = (fbId != String.Empty) ? fbId : Engine.GameDatas.GameDatasManager.Get<Common.Data.FriendData>().GetFBid(Aid);
        IsSelf = false;

        TrophyTotalCount = (int)data["trophy"];
        GoldCardDay = (int)data["gold"];
        SliverCardDay = (int)data["silver"];
        bFreeChangeName = false;
        ChangeNameCardNum = 0;
        
        // When there are no records, SlotRecords stays null rather than becoming an empty array,
        // so readers must check for null.
        if (data["records"].Count > 0)
        {
            this.SlotRecords = new ProfileSlotRecord[data["records"].Count];

            for (int i = 0; i < data["records"].Count; i++)
            {
                this.SlotRecords[i] = new ProfileSlotRecord(data["records"][i]);
            }
        }
    }

	/// <summary>
	/// Constructor for the local player. Only aid, message, bonus, exp, guest, trophy, card days,
	/// records and the rename flag come from the JSON; the other fields come from cached data.
	/// </summary>
	public ProfileData(Json data)
	{
		Common.Data.LoginData login = Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>();
		Common.Data.UserData user = Engine.GameDatas.GameDatasManager.Get<Common.Data.UserData>();

        IsSelf   = true;

        Aid      = (int)data["aid"];
        Message  = (string)data["message"];
		Nickname = user.NickName;
		Money    = user.Money;
        Contribution = (int)data["bonus"];

		VipLevel = user.VipLevel;

        Exp      = (ulong)data["exp"];
		Level    = user.Level;
		Flag     = user.Flag;

        IsGuest  = (bool)data["guest"];
        // FBID is empty unless the login was a Facebook registration.
        FBID     = login.IsFBRegister ? login.FBID : string.Empty;

        TrophyTotalCount = (int)data["trophy"];
        GoldCardDay = (int)data["gold"];
        SliverCardDay = (int)data["silver"];
        if (data["records"].Count > 0)
        {
            this.SlotRecords = new ProfileSlotRecord[data["records"].Count];

            for (int i = 0; i < data["records"].Count; i++)
            {
                this.SlotRecords[i] = new ProfileSlotRecord(data["records"][i]);
            }
        }
        bFreeChangeName = (bool)data["rename"];
		ChangeNameCardNum = user.ChangeNameCard;
    }
}

public class ProfileSlotRecord
{
    public int SlotID { get; private set; }
    public string UltraWinTimes { get; private set; }
    public string TrophyCount { get; private set; }
    public string TotalWin { get; private set; }
    public string HighestScore { get; private set; }

    public ProfileSlotRecord(Json data)
    {
        // Each record is a positional array: slot ID, ultra-win count, trophy count, total win,
        // highest score.
        SlotID = (int)data[0];
        UltraWinTimes = (((int)data[1])).ToString();
        TrophyCount =  (((int)data[2])).ToString();
        TotalWin =  ((ulong)data[3]).ExFormatNumberWithComma();
        HighestScore =  ((long)data[4]).ExFormatNumberWithComma();

    }
}

public class UIRequest_ProfilePanel : UIRequest
{
    public UIRequest_ProfilePanel(ProfileData data)
    {
        // The ProfileData becomes the single show parameter of the panel loaded from Path.
        ShowData = new object[] { data };
    }

    public override string Path { get { return "prefabs/UI/Profile/ProfilePanel"; } }
}
