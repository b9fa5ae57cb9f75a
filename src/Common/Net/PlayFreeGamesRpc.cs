/*
 * Defines the requests the client sends to the casino server, one CasinoRequest subclass per
 * remote method, each naming its method string through the Method override. Parameters travel in
 * one of two ways: as properties tagged with JsonName, or as a single value assigned to
 * SingleValue, either cast to Json or built with Json.Parse from a list. Several requests hold
 * nested enums whose integer values are sent as that single value, so those numbers must stay
 * matched to what the server expects. Requests with no arguments only name a method.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Net
{
    /// <summary>
    /// The platform is sent as its integer enum value, next to the UUID.
    /// </summary>
    public class Account_CreateRequest : CasinoRequest
    {
        public Account_CreateRequest(DevicePlatform device, string uuid)
        {
            Device = (int)device;
            UUID = uuid;
        }
        
        public override string Method { get { return "account.create"; } }

        [JsonName("device")]    public int Device { get; private set; }
        [JsonName("uuid")]      public string UUID { get; private set; }
    }

    public class Account_LoginRequest : CasinoRequest
    {
        /// <summary>
        /// The platform and language enums are sent as integers, and the device info string is
        /// built here from Unity's SystemInfo instead of coming from the caller.
        /// </summary>
        public Account_LoginRequest(DevicePlatform device, Language lan, string account, string password, string version, string fcmToken)
        {
            Device = (int)device;
            // Produces the device model and the operating system, separated by a comma and a space
            // and wrapped in square brackets.
            DeviceInfo = string.Format("[{0}, {1}]", SystemInfo.deviceModel, SystemInfo.operatingSystem);
            Lan = (int)lan;
            Account = account;
            Password = password;
            Version = version;
            FCMToken = fcmToken;
        }

        public override string Method { get { return "account.login"; } }

        [JsonName("device")]        public int Device { get; private set; }
        [JsonName("device_info")]   public string DeviceInfo { get; private set; }
        [JsonName("lan")]           public int Lan { get; private set; }
        /// <summary>
        /// Account and password go out under the short keys a and pw.
        /// </summary>
        [JsonName("a")]             public string Account { get; private set; }
        [JsonName("pw")]            public string Password { get; private set; }
        [JsonName("ver")]           public string Version { get; private set; }
        [JsonName("fcm_token")]     public string FCMToken { get; private set; }
    }

    public class Account_DataRequest : CasinoRequest
    {
        public Account_DataRequest() {}

        public override string Method { get { return "account.data"; } }
    }

	public class Account_IPCountryRequest : CasinoRequest
	{
		public Account_IPCountryRequest() {}
		
		public override string Method { get { return "account.ip_country"; } }
	}

	public class Account_PhoneCountryRequest : CasinoRequest
	{
		public Account_PhoneCountryRequest() {}

		public override string Method { get { return "account.phone_country"; } }
	}

	   public class AchievementRequest : CasinoRequest
    {
        /// <summary>
        /// With the default id of 0, no single value is set and the request carries no argument;
        /// any other id, including a negative one, is sent.
        /// </summary>
        public AchievementRequest(int id = 0)
        {
            if(id != 0)
            {
                SingleValue = (Json)id;
            }
        }

        public override string Method { get { return "achievement.info"; } }
    }

	 public class Ad_StateRequest : CasinoRequest
    {
        public Ad_StateRequest() {}

        public override string Method { get { return "ad.state"; } }
    }

	public class Ad_GetRequest : CasinoRequest
    {
        /// <summary>
        /// Type and amount are sent as named fields, with amount kept as a double.
        /// </summary>
        public Ad_GetRequest(string type, double amount)
        {
			Type = type;
			Amount = amount;
        }

        public override string Method { get { return "ad.get"; } }

        [JsonName("type")] public string Type { get; private set; }
		[JsonName("amount")] public double Amount { get; private set; }
    }

	 public class Announcement_DataRequest : CasinoRequest
    {
		/// <summary>
		/// The enum member is cast to int before Json, so the server receives its number:
		/// LobbyEvent is sent as 4.
		/// </summary>
		public Announcement_DataRequest(Type type)
		{
			SingleValue = (Json)(int)type;
		}
        
		public override string Method { get { return "announcement.data"; } }

		/// <summary>
		/// The numbers skip values (0, 1, 4, 11, 12), so renumbering a member changes what is sent.
		/// </summary>
		public enum Type
		{
			All = 0,
			Hot = 1,
            LobbyEvent = 4,
			LeavePaymentPanel = 11,
			LeaveProfilePanel = 12
		}
    }

	public class Announcement_GetRequest : CasinoRequest
    {
        public Announcement_GetRequest(int Num)
        {  
			SingleValue = (Json)Num;  
        }

        public override string Method { get { return "announcement.get"; } }
    }

	public class Announcement_BulletinRequest : CasinoRequest
    {
		/// <summary>
		/// Same pattern as announcement.data: the Type member is sent as its integer, Announcement
		/// as 1.
		/// </summary>
		public Announcement_BulletinRequest(Type type)
		{
			SingleValue = (Json)(int)type;
		}
        
		public override string Method { get { return "announcement.bulletin"; } }

		public enum Type
		{
			Active = 0,
			Announcement = 1
		}
    }

	public class Announcement_Nomoney : CasinoRequest
	{
		/// <summary>
		/// The current bet is a long and is cast to Json as a long.
		/// </summary>
		public Announcement_Nomoney (long nowBet)
		{
			SingleValue = (Json)nowBet;
		}

		public override string Method { get { return "announcement.nomoney"; } }
	}

	public class Announcement_LobbyRequest : CasinoRequest
    {
		public Announcement_LobbyRequest(Type type)
		{
			SingleValue = (Json)(int)type;
		}
        
		public override string Method { get { return "announcement.lobby"; } }

		public enum Type
		{
			CarouselBanner = 0,     
            MainBanner = 1          
		}
    }
	
	public class StampBook_Request : CasinoRequest
	{
		/// <summary>
		/// Only positive book ids are sent; 0 or a negative id leaves the single value unset,
		/// whereas StampBook_RewardRequest sends whatever id it is given.
		/// </summary>
		public StampBook_Request(int bookID)
		{
			if(bookID > 0)
			{
				SingleValue = (Json)bookID;
			}
		}
        
		public override string Method { get { return "stamp.book"; } }
	}

	public class StampBook_RewardRequest : CasinoRequest
	{
		public StampBook_RewardRequest(int bookID)
		{
			SingleValue = (Json)bookID;
		}
        
		public override string Method { get { return "stamp.book_reward"; } }
	}

	public class StampCollectionRequest : CasinoRequest
	{
		public StampCollectionRequest(int collectionID)
		{
			SingleValue = (Json)collectionID;
		}
        
		public override string Method { get { return "stamp.collection"; } }
	}
	
	public class StampCollection_reward : CasinoRequest
	{
		public StampCollection_reward(int collectionID)
		{
			SingleValue = (Json)collectionID;
		}
        
		public override string Method { get { return "stamp.collection_reward"; } }
	}

	public class StampUse_bonusRequest : CasinoRequest
	{
		public StampUse_bonusRequest(int stampID)
		{
			SingleValue = (Json)stampID;
		}
        
		public override string Method { get { return "stamp.use_bonus"; } }
	}

	 /// <summary>
	 /// This data/get pair, like the hour, hour2 and online award pairs below, takes no arguments,
	 /// and its two requests differ only in the method string.
	 /// </summary>
	 public class DailyAward_DataRequest : CasinoRequest
    {
        public DailyAward_DataRequest() {}

        public override string Method { get { return "daily_award.data"; } }
    }

	public class DailyAward_GetRequest : CasinoRequest
    {
        public DailyAward_GetRequest() {}

        public override string Method { get { return "daily_award.get"; } }
    }

	public class Friend_DataRequest : CasinoRequest
    {
        public Friend_DataRequest() {}

        public override string Method { get { return "friend.data"; } }
    }
	
	public class Friend_SearchRequest : CasinoRequest
    {
        /// <summary>
        /// The account id is the single value; search, add and remove share this shape and differ
        /// only in their method.
        /// </summary>
        public Friend_SearchRequest(int aid) 
        {
            SingleValue = (Json)aid;
        }

        public override string Method { get { return "friend.search"; } }
    }

	public class Friend_AddRequest : CasinoRequest
    {
        public Friend_AddRequest(int aid) 
        {
            SingleValue = (Json)aid;
        }

        public override string Method { get { return "friend.add"; } }
    }

	public class Friend_RemoveRequest : CasinoRequest
    {
        public Friend_RemoveRequest(int aid) 
        {
            SingleValue = (Json)aid;
        }

        public override string Method { get { return "friend.remove"; } }
    }
	
	public class Friend_CheckDataRequest : CasinoRequest
    {
        public Friend_CheckDataRequest() {}

        public override string Method { get { return "friend.check_data"; } }
    }

	/// <summary>
	/// Unlike the other requests, this one is marked JsonArray and its properties are named by the
	/// indices 0 and 1 instead of string keys.
	/// </summary>
	[JsonArray]
    public class Friend_CheckAnswerRequest : CasinoRequest
    {
		public Friend_CheckAnswerRequest(int aid, bool ans) 
		{
			Aid = aid;
			// The answer is sent as the integer 1 for true and 0 for false.
			Ans = ans ? 1 : 0;
		}

		public override string Method { get { return "friend.check_answer"; } }
        
		[JsonName(0)] public int Aid {get; private set;}
		[JsonName(1)] public int Ans {get; private set;}
    }

	public class Friend_FBGiftGetRequest : CasinoRequest
    {
        public Friend_FBGiftGetRequest(int num) 
        {
            SingleValue = (Json)num;
        }

        public override string Method { get { return "friend.fb_gift_get"; } }
    }

	public class Friend_FBRequest : CasinoRequest
    {
        public Friend_FBRequest() {}

        public override string Method { get { return "friend.fb"; } }
    }

	public class Friend_FB_UpdateRequest : CasinoRequest
    {
        public Friend_FB_UpdateRequest(List<string> friendListID) 
        {
            // The whole list of friend id strings becomes the single value through Json.Parse.
            SingleValue = Json.Parse(friendListID);
        }

        public override string Method { get { return "friend.fb_update"; } }
    }

	public class Ftue_SetRequest : CasinoRequest
    {
		public Ftue_SetRequest(FtueType type)
		{
			SingleValue = (Json)(int)type;
		}
        
		public override string Method { get { return "ftue.set"; } }

		/// <summary>
		/// Values run without gaps from 0 to 26, and each member's number is what reaches the
		/// server through Ftue_SetRequest.
		/// </summary>
		public enum FtueType
		{
			PhoneRegister = 0,
			ShareClick = 1,
			Popularize = 2,
			StoreInfo = 3,
			ClickExchange = 4,
			Purchase = 5,
			Poke = 6,
			ShareSuccess = 7,
			ClickFullMember = 8,
			FullMemberPageGoPhoneRegister = 9,
			FullMemberPageGoPurchase = 10,
			BottomPhoneRegisterBtn = 11,
			SettingPhoneRegisterBtn = 12,
			PhoneRegisterPage = 13,
			PhoneRegisterConfirmBtn = 14,
			PhoneRegisterCloseBtn = 15,
			PhoneRegisterEnterNumber = 16,
			PhoneRegisterEnterNumberNextBtn = 17,
			PhoneRegisterEnterNumberCloseBtn = 18,
			PhoneRegisterEnterCheckNumber = 19,
			PhoneRegisterEnterCheckNumberEnterBtn = 20,
			PhoneRegisterEnterCheckNumberCloseBtn = 21,
			OnClick_PlayGround = 22,
			PhoneRegisterEnterCheckNumberResendBtn = 23, 
			StoreInfoBecomeFullMember = 24, 
			BecomeFullMemberPage = 25, 
			BecomeFullMemberBtn = 26

		}
    }

	public class Ftue_IapRequest : CasinoRequest
    {
		/// <summary>
		/// errmsg defaults to an empty string instead of null.
		/// </summary>
		public Ftue_IapRequest(string func, FtuePage page, string bundleId, string errmsg = "")
		{
			Func = func;
			// The page is sent as its enum name in lower case, so Golden_Wheel becomes
			// "golden_wheel"; renaming a member changes the payload, while its number plays no
			// part here.
			Page = page.ToString().ToLower();
			Product = bundleId;
			Errmsg = errmsg;
		}
        
		public override string Method { get { return "ftue.iap"; } }
		
		[JsonName("func")]		public string Func { get; private set; }
		[JsonName("page")]		public string Page { get; private set; }
		[JsonName("product")]	public string Product { get; private set; }
		[JsonName("errmsg")]	public string Errmsg { get; private set; }

		public enum FtuePage
		{
			Money = 0,
			Package = 1,
			Announce = 2,
			Bulletin = 3,
			Golden_Wheel = 4,
			Deal = 5,
			Main_Banner = 6,
			Carousel_Banner = 7
		}
    }

	public class GiftStore_OpenRequest : CasinoRequest
    {
        public GiftStore_OpenRequest() {}

        public override string Method { get { return "gift_store.open"; } }
    }

	public class GiftStore_DataRequest : CasinoRequest
    {
        /// <summary>
        /// The item id is the single value; GiftStore_GetRequest uses the same shape with a
        /// different method.
        /// </summary>
        public GiftStore_DataRequest(int id) 
        {
            SingleValue = (Json)id;
        }

        public override string Method { get { return "gift_store.data"; } }
    }
	public class GiftStore_ListRequest : CasinoRequest
    {
        public GiftStore_ListRequest() {}

        public override string Method { get { return "gift_store.list"; } }
    }

	public class GiftStore_GetRequest : CasinoRequest
    {
        public GiftStore_GetRequest(int id) 
        {
            SingleValue = (Json)id;
        }

        public override string Method { get { return "gift_store.get"; } }
    }

	public class GiftStore_RecordRequest : CasinoRequest
    {
        public GiftStore_RecordRequest() {}

        public override string Method { get { return "gift_store.record"; } }
    }

	 public class GoldenWheel_DataRequest : CasinoRequest
    {
        public GoldenWheel_DataRequest() {}

        public override string Method { get { return "golden_wheel.data"; } }
    }

	public class HourAward_DataRequest : CasinoRequest
    {
        public HourAward_DataRequest() {}

        public override string Method { get { return "hour_award.data"; } }
    }
	
	public class HourAward_GetRequest : CasinoRequest
    {
        public HourAward_GetRequest() {}

        public override string Method { get { return "hour_award.get"; } }
    }

	/// <summary>
	/// hour2_award is its own method family, separate from hour_award.
	/// </summary>
	public class Hour2Award_DataRequest : CasinoRequest
    {
        public Hour2Award_DataRequest() {}

        public override string Method { get { return "hour2_award.data"; } }
    }
	
	public class Hour2Award_GetRequest : CasinoRequest
    {
        public Hour2Award_GetRequest() {}

        public override string Method { get { return "hour2_award.get"; } }
    }

	public class Mail_ListRequest : CasinoRequest
    {
        public Mail_ListRequest() {}

        public override string Method { get { return "mail.list"; } }
    }
	
	public class Mail_ReadRequest : CasinoRequest
    {
        /// <summary>
        /// A lone id is wrapped in a one-element list, so the server gets the same list shape as
        /// from the list overload: id 7 becomes a list holding just 7.
        /// </summary>
        public Mail_ReadRequest(int id)
        {
            List<int> ids = new List<int>();
            ids.Add(id);
            SingleValue = Json.Parse(ids);
        }

        public Mail_ReadRequest(List<int> ids)
        {
            SingleValue = Json.Parse(ids);
        }

        public override string Method { get { return "mail.read"; } }
    }

	public class Mail_RewardRequest : CasinoRequest
    {
        public Mail_RewardRequest(int id) 
        {
            SingleValue = (Json)id;
        }

        public override string Method { get { return "mail.reward"; } }
    }

	public class Mail_DelRequest : CasinoRequest
    {
        /// <summary>
        /// Deletion takes a list of ids, while Mail_RewardRequest sends one bare id.
        /// </summary>
        public Mail_DelRequest(List<int> ids)
        {
            SingleValue = Json.Parse(ids);  
        }

        public override string Method { get { return "mail.del"; } }
    }
	
	public class Marquee_ListRequest : CasinoRequest
    {
        public Marquee_ListRequest() {}

        public override string Method { get { return "marquee.list"; } }
    }

	/// <summary>
	/// The Starter classes map to the server's mission.newbie_* methods, so the class names and the
	/// method strings use different words.
	/// </summary>
	public class Mission_StarterInfoRequest : CasinoRequest
    {
        public Mission_StarterInfoRequest() {}

        public override string Method { get { return "mission.newbie_info"; } }
    }

	public class Mission_StarterCompletedRequest : CasinoRequest
    {
        public Mission_StarterCompletedRequest() {}

        public override string Method { get { return "mission.newbie_completed"; } }
    }

	public class Mission_StarterRecieveRequest : CasinoRequest
    {
        public Mission_StarterRecieveRequest(int missionId) 
        {
            SingleValue = (Json)missionId;
        }

        public override string Method { get { return "mission.newbie_receive"; } }
    }

	/// <summary>
	/// Daily mission requests map to the mission.general_* methods; the lobby variant below uses
	/// general_remain.
	/// </summary>
	public class Mission_DailyInfoRequest : CasinoRequest
    {
        public Mission_DailyInfoRequest() {}

        public override string Method { get { return "mission.general_info"; } }
    }

	public class Mission_DailyLobbyInfoRequest : CasinoRequest
    {
        public Mission_DailyLobbyInfoRequest() {}

        public override string Method { get { return "mission.general_remain"; } }
    }

	public class Mission_DailyGetRewardRequest : CasinoRequest
    {
        public Mission_DailyGetRewardRequest(int id) 
        {
            SingleValue = (Json)id;
        }

        public override string Method { get { return "mission.general_reward"; } }
    }

	public class OnlineAward_DataRequest : CasinoRequest
    {
        public OnlineAward_DataRequest() {}

        public override string Method { get { return "online_award.data"; } }
    }
	
	public class OnlineAward_GetRequest : CasinoRequest
    {
        public OnlineAward_GetRequest() {}

        public override string Method { get { return "online_award.get"; } }
    }

	public class Popularize_InfoRequest : CasinoRequest
    {
        public Popularize_InfoRequest() {}

        public override string Method { get { return "popularize.info"; } }
    }

	public class Popularize_DataPageRequest : CasinoRequest
    {
        public Popularize_DataPageRequest() {}

        public override string Method { get { return "popularize.data_page"; } }
    }

	public class Popularize_DataRequest : CasinoRequest
    {
        /// <summary>
        /// The page number is the single value; Popularize_DataPageRequest sends no argument.
        /// </summary>
        public Popularize_DataRequest(int page) 
        {
            SingleValue = (Json)page;
        }

        public override string Method { get { return "popularize.data"; } }
    }
	
	public class Popularize_GetPointRequest : CasinoRequest
    {
        public Popularize_GetPointRequest() {}

        public override string Method { get { return "popularize.get_point"; } }
    }

	public class Popularize_InputCodeRequest : CasinoRequest
    {
        public Popularize_InputCodeRequest(string code) 
        {
            // The code string is sent unchanged as the single value.
            SingleValue = (Json)code;
        }

        public override string Method { get { return "popularize.input_code"; } }
    }
	
	/// <summary>
	/// Maps to popularize.counter, a method string that differs from the class name.
	/// </summary>
	public class Popularize_PromoParticipationRequest : CasinoRequest
    {
        public Popularize_PromoParticipationRequest() {}

        public override string Method { get { return "popularize.counter"; } }
    }
	
	public class Popularize_GetBonusListRequest : CasinoRequest
    {
        public Popularize_GetBonusListRequest() {}

        public override string Method { get { return "popularize.bonus_list"; } }
    }
	
	public class Profile_NameRequest : CasinoRequest
    {
        public Profile_NameRequest(string str) 
        {
            // Backslashes are doubled before sending, so a name typed as a\b goes out as a\\b; a
            // null str throws when Replace is called.
            SingleValue = (Json)str.Replace("\\", "\\\\");
        }

        public override string Method { get { return "profile.name"; } }
    }
}
