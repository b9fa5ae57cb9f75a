namespace Casino.Fish
{
    using System.Collections;
    using System.Collections.Generic;
    using Common.Net;
    using Engine.Resource;
    using Engine.Stage;
    using EngineU5.NetManagerV2;
    using HeavyDutyInspector;
    using UnityEngine;

    /// <summary>
    /// 進入捕魚的請求 (param: 遊戲設定)
    /// </summary>
    public class FishStageRequest : StageRequest
    {
        public FishStageRequest(BaseSetting setting)
        {
            Param = new object[] { setting };
        }

        public override SID Target { get { return SID.FishController; } }
    }

    /// <summary>
    /// 捕魚 Stage
    /// </summary>
    public class FishController : BaseStage
    {
        #region Inspector

        [Comment("塔管理器", CommentType.Info)]
        public TowerManager TowerManager;

        [Comment("魚的內容", CommentType.Info)]
        public GameObject FishContent;

        [Comment("上方Bar內容", CommentType.Info)]
        public GameObject TopBarContent;

        #endregion

        /// <summary>
        /// 目前的捕魚場景 (不在捕魚場景時為 null)
        /// </summary>
        public static FishController Instance { get; private set; }

        /// <summary>
        /// 目前捕魚的共用資料 (塔、押注、事件)
        /// </summary>
        public static FishCommonData CommonData { get; private set; }

        /// <summary>
        /// 遊戲設定
        /// </summary>
        public BaseSetting Setting { get; private set; }

        private TopBarPanel _topBarPanel;

        private readonly Dictionary<int, FishObject> _fishes = new Dictionary<int, FishObject>();

        /// <summary>
        /// 伺服器推送的漁場更新 (fish.update): 不在捕魚場景時略過
        /// </summary>
        /// <param name="data"></param>
        public static void UpdateInfo(Json data)
        {
            if (Instance == null)
            {
                DebugEx.Log("不在捕魚場景, 略過 fish.update");
                return;
            }

            Instance.OnUpdateInfo(data);
        }

        /// <summary>
        /// 讀取捕魚資源 (類型路徑 + 編號)
        /// </summary>
        public static GameObject GetSource(string type, int id)
        {
            return Resources.Load<GameObject>(type + id);
        }

        /// <summary>
        /// 從大廳進入捕魚
        /// </summary>
        public static IEnumerator ChangeScene(int id)
        {
            return StageManager.ChangeScene(new FishStageRequest(BaseSetting.CreateInstance(id)));
        }

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        #region Stage

        public override IEnumerator AwakeStage(object[] param)
        {
            Instance = this;
            Setting = (BaseSetting)param[0];
            CommonData = new FishCommonData();

            DebugEx.Log("進入捕魚: ", Setting.ID);

            // 上方Bar
            var reqTopBarPanel = new UIRequest_TopBarPanel(TopBarPanel.TopBarType.No_2);
            reqTopBarPanel.IsRecovery = true;
            yield return CoroutineV2.Single(UIManager.Instance.CreateThenShow(TopBarContent, reqTopBarPanel, null)).Start();
            _topBarPanel = (TopBarPanel)reqTopBarPanel.ResultPanel;

            TowerManager.Init();

            // 以目前押注入座: 回答帶著自己的位置、各塔與漁場上的魚
            var request = new Fish_ChangeBetRequest(CommonData.GetBetLevel(Setting.ID));
            yield return NetManager.SendAsync(request);
            if (!request.Result.IsValid)
            {
                CSMessage.NetError(request.Method, request.Result.Status);
                yield break;
            }

            OnUpdateInfo(request.Result.Data);
        }

        public override IEnumerator HideStage()
        {
            TowerManager.Clear();
            if (_topBarPanel != null)
            {
                _topBarPanel.Close();
            }

            _fishes.Clear();
            CommonData = null;
            if (Instance == this)
            {
                Instance = null;
            }

            yield break;
        }

        /// <summary>
        /// 上方Bar: 回大廳
        /// </summary>
        public void OnResultMessage_Leave()
        {
            CoroutineV2.Single(ExitFish()).Start(this);
        }

        private IEnumerator ExitFish()
        {
            var request = new Slot_OutRequest();
            yield return NetManager.SendAsync(request);
            if (!request.Result.IsValid)
            {
                CSMessage.NetError(request.Method, request.Result.Status);
                yield break;
            }

            CoroutineV2.Single(LobbyController.ChangeScene(false)).Start();
        }

        #endregion

        #region 按鈕

        /// <summary>
        /// 押注加
        /// </summary>
        public void OnClick_BetUp()
        {
            if (TowerManager.CanClickBetUp)
            {
                CoroutineV2.Single(ChangeBet(1)).Start(this);
            }
        }

        /// <summary>
        /// 押注減
        /// </summary>
        public void OnClick_BetDown()
        {
            if (TowerManager.CanClickBetDown)
            {
                CoroutineV2.Single(ChangeBet(-1)).Start(this);
            }
        }

        /// <summary>
        /// 換武器: 依序換成下一種砲 (武器表中 編號 3 以下的是砲)
        /// </summary>
        public void OnClick_ChangeWeapon()
        {
            if (TowerManager.CanClickChangeWeapon)
            {
                CoroutineV2.Single(ChangeWeapon()).Start(this);
            }
        }

        private IEnumerator ChangeBet(int step)
        {
            TowerManager.UserCantClick();
            int level = CommonData.GetNextBetLevel(Setting.ID, step);
            var request = new Fish_ChangeBetRequest(level);
            yield return NetManager.SendAsync(request);
            if (!request.Result.IsValid)
            {
                CSMessage.NetError(request.Method, request.Result.Status);
                level = CommonData.GetBetLevel(Setting.ID);
            }

            CommonData.Event.DispatchCallback(FishEventType.CHANGE_WEAPON_MULTIPLE, CommonData.IndexMine, level);
        }

        private IEnumerator ChangeWeapon()
        {
            TowerData tower = CommonData.GetTower(CommonData.IndexMine);
            int type = (int)tower.Type % 3 + 1;
            while (!Common.Settings.CSSettingsV3.Fish001.WeaponType.ContainsRow(type))
            {
                type = type % 3 + 1;
            }

            TowerManager.UserCantClick();
            var request = new Fish_ChangeWtypeRequest(type);
            yield return NetManager.SendAsync(request);
            if (!request.Result.IsValid)
            {
                CSMessage.NetError(request.Method, request.Result.Status);
                type = (int)tower.Type;
            }

            CommonData.Event.DispatchCallback(FishEventType.CHANGE_WEAPON_TYPE, CommonData.IndexMine, type);
        }

        #endregion

        #region 魚

        public FishObject GetFish(int sid)
        {
            FishObject fish;
            return _fishes.TryGetValue(sid, out fish) ? fish : null;
        }

        public void RemoveFish(int sid)
        {
            _fishes.Remove(sid);
        }

        private void AddFish(Json data)
        {
            var fishData = new FishData(data);
            if (_fishes.ContainsKey(fishData.SID))
            {
                return;
            }

            GameObject source = Resources.Load<GameObject>("Fish/FishObj/FishObj");
            FishObject fish = FishContent.ExAddChild(source, fishData.SID.ToString()).GetComponent<FishObject>();
            fish.SetData(fishData);
            _fishes.Add(fishData.SID, fish);
        }

        /// <summary>
        /// 魚被打死: [SID, 塔位置, 得分]
        /// </summary>
        private void KillFish(Json data)
        {
            int sid = (int)data[0];
            int index = (int)data[1];
            double pay = (double)data[2];

            FishObject fish = GetFish(sid);
            if (fish != null)
            {
                RemoveFish(sid);
                fish.Dead();
            }

            // 自己打死的: 得分加到身上
            if (index == CommonData.IndexMine)
            {
                ResourceManager.AddResourceItems(ResourceManager.CreateItem(ResourceItemType.Money, 0, pay));
            }
        }

        #endregion

        /// <summary>
        /// 漁場更新 (入座時的回答與 fish.update 推送):
        /// { me: 自己的塔位置, tower: [[位置, 名字, FBID, 金額, 押注等級, 武器種類]], fish: [[SID, 魚表編號, 路徑編號]], kill: [[SID, 塔位置, 得分]], out: [塔位置] }
        /// </summary>
        /// <param name="data"></param>
        private void OnUpdateInfo(Json data)
        {
            DebugEx.Log("fish.update: ", data);

            if (data.ContainsKey("me"))
            {
                CommonData.IndexMine = (int)data["me"];
            }

            if (data.ContainsKey("tower"))
            {
                Json towers = data["tower"];
                for (int i = 0; i < towers.Count; i++)
                {
                    int index = (int)towers[i][0];
                    if (index == CommonData.IndexMine)
                    {
                        CommonData.SetBetIndex(Setting.ID, (int)towers[i][4]);
                    }

                    bool isNew = CommonData.SetTower(towers[i]);
                    CommonData.Event.DispatchCallback(isNew ? FishEventType.ADD_TOWER : FishEventType.UPDATE_TOWER, index);
                }
            }

            if (data.ContainsKey("out"))
            {
                Json outs = data["out"];
                for (int i = 0; i < outs.Count; i++)
                {
                    CommonData.Event.DispatchCallback(FishEventType.REMOVE_TOWER, (int)outs[i]);
                }
            }

            if (data.ContainsKey("fish"))
            {
                Json fishes = data["fish"];
                for (int i = 0; i < fishes.Count; i++)
                {
                    AddFish(fishes[i]);
                }
            }

            if (data.ContainsKey("kill"))
            {
                Json kills = data["kill"];
                for (int i = 0; i < kills.Count; i++)
                {
                    KillFish(kills[i]);
                }
            }
        }
    }
}
