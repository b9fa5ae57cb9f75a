/*
 * Wraps the Facebook Unity SDK for the game. Static helpers forward Graph API calls and app
 * events, and coroutine flows drive login, friend-list update and friend invites through request
 * objects that each wait on an SDK callback. Each flow keeps its state in a request object
 * (LoginReq, UpdateFriendReq, InviteReq): its Type picks the next step in a Run overload, and its
 * Exit or Result records the outcome for the caller to read once the coroutine ends. Initialize
 * must run first, since it stores the mask callback that Login and UpdateFriend toggle around
 * their work and creates the UserData that login fills. Profile pictures are downloaded per user
 * id and kept in the small shared FacebookPictureCache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Engine.Loader;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Engine.Facebook
{
	/// <summary>
	///     FB登入
	/// </summary>
	public class FacebookManager
	{
		/// <summary>
		/// FB每頁最大資料取得數
		/// </summary>
		public const int FB_ONE_PAGE_AREA_LIMIT = 500;

		/// <summary>
		/// Compared with error_subcode in the failure branch of OnOwnInfo; a match only adds a log
		/// line, and the result stays FailOwnInfo.
		/// </summary>
		private const int FBOAuthExecptionCode = 458;

		private const string _tokenId = "access_token";

		/// <summary>
		/// Null until Initialize runs, replaced by each Initialize call, and filled with email and
		/// name by OnOwnInfo on success.
		/// </summary>
		public static FBUserData UserData;

		/// <summary>
		/// Set by Initialize and called through OnMask with true when a login or friend update
		/// starts and false when it ends.
		/// </summary>
		private static Action<bool> _defaultMask;

		public static string AppID
		{
			get { return FB.AppId; }
		}

		public static bool IsLoggedIn
		{
			get { return FB.IsLoggedIn; }
		}

		public static string CurrentAccessToken
		{
			// Gives an empty string rather than null when the SDK holds no token.
			get { return AccessToken.CurrentAccessToken == null ? string.Empty : AccessToken.CurrentAccessToken.TokenString; }
		}

		#region initialization 流程

		/// <summary>
		/// Stores the mask and resets UserData on every call. Only when isLunch is set does it
		/// activate the app: right away if the SDK is already initialized, otherwise from the Init
		/// completion callback, so ActivateApp never runs before Init finishes.
		/// </summary>
		public static void Initialize(Action<bool> defaultMask, bool isLunch = false)
		{
			_defaultMask = defaultMask;
			UserData = new FBUserData();
			if (isLunch)
			{
				if (FB.IsInitialized)
				{
					FB.ActivateApp();
				}
				else
				{
					InitDelegate initInvoke = ()  => FB.ActivateApp();
					FB.Init(initInvoke, null, null);
				}
			}
		}

		/// <summary>
		/// The null check lets the flows run with no mask registered.
		/// </summary>
		private static void OnMask(bool value)
		{
			if (_defaultMask != null)
			{
				_defaultMask(value);
			}
		}

		#endregion

		#region FB API

		/// <summary>
		/// 取得玩家在Facebook上的個人資料.
		/// </summary>
		/// <param name="query">Graph API路徑</param>
		/// <param name="method">HTTP取資料方式</param>
		/// <param name="callback">接回溯傳的Facebook.Unity.IResult資料型態函數</param>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, Dictionary<string, string> formData = null)
		{
			DebugEx.Log("FacebookManager.API query:" + query);
			FB.API(query, method, callback, formData);
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			FB.LogAppEvent(logEvent, valueToSum, parameters);
		}

		#endregion

		#region 流程 Method

		/// <summary>
		/// 登出 不用管理的狀態邏輯
		/// </summary>
		public static void Logout()
		{
			FB.LogOut();
		}

		/// <summary>
		/// Gets the user picture(sns head).
		/// </summary>
		/// <param name="fbid">Fbid.</param>
		/// <param name="image">Image.</param>
		/// <param name="height">Height.</param>
		/// <param name="width">Width.</param>
		/// <param name="callback">Callback.</param>
		public static void GetUserPicture(string fbid, RawImage image, int height, int width, Action<string, RawImage, Texture2D> callback)
		{
			// Stops coroutines started with this image as their key, so an earlier download aimed
			// at the same RawImage cannot call back after this request.
			CoroutineV2.StopCoroutinesBy(image);
            // A cache hit answers synchronously and skips the download; the callback still
            // receives the image so the caller can assign the texture.
            var texturedCache = FacebookPictureCache.GetFbHeadTexture(fbid);
            if (texturedCache != null)
            {
                if (callback != null) callback(fbid, image, texturedCache);
                return;
            }
			// The size in the URL comes from the caller, but the cache key is only fbid, so a
			// later call asking for another size still receives the cached texture.
			var path = "http://graph.facebook.com/" + fbid + "/picture?height=" + height + "&width=" + width;
			var request = new LoadRequest(LoadType.Download, path);
			CoroutineV2.Single(LoadUserPicture(request, path, fbid, image, callback)).Start(image);
		}

		private static IEnumerator LoadUserPicture(LoadRequest request, string path, string fbid, RawImage image, Action<string, RawImage, Texture2D> callback)
		{
            // Hidden while loading; this coroutine never re-enables it, so showing it again is
            // left to the callback.
            image.enabled = false;
			var wwwReq = new WWWRequest(path, null);
			yield return wwwReq.Start();
			request.Data = wwwReq.Data;
			// On a failed download (null data) the callback still receives this blank texture, and
			// nothing is cached.
			var texture = new Texture2D(50, 50);
			if (request.Data != null)
            {
				request.Data.LoadImageIntoTexture(texture);
                FacebookPictureCache.AddSmallPic(fbid, texture);
			}
			if (callback != null) callback(fbid, image, texture);
		}

		#endregion

		#region 登入流程

		/// <summary>
		/// Outcome left in LoginReq.Result; the nonzero values tell which step stopped the flow and
		/// whether the user cancelled or it failed.
		/// </summary>
		public enum LoginStateResult
		{
			Complete = 0,
			Success = Complete,
			Error = Complete, // 舊名 (RegisterFacebook): 臉書登入完成, 接著詢問綁定
			CancelLogin = 11,
			FailLogin = 12,
			CancelOwnInfo = 13,
			FailOwnInfo = 14
		}

		public enum LoginStateType
		{
			Login,
			OwnInfo
		}

		/// <summary>
		/// State of one login run. Type is the step that Run dispatches next, Scope holds the
		/// permissions passed to FBLoginRequest (null means its default list), and Result is the
		/// outcome set by Exit.
		/// </summary>
		public class LoginReq
		{
			public LoginReq(List<string> scope = null)
			{
				Type = LoginStateType.Login;
				Scope = scope;
			}

			public LoginStateType Type { get; private set; }
			public LoginStateResult Result { get; private set; }
			public List<string> Scope { get; private set; }

			public LoginReq To(LoginStateType type)
			{
				Type = type;
				return this;
			}

			public void Exit(LoginStateResult result)
			{
				Result = result;
			}
		}

		/// <summary>
		/// Shows the mask, logs out any current session and polls every half second until the SDK
		/// reports logged out, so the login below starts from a fresh session. It then runs the
		/// step chain and hides the mask; read req.Result after this coroutine finishes.
		/// </summary>
		public static IEnumerator Login(LoginReq req)
		{
			OnMask(true);
			if (FB.IsLoggedIn)
			{
				FB.LogOut();
				while (FB.IsLoggedIn)
				{
					yield return new WaitForSeconds(0.5f);
				}
			}
			yield return CoroutineV2.Single(Run(req)).Start();
			OnMask(false);
		}

		/// <summary>
		/// Dispatches on req.Type. Each step moves on by setting a new Type and calling Run again,
		/// which gives the chain Login then OwnInfo.
		/// </summary>
		private static IEnumerator Run(LoginReq req)
		{
			switch (req.Type)
			{
				case LoginStateType.Login:
					return OnLogin(req);
				case LoginStateType.OwnInfo:
					return OnOwnInfo(req);
				default:
					DebugEx.LogWarning("沒有實做對應的FB登入流程: ", req.Type);
					return new EmptyRoutine();
			}
		}

		/// <summary>
		/// Only a successful SDK login moves on to OwnInfo; a cancel or a failure ends the flow
		/// with its own result.
		/// </summary>
		private static IEnumerator OnLogin(LoginReq req)
		{
			var loginRequest = new FBLoginRequest();
			yield return CoroutineV2.Single(loginRequest.Send(req.Scope)).Start();
			if (loginRequest.SuccessResult == FBResultType.SUCCESS)
			{
				DebugEx.Log("FB登入成功");
				yield return CoroutineV2.Single(Run(req.To(LoginStateType.OwnInfo))).Start();
			}
			else if (loginRequest.SuccessResult == FBResultType.CANCEL)
			{
				DebugEx.Log("FB登入取消");
				req.Exit(LoginStateResult.CancelLogin);
			}
			else
			{
				DebugEx.Log(string.Format("FB登入失敗: [Error: {0}]", loginRequest.Error));
				req.Exit(LoginStateResult.FailLogin);
			}
		}

		/// <summary>
		/// On success copies email and name into UserData; either one is an empty string when the
		/// Graph response lacks that field.
		/// </summary>
		private static IEnumerator OnOwnInfo(LoginReq req)
		{
			var infoRequest = new FBOwnInfoRequest();
			yield return CoroutineV2.Single(infoRequest.Send()).Start();
			if (infoRequest.SuccessResult == FBResultType.SUCCESS)
			{
				DebugEx.Log(string.Format("FB取得玩家本身基本資料成功: [Email: {0}] [Name: {1}]", infoRequest.Email, infoRequest.Name));
				UserData.Set(infoRequest.Email, infoRequest.Name);
				req.Exit(LoginStateResult.Complete);
			}
			else
			{
				DebugEx.Log(string.Format("FB取得玩家本身基本資料失敗: ", infoRequest.Error));
				var error = infoRequest.Error;
				if (error.ContainsKey("error_subcode") && (int)error["error_subcode"] == FBOAuthExecptionCode)
				{
					DebugEx.Log("用戶已解除應用程式授權");
				}
				req.Exit(LoginStateResult.FailOwnInfo);
			}
		}

		#endregion

		#region 好友列表

		//取得好友同使用app流程
		public enum UpdateFriendStateType
		{
			/// <summary>
			/// Steps run in this order. GetFriend and CheckFriendPage repeat until enough ids are
			/// collected or no page indices remain.
			/// </summary>
			GetFriendNum,
			ReadyGetFriend,
			GetFriend,
			CheckFriendPage
		}

		/// <summary>
		/// NoUpdate means the count of friends using the app equals the count the caller passed in,
		/// so no pages were fetched.
		/// </summary>
		public enum UpdateFriendResult
		{
			Complete = 0,
			OK = Complete,
			NoUpdate = 11,
			NoFriend = 12,
			Fail = 13
		}

		public enum InviteResult
		{
			Complete = 0,
			Cancel = 11,
			Fail = 12
		}

		/// <summary>
		/// The caller passes the friend count it last stored, and a changed count overwrites
		/// FriendCount. FriendName collects the ids read from the pages; read Result after
		/// UpdateFriend ends.
		/// </summary>
		public class UpdateFriendReq
		{
			public UpdateFriendReq(int currentFriendCount)
			{
				Type = UpdateFriendStateType.GetFriendNum;
				FriendCount = currentFriendCount;
				PageIndexs = new List<int>();
				FriendName = new List<string>();
			}

			public UpdateFriendStateType Type { get; private set; }
			public UpdateFriendResult Result { get; private set; }
			public int FriendCount { get; set; }
			public List<int> PageIndexs { get; set; }
			public List<string> FriendName { get; set; }

			public UpdateFriendReq To(UpdateFriendStateType type)
			{
				Type = type;
				return this;
			}

			public void Exit(UpdateFriendResult result)
			{
				Result = result;
			}
		}

		/// <summary>
		/// Mask on, step chain and mask off run one after another as a serial coroutine, so the
		/// mask also clears when a step exits early with NoFriend, NoUpdate or Fail.
		/// </summary>
		public static IEnumerator UpdateFriend(UpdateFriendReq req)
		{
			yield return CoroutineV2.Serial(
				CoroutineV2.Action(() => OnMask(true)),
				Run(req),
				CoroutineV2.Action(() => OnMask(false))
				).Start();
		}

		private static IEnumerator Run(UpdateFriendReq req)
		{
			switch (req.Type)
			{
				case UpdateFriendStateType.GetFriendNum:
					return OnGetFriendNum(req);
				case UpdateFriendStateType.ReadyGetFriend:
					return OnReadyGetFriend(req);
				case UpdateFriendStateType.GetFriend:
					return OnGetFriend(req);
				case UpdateFriendStateType.CheckFriendPage:
					return OnCheckFriendPage(req);
				default:
					return null;
			}
		}

		#region 1.取得好友數量

		/// <summary>
		/// Compares the number of friends using the app with req.FriendCount. Zero ends with
		/// NoFriend and an equal count ends with NoUpdate; only a different count is stored, and
		/// the flow goes on to fetch pages.
		/// </summary>
		private static IEnumerator OnGetFriendNum(UpdateFriendReq req)
		{
			var infoRequest = new FBFriendInfoRequest();
			yield return CoroutineV2.Single(infoRequest.Send()).Start();
			if (infoRequest.SuccessResult == FBResultType.SUCCESS)
			{
				if (infoRequest.FriendUsingAppCount == 0)
				{
					DebugEx.Log("沒有好友使用APP");
					req.Exit(UpdateFriendResult.NoFriend);
					yield break;
				}
				else if (infoRequest.FriendUsingAppCount != req.FriendCount)
				{
					DebugEx.Log("好友總數不同，表示有新的好友名單，要更新");
					//存取並重新取得總朋友名單
					req.FriendCount = infoRequest.FriendUsingAppCount;
					yield return CoroutineV2.Single(Run(req.To(UpdateFriendStateType.ReadyGetFriend))).Start();
					yield break;
				}
				else
				{
					DebugEx.Log("好友總數相同");
					req.Exit(UpdateFriendResult.NoUpdate);
					yield break;
				}
			}
			else
			{
				DebugEx.Log("取得好友數量錯誤");
				req.Exit(UpdateFriendResult.Fail);
			}
		}

		#endregion

		#region 2.取得頁碼，乘以取得值等於取得好友數量

		/// <summary>
		/// Holds no yield, so it acts as an ordinary method: the page list is built the moment Run
		/// calls it, and it returns the GetFriend enumerator. The page count is the ceiling of
		/// FriendCount / 500, e.g. 1000 gives 2 pages (0, 1) and 1001 gives 3 (0, 1, 2).
		/// </summary>
		private static IEnumerator OnReadyGetFriend(UpdateFriendReq req)
		{
			var pageIndexsCount = 0;
			if (req.FriendCount != 0 && req.FriendCount % FB_ONE_PAGE_AREA_LIMIT == 0)
			{
				pageIndexsCount = req.FriendCount / FB_ONE_PAGE_AREA_LIMIT;
			}
			else
			{
				pageIndexsCount = req.FriendCount / FB_ONE_PAGE_AREA_LIMIT + 1;
			}

			// Indices are appended without clearing first, so the list has to start empty, as the
			// constructor leaves it.
			for (var i = 0; i < pageIndexsCount; i++)
			{
				req.PageIndexs.Add(i);
			}
			return Run(req.To(UpdateFriendStateType.GetFriend));
		}

		#endregion

		#region 3.依照頁碼取得友友資訊

		private static IEnumerator OnGetFriend(UpdateFriendReq req)
		{
			// Picks a remaining page index at random and removes it from PageIndexs, so each index
			// is requested at most once.
			var currentPageIndex = req.PageIndexs.ExRemoveAt(RandomEx.GetInt(0, req.PageIndexs.Count));
			DebugEx.Log(string.Format("準備取得朋友指定資料: 第{0}頁取{1}個好友", currentPageIndex, FB_ONE_PAGE_AREA_LIMIT));

			var friendRequest = new FBPreciseFriendRequest();
			yield return CoroutineV2.Single(friendRequest.Send(currentPageIndex, FB_ONE_PAGE_AREA_LIMIT)).Start();
			if (friendRequest.SuccessResult == FBResultType.SUCCESS)
			{
				// The SDK's data entry is parsed with the project's Json type, and FriendName
				// receives the id field of each element.
				var result = Json.Parse(friendRequest.Result.ResultDictionary["data"]);
				DebugEx.Log("取得朋友指定資料: ", result.ToString());

                foreach (var data in result)
                {
                    req.FriendName.Add((string)data.Value["id"]);
                }
                yield return CoroutineV2.Single(Run(req.To(UpdateFriendStateType.CheckFriendPage))).Start();
                yield break;
			}
			else
			{
				DebugEx.Log("取得好友資料錯誤");
				req.Exit(UpdateFriendResult.Fail);
			}
		}

		#endregion

		#region 4.確認page內筆數

		/// <summary>
		/// Also has no yield. It keeps fetching random pages while fewer than 500 ids are held and
		/// pages remain. For example, with 3 pages, a first page that returns 500 ids ends the flow
		/// with Complete at once, leaving two pages unread.
		/// </summary>
		private static IEnumerator OnCheckFriendPage(UpdateFriendReq req)
		{
			if (req.FriendName.Count < FB_ONE_PAGE_AREA_LIMIT && req.PageIndexs.Count > 0)
			{
				return Run(req.To(UpdateFriendStateType.GetFriend));
			}
			else
			{
				req.Exit(UpdateFriendResult.Complete);
				return new EmptyRoutine();
			}
		}

		#endregion

		#endregion

		#region 邀請好友

		/// <summary>
		/// Carries the dialog texts into FBInviteFriendRequest and receives the outcome in Result
		/// once the dialog reports back.
		/// </summary>
		public class InviteReq
		{
			public InviteReq(string title, string msg, string content)
			{
				Title = title;
				Msg = msg;
				Content = content;
			}

			public InviteResult Result { get; set; }
			public string Title { get; private set; }
			public string Msg { get; private set; }
			public string Content { get; private set; }
		}

		/// <summary>
		/// Not a coroutine: it starts OnInvite and returns at once. When the SDK is not yet
		/// initialized the start is deferred to the Init callback, so Result can only be read
		/// later.
		/// </summary>
		public static void Run(InviteReq req)
		{
			if (!FB.IsInitialized)
			{
				FB.Init(() => CoroutineV2.Single(OnInvite(req)).Start(), null, null);
			}
			else
			{
				CoroutineV2.Single(OnInvite(req)).Start();
			}
		}

		private static IEnumerator OnInvite(InviteReq req)
		{
			var inviteRequest = new FBInviteFriendRequest();
			yield return CoroutineV2.Single(inviteRequest.Send(req.Title, req.Msg, req.Content)).Start();
			// Maps SUCCESS, CANCEL and ERROR to Complete, Cancel and Fail.
			switch (inviteRequest.SuccessResult)
			{
				case FBResultType.SUCCESS:
					req.Result = InviteResult.Complete;
					break;
				case FBResultType.CANCEL:
					req.Result = InviteResult.Cancel;
					break;
				case FBResultType.ERROR:
					req.Result = InviteResult.Fail;
					break;
			}
		}

		#endregion
	}
	/// <summary>
	/// Holds at most 25 downloaded head pictures, keyed by Facebook id and kept in insertion order;
	/// when an add pushes the count past 25, the oldest entry is dropped.
	/// </summary>
	internal class FacebookPictureCache
	{
		#region Single

        /// <summary>
        /// Created on first use together with its list, so the static methods always find a list.
        /// </summary>
        private static FacebookPictureCache _instance;
        public static FacebookPictureCache Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FacebookPictureCache();
                    _instance._picCacheQueue = new List<PictureData>();
                }
                return _instance;
            }
        }

		#endregion
        #region PictureData
        internal class PictureData
        {
            public PictureData(string id, Texture2D texture)
            {
                ID = id;
                Texture = texture;
            }
            public string ID
            {
                get;
                set;
            }
            public Texture2D Texture
            {
                get;
                set;
            }
        }
        #endregion

        private List<PictureData> _picCacheQueue;

		private const int CACHE_PIC_MAX = 25;

		public static void AddSmallPic(string fbid, Texture2D texture)
        {
            // An existing id has its texture replaced in place without changing its position, so a
            // refreshed picture can still be the first one evicted.
            var findUserData = Instance._picCacheQueue.Where(x => x.ID == fbid).ToList();
            if (findUserData.Count() == 1)
            {
                findUserData[0].Texture = texture;
            }
            else
            {
                Instance._picCacheQueue.Add(new FacebookPictureCache.PictureData(fbid, texture));
            }

            // Eviction follows insertion order, not last use: the 26th distinct id removes the
            // entry at index 0.
            if(Instance._picCacheQueue.Count > CACHE_PIC_MAX)
            {
                Instance._picCacheQueue.RemoveAt(0);
            }
		}

        /// <summary>
        /// Returns null on a miss, which GetUserPicture takes as the signal to download.
        /// </summary>
        public static Texture2D GetFbHeadTexture(string fbid)
        {
            var findUserData = Instance._picCacheQueue.Where(x => x.ID == fbid).ToList();
            if (findUserData.Count() == 1)
            {
                return findUserData[0].Texture;
            }
            return null;
        }
	}
}
