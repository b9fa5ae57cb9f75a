using System;
using System.Collections;
using System.Collections.Generic;
using Engine.Extension;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Engine.Stage
{
    /// <summary>
    /// Stage(場景)管理
    /// 每個Scene的UI根物件(uiRootObjName)上掛著該Scene的Stage控制器(BaseStage)，
    /// 切換Stage = 離開目前Stage -> 載入目標Scene -> 喚醒新的Stage
    /// </summary>
    public static class StageManager
    {
        /// <summary>
        /// 場景中UI根物件的Tag (MainControl.NowCanvas)
        /// </summary>
        public const string UI_ROOT_TAG = "MainCanvas";

        /// <summary>
        /// 場景中攝影機的Tag (MainControl.NowCamera)
        /// </summary>
        public const string CAMERA_TAG = "MainCamera";

        /// <summary>
        /// 場景中UI根物件的名稱
        /// </summary>
        private static string _uiRootObjName = "Canvas";

        /// <summary>
        /// Stage對應的Scene名稱
        /// </summary>
        private static Dictionary<SID, string> _dictSceneName = new Dictionary<SID, string>();

        /// <summary>
        /// 切換中遮罩
        /// </summary>
        private static Action<bool> _maskCallback;

        /// <summary>
        /// 目前的Stage
        /// </summary>
        private static BaseStage _currentStage;

        /// <summary>
        /// 是否切換中
        /// </summary>
        public static bool IsChanging { get; private set; }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="uiRootObjName">場景中掛Stage的UI根物件名稱</param>
        /// <param name="dictSceneName">Stage對應的Scene名稱</param>
        /// <param name="maskCallback">切換中遮罩(true顯示，false隱藏)</param>
        public static void Initialize(string uiRootObjName, Dictionary<SID, string> dictSceneName, Action<bool> maskCallback)
        {
            _uiRootObjName = uiRootObjName;
            _dictSceneName = (dictSceneName != null) ? new Dictionary<SID, string>(dictSceneName) : new Dictionary<SID, string>();
            _maskCallback = maskCallback;
        }

        /// <summary>
        /// 取得目前的Stage
        /// </summary>
        public static BaseStage GetCurrentStage()
        {
            return _currentStage;
        }

        /// <summary>
        /// 取得Stage對應的Scene名稱
        /// </summary>
        public static string GetSceneName(SID sid)
        {
            string sceneName;
            return _dictSceneName.TryGetValue(sid, out sceneName) ? sceneName : sid.ToString();
        }

        /// <summary>
        /// 設定目前的Stage並喚醒 (場景中本來就有的Stage，例如遊戲啟動時的LoginController)
        /// </summary>
        public static IEnumerator SetCurrentStage(BaseStage stage, object[] param = null)
        {
            if (stage == null)
            {
                DebugEx.LogError("StageManager.SetCurrentStage: Stage不存在");
                yield break;
            }

            OnMask(true);

            _currentStage = stage;
            DebugEx.Log("進入Stage: ", stage.GetType().Name);

            yield return stage.AwakeStage(param);

            OnMask(false);
        }

        /// <summary>
        /// 切換Stage(載入目標Scene)
        /// </summary>
        public static IEnumerator ChangeScene(StageRequest request)
        {
            if (request == null)
            {
                DebugEx.LogError("StageManager.ChangeScene: StageRequest不存在");
                yield break;
            }

            IsChanging = true;
            OnMask(true);

            // 離開目前的Stage
            var lastStage = _currentStage;
            if (lastStage != null)
            {
                DebugEx.Log("離開Stage: ", lastStage.GetType().Name);
                yield return lastStage.HideStage();
            }
            _currentStage = null;

            // 載入Scene (舊Scene中非DontDestroyOnLoad的物件都會被移除)
            string sceneName = GetSceneName(request.Target);
            DebugEx.Log("載入Scene: ", sceneName, " (", request.Target, ")");
            yield return SceneManager.LoadSceneAsync(sceneName);

            // 場景內容: 攝影機與掛著Stage的UI根物件 (Scene沒有帶來Stage時建立)
            var stage = FindStage();
            if (stage == null)
            {
                GameObject root = CreateScene(request.Target);
                stage = root.GetComponent<BaseStage>();
            }
            yield return null;

            if (stage != null)
            {
                _currentStage = stage;
                DebugEx.Log("進入Stage: ", stage.GetType().Name);
                yield return stage.AwakeStage(request.Param);
            }
            else
            {
                DebugEx.LogError("Scene:", sceneName, " 找不到Stage:", request.Target);
            }

            OnMask(false);
            IsChanging = false;
        }

        /// <summary>
        /// 找出場景UI根物件上的Stage
        /// </summary>
        private static BaseStage FindStage()
        {
            GameObject root = GameObject.FindGameObjectWithTag(UI_ROOT_TAG);
            if (root == null)
            {
                root = GameObject.Find(_uiRootObjName);
            }
            BaseStage stage = (root != null) ? root.GetComponent<BaseStage>() : null;
            return (stage != null) ? stage : UnityEngine.Object.FindObjectOfType<BaseStage>();
        }

        /// <summary>
        /// 建立Scene的內容 (沒有Scene檔: 攝影機 + UI根物件(掛著以SID命名的Stage控制器))
        /// Stage控制器由 Resources.Load("場景名稱/SID") 取得，物件在全部就位後才啟動(Awake)
        /// 不喚醒Stage(AwakeStage)：由ChangeScene喚醒，或如同遊戲啟動時的第一個Scene由Stage自己呼叫SetCurrentStage
        /// </summary>
        /// <returns>掛著Stage的UI根物件</returns>
        public static GameObject CreateScene(SID sid)
        {
            string sceneName = GetSceneName(sid);

            // 攝影機
            var cameraObj = new GameObject("Main Camera");
            cameraObj.tag = CAMERA_TAG;
            cameraObj.AddComponent<Camera>();
            if (sid == SID.SlotPortraitController)
            {
                cameraObj.AddComponent<AutoRectifyScreenReverse>();
            }
            else
            {
                cameraObj.AddComponent<AutoRectifyScreen>();
            }

            // UI根物件 + Stage控制器
            GameObject root = null;
            var source = Resources.Load<GameObject>(sceneName + "/" + sid.ToString());
            if (source != null)
            {
                bool sourceActive = source.activeSelf;
                source.SetActive(false);
                root = UnityEngine.Object.Instantiate(source);
                source.SetActive(sourceActive);
            }
            else
            {
                DebugEx.LogError("Stage來源不存在: ", sceneName, "/", sid);
                root = new GameObject();
                root.SetActive(false);
            }

            root.name = _uiRootObjName;
            root.tag = UI_ROOT_TAG;
            if (root.GetComponent<Canvas>() == null)
            {
                root.AddComponent<Canvas>();
            }
            root.SetActive(true);

            return root;
        }

        /// <summary>
        /// 切換中遮罩
        /// </summary>
        private static void OnMask(bool value)
        {
            if (_maskCallback != null)
            {
                _maskCallback(value);
            }
        }
    }
}
