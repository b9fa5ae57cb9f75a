/*
 * Central controller that persists across scenes and ties the app's startup, loading masks, screen
 * orientation, server connection and local notifications together. Awake binds the mask objects
 * and then starts every engine subsystem, and several of those subsystems call back into
 * ShowMask/HideMask. InitRpc opens the socket and subscribes OnDataReceived and
 * OnDisconnectReceived, which route server pushes by method name to game data objects or to
 * message boxes. Logout and ClearRpc undo that wiring. App pause and restore events set a flag
 * that lets a lost connection re-login quietly instead of prompting the player.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Data;
using Common.Net;
using Common.Resource;
using DG.Tweening;
using Engine;
using Engine.Ad;
using Engine.Datas;
using Engine.Effect;
using Engine.Extension;
using Engine.Facebook;
using Engine.GameDatas;
using Engine.IAP;
using Engine.Loader;
using Engine.Message;
using Engine.Resource;
using Engine.Stage;
using Engine.TableV3;
using EngineU5.DatasManagerV2;
using EngineU5.NetManagerV2;
using HeavyDutyInspector;
using UI;
using UI.RewardPanel;
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using Common.Settings.TablesV3;
using Common.Net.Internal;

public class MainControl : MonoBehaviour
{
	/// <summary>
	/// Keys for the loading overlays; each value is mapped by BindMask to a child object of this
	/// GameObject.
	/// </summary>
	public enum MaskType
	{
		Empty,
		DelayLoad,
		LoginLoad,
		InGameLoad,
		InGameLoadPortrait,
		TopBarMask
	}

	private MeshCollider meshCol;
	private SphereCollider sphereCol;
	private Avatar avatar;
	
	#region inspector
	[Comment("中央管理器Camera", CommentType.Info)]
	public Camera MainControlCamera;
	[Comment("主要資源管理器", CommentType.Info)]
	public MainSourceManager MainSourceManager;
	[Comment("系統訊息框層級", CommentType.Info)]
	public GameObject SystemMsgLayer;
	[Comment("fps物件", CommentType.Info)]
	public GameObject FpsObj;
	[Comment("橫式Mask遮罩", CommentType.Info)]
	public GameObject LandscapeMaskObj;
	[Comment("直式Mask遮罩", CommentType.Info)]
	public GameObject PortraitMaskObj;
	#endregion

	private ServerType _serverType;
	/// <summary>
	/// Filled once by BindMask; GetMask indexes it directly, so every MaskType member must have an
	/// entry.
	/// </summary>
	private Dictionary<MaskType, LoadMaskObj> _dicMask;

	/// <summary>
	/// Set by OnAppRestore when the socket was lost while away from the login stage, and read and
	/// cleared by OnDisconnectReceived.
	/// </summary>
	private bool _isAppRestore;
	private bool _isPortrait;

	/// <summary>
	/// Looked up by tag on every access rather than cached, so it always follows the canvas of the
	/// scene currently loaded.
	/// </summary>
	public static GameObject NowCanvas { get { return GameObject.FindGameObjectWithTag("MainCanvas"); } }

	/// <summary>
	/// Also resolved by tag on every access; if no object carries the tag, the lookup yields null
	/// and GetComponent throws.
	/// </summary>
	public static Camera NowCamera { get { return GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>(); } }

	/// <summary>
	/// 中央管理器Instance
	/// </summary>
	public static MainControl Instance { get; private set; }

	/// <summary>
	/// 主要資源管理器
	/// </summary>
	public static MainSourceManager SourceManager { get; private set; }

	public static GameObject ThreeDLayer { get; private set; }

	/// <summary>
	/// Only stores the flag; the screen does not change until CheckPortraitToChange is called.
	/// </summary>
	public bool IsPortrait
	{
		get { return _isPortrait; }
		set
		{
			if (_isPortrait != value)
			{
				_isPortrait = value;
			}
		}
	}

	/// <summary>
	/// Applies the stored IsPortrait flag to the device orientation, to both cameras'
	/// AutoRectifyScreen components, to the two mask objects and to the FPS label position.
	/// </summary>
	public void CheckPortraitToChange()
	{
		// 判斷到直式
		if (_isPortrait)
		{
			Screen.orientation = ScreenOrientation.Portrait;
			
			// 改變中央管理來源
			MainControlCamera.GetComponent<AutoRectifyScreen>().IsRotation = true;
			
			//改變對象管理來源
			var afterAutoRestify = NowCamera.GetComponent<AutoRectifyScreen>();
			// A scene camera whose component is an AutoRectifyScreenReverse gets the opposite
			// rotation flag from the controller camera. In portrait it is set to false, while a
			// plain AutoRectifyScreen gets true.
			afterAutoRestify.IsRotation = (afterAutoRestify.ExIsFrom(typeof(AutoRectifyScreenReverse))) ? false : true;
			
			LandscapeMaskObj.SetActive(false);
			PortraitMaskObj.SetActive(true);
			FpsObj.transform.localPosition = new Vector2(-322f, -677f);
		}

		// 橫式
		else
		{
			// Forcing LandscapeRight first and then switching to AutoRotation with both landscape
			// sides allowed leaves the device free to flip between the two landscape sides.
			Screen.orientation = ScreenOrientation.LandscapeRight;
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			Screen.orientation = ScreenOrientation.AutoRotation;
			
			// 改變中央管理來源
			MainControlCamera.GetComponent<AutoRectifyScreen>().IsRotation = false;

			//改變對象管理來源
			var afterAutoRestify = NowCamera.GetComponent<AutoRectifyScreen>();
			// Mirror of the portrait branch: in landscape a reverse-type component is set to true
			// and a plain one to false.
			afterAutoRestify.IsRotation = (afterAutoRestify.ExIsFrom(typeof(AutoRectifyScreenReverse))) ? true : false;
			
			LandscapeMaskObj.SetActive(true);
			PortraitMaskObj.SetActive(false);
			FpsObj.transform.localPosition = new Vector2(-620f, -346f);
		}
	}

	/// <summary>
	/// Order matters here. BindMask must run before Initial, because Initial registers callbacks
	/// that call ShowMask/HideMask and those need the mask dictionary.
	/// </summary>
	private void Awake()
	{
		// Keeps this controller and its mask children alive through scene loads triggered by
		// StageManager.
		DontDestroyOnLoad(gameObject);

		Instance = this;
		
		this.BindMask();

		this.Initial();

		// 初始化 AppsFlyer
		this.InitAppsFlyer();
	}

	/// <summary>
	/// Each mask is found by child name; if a child is missing, Find returns null and the
	/// GetComponent call throws during Awake.
	/// </summary>
	private void BindMask()
	{
		_dicMask = new Dictionary<MaskType, LoadMaskObj>();
		_dicMask.Add(MaskType.Empty, gameObject.transform.Find("EmptyMask").GetComponent<LoadMaskObj>());
		_dicMask.Add(MaskType.DelayLoad, gameObject.transform.Find("DelayLoadMask").GetComponent<LoadMaskObj>());
		_dicMask.Add(MaskType.LoginLoad, gameObject.transform.Find("LoginLoadMask").GetComponent<LoadMaskObj>());
		_dicMask.Add(MaskType.InGameLoad, gameObject.transform.Find("InGameLoadMask_Landscape").GetComponent<LoadMaskObj>());
		_dicMask.Add(MaskType.InGameLoadPortrait, gameObject.transform.Find("InGameLoadMask_Portrait").GetComponent<LoadMaskObj>());
		_dicMask.Add(MaskType.TopBarMask, gameObject.transform.Find("TopBarMask").GetComponent<LoadMaskObj>());
	}

	public LoadMaskObj GetMask(MaskType type)
	{
		return _dicMask[type];
	}

	public void ShowMask(MaskType type = MaskType.Empty, object[] param = null)
	{
		GetMask(type).Show(param);
	}

	public void HideMask(MaskType type = MaskType.Empty, object[] param = null)
	{
		GetMask(type).Hide(param);
	}

	public void SetMaskProgress(MaskType type, int value)
	{
		GetMask(type).SetProgress(value);
	}

	public LoadMaskObj GetInGameLoadMask()
	{
		// Picks the portrait or landscape in-game mask from the current IsPortrait flag at the
		// time of the call.
		return IsPortrait ? GetMask(MaskType.InGameLoadPortrait) : GetMask(MaskType.InGameLoad);
	}

	public void ShowInGameLoadMask(params object[] param)
	{
		GetInGameLoadMask().Show(param);
	}

	/// <summary>
	/// Hides both orientation variants, so a mask shown before an orientation change is still
	/// closed.
	/// </summary>
	public void HideInGameLoadMask(object[] param = null)
	{
		GetMask(MaskType.InGameLoadPortrait).Hide(param);
		GetMask(MaskType.InGameLoad).Hide(param);
	}
	
	public void SetInGameLoadMaskProgress(int value)
	{
		GetInGameLoadMask().SetProgress(value);
	}

	/// <summary>
	/// Configures the install-attribution SDK with its key and app id, starts it, and registers the
	/// callback object name for conversion data.
	/// </summary>
	private void InitAppsFlyer()
	{
		// 此為AppsFlyer專案的 DevKey
		AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
		// [IOS] 使用App Store的第一段數字
		// [Android] 使用Application Bundle Identifier填入
		AppsFlyer.setAppID("YOUR_APPSFLYER_APP_ID");
		// 啟動 AppsFlyer
		AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
		// 安裝來源追蹤
		AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks");
	}

	/// <summary>
	/// The world-click handler is attached only while this component is enabled and removed in
	/// OnDisable, so events are never delivered to a disabled controller.
	/// </summary>
	private void OnEnable()
	{
		GlobalInputManager.OnWorldMouseUp += OnWorldMouseClicked;
    }

    private void OnDisable()
    {
	    GlobalInputManager.OnWorldMouseUp -= OnWorldMouseClicked;
    }

    /// <summary>
    /// Dispatch table for pushes from the casino server. Each method string goes to one data object
    /// or event; strings not listed are ignored. Valid messages are logged after dispatch and
    /// invalid ones only log their status.
    /// </summary>
    public void OnDataReceived(CasinoResponse result)
    {
        if (result.IsValid)
        {
	        switch (result.Method)
	        {
		        case "res.update":
			        ResourceManager.AddResourceItemsFromServer(result.Data);
			        break;
		        case "mail.list":
			        GameDatasManager.Get<MailData>().ReceiveMail(result.Data);
			        break;
		        case "friend.update":
			        GameDatasManager.Get<FriendData>().UpdateData(result.Data);
			        break;
		        case "friend.check_data":
			        GameDatasManager.Get<FriendData>().ReceiveFriendCheck(result.Data);
			        break;
		        case "slot.jp":
			        GameDatasManager.Get<SlotData>().SetJPData(result.Data);
			        break;
		        case "marquee.list":
			        GameDatasManager.Get<MarqueeData>().ReceiveMail(result.Data);
			        break;
		        case "marquee.flush":
			        GameDatasManager.Get<MarqueeData>().ClearAllMarquee();
			        break;
		        case "gift_store.exchange":
			        // The payload's "point" field is cast to int and compared against a configured
			        // threshold in OnGiftStoreExchange.
			        OnGiftStoreExchange((int)result.Data["point"]);
			        break;
		        case "announcement.lobby_update":
			        AnnouncementData.Event.DispatchCallback(UpdateAnnouncementType.Lobby, result.Data);
			        break;
		        case "mission.newbie_completed":
			        MissionData.Event.DispatchCallback(UpdateMissionType.StarterMissionComplete, true);
			        break;
		        case "mission.general_progress":
			        // Forwards the first two entries of the "p" array and the "remain" value as
			        // the progress arguments.
			        MissionData.Event.DispatchCallback(UpdateMissionType.DailyMissionUpdateProgress,
				        result.Data["p"][0], result.Data["p"][1], result.Data["remain"]);
			        break;
		        case "ftue.server":
			        // Payload is positional: entry 0 is cast to int and then to the event type,
			        // and entry 1 is the event value.
			        LogEvent.Send((ServerEventType)(int)result.Data[0], (int)result.Data[1]);
			        break;
		        case "sys.disconnect":
			        // "c" carries the disconnect code that picks the message text, and "d" is
			        // passed along as extra data.
			        OnDisconnectFromServer((int)result.Data["c"], result.Data["d"]);
			        break;
		        case "table.show_emoji":
					GameDatasManager.Get<SlotData>().TableShowEmoji(result.Data);
			        break;
		        case "table.kick":
					GameDatasManager.Get<SlotData>().TableAutoKick();
			        break;
		        case "table.other_in":
					GameDatasManager.Get<SlotData>().TableOtherIn(result.Data);
			        break;
		        case "table.other_out":
					GameDatasManager.Get<SlotData>().TableOteherOut(result.Data);
			        break;
		        case "sicbo.money_change":
					GameDatasManager.Get<SlotData>().SicboOtherChangeMoney(result.Data);
			        break;
		        case "sicbo.state":
					GameDatasManager.Get<SlotData>().SicboState(result.Data);
			        break;
		        case "sicbo.other_bet":
					GameDatasManager.Get<SlotData>().SicboOtherChip(result.Data);
			        break;
		        case "sicbo.other_cancel":
					GameDatasManager.Get<SlotData>().SicboOtherCancel(result.Data);
			        break;
		        case "sicbo.result":
					GameDatasManager.Get<SlotData>().SicboSicboResul(result.Data);
			        break;
		        case "roulette.money_change":
					GameDatasManager.Get<SlotData>().RouletteOtherChangeMoney(result.Data);
			        break;
		        case "roulette.state":
					GameDatasManager.Get<SlotData>().RouletteState(result.Data);
			        break;
		        case "roulette.other_bet":
					GameDatasManager.Get<SlotData>().RouletteOtherChip(result.Data);
			        break;
		        case "roulette.other_cancel":
					GameDatasManager.Get<SlotData>().RouletteOtherCancel(result.Data);
			        break;
		        case "roulette.result":
					GameDatasManager.Get<SlotData>().RouletteResult(result.Data);
			        break;
		        case "baccarat.money_change":
					GameDatasManager.Get<SlotData>().BaccaratOtherChangeMoney(result.Data);
			        break;
		        case "baccarat.state":
					GameDatasManager.Get<SlotData>().BaccaratState(result.Data);
			        break;
		        case "baccarat.other_bet":
					GameDatasManager.Get<SlotData>().BaccaratOtherChip(result.Data);
					break;
		        case "baccarat.other_cancel":
					GameDatasManager.Get<SlotData>().BaccaratOtherCancel(result.Data);
					break;
		        case "baccarat.result":
					GameDatasManager.Get<SlotData>().BaccaratResult(result.Data);
					break;
		        case "baccarat.init":
					GameDatasManager.Get<SlotData>().BaccaratInit(result.Data);
					break;
		        case "fish.update":
                    Casino.Fish.FishController.UpdateInfo(result.Data);
                    break;
				case "slot.bonus":
					GameDatasManager.Get<BonusStampsData>().setSlotBonus(result.Data);
					break;
				case "stamp.reload":
					// Shows a one-button message, and confirming it logs out and then logs back in
					// through the lobby path of Logout. It goes through the static Instance
					// because it runs later from the message box.
					MessageManager.AddMessage(MessageNormalData.CreateYes(CSSettingsV3.String.Get(40301), x =>
					{
						CoroutineV2.Single(Instance.Logout(SID.LobbyController)).Start(null);
					}));
					break;
		        default:
			        break;
	        }
			DebugEx.Log(string.Format("Method:{0},Data:{1}", result.Method, result.Data));
		}
        else
        {
            DebugEx.LogWarning(string.Format("Status:{0}", result.Status));
        }
    }

    /// <summary>
    /// Raised by NetManager when the socket drops. After an app restore it re-logs in silently
    /// through the lobby path; otherwise the player must confirm a message and is sent back to the
    /// login scene.
    /// </summary>
    public void OnDisconnectReceived()
    {
	    if (_isAppRestore)
	    {
		    CoroutineV2.Single(Logout(SID.LobbyController)).Start(null);
		    
		    // Cleared straight away so that only the first disconnect after a restore takes the
		    // silent path.
		    _isAppRestore = false;
	    }
	    else
	    {
		    MessageManager.AddMessage(MessageNormalData.CreateYes(DefaultString.Get(4001), x => { CoroutineV2.Single(Logout(SID.LoginController)).Start(null); }));
	    }
    }
    
    /// <summary>
    /// 點數交換送出評論
    /// </summary>
    /// <param name="point"></param>
    private void OnGiftStoreExchange(int point)
    {
        // Fixed setting 11203 is the minimum point amount; an exchange at or above it opens the
        // rating panel on the current canvas.
        if (point >= (int)CSSettingsV3.Fixed[11203].Value)
        {
            RatingRewardPanel.ShowRatingsUI(MainControl.NowCanvas);
        }
    }

	/// <summary>
	/// Maps a server disconnect code to a queued message. Codes 103 and 104 give a two-button box
	/// whose callback opens a URL, and any unlisted code is formatted into the generic text.
	/// </summary>
	private void OnDisconnectFromServer(int code, Json data)
	{
		MessageData tempMessage = null;
		switch (code)
		{
			case 101:
				tempMessage = MessageNormalData.CreateYes(DefaultString.Get(4002));
				break;
			case 102:
				tempMessage = MessageNormalData.CreateYes(DefaultString.Get(4003));
				break;
			case 103:
				tempMessage = MessageNormalData.CreateYesNo(LoginStatus.OldVersionStr, x => Application.OpenURL(Config.StorePath));
				break;
			case 104:
				tempMessage = MessageNormalData.CreateYesNo(LoginStatus.ServerMaintenanceStr, x => Application.OpenURL(LoginStatus.ServerMaintenanceGoto));
				break;
			case 105:
				tempMessage = MessageNormalData.CreateYes(DefaultString.Get(4006));
				break;
			case 106:
				tempMessage = MessageNormalData.CreateYesNo(DefaultString.Get(4007));
				break;
			default:
				tempMessage = MessageNormalData.CreateYes(string.Format(DefaultString.Get(4008), code));
				break;
		}
        
		MessageManager.AddMessage(tempMessage);
	}

    private void OnWorldMouseClicked(Vector3 worldPos)
    {
        GlobalMouseSpark.Show(transform, worldPos);
    }

	/// <summary>
	/// Drops every timer registered with this controller while the app is paused.
	/// </summary>
	private void OnAppPause()
	{
		TimerEx.RemoveTimer(this);
	}

	/// <summary>
	/// Re-evaluated on every restore: the flag ends true only if the socket is no longer connected
	/// and the current stage is not the login stage.
	/// </summary>
	private void OnAppRestore()
	{
		_isAppRestore = false;

		if (!NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.IsConnected
		    && !StageManager.GetCurrentStage().ExIsFrom(typeof(LoginController)))
		{
			_isAppRestore = true;
		}
		
		DebugEx.LogWarning("自動重登Log-Sorcket狀態!!!-->", NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.IsConnected, " 重連狀態-->", _isAppRestore);
	}

	/// <summary>
	/// Starts the engine subsystems in a fixed order. Resources come before the stage manager, data
	/// before the UI managers, and the message layer before IAP. Several subsystems receive
	/// show/hide callbacks that drive the Empty or DelayLoad masks.
	/// </summary>
	private void Initial()
	{
		Destroy(transform.ExBindComponent<Reporter>());
		Destroy(transform.ExBindComponent<ReporterMessageReceiver>());

		FpsObj.SetActive(false);
		LoaderManager.IsLocation = false;
		WWWMgr.IsLocation = false;

		Application.targetFrameRate = Config.GameFps;
		Screen.sleepTimeout = Config.SleepTimeOut;
		Input.multiTouchEnabled = false;

		ApplicationEx.Init();
		ApplicationEx.OnAppPause += OnAppPause;
		ApplicationEx.OnAppRestore += OnAppRestore;

		CSResource.ExInitialize();
		const string uiRootObjName = "Canvas";
		// Stage id to scene name map handed to StageManager; a stage missing here has no scene to
		// load.
		var dictSceneName = new Dictionary<SID, string>();
		dictSceneName.Add(SID.LoginController, "Login");
		dictSceneName.Add(SID.LobbyController, "Lobby");
		dictSceneName.Add(SID.SlotController, "Slot3D");
		dictSceneName.Add(SID.FishController, "Fish");
        dictSceneName.Add(SID.DiceController, "Dice");
		dictSceneName.Add(SID.CardController, "Card");
		dictSceneName.Add(SID.RouletteController, "Roulette");
		dictSceneName.Add(SID.SlotPortraitController, "SlotPortrait");
		// StageManager reports busy as true or false, and the Empty mask blocks input while it is
		// true.
		StageManager.Initialize(uiRootObjName, dictSceneName, x =>
		{
			if (x)
			{
				ShowMask(MaskType.Empty);
			}
			else
			{
				HideMask(MaskType.Empty);
			}
		});

		CSDatas.ExInitialize();
		DatasManager.Initialize();

		UIManager.Instance.Initialize(
			x =>
			{
				if (x)
				{
					ShowMask(MaskType.DelayLoad);
				}
				else
				{
					HideMask(MaskType.DelayLoad);
				}
			},
			x =>
			{
				if (x)
				{
					ShowMask(MaskType.Empty);
				}
				else
				{
					HideMask(MaskType.Empty);
				}
			});
		
		UIManagerV2.Instance.Initialize(
			x =>
			{
				if (x)
				{
					ShowMask(MaskType.DelayLoad);
				}
				else
				{
					HideMask(MaskType.DelayLoad);
				}
			},
			x =>
			{
				if (x)
				{
					ShowMask(MaskType.Empty);
				}
				else
				{
					HideMask(MaskType.Empty);
				}
			});

		CSMessage.ExInitialize(SystemMsgLayer);
		
		DebugEx.Log("遊戲內儲值管理初始化");

		IAPManager.Initialize(new CSIAPGameHandler(), false);

		SourceManager = gameObject.ExAddChild(MainSourceManager.gameObject).GetComponent<MainSourceManager>();

		ThreeDLayer = EffectManager.Instance.gameObject;

		//推撥業定初始
		LocalNotificationManager.Init();
		LocalNotificationManager.SetNotificationsBeforeAppPause += SetNotification;
		
		// The patch path is passed as a delegate, so the server type is read from LoginData when a
		// path is needed rather than at startup, before login has set it.
		LoaderManager.Initialize(() => Config.PatchPath(GameDatasManager.Get<LoginData>().ServerType));
		
		AssetMgr.Init();
		WWWMgr.Init(() => Config.PatchPath(GameDatasManager.Get<LoginData>().ServerType));
		
		// Table loading fills the 5 to 50 part of the login bar. For example, progress 0.5 gives 5
		// + (int)22.5 = 27, and 1.0 gives 50.
		TableManager.OnLoadingProgress += x =>
		{
			SetMaskProgress(MaskType.LoginLoad, 5 + (int)(45f * x));
		};
		
		// Enables tween recycling and safe mode with verbose logging, then preallocates room for
		// 200 tweeners and 10 sequences.
		DOTween.Init(true, true, LogBehaviour.Verbose)
			.SetCapacity(200, 10);
 
		GlobalInputManager.Initialize();
		
		AdManager.Initialize(Config.AdUnitId);

		FacebookManager.Initialize(x =>
			{
				if (x)
				{
					ShowMask(MaskType.DelayLoad);
				}
				else
				{
					HideMask(MaskType.DelayLoad);
				}
			}, true);

		// Gives the screen-fitting helper the configured design resolution and the controller
		// camera's actual pixel size.
		AutoRectifyScreen.Initialize(Config.ScreenWidth, Config.ScreenHeight, MainControlCamera.pixelWidth, MainControlCamera.pixelHeight);

		Config.IosPassFlag = false;
	}

	/// <summary>
	/// Traditional Chinese and generic Chinese both map to zn_tw, Simplified Chinese maps to zn_ch,
	/// and every other system language falls back to en.
	/// </summary>
	public Language SystemLanguageToMyLanguage()
	{
		SystemLanguage tempSystemLanguage = Application.systemLanguage;
		switch (tempSystemLanguage)
		{
			case SystemLanguage.ChineseTraditional:
			case SystemLanguage.Chinese:
				return Language.zn_tw;
			case SystemLanguage.ChineseSimplified:
				return Language.zn_ch;
			default:
				return Language.en;
		}
	}

	/// <summary>
	/// Options are added in enum declaration order, one per Language member handled by the switch.
	/// Selecting by (int)language relies on each option's index equalling that member's integer
	/// value.
	/// </summary>
	public void InitDropdownLanguage(Dropdown dropdownLanguage, Language language)
	{
		List<string> tempListLanguage = new List<string>();
		foreach (Language lang in System.Enum.GetValues(typeof (Language)))
		{
			switch (lang)
			{
				case Language.zn_tw:
					tempListLanguage.Add(DefaultString.Get(1003));
					break;
				case Language.en:
					tempListLanguage.Add(DefaultString.Get(1004));
					break;
				case Language.zn_ch:
					tempListLanguage.Add(DefaultString.Get(1010));
					break;
			}
		}
		dropdownLanguage.AddOptions(tempListLanguage);
		dropdownLanguage.value = (int) language;
    }

    /// <summary>
    /// Sends the log entry selected in the Reporter window, along with the full log list, the
    /// user's nickname if set and account id. Both text fields stay empty when there is no
    /// UserData.
    /// </summary>
    IEnumerator SendBug()
    {
        if (Reporter.Instance.selectedLog != null)
        {
            string name = string.Empty;
            string id = string.Empty;
            UserData userData = GameDatasManager.Get<UserData>();
            if (userData != null)
            {
                if (!string.IsNullOrEmpty(userData.NickName))
                {
                    name = userData.NickName;
                }
                id = userData.Aid.ToString();
            }
            yield return CyrevioBugReport.SendBug(CyrevioBugReport.Project.BC,
                name,
                id,
                Reporter.Instance.selectedLog,
                Reporter.Instance.logs);

            if (string.IsNullOrEmpty(CyrevioBugReport.LastSendError))
            {
                Debug.Log(string.Format("[回報錯誤成功:{0}]", CyrevioBugReport.LastSuccessId));
            }
            else
            {
                Debug.LogWarning(string.Format("[回報錯誤失敗:{0}]", CyrevioBugReport.LastSendError));
            }
        }
        else
        {
            Debug.LogWarning("請先選擇一條記錄做回報!");
        }
    }

    /// <summary>
    /// 單次發送RPC
    /// </summary>
    /// <param name="req"></param>
    /// <returns></returns>
    public IEnumerator OnceSendRpc(CasinoRequest req)
    {
        // Opens a fresh connection and sends one request; the connection is closed again only if
        // it was established.
        yield return CoroutineV2.Single(InitRpc()).Start(null);
        if(NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.IsConnected)
        {
            yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(req);
            ClearRpc();
        }
    }

    /// <summary>
    /// 初始RPC
    /// </summary>
    /// <returns></returns>
    public IEnumerator InitRpc()
    {
        // Clearing first removes any previous subscriptions, so repeated calls do not attach
        // OnDataReceived twice and handle every push twice.
        ClearRpc();

        ShowMask(MaskType.DelayLoad);

        ServerType serverType = GameDatasManager.Get<LoginData>().ServerType;
        // Host and port come from the server type chosen at login.
        CasinoConnector connector = new CasinoConnector(Config.RpcIp(serverType), Config.RpcPort(serverType));
        YieldConnectResponse conn = connector.ConnectAsync();
        yield return conn;
        if (conn.IsConnected)
        {
            NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.Initialize(connector, x =>
            {
                if (x)
                {
                    ShowMask(MaskType.DelayLoad);
                }
                else
                {
                    HideMask(MaskType.DelayLoad);
                }
            });
            NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.OnDataReceived += OnDataReceived;
            NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.OnDisconnected += OnDisconnectReceived;
        }
        else
        {
	        DebugEx.LogError(string.Format("Error:{0}, Exception:{1}", conn.Error, conn.Exception));
	        // On failure no handlers are attached, and the player gets a two-button box whose
	        // callback opens the server-closed link.
	        MessageManager.AddMessage(MessageNormalData.CreateYesNo(LoginStatus.ServerCloseStr, x => Application.OpenURL(LoginStatus.ServerCloseGoto)));
        }

        // Runs on both paths, so the DelayLoad mask shown above is always closed when the
        // coroutine ends.
        HideMask(MaskType.DelayLoad);
    }

    /// <summary>
    /// 清除RPC
    /// </summary>
    public void ClearRpc()
    {
        if (NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.IsConnected)
        {
            NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.Logout();
        }
        NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.OnDataReceived -= OnDataReceived;
        NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.OnDisconnected -= OnDisconnectReceived;
    }

    /// <summary>
    /// Tears down the session: drops the socket, forces landscape, swaps to the login scene behind
    /// the LoginLoad mask, then wipes game data and settings and signs out of Facebook.
    /// </summary>
    public IEnumerator Logout(SID sid = SID.LoginController, object[] param = null)
    {
	    ClearRpc();

        IsPortrait = false;
        CheckPortraitToChange();

        // 轉一圈才離開
        ShowMask(MaskType.LoginLoad);
        SetMaskProgress(MaskType.LoginLoad, 0);
	    
        // 進入Login的Scene
        yield return CoroutineV2.Single(LoginController.ChangeScene()).Start(null);

        GameDatasManager.Clear();
        GameSettings.Reset();
        CSSettingsV3.Reset();

	    if (FacebookManager.IsLoggedIn)
	    {
		    FacebookManager.Logout();
	    }

	    // The lobby path re-logs in automatically with the cached guest account, which is how
	    // OnDisconnectReceived and the stamp reload return the player to the lobby. Without a
	    // cached account the player stays on the login scene.
	    if (sid == SID.LobbyController)
	    {
		    var loginStage = StageManager.GetCurrentStage();
		    string account;
		    string password;
		    if (loginStage.ExIsFrom(typeof(LoginController)) && LoginData.IsCacheAccount(out account, out password))
		    {
			    yield return CoroutineV2.Single(((LoginController) loginStage).OnLogin(LoginPlatform.Guest, account, password, true)).Start(null);
		    }
	    }

	    SetMaskProgress(MaskType.LoginLoad, 100);
	    // Holds the full bar on screen for half a second before hiding it.
	    yield return new WaitForSeconds(0.5f);
	    
	    HideMask(MaskType.LoginLoad);
    }

    public IEnumerator OnResourceFail(NetBaseControl.NetFailResult failResult)
    {
        return null;
    }
    
    public IEnumerator InitialReportInfo()
    {
        yield break;
    }
    
    public IEnumerator GetBuildingInfo()
    {
        yield break;
    }

    public static void OnBackToLogin()
    {
        CoroutineV2.StartCoroutine(BackToLogin());
    }

    private static IEnumerator BackToLogin()
    {
        return null;
    }

    private void CheckAndShowAchieveComplete(object[] param)
    {
    }

    /// <summary>
    /// 推播設定(會在暫停的時候保存Local推播)
    /// </summary>
    private void SetNotification()
    {
	    if (LoginData.IsLoggedIn && TableManager.IsLoaded)
	    {
		    foreach (var value in CSSettingsV3.Notification.Rows)
		    {
			    var time = 0;
			    switch ((NotificationTable.Type) value.Type)
			    {
				    case NotificationTable.Type.WheelAward:
					    time = GameDatasManager.Get<WheelAwardData>().Time;
						// Non-full members skip this row entirely; the continue bypasses both the
						// immediate and the daily scheduling below.
						if (!GameDatasManager.Get<LoginData>().IsFullMember) // 必須是Full會員
						{
							continue;
						}
						break;
				    case NotificationTable.Type.HourAward:
						time = GameDatasManager.Get<HourAwardData>().Time;
						break;
				    case NotificationTable.Type.HourAward_Payment:
						time = GameDatasManager.Get<HourAwardData_Payment>().Time;
					    break;
				}


			    // 立刻
			    if ((value.Immediate > 0) && (time > 0))
			    {
				    LocalNotificationManager.ScheduleLocalNotification(value.GetTitle(true), value.GetContent(true), time);
			    }

			    // 單日
			    if ((value.Timing != null) && (value.Timing.Count == 3))
			    {
					var hour = (int)value.Timing[0];
					var minute = (int)value.Timing[1];
					var repeat = (int)value.Timing[2];
					var dtNow = System.DateTime.Now;

					var dtTiming = dtNow;
					// The slot is today only if the current time is strictly before hour:minute;
					// at exactly that minute or later it moves to tomorrow. For example, at 14:30
					// a 09:00 slot falls on the next day.
					if ((dtNow.Hour < hour) || ((dtNow.Hour == hour) && (dtNow.Minute < minute)))
					{
						dtTiming = new System.DateTime(dtNow.Year, dtNow.Month, dtNow.Day, hour, minute, 0);
					}
					else
					{
						var dtNext = dtNow.AddDays(1);
						dtTiming = new System.DateTime(dtNext.Year, dtNext.Month, dtNext.Day, hour, minute, 0);
					}

				    // Seconds from now until the slot, counted from the full current time. At
				    // 14:30:00 with a 09:00 slot this is 66600.
				    var start = (System.TimeSpan.FromTicks(dtTiming.Ticks - dtNow.Ticks)).TotalSeconds;

				    for (var i=0; i<repeat; ++i)
				    {
						// Each repeat is one more day later. With start 66600 and repeat 3 the
						// offsets are 66600, 153000 and 239400.
						var tempTiming = (int) start + ((i * 86400));
						if (tempTiming > 0)
						{
							// The flag passed to the title and content lookups is true when the
							// award timer is no later than that notification's offset.
							var show = (time <= tempTiming);
							var title = value.GetTitle(show);
							var content = value.GetContent(show);
							LocalNotificationManager.ScheduleLocalNotification(title, content, tempTiming);
						}
				    }
			    }
		    }
	    }
    }
    
    /// <summary>
    /// Requests resource updates over the existing connection and adds the returned items; an
    /// invalid response shows a network error with the request method and status.
    /// </summary>
    public static IEnumerator GetResources(params object[] message)
    {
	    Res_UpdateRequest request = new Res_UpdateRequest(message);
	    yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
	    CasinoResponse data = request.Result;
	    if (data.IsValid)
	    {
		    ResourceManager.AddResourceItemsFromServer(data.Data);
	    }
	    else
	    {
		CSMessage.NetError(request.Method, data.Status);
	    }
    }
}
