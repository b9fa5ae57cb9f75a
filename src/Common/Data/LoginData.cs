/*
 * Keeps the logged-in account's registration and membership flags and derives security,
 * full-member and gift-exchange status from them. SetData loads all flags from the login reply,
 * recomputes the derived state, resubscribes Firebase topics and caches credentials in
 * PlayerPrefs. Afterwards, the registration setters recompute state and raise events through the
 * static Event. A separate ad countdown reports through AdEvent.
 */
namespace Common.Data {
using Engine;
using Engine.Facebook;
using Engine.GameDatas;
using Engine.Resource;
using Engine.TableV3;
using UniRx;
using UnityEngine;

public class UpdateLoginDataEvent : BaseEvent<UpdateLoginData> { }
public class UpdateAdEvent : BaseEvent<UpdateAdType> { }

public class LoginData : IGameDatas {
	
	public static UpdateLoginDataEvent Event { get; private set; }
	public static UpdateAdEvent AdEvent { get; private set; }

	public static bool IsLoggedIn { get; private set; }

	/// <summary>
	/// Enum.Parse throws if TableManager.Language is not a Language name. The setter writes the new
	/// value back to TableManager.
	/// </summary>
	private Language _language = (Language)System.Enum.Parse(typeof(Language), TableManager.Language);
	public Language Language {
		get {
			return _language;
		}
		set {
			_language = value;
			//同步到 Ti文件
			TableManager.Language = _language.ToString();
		}
	}

	private ServerType _serverType;
	public ServerType ServerType {
		get {
			return _serverType;
		}
		set {
			_serverType = value;
		}
	}

	private bool _isMailRegister;
	/// <summary>
	/// Each registration setter dispatches its own event and then runs UpdateState, which may also
	/// dispatch BecomeFullMember.
	/// </summary>
	public bool IsMailRegister {
		get {
			return _isMailRegister;
		}
		set {
			_isMailRegister = value;
			Event.DispatchCallback(UpdateLoginData.MailRegister);
			UpdateState();
		}
	}

	private bool _isFBRegister;
	public bool IsFBRegister {
		get {
			return _isFBRegister;
		}
		set {
			_isFBRegister = value;
			Event.DispatchCallback(UpdateLoginData.FBRegister);
			UpdateState();
		}
	}

	private bool _isPhoneNumberRegister = false;
	public bool IsPhoneNumberRegister {
		get {
			return _isPhoneNumberRegister;
		}
		set {
			_isPhoneNumberRegister = value;
			Event.DispatchCallback(UpdateLoginData.PhoneRegister);
			UpdateState();
		}
	}

	private bool _isConsumer;
	public bool IsConsumer {
		get {
			return _isConsumer;
		}
		set {
			_isConsumer = value;
			Event.DispatchCallback(UpdateLoginData.Consumer);
			UpdateState();
		}
	}

	private bool _customAccountRegister;
	public bool IsCustomAccountRegister {
		get {
			return _customAccountRegister;
		}
		set {
			_customAccountRegister = value;
			Event.DispatchCallback(UpdateLoginData.CustomAccount);
			UpdateState();
		}
	}

	public bool IsSecurity { get; private set; }

	public bool IsFullMember { get; private set; }

	public bool IsCanExchangeGift { get; private set; }
	public bool IsShowAnnouncement { get; set; }
	public string FBID { get; set; }
	public string IP { get; private set; }
	public CountryType CountryName { get; private set; }
	public bool IsShowBindPhoneNotification {
		get {
			return Config.ShowBindPhoneNotification.Contains(CountryName);
		}
	}

	public int Day { get; private set; }

	private bool _bAchievement;
	public bool bAchievement {
		get{ return _bAchievement; }
		set{
			_bAchievement = value;
			Event.DispatchCallback(UpdateLoginData.UpdateAchievement);
		}
	}

	public bool IsFirstRename { get; set; }
	public bool IsFbRename { get; set; }

	public LoginData() {
		Event = new UpdateLoginDataEvent();
		AdEvent = new UpdateAdEvent();

		IsLoggedIn = false;
		ServerType = ServerType.Out;
		IsFullMember = false;
		IsShowAnnouncement = false;
	}

	public void Clear() {
		TimerEx.RemoveTimer(this);
		IsLoggedIn = false;
	}

	/// <summary>
	/// Writes the backing fields directly, so no per-flag events or BecomeFullMember fire while
	/// loading. bAchievement goes through its property and does dispatch UpdateAchievement. fb_id
	/// and ip may be missing and default to empty; the other keys are read unconditionally.
	/// </summary>
	public void SetData(Json data, string account, string pw) {
		_isMailRegister = (bool)data["mail"];
		_isFBRegister = (bool)data["fb"];
		_isPhoneNumberRegister = (bool)data["phone"];
		_isConsumer= (bool)data["consumer"];
		_customAccountRegister = (bool)data["c_account"];
		IsShowAnnouncement = (bool)data["ad"];
		FBID = !data.ContainsKey("fb_id") ? string.Empty : (string)data["fb_id"];
		IP = !data.ContainsKey("ip") ? string.Empty : (string)data["ip"];
		CountryName = Country.Parse((string)data["country"], CountryType.TW);
		Day = data["day"].IntValue;
		bAchievement = (bool)data["achv"];
		IsFirstRename = (bool)data["first_rename"];
		IsFbRename = (bool)data["fb_rename"];

		SetState();
		SendTopic();

		// Saved here so IsCacheAccount can return them on a later launch.
		PlayerPrefs.SetString(PlayerPrefsName.Account, account);
		PlayerPrefs.SetString(PlayerPrefsName.Password, pw);
		PlayerPrefs.SetString(PlayerPrefsName.Language, Language.ToString());
		PlayerPrefs.SetString(PlayerPrefsName.IsFBRegister, IsFBRegister ? "1" : "0");
		PlayerPrefs.SetString(PlayerPrefsName.IsPhoneRegister, IsPhoneNumberRegister ? "1" : "0");

		// Turns true only after state, topics and preferences are all set.
		IsLoggedIn = true;
	}

	/// <summary>
	/// Example: a consumer with no phone or mail is a full member but is neither secure nor able to
	/// exchange gifts.
	/// </summary>
	private void SetState() {
		IsSecurity = IsMailRegister || IsPhoneNumberRegister;
		IsFullMember = IsPhoneNumberRegister || IsConsumer;
		IsCanExchangeGift = IsPhoneNumberRegister;
	}

	private void SendTopic() {
		//以語系為Topic
		FirebaseManager.Unsubscribe(System.Enum.GetNames(typeof(Language)));
		var strs = new string[]{Language.ToString()};
		FirebaseManager.Subscribe(strs);

		//以會員狀態為Topic
		var guestStr = "guest";
		var memberStr = "member";
		FirebaseManager.Unsubscribe(guestStr, memberStr);
		FirebaseManager.Subscribe(IsFullMember ? memberStr : guestStr);
	}

	/// <summary>
	/// Fires BecomeFullMember only on a false-to-true change, e.g. a guest with no phone setting
	/// IsConsumer true. Setting it again fires nothing.
	/// </summary>
	private void UpdateState() {
		var isFullMember = IsFullMember;
		SetState();
		if(!isFullMember && IsFullMember) {
			Event.DispatchCallback(UpdateLoginData.BecomeFullMember);
		}
	}

	#region Function
	public static bool IsCacheAccount(out string account, out string password) {
		account = PlayerPrefs.GetString(PlayerPrefsName.Account, string.Empty);
		password = PlayerPrefs.GetString(PlayerPrefsName.Password, string.Empty);
		// Both the cached account and the cached password must be non-empty.
		return !account.Equals(string.Empty) && !password.Equals(string.Empty);
	}

	public static string GetMd5Password(string password) {
		// Hashes the MD5 of the password again after appending a fixed suffix.
		return StringExtension.ExMd5Sum(StringExtension.ExMd5Sum(password) + "PASSWORD_SALT_PLACEHOLDER");
	}
	#endregion

	#region Ad
	public int AdTime { get; private set; }
	/// <summary>
	/// A positive time starts a countdown that updates AdTime and dispatches Time each tick, then
	/// removes the timer and dispatches Done at zero. A zero or negative time dispatches Done at
	/// once.
	/// </summary>
	public void SetAdTime(int time) {
		AdTime = time;
		if(AdTime > 0) {
			TimerEx.Countdown(this, AdTime).On1Second(x => {
				AdTime = (int)x;
				AdEvent.DispatchCallback(UpdateAdType.Time);
				if(AdTime <= 0) {
					TimerEx.RemoveTimer(this);
					AdEvent.DispatchCallback(UpdateAdType.Done);
				}
			}).Start(0);
		} else {
			TimerEx.RemoveTimer(this);
			AdEvent.DispatchCallback(UpdateAdType.Done);
		}
	}
	#endregion
}
}
