/*
 * Runs the game's login screen as a stage and takes the player from launch to the lobby. Awake
 * builds the shared main canvas and may log in straight away with a cached account. Otherwise
 * AwakeStage fetches the submit flag and server status, then shows the login buttons. Each button
 * starts a coroutine for its route: guest account creation, cached-account play, Facebook, phone,
 * or typed credentials. The Facebook and phone routes are small state machines: a request object
 * carries a state, and an overloaded Run dispatches on it. Every successful route ends in OnLogin,
 * which caches the login data, loads settings, tables and game data behind a progress mask, and
 * then changes to the lobby scene.
 */
using DG.Tweening;
using Engine.Facebook;
using Engine.IAP;
using Engine.Loader;
using Engine.Message;
using Engine.Stage;
using Engine.TableV3;
using EngineU5.DatasManagerV2;
using EngineU5.NetManagerV2;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stage controller for the login scene, driven through the BaseStage overrides AwakeStage and
/// HideStage and through public OnClick_ and OnResultMessage_ handlers wired from the UI.
/// </summary>
public class LoginController : BaseStage
{

    #region 參數

    #region Prefab

    /// <summary>
    /// Label that InitialVersion fills with "v" plus Config.Version, for example "v1.2.3".
    /// </summary>
    [HeavyDutyInspector.Comment("版號", HeavyDutyInspector.CommentType.Info)]
    public Text UIVersion;

    /// <summary>
    /// Language dropdown filled by InitialLanguage; OnClick_SwatchLanguage casts its selected index
    /// straight to Language, so option order must match the enum order.
    /// </summary>
    [HeavyDutyInspector.Comment("語言選單", HeavyDutyInspector.CommentType.Info)]
    public Dropdown Dropdown_Language;

    /// <summary>
    /// Parent object that receives an instance of the background prefab loaded from BgPath in
    /// AwakeStage.
    /// </summary>
    [HeavyDutyInspector.Comment("拿來放底圖的容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject LogoBgCongent;

    /// <summary>
    /// BtnGuest and BtnPlayNow are toggled as a pair by InitialButton, so exactly one of them is
    /// active: play-now when an account is cached, guest otherwise.
    /// </summary>
    [HeavyDutyInspector.Comment("訪客鈕", HeavyDutyInspector.CommentType.Info)]
    public GameObject BtnGuest;

    [HeavyDutyInspector.Comment("立刻玩鈕", HeavyDutyInspector.CommentType.Info)]
    public GameObject BtnPlayNow;

    /// <summary>
    /// Phone reward banner; Awake hides it, and InitialPhoneAward shows it only while the
    /// phone-register pref is not "1".
    /// </summary>
    [HeavyDutyInspector.Comment("手機獎勵訊息", HeavyDutyInspector.CommentType.Info)]
    public GameObject PhoneAwardObj;

    /// <summary>
    /// Container of all login buttons, kept inactive while AwakeStage is loading so no login can
    /// start before the submit and status files are read.
    /// </summary>
    [HeavyDutyInspector.Comment("登入按鈕集合", HeavyDutyInspector.CommentType.Info)]
    public GameObject LoginBtnsObj;

    #endregion

    /// <summary>
    /// Resources path of the background prefab, relative to a Resources folder, as Resources.Load
    /// expects.
    /// </summary>
    private string BgPath
    {
        get
        {
            return "Login/UI/Login_BG";
        }
    }

    #endregion

    #region UnityFunc

    /// <summary>
    /// Hides the phone reward banner first so it stays hidden until InitialPhoneAward decides. The
    /// canvas setup and the CheckImmediateLogin coroutine run only when no object named
    /// "MainCanvas" exists yet, which in practice means the first time this scene is entered.
    /// </summary>
    void Awake()
    {
        PhoneAwardObj.SetActive(false);

        if (!GameObject.Find("MainCanvas"))
        {
            GameObject obj = Resources.Load("prefabs/MainCanvas/MainCanvas") as GameObject;

            GameObject mainCanvas = Instantiate(obj);

            // The instance is renamed because Instantiate appends "(Clone)", and the
            // GameObject.Find check above looks for the exact name "MainCanvas".
            mainCanvas.name = "MainCanvas";

            mainCanvas.transform.localPosition = Vector3.zero;
            mainCanvas.transform.localScale = Vector3.one;

            // Starts the stage-entry path; without this call the stage is never made current when
            // the canvas was just created.
            CoroutineV2.Single(CheckImmediateLogin()).Start();
        }
    }

    /// <summary>
    /// Decides between automatic login and the normal login screen.
    /// </summary>
    private IEnumerator CheckImmediateLogin()
    {
        // Both flags are stored as strings, and only the exact value "1" counts as registered; a
        // missing key falls back to "0".
        bool isFBRegister = PlayerPrefs.GetString(PlayerPrefsName.IsFBRegister, "0").Equals("1");
        bool isPhoneRegister = PlayerPrefs.GetString(PlayerPrefsName.IsPhoneRegister, "0").Equals("1");  
        string account;
        string password;
        bool isCacheAccount = Common.Data.LoginData.IsCacheAccount(out account, out password);
        // Automatic login needs a cached account and at least one flag. For example, phone
        // registered with no cached account gives false, and the normal screen is shown.
        bool isImmediateLogin = (isFBRegister || isPhoneRegister) && isCacheAccount;

        if (isImmediateLogin)
        {
            // The LoginLoad mask covers the screen while the stage is being set and the login
            // runs.
            MainControl.Instance.ShowMask(MainControl.MaskType.LoginLoad);

            // Runs in series so OnLogin starts only after the stage is current. The guest platform
            // is passed even for Facebook-registered players, so the Facebook-only friend update
            // in LoadGameDatas is skipped on this path.
            yield return CoroutineV2.Serial(
                StageManager.SetCurrentStage(this),
                OnLogin(LoginPlatform.Guest, account, password)).Start();

            // 關登入loading
            MainControl.Instance.HideMask(MainControl.MaskType.LoginLoad);
        }
        else
        {
            // No cached login: only make this stage current and let the player choose a route.
            yield return CoroutineV2.Single(StageManager.SetCurrentStage(this)).Start();
        }
    }

    #endregion

    #region 進入遊戲狀態

    #region 介面狀態

    /// <summary>
    /// 初始
    /// </summary>
    public override IEnumerator AwakeStage(object[] param)
    {
        //初始化電話Award
        TableManager.OnLanguageChanged += InitialPhoneAward;
        
        // Resources.Load returns null if the path is wrong, so ExAddChild receives whatever the
        // load returned.
        GameObject logoBgPrefab = (GameObject)Resources.Load(BgPath);
        LogoBgCongent.ExAddChild(logoBgPrefab);
        // Buttons stay hidden until the submit and status files below are loaded.
        LoginBtnsObj.SetActive(false);

        InitialVersion();
        InitialButton();

        Engine.AudioV2.AudioManagerV2.Play("sounds/Common/Login_BGM", Engine.AudioV2.AudioKind.Music);

        // The order matters: LoadSubmit may switch ServerType to Submit, and LoadStatusSetting
        // then builds its patch path from that updated ServerType.
        yield return CoroutineV2.Serial(
            LoadSubmit(),
            LoadStatusSetting()).Start();

        // Called once directly here because the OnLanguageChanged subscription only covers later
        // changes.
        InitialPhoneAward(Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>().Language.ToString());
        InitialLanguage();

        LoginBtnsObj.SetActive(true);
    }

    /// <summary>
    /// 退出
    /// </summary>
    public override IEnumerator HideStage()
    {
        // Removes the handler added in AwakeStage; without it, a language change after the stage
        // is gone would still call InitialPhoneAward on this controller.
        TableManager.OnLanguageChanged -= InitialPhoneAward;

        yield break;
    }

    /// <summary>
    /// 讀取送審狀態
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadSubmit()
    {
        // Polls the submit file until it is read, and marks the build as the submitted one when
        // the file's first entry equals Config.Version.
        MainControl.Instance.ShowMask(MainControl.MaskType.DelayLoad);

        while (true)
        {
            //送審檔
            string fileName = "submit.txt";
            // In location mode the file is read from the project's _Web_ folder through a file
            // URL; otherwise it comes from the patch path of the current ServerType.
            string path = LoaderManager.IsLocation ?
            "file:///" + Application.dataPath + "/_Web_/" + fileName :
            Config.PatchPath(Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>().ServerType) + fileName;
            // Ticks are 100 ns units, so dividing by 10,000,000 gives whole seconds. The query
            // string then changes once per second, which keeps a cached copy from being reused on
            // a retry a second later.
            path += "?v=" + (DateTime.Now.Ticks / 10000000L);

            WWWRequest wwwReq = new WWWRequest(path);
            yield return wwwReq.Start();
            // Null data is treated as a failed download; the loop then shows a message and, once
            // it is dismissed, tries again with no retry limit.
            if (wwwReq.Data != null)
            {
                Json json = Json.Parse(wwwReq.Data.text);
                // Json entry 0 is cast to string and compared with the running version. If they
                // match, later requests use the Submit server type; if not, the server type is
                // left as it was.
                if (Config.Version.Equals((string)json[0]))
                {
                    Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>().ServerType = ServerType.Submit;
                }
                break;
            }

            // Waits for the player to dismiss the message, so retries are paced by the player
            // rather than running in a tight loop.
            yield return MessageManager.AddMessageAsync(
                MessageNormalData.CreateYes(DefaultString.Get(4)));
        }

        MainControl.Instance.HideMask(MainControl.MaskType.DelayLoad);
    }

    /// <summary>
    /// 進遊戲前要預先讀取的機台索引
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadPreloadMachineIndex()
    {
        // Same fetch-and-retry pattern as LoadSubmit, but it hands the parsed file to
        // PreloadControl.Initial.
        MainControl.Instance.ShowMask(MainControl.MaskType.DelayLoad);

        while (true)
        {
            //預先讀取的機台索引
            string fileName = "preload_machine_index.txt";
            string path = LoaderManager.IsLocation ?
            "file:///" + Application.dataPath + "/_Web_/" + fileName :
            Config.PatchPath(Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>().ServerType) + fileName;
            path += "?v=" + (DateTime.Now.Ticks / 10000000L);

            WWWRequest wwwReq = new WWWRequest(path);
            yield return wwwReq.Start();
            if (wwwReq.Data != null)
            {
                PreloadControl.Initial(Json.Parse(wwwReq.Data.text));
                break;
            }

            yield return MessageManager.AddMessageAsync(
                MessageNormalData.CreateYes(DefaultString.Get(4)));
        }

        MainControl.Instance.HideMask(MainControl.MaskType.DelayLoad);
    }

    /// <summary>
    /// 讀取伺服器狀態
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadStatusSetting()
    {
        // Reads login_statusV2.txt, which holds a "server" section and a "config" section, with
        // the same retry loop as LoadSubmit.
        MainControl.Instance.ShowMask(MainControl.MaskType.DelayLoad);

        while (true)
        {
            //公告檔
            string fileName = "login_statusV2.txt";
            string path = LoaderManager.IsLocation ?
            "file:///" + Application.dataPath + "/_Web_/" + fileName :
            Config.PatchPath(Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>().ServerType) + fileName;
            path += "?v=" + (DateTime.Now.Ticks / 10000000L);

            WWWRequest wwwReq = new WWWRequest(path);
            yield return wwwReq.Start();
            if (wwwReq.Data != null)
            {
                Json json = Json.Parse(wwwReq.Data.text);

                LoginStatus.SetData(json["server"]);

                // Config is set before the IsNewVersion check, so that check reads the values from
                // this file.
                Config.SetConfig(json["config"]);

                if (!Config.IsNewVersion)
                {
                    // Opens the store page when the config reports an old version, then still
                    // leaves the loop, so the login screen keeps loading.
                    Application.OpenURL(Config.StorePath);
                }

                break;
            }

            yield return MessageManager.AddMessageAsync(
                MessageNormalData.CreateYes(DefaultString.Get(4)));
        }

        // The mask is hidden only after a successful read, because the loop exits only through its
        // break.
        MainControl.Instance.HideMask(MainControl.MaskType.DelayLoad);
    }

    private void InitialVersion()
    {
        string versionText = "v" + Config.Version;
        this.UIVersion.text = versionText;
    }

    /// <summary>
    /// Shows either the guest button or the play-now button, based on whether IsCacheAccount finds
    /// stored credentials; the credentials themselves are not used here.
    /// </summary>
    private void InitialButton()
    {
        string account, password;
        bool isCacheAccount = Common.Data.LoginData.IsCacheAccount(out account, out password);
        BtnGuest.SetActive(!isCacheAccount);
        BtnPlayNow.SetActive(isCacheAccount);
    }

    /// <summary>
    /// Also the OnLanguageChanged handler. The lang argument is not read; the text is rebuilt from
    /// DefaultString 1009, formatted with Config.PhoneAward with comma separators, so DefaultString
    /// itself must already reflect the new language.
    /// </summary>
    private void InitialPhoneAward(string lang)
    {
        bool isPhoneRegister = PlayerPrefs.GetString(PlayerPrefsName.IsPhoneRegister, "0").Equals("1");

        // GetComponentInChildren takes the first Text found under the banner, so the banner must
        // hold the label as its first Text.
        PhoneAwardObj.GetComponentInChildren<Text>().text = string.Format(DefaultString.Get(1009), Config.PhoneAward.ExFormatNumberWithComma());

        PhoneAwardObj.SetActive(!isPhoneRegister);
    }

    #endregion

    #region 語言

    /// <summary>
    /// 初始化語言列表
    /// </summary>
    private void InitialLanguage()
    {
        // Works out the starting language. The stored preference wins; the device language mapped
        // by MainControl is used only as the fallback default.
        DebugEx.LogWarning("目前裝置系統語系: ", Application.systemLanguage);

        var language = MainControl.Instance.SystemLanguageToMyLanguage();

        TableConfig.Instance.Language.Default = language.ToString();

        // PlayerPrefs.GetString returns the second argument when the key is absent, so a first run
        // uses the device-derived default.
        TableManager.DefaultLanguage =
            PlayerPrefs.GetString(
                PlayerPrefsName.Language, TableConfig.Instance.Language.Default);

        // Enum.Parse throws ArgumentException if the stored string is not a Language member name.
        Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>().Language =
            (Language)Enum.Parse(typeof(Language), TableManager.DefaultLanguage);

        // The dropdown is initialised with the resolved language so its selection matches
        // LoginData.Language.
        MainControl.Instance.InitDropdownLanguage(
            this.Dropdown_Language,
                 Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>().Language);
    }

    /// <summary>
    /// 換語系
    /// </summary>
    /// <param name="index"></param>
    public void OnClick_SwatchLanguage(int index)
    {
        // Logs the chosen index as a Language value for debugging.
        DebugEx.LogWarning((Language)index);

        //這邊只存，到LoadTables才讀
        Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>().Language = (Language)index;
    }
    #endregion

    #region 進遊戲流程

    #region 訪客

    /// <summary>
    /// Guest route. The player confirms message 4113, then accepts the rules panel, and only then
    /// is an account created from the device's unique identifier. Declining either panel ends the
    /// coroutine with no request sent.
    /// </summary>
    private IEnumerator OnCreateGuestAccount()
    {
        UIRequest_MessagePanel request = new UIRequest_MessagePanel(DefaultString.Get(4113));
        yield return CoroutineV2.Single(UIManagerV2.Instance.Show(MainControl.NowCanvas, request)).Start();

        if (request.IsAgree)
        {
            UIRequest_LoginRulePanel ruleRequest = new UIRequest_LoginRulePanel();
            yield return CoroutineV2.Single(UIManagerV2.Instance.Show(MainControl.NowCanvas, ruleRequest)).Start();

            if (ruleRequest.IsAgree)
            {
                //步驟一、呼叫服務建立遊戲帳號
                string uniqueId = SystemInfo.deviceUniqueIdentifier;
                Common.Net.Account_CreateRequest create =
                    new Common.Net.Account_CreateRequest(
                        Config.Platform, uniqueId);

                // OnceSendRpc is awaited, so create.Result is filled before it is read below.
                yield return CoroutineV2.Single(MainControl.Instance.OnceSendRpc(create)).Start();

                Common.Net.CasinoResponse result = create.Result;

                if (result.IsValid)
                {
                    // The server response carries the new credentials under "a" and "pw"; they go
                    // straight into OnLogin, which caches them through LoginData.SetData.
                    string account = (string)result.Data["a"];
                    string password = (string)result.Data["pw"];

                    //步驟二、登入遊戲帳號
                    yield return CoroutineV2.Single(OnLogin(LoginPlatform.Guest, account, password)).Start();
                }
                else
                {
                    // A failed create shows the network error for the method and status code, and
                    // login is not attempted.
                    CSMessage.NetError(create.Method, result.Status);
                }
            }
        }

        yield break;
    }

    /// <summary>
    /// Shared final step of every route. It connects, sends the login, and on success runs the
    /// loading pipeline and the scene change. isReconnect only suppresses the attribution calls at
    /// the end.
    /// </summary>
    public IEnumerator OnLogin(LoginPlatform platform, string account, string password, bool isReconnect = false)
    {
        yield return CoroutineV2.Single(MainControl.Instance.InitRpc()).Start();

        // If InitRpc did not leave the connector connected, the method ends here with no request
        // and no message.
        if (NetManager<Common.Net.Internal.CasinoConnector, Common.Net.CasinoRequest, Common.Net.CasinoResponse>.IsConnected)
        {
            // Sends the selected language, the password passed through GetMd5Password, the client
            // version and the Firebase token along with the account.
            Common.Net.Account_LoginRequest login =
            new Common.Net.Account_LoginRequest(
                Config.Platform, Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>().Language,
                account, Common.Data.LoginData.GetMd5Password(password),
                Config.Version, FirebaseManager.Token);

            yield return NetManager<Common.Net.Internal.CasinoConnector, Common.Net.CasinoRequest, Common.Net.CasinoResponse>.LoginAsync(login);

            Common.Net.CasinoResponse result = login.Result;

            if (result.IsValid)
            {
                //圖包預載ids
                var preloadDatas = PreloadControl.GetPreloadData(PreloadControl.GetLoginPreloadIds().ToArray());

                //第一步 拿到登入回來的資料並快取
                Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>().SetData(result.Data, account, password);

                // Progress on the LoginLoad mask moves 5 at settings, then 50 to 95 during the
                // slot preload, then 100 before the scene change.
                yield return CoroutineV2.Serial(
                    //第一步要秀Loading
                    CoroutineV2.Action(() =>
                        {
                            // The mask is shown inside the chain so it appears only after a valid
                            // login.
                            MainControl.Instance.ShowMask(MainControl.MaskType.LoginLoad);
                        }),

                    //第二步相關表才可再讀遊戲內容資料
                    LoadSetting(),

                    //第三步再讀遊戲內容資料
                    LoadGameDatas(platform),

                    //接下來這三個沒相依性，並行做
                    CoroutineV2.Parallel(
                        //第四步，讀轉盤時間
                        Engine.GameDatas.GameDatasManager.Get<Common.Data.BonusStampsData>().StartAskData(true, false),

                        //第五步，取得進遊戲要預先讀取的機台圖包並讀取
                        Engine.GameDatas.GameDatasManager.Get<Common.Data.SlotData>().PreloadSlot(preloadDatas,
                                x => MainControl.Instance.SetMaskProgress(MainControl.MaskType.LoginLoad, x), 50, 95),

                        //第六步 創建產品列表
                        LoadProductDataAndRestore()),

                    //讀取完成
                    CoroutineV2.Action(() =>
                        {
                            // Fixes the bar at 100 in case the parallel steps left it below.
                            MainControl.Instance.SetMaskProgress(MainControl.MaskType.LoginLoad, 100);
                        }),

                    //切場景
                    LobbyController.ChangeSceneFromLogin(),

                    //離場景前要做的事，關掉Loading秀恢復可操作
                    CoroutineV2.Action(() =>
                        {
                            #region 登入流程推送
                            // Reconnects skip the attribution user id and the "in_game" event, so
                            // each counts only real entries.
                            if (!isReconnect)
                            {
                                AppsFlyer.setCustomerUserID(account);
                                LogEvent.Send("in_game", null);
                            }
                            #endregion

                            // This hide is the last step of the chain, so the mask stays up
                            // through the scene change.
                            MainControl.Instance.HideMask(MainControl.MaskType.LoginLoad);
                        })).Start();
            }
            else
            {
                // On an invalid login, the loading pipeline is skipped and the error for the
                // method and status is shown.
                CSMessage.NetError(login.Method, result.Status);
            }
        }
    }

    #endregion

    #region 信箱

    /// <summary>
    /// Phone logins reuse the guest login path with the typed phone credentials; no extra phone
    /// step happens here.
    /// </summary>
    private IEnumerator OnPhoneInGame(string account, string password)
    {
        return OnLogin(LoginPlatform.Guest, account, password);
    }

    #endregion

    #region FB

    /// <summary>
    /// Shared state for one Facebook login attempt. Each handler calls To with the next state and
    /// passes the same object back to Run, so Account and Password set early remain visible to
    /// later states.
    /// </summary>
    public class FacebookInGameReq
    {
        public FacebookInGameReq()
        {
            this.State = FacebookInGameState.FBLogin;
        }

        public FacebookInGameState State { get; set; }

        public string Account { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Mutates this instance and returns it, so a handler can write Run(req.To(next)) in one
        /// expression.
        /// </summary>
        public FacebookInGameReq To(FacebookInGameState state)
        {
            this.State = state;

            return this;
        }
    }

    /// <summary>
    /// FBLogin leads to one of the two CheckFbBind states, which lead to InGame, BindAndInGame or
    /// CreateAndInGame.
    /// </summary>
    public enum FacebookInGameState
    {
        FBLogin,
        CheckFbBind_HaveCache,
        CheckFbBind_NoCache,
        CreateAndInGame,
        InGame,
        BindAndInGame,
    }

    /// <summary>
    /// 按Facebook登入鈕...
    /// </summary>
    /// <param name="req"></param>
    /// <returns></returns>
    private IEnumerator Run(FacebookInGameReq req)
    {
        // Returns the handler coroutine without starting it; each handler starts Run for the next
        // state and waits on it, so the whole flow runs as nested coroutines.
        switch (req.State)
        {
            case FacebookInGameState.FBLogin:
                return OnFBLogin(req);

            case FacebookInGameState.CheckFbBind_HaveCache:
                return OnCheckFbBind_HaveCache(req);

            case FacebookInGameState.CheckFbBind_NoCache:
                return OnCheckFbBind_NoCache(req);

            case FacebookInGameState.CreateAndInGame:
                return OnCreateAndInGame(req);

            case FacebookInGameState.InGame:
                return OnInGame(req);

            case FacebookInGameState.BindAndInGame:
                return OnBindAndInGame(req);

            default:
                DebugEx.LogWarning("沒有實做對應的Facebook進遊戲流程: ", req.State);
                // Reached only for a value outside the declared members, for example one cast from
                // an int; the empty routine lets the caller's yield finish at once.
                return new EmptyRoutine();
        }
    }

    // 權限檢查
    private IEnumerator OnFBLogin(FacebookInGameReq req)
    {
        // Runs the Facebook login and branches on whether a game account is already cached on the
        // device.
        FacebookManager.LoginReq loginReq = new FacebookManager.LoginReq();

        yield return CoroutineV2.Single(FacebookManager.Login(loginReq)).Start();

        switch (loginReq.Result)
        {
            case FacebookManager.LoginStateResult.Success:
                string account, password;

                if (Common.Data.LoginData.IsCacheAccount(out account, out password))
                {
                    // The cached credentials are stored on the request for OnBindAndInGame, which
                    // binds Facebook to that account.
                    req.Account = account;
                    req.Password = password;
                    DebugEx.Log("已創建遊戲帳號");

                    yield return CoroutineV2.Single(Run(req.To(FacebookInGameState.CheckFbBind_HaveCache))).Start();
                }
                else
                {
                    DebugEx.Log("未創建遊戲帳號");

                    yield return CoroutineV2.Single(Run(req.To(FacebookInGameState.CheckFbBind_NoCache))).Start();
                }
                break;

            case FacebookManager.LoginStateResult.CancelLogin:
            case FacebookManager.LoginStateResult.FailLogin:
                // Login refusal and failure share message 4108; own-info refusal and failure share
                // 4105. Any other result ends the flow silently.
                CSMessage.NetError(DefaultString.Get(4108));
                break;

            case FacebookManager.LoginStateResult.CancelOwnInfo:
            case FacebookManager.LoginStateResult.FailOwnInfo:
                CSMessage.NetError(DefaultString.Get(4105));
                break;
        }
    }

    // 檢查Fb帳號是否已經綁定遊戲帳號
    private IEnumerator OnCheckFbBind_HaveCache(FacebookInGameReq req)
    {
        // 連到遊戲伺服器
        Common.Net.Register_FBCheckRequest request = 
            new Common.Net.Register_FBCheckRequest(
                FacebookManager.CurrentAccessToken);

        // Asks the server whether the current Facebook token is already bound to a game account.
        yield return CoroutineV2.Single(MainControl.Instance.OnceSendRpc(request)).Start();

        Common.Net.CasinoResponse result = request.Result;

        if (result.IsValid)
        {
            // Bound: the player may switch to the bound account after confirming 4114. Unbound:
            // the flow goes to binding this token to the cached account.
            if ((bool)result.Data["exist"])
            {
                DebugEx.Log("FB帳號已綁定登入舊帳號");

                //詢問是否登入該綁定帳號
                UIRequest_MessagePanel uiRequest = 
                    new UIRequest_MessagePanel(DefaultString.Get(4114));

                yield return CoroutineV2.Single(UIManagerV2.Instance.Show(MainControl.NowCanvas, uiRequest)).Start();

                // Declining keeps the player on the login screen with the cached account
                // untouched.
                if (uiRequest.IsAgree)
                {
                    yield return CoroutineV2.Single(Run(req.To(FacebookInGameState.InGame))).Start();
                }                
            }
            else
            {
                DebugEx.Log("FB帳號尚未綁定登入該帳號並直接綁定FB");

                yield return CoroutineV2.Single(Run(req.To(FacebookInGameState.BindAndInGame))).Start();
            }
        }
    }

    // 檢查Fb帳號是否已經綁定遊戲帳號
    private IEnumerator OnCheckFbBind_NoCache(FacebookInGameReq req)
    {
        // 連到遊戲伺服器
        Common.Net.Register_FBCheckRequest request =
            new Common.Net.Register_FBCheckRequest(
                FacebookManager.CurrentAccessToken);

        // Same check as OnCheckFbBind_HaveCache, but with no cached account the unbound case
        // creates a new account instead of binding one.
        yield return CoroutineV2.Single(MainControl.Instance.OnceSendRpc(request)).Start();

        Common.Net.CasinoResponse result = request.Result;

        if (result.IsValid)
        {
            if ((bool)result.Data["exist"])
            {
                DebugEx.Log("FB帳號已綁定登入舊帳號");

                yield return CoroutineV2.Single(Run(req.To(FacebookInGameState.InGame))).Start();
            }
            else
            {
                DebugEx.Log("FB帳號尚未綁定創建新帳號並直接綁定FB");

                yield return CoroutineV2.Single(Run(req.To(FacebookInGameState.CreateAndInGame))).Start();
            }
        }
    }

    /// <summary>
    /// Asks for confirmation with the Facebook user description, then the rules panel, and only
    /// then starts the Facebook login request.
    /// </summary>
    private IEnumerator OnCreateAndInGame(FacebookInGameReq req)
    {
        UIRequest_MessagePanel request =
            new UIRequest_MessagePanel(string.Format(DefaultString.Get(4109),
                FacebookManager.UserData.Describe()));

        yield return CoroutineV2.Single(UIManagerV2.Instance.Show(MainControl.NowCanvas, request)).Start();

        if (request.IsAgree)
        {
            UIRequest_LoginRulePanel ruleRequest = new UIRequest_LoginRulePanel();
            yield return CoroutineV2.Single(UIManagerV2.Instance.Show(MainControl.NowCanvas, ruleRequest)).Start();

            if (ruleRequest.IsAgree)
            {
                yield return CoroutineV2.Single(OnFacebookInGame()).Start();
            }
        }
    }

    /// <summary>
    /// Logs into the account already bound to Facebook after one confirmation; no rules panel is
    /// shown.
    /// </summary>
    private IEnumerator OnInGame(FacebookInGameReq req)
    {
        UIRequest_MessagePanel request =
            new UIRequest_MessagePanel(string.Format(DefaultString.Get(4101),
                FacebookManager.UserData.Describe()));

        yield return CoroutineV2.Single(UIManagerV2.Instance.Show(MainControl.NowCanvas, request)).Start();

        if (request.IsAgree)
        {
            yield return CoroutineV2.Single(OnFacebookInGame()).Start();
        }
    }

    /// <summary>
    /// Binds Facebook to the cached account held in req after confirmation 4112.
    /// </summary>
    private IEnumerator OnBindAndInGame(FacebookInGameReq req)
    {
        UIRequest_MessagePanel request =
            new UIRequest_MessagePanel(string.Format(DefaultString.Get(4112),
                FacebookManager.UserData.Describe()));

        yield return CoroutineV2.Single(UIManagerV2.Instance.Show(MainControl.NowCanvas, request)).Start();

        if (request.IsAgree)
        {
            yield return CoroutineV2.Single(OnFacebookBindAndInGame(req.Account, req.Password)).Start();
        }
    }

    // 以FB帳號登入遊戲
    private IEnumerator OnFacebookInGame()
    {
        DebugEx.Log("FB進遊戲");

        Common.Net.Register_FBLoginRequest request =
            new Common.Net.Register_FBLoginRequest(
                Config.Platform, FacebookManager.CurrentAccessToken);

        yield return CoroutineV2.Single(MainControl.Instance.OnceSendRpc(request)).Start();

        Common.Net.CasinoResponse result = request.Result;

        if (result.IsValid)
        {
            string account = (string)result.Data["a"];
            string password = (string)result.Data["pw"];

            yield return CoroutineV2.Single(OnLogin(LoginPlatform.Facebook, account, password)).Start();
        }
        else
        {
            // Status 11 and 12 each have their own message strings, 4106 and 4107; any other
            // status falls back to the generic error for the method.
            switch (result.Status)
            {
                case 11:
                    CSMessage.NetError(DefaultString.Get(4106));
                    break;

                case 12:
                    CSMessage.NetError(DefaultString.Get(4107));
                    break;

                default:
                    CSMessage.NetError(result.Method, result.Status);
                    break;
            }
        }
    }

    // 遊戲帳號綁定FB後登入
    private IEnumerator OnFacebookBindAndInGame(string account, string password)
    {
        DebugEx.Log("FB綁定然後登入");

        // Sends the cached account, the password passed through GetMd5Password, and the Facebook
        // token so the server can bind them.
        Common.Net.Register_FBDirectRequest request =
            new Common.Net.Register_FBDirectRequest(
                account, Common.Data.LoginData.GetMd5Password(password), FacebookManager.CurrentAccessToken);

        yield return CoroutineV2.Single(MainControl.Instance.OnceSendRpc(request)).Start();

        Common.Net.CasinoResponse result = request.Result;

        if (result.IsValid)
        {
            // The cached credentials are reused for the login after a successful bind.
            yield return CoroutineV2.Single(OnLogin(LoginPlatform.Facebook, account, password)).Start();
        }
        else
        {
            // Same status split as OnFacebookInGame, but with the bind-specific strings 4110 and
            // 4111.
            switch (result.Status)
            {
                case 11:
                    CSMessage.NetError(DefaultString.Get(4110));
                    break;

                case 12:
                    CSMessage.NetError(DefaultString.Get(4111));
                    break;

                default:
                    CSMessage.NetError(result.Method, result.Status);
                    break;
            }
        }
    }

    #endregion
    
    #region 切換FB帳號

    /// <summary>
    /// State carrier for switching to a Facebook-bound account from the in-login options window; it
    /// needs no credentials, so it holds only State.
    /// </summary>
    public class SwitchFacebookReq
    {
        public SwitchFacebookReq()
        {
            State = SwitchFacebookState.FBLogin;
        }

        public SwitchFacebookState State { get; set; }

        public SwitchFacebookReq To(SwitchFacebookState state)
        {
            State = state;

            return this;
        }
    }

    public enum SwitchFacebookState
    {
        FBLogin,
        CheckFbBind,
        InGame,
    }
    
    /// <summary>
    /// Overload chosen by the argument type; it mirrors the Facebook-login dispatcher with a
    /// shorter chain of FBLogin, CheckFbBind and InGame.
    /// </summary>
    private IEnumerator Run(SwitchFacebookReq req)
    {
        switch (req.State)
        {
            case SwitchFacebookState.FBLogin:
                return OnFBLogin(req);

            case SwitchFacebookState.CheckFbBind:
                return OnCheckFbBind(req);

            case SwitchFacebookState.InGame:
                return OnInGame(req);

            default:
                DebugEx.LogWarning("沒有實做對應的切換FB帳號流程: ", req.State);
                return new EmptyRoutine();
        }
    }

    // 權限檢查
    private IEnumerator OnFBLogin(SwitchFacebookReq req)
    {
        FacebookManager.LoginReq loginReq = new FacebookManager.LoginReq();

        yield return CoroutineV2.Single(FacebookManager.Login(loginReq)).Start();

        // Unlike the login flow, failures here go through MessageManager.AddMessage instead of
        // CSMessage.NetError, and success goes straight to the bind check without looking at the
        // cache.
        switch (loginReq.Result)
        {
            case FacebookManager.LoginStateResult.Success:
                yield return CoroutineV2.Single(Run(req.To(SwitchFacebookState.CheckFbBind))).Start();
                break;

            case FacebookManager.LoginStateResult.CancelLogin:
            case FacebookManager.LoginStateResult.FailLogin:
                MessageManager.AddMessage(
                    MessageNormalData.CreateYes(DefaultString.Get(4108)));
                break;

            case FacebookManager.LoginStateResult.CancelOwnInfo:
            case FacebookManager.LoginStateResult.FailOwnInfo:
                MessageManager.AddMessage(
                    MessageNormalData.CreateYes(DefaultString.Get(4105)));
                break;
        }
    }
    
    // 檢查Fb帳號是否已經綁定遊戲帳號
    private IEnumerator OnCheckFbBind(SwitchFacebookReq req)
    {
        // 連到遊戲伺服器
        Common.Net.Register_FBCheckRequest request =
            new Common.Net.Register_FBCheckRequest(
                FacebookManager.CurrentAccessToken);

        yield return CoroutineV2.Single(MainControl.Instance.OnceSendRpc(request)).Start();

        Common.Net.CasinoResponse result = request.Result;

        if (result.IsValid)
        {
            // Switching only works for a Facebook account that is already bound; an unbound one
            // shows 4102 and nothing is created or bound.
            if ((bool)result.Data["exist"])
            {
                yield return CoroutineV2.Single(Run(req.To(SwitchFacebookState.InGame))).Start();
            }
            else
            {
                CSMessage.NetError(DefaultString.Get(4102));
            }
        }
    }

    /// <summary>
    /// Same confirmation and login as the Facebook-login InGame state, keyed by the switch request
    /// type.
    /// </summary>
    private IEnumerator OnInGame(SwitchFacebookReq req)
    {
        UIRequest_MessagePanel request =
            new UIRequest_MessagePanel(string.Format(DefaultString.Get(4101),
                FacebookManager.UserData.Describe()));

        yield return CoroutineV2.Single(UIManagerV2.Instance.Show(MainControl.NowCanvas, request)).Start();

        if (request.IsAgree)
        {
            yield return CoroutineV2.Single(OnFacebookInGame()).Start();
        }
    }
    
    #endregion

    #region 手機號碼

    /// <summary>
    /// State carrier for the phone route. Account and Password first hold the cached credentials
    /// and are later overwritten with what the player types in the input panel.
    /// </summary>
    public class PhoneInGameReq
    {
        public PhoneInGameReq()
        {
            this.State = PhoneInGameState.CheckCache;
        }

        public PhoneInGameState State { get; set; }

        public string Account { get; set; }

        public string Password { get; set; }

        public PhoneInGameReq To(PhoneInGameState state)
        {
            this.State = state;

            return this;
        }
    }

    /// <summary>
    /// CheckCache leads to NoCache, HaveCacheNoBind or HaveCacheHaveBind; HaveCacheNoBind leads to
    /// CheckInputPhoneBind after input.
    /// </summary>
    public enum PhoneInGameState
    {
        CheckCache,
        NoCache,
        HaveCacheNoBind,
        HaveCacheHaveBind,
        CheckInputPhoneBind,
    }

    /// <summary>
    /// 按手機登入鈕...
    /// </summary>
    /// <param name="req"></param>
    /// <returns></returns>
    private IEnumerator Run(PhoneInGameReq req)
    {
        // Dispatcher for the phone states, built the same way as the Facebook one.
        switch (req.State)
        {
            case PhoneInGameState.CheckCache:
                return OnCheckCache(req);

            case PhoneInGameState.NoCache:
                return OnNoCache(req);

            case PhoneInGameState.HaveCacheNoBind:
                return OnHaveCacheNoBind(req);
                
            case PhoneInGameState.HaveCacheHaveBind:
                return OnHaveCacheHaveBind(req);

            case PhoneInGameState.CheckInputPhoneBind:
                return OnCheckInputPhoneBind(req);

            default:
                DebugEx.LogWarning("沒有實做對應的手機進遊戲流程: ", req.State);
                return new EmptyRoutine();
        }
    }

    /// <summary>
    /// 檢查：遊戲暫存帳號
    /// </summary>
    /// <param name="req"></param>
    /// <returns></returns>
    private IEnumerator OnCheckCache(PhoneInGameReq req)
    {
        DebugEx.Log("手機登入-檢查遊戲暫存帳號");

        string account, password;

        // 要先有遊戲帳號
        if (Common.Data.LoginData.IsCacheAccount(out account, out password))
        {
            req.Account = account;
            req.Password = password;

            // 連到遊戲伺服器
            Common.Net.Register_PhoneCheckRequest request = new Common.Net.Register_PhoneCheckRequest(req.Account, Common.Data.LoginData.GetMd5Password(req.Password));

            yield return CoroutineV2.Single(MainControl.Instance.OnceSendRpc(request)).Start();

            Common.Net.CasinoResponse result = request.Result;

            if (result.IsValid)
            {
                // The "bind" flag picks the next state: bound accounts log in directly, unbound
                // ones must enter a phone number.
                if ((bool)result.Data["bind"])
                {
                    yield return CoroutineV2.Single(Run(req.To(PhoneInGameState.HaveCacheHaveBind))).Start();
                }
                else
                {
                    yield return CoroutineV2.Single(Run(req.To(PhoneInGameState.HaveCacheNoBind))).Start();
                }
            }
        }
        else
        {
            yield return CoroutineV2.Single(Run(req.To(PhoneInGameState.NoCache))).Start();
        }
    }

    /// <summary>
    /// 遊戲暫存帳號不存在
    /// </summary>
    private IEnumerator OnNoCache(PhoneInGameReq req)
    {
        DebugEx.Log("手機登入-未創建遊戲帳號");
        // A first-time phone user must accept the rules before the input panel opens.
        UIRequest_LoginRulePanel ruleRequest = new UIRequest_LoginRulePanel();
    
        yield return CoroutineV2.Single(UIManagerV2.Instance.Show(MainControl.NowCanvas, ruleRequest)).Start();

        if (ruleRequest.IsAgree)
        {
            // The panel callback starts the login as a separate coroutine, so this coroutine
            // finishes when the panel opens rather than when the login ends. The two empty strings
            // leave the panel's fields blank.
            PhoneInputPanel.ShowUI(MainControl.NowCanvas,
            (param) =>
            {
                // param[0] is taken as the phone account and param[1] as the password.
                req.Account = (string)param[0];
                req.Password = (string)param[1];

                CoroutineV2.Single(OnPhoneInGame(req.Account, req.Password)).Start();
            }, string.Empty, string.Empty);
        }
    }
    
    /// <summary>
    /// 遊戲暫存帳號存在但未綁定過手機，進入時要輸入號碼
    /// </summary>
    private IEnumerator OnHaveCacheNoBind(PhoneInGameReq req)
    {
        DebugEx.Log("手機登入-已創建遊戲帳號未綁定");

        UIRequest_MessagePanel uiRequest = new UIRequest_MessagePanel(DefaultString.Get(4115));
        yield return CoroutineV2.Single(UIManagerV2.Instance.Show(MainControl.NowCanvas, uiRequest)).Start();

        if (uiRequest.IsAgree)
        {
            // The cached credentials prefill the input panel; the callback overwrites them in req
            // before the bind check runs.
            PhoneInputPanel.ShowUI(MainControl.NowCanvas,
            (param) =>
            {
                req.Account = (string)param[0];
                req.Password = (string)param[1];

                CoroutineV2.Single(Run(req.To(PhoneInGameState.CheckInputPhoneBind))).Start();
            }, req.Account, req.Password);
        }
    }

    /// <summary>
    /// 遊戲暫存帳號存在且以綁定過手機，直接進入遊戲
    /// </summary>
    /// <param name="req"></param>
    /// <returns></returns>
    private IEnumerator OnHaveCacheHaveBind(PhoneInGameReq req)
    {
        DebugEx.Log("手機登入-已創建遊戲帳號該帳號已綁定過手機");

        // Returns the login coroutine directly, so the caller in Run waits on the login itself.
        return OnPhoneInGame(req.Account, req.Password);
    }
    
    /// <summary>
    /// 檢查輸入的手機有無綁定帳號，如果有綁定過跳切換帳號確認
    /// </summary>
    /// <param name="req"></param>
    /// <returns></returns>
    private IEnumerator OnCheckInputPhoneBind(PhoneInGameReq req)
    {
        DebugEx.Log("手機登入-檢查輸入的手機有無綁定帳號");

        // 連到遊戲伺服器
        Common.Net.Register_PhoneCheckRequest request = new Common.Net.Register_PhoneCheckRequest(req.Account, Common.Data.LoginData.GetMd5Password(req.Password));

        yield return CoroutineV2.Single(MainControl.Instance.OnceSendRpc(request)).Start();

        Common.Net.CasinoResponse result = request.Result;

        if (result.IsValid)
        {
            // A phone already bound elsewhere needs confirmation 4116 before the login switches to
            // that account; otherwise the login proceeds at once. In both cases the login is
            // started without waiting on it.
            if ((bool)result.Data["bind"])
            {
                DebugEx.Log("手機登入-手機已綁定跳切換帳號確認");

                UIRequest_MessagePanel uiRequest = new UIRequest_MessagePanel(DefaultString.Get(4116));
                yield return CoroutineV2.Single(UIManagerV2.Instance.Show(MainControl.NowCanvas, uiRequest)).Start();

                if (uiRequest.IsAgree)
                {
                    CoroutineV2.Single(OnPhoneInGame(req.Account, req.Password)).Start();
                }
            }
            else
            {
                DebugEx.Log("手機登入-手機尚未綁定登入該帳號並直接綁定手機");

                CoroutineV2.Single(OnPhoneInGame(req.Account, req.Password)).Start();
            }
        }
    }

    #endregion

    #endregion

    #region 讀取

    /// <summary>
    /// 讀取遊戲屬性
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadSetting()
    {
        // Loads asset settings, then gamesettings.txt, then the tables, each only after the one
        // before succeeds. Any failure shows message 4 and, after it is dismissed, restarts the
        // whole chain.
        while (true)
        {
            // Set again on every attempt, so a retry shows the bar back at 5.
            MainControl.Instance.SetMaskProgress(MainControl.MaskType.LoginLoad, 5);

            yield return AssetMgr.LoadSettings();

            if (AssetMgr.IsLoaded)
            {
                yield return GameSettings.Load("gamesettings.txt");

                if (GameSettings.IsLoaded)
                {
                    // Tables load here, which is when the language stored by
                    // OnClick_SwatchLanguage takes effect.
                    yield return TableManager.LoadTables(GameSettings.Instance);
                    if (TableManager.IsLoaded)
                    {
                        break;
                    }
                }
            }

            yield return MessageManager.AddMessageAsync(MessageNormalData.CreateYes(DefaultString.Get(4)));
        }
    }

    /// <summary>
    /// 讀取遊戲內部資料
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadGameDatas(LoginPlatform platform)
    {
        // Every routine in this list runs in parallel, so none of them may depend on data another
        // one fetches here.
        List<IEnumerator> routines = new List<IEnumerator>
        {
            Common.Data.UserData.GetData(),
            Common.Data.UserData.GetVipTimerData(),
            MainControl.GetResources("_login"),
            Common.Data.SlotData.GetData(),
            Common.Data.MailData.GetData(),
            Common.Data.WheelAwardData.GetData(),
            Common.Data.OnlineAwardData.GetData(),
            Common.Data.HourAwardData.GetData(),
            Common.Data.HourAwardData_Payment.GetData(),
            Common.Data.MarqueeData.GetData(),
            Common.Data.PopularizeData.GetData(),
            Common.Data.PopularizeData.GetMemberData(),
            Common.Data.MissionData.GetDaiiyMissonData(),
            Common.Data.MissionData.GetData(true),
            AnnouncementWatchAdObj.CheckStatus(true),
            Common.Data.DealData.GetDealData(0)
        };

        // Facebook logins refresh the Facebook friend list; every other platform, including phone
        // and cached logins sent as Guest, only reads the stored friend data.
        if (platform == LoginPlatform.Facebook)
        {
            routines.Add(Engine.GameDatas.GameDatasManager.Get<Common.Data.FriendData>().UpdateFBFriendData());
        }
        else
        {
            routines.Add(Engine.GameDatas.GameDatasManager.Get<Common.Data.FriendData>().GetFBFriendData());
        }

        // Finishes when all routines in the list have finished.
        yield return CoroutineV2.Parallel(routines).Start();
    }

    /// <summary>
    /// 讀取商品資料
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadProductDataAndRestore()
    {
        // Fetches product data, and the callback passes any unfinished purchase transactions to
        // IAPData so they can be restored.
        return Common.Data.IAPData.GetProductData(
            (req) =>
            {
                // 未完成交易項目
                Engine.GameDatas.GameDatasManager.Get<Common.Data.IAPData>().AddRestoreTransactions(req);
            });
    }

    #endregion

    #endregion

    public void OnClick_Guest()
    {
        CoroutineV2.Single(OnCreateGuestAccount()).Start();
    }

    /// <summary>
    /// Play-now button. It logs in with the cached account and falls back to guest creation if none
    /// is found, which can happen if the cache was cleared after InitialButton ran.
    /// </summary>
    public void OnClick_ImmediateLogin()
    {
        string account, password;

        if (Common.Data.LoginData.IsCacheAccount(out account, out password))
        {
            CoroutineV2.Single(OnLogin(LoginPlatform.Guest, account, password)).Start();
        }
        else
        {
            DebugEx.LogWarning("沒帳密不該顯示這顆按鈕");

            CoroutineV2.Single(OnCreateGuestAccount()).Start();
        }
    }

    public void OnClick_Facebook()
    {
        CoroutineV2.Single(Run(new FacebookInGameReq())).Start();
    }

    public void OnClick_Phone()
    {
        CoroutineV2.Single(Run(new PhoneInGameReq())).Start();
    }

    /// <summary>
    /// Opens the sign-in panel with this object as its owner; the typed credentials arrive back
    /// through OnResultMessage_Login.
    /// </summary>
    public void OnClick_Login()
    {
        LoginSignInPanel.ShowUI(this.gameObject);
    }

    /// <summary>訊息 輸入帳密進遊戲</summary>
    public void OnResultMessage_Login(object[] param)
    {
        // param[0] must be the account and param[1] the password, both strings, or the casts
        // throw.
        CoroutineV2.Single(OnLogin(LoginPlatform.Guest, (string)param[0], (string)param[1])).Start();
    }

    /// <summary>訊息 登入中-畫面上選項window-選擇切換FB帳號後的繼續</summary>
    public void OnResultMessage_LoginFromFacebook()
    {
        CoroutineV2.Single(Run(new SwitchFacebookReq())).Start();
    }

    /// <summary>訊息 登入中-畫面上選項window-選擇切換伺服器</summary>
    public void OnResultMessage_ChangeServerType(object[] param)
    {
        // param[0] must be a boxed ServerType. The new type changes the patch path for later file
        // loads.
        ServerType type = (ServerType)param[0];

        DebugEx.LogWarning("切換", type);
        Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>().ServerType = type;
    }

    /// <summary>訊息 登入中-畫面上選項window-選擇清除快取並中回到登入畫面</summary>
    public void OnResultMessage_ClearCache()
    {
        // 清除登入畫面相關
        PlayerPrefs.DeleteAll();
        Caching.CleanCache();

        // Refreshes the guest and play-now buttons so they match the cleared state.
        InitialButton();
    }

    /// <summary>
    /// 切換到登入場景
    /// </summary>
    public static IEnumerator ChangeScene()
    {
        // Static entry that other scenes use to return to the login stage through StageManager.
        LoginStageRequest request = new LoginStageRequest();

        return StageManager.ChangeScene(request);
    }
}
