/*
 * Sets up and tears down the roulette table stage. RouletteController.ChangeScene packs the
 * setting, bet data and seat index into a RouletteStageRequest, and StageManager then routes it to
 * this controller. AwakeStage unpacks those values in the same order and prepares the table in
 * sequence: chip prices and bet weights, the chip prefab, sounds and opening music, the machine
 * download, effect sources, the rules page, the game UI and the top bar. ExitTable sends the leave
 * request, adds NowTotalBet back to the user's money and returns to the lobby behind the load
 * mask. CreateLevleUp shows the level-up panel and then each machine-unlock panel in turn.
 */
using Common.Data;
using Common.Settings;
using Engine.GameDatas;
using Engine.Message;
using Engine.Stage;
using EngineU5.NetManagerV2;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Attr = HeavyDutyInspector.CommentAttribute;

namespace Casino.Roulette
{
    /// <summary>
    /// Param holds setting, commonData and index in that order, and AwakeStage casts param[0],
    /// param[1] and param[2] in the same order, so the two must change together.
    /// </summary>
    public class RouletteStageRequest : StageRequest
    {
        public RouletteStageRequest(BaseRouletteSetting setting, CommonData<RouletteBet> commonData, int index)
        {
            this.Param = new object[] { setting, commonData, index };
        }

        public override SID Target { get { return SID.RouletteController; } }
    }

    public class RouletteController : BaseStage
    {
        public GameObject SlotRollerContent;

        [Attr("上方Bar內容")]
        public GameObject TopBarContent;

        [Attr("上方Bar遮罩")]
        public GameObject TopBarMask;

        [Attr("升級視窗")]
        public GameObject SlotLevelUpContent;

        [Attr("機台解鎖視窗")]
        public GameObject SlotLevelUpSlotUnLockContent;

        [Attr("規則頁", HeavyDutyInspector.CommentType.None)]
        public GameObject SlotInfoContent;

        [Attr("同步壓注資訊遮罩")]
        public GameObject SlotWaitBetMask;

        [Attr("同步壓注資訊文字")]
        public UnityEngine.UI.Text SlotWaitBetText;

        [Attr("3D 輪盤層級")]
        public GameObject Roulette3DCanvas;

        [Attr("其他要蓋在輪盤上面的介面")]
        public GameObject OtherOverlapRouletteContent;

        /// <summary>
        /// Assigned by the creation callback in AwakeStage; HideStage calls Close on it, so it must
        /// exist before the stage is hidden.
        /// </summary>
        private BaseRouletteGameUI _roulettePanel;

        [HideInInspector]
        public GameObject ChipItemPrefab;

        /// <summary>
        /// Assigned at the start of AwakeStage and set back to null in HideStage.
        /// </summary>
        [HideInInspector]
        public RouletteController Instance;

        public CommonData<RouletteBet> CommonData { get; private set; }
        public TableSeat TableSeat { get; private set; }

        private TopBarPanel _topBarPanel;

        private BaseRouletteSetting _setting;
        public Common.Audio.SoundPoolPlayer SlotSoundPool { get; private set; }

        /// <summary>
        /// SetNum resets both totals to 0; ExitTable adds NowTotalBet to the user's money after a
        /// valid leave response.
        /// </summary>
        public double LastSuccessTotalBet = 0;
        public double NowTotalBet = 0;
        public int chipType = 0;
        public bool IsCanReBet = false;

        public Dictionary<RouletteBet, double> LastSuccessBets = new Dictionary<RouletteBet, double>();
        public Dictionary<RouletteBet, double> NowBets = new Dictionary<RouletteBet, double>();
        public Dictionary<RouletteBet, double> NowFakeBets = new Dictionary<RouletteBet, double>();
        public CommonData<RouletteBet> NowAllBetRecord = new CommonData<RouletteBet>();

        public List<int> Records = new List<int>();

        void Awake()
        {
            DebugEx.Log("輪盤 controller Awake");
        }

        public override IEnumerator AwakeStage(System.Object[] param)
        {
            Instance = this;

            // The casts must match the order RouletteStageRequest stores its Param array in.
            this._setting = (BaseRouletteSetting)param[0];

            CommonData = (CommonData<RouletteBet>)param[1];
            TableSeat = new TableSeat();
            // The seat index from the request is stored before SetData is called for the roulette
            // chip game type.
            TableSeat.userRealSeat = (int)param[2];
            TableSeat.SetData(ChipGameType.Roulette);

            // Must run after CommonData is assigned, because SetNum calls SetPrice and
            // SetBetWeights on it.
            SetNum();

            ChipItemPrefab = Resources.Load<GameObject>("prefabs/Chip/chipBase");
            MainControl.Instance.SetInGameLoadMaskProgress(5);

            SlotSoundPool = new Common.Audio.SoundPoolPlayer();
            // The sound pool must finish loading the ids from LoadSounds before the opening music
            // plays. For ID 3 the music id is 3001, the first id LoadSounds scans in that
            // machine's range.
            yield return CoroutineV2.Single(SlotSoundPool.LoadSounds(LoadSounds(this._setting.ID))).Start();

            Common.Audio.CSAudio.Play(this._setting.ID * 1000 + 1);// 開局音樂

            var slotData = GameDatasManager.Get<SlotData>();
            // The slot machine entry is looked up by the same setting ID that drives the sound
            // ids.
            var slotMachine = slotData.GetSlotMachine(this._setting.ID);

            // 下載輪盤設定
            yield return CoroutineV2.Single(slotMachine.Download(this._setting, (x) => MainControl.Instance.SetInGameLoadMaskProgress(x), 20, 100)).Start();

            // Clones the setting's effect source, if there is one, so GetRouletteEffect can find
            // its children by number.
            SetSource();

            GameObject infoObj = Resources.Load<GameObject>(_setting.SlotInfoPath);
            SlotInfoContent.ExAddChild(infoObj);
            // The rules page is created under SlotInfoContent and starts hidden.
            SlotInfoContent.SetActive(false);

            // 創建對應的遊戲UI
            yield return CoroutineV2.Single(BaseRouletteGameUI.CreateThenShow(SlotRollerContent, _setting.controllerPath, this, _setting, (x) =>
            {
                // The UI comes back through this callback; HideStage later relies on the stored
                // reference.
                _roulettePanel = (BaseRouletteGameUI)x;
            })).Start();

            var reqTopBarPanel = new UIRequest_TopBarPanel(TopBarPanel.TopBarType.No_2);
                reqTopBarPanel.IsRecovery = true;
            yield return CoroutineV2.Single(UIManager.Instance.CreateThenShow(this.TopBarContent, reqTopBarPanel, null)).Start();
                // ResultPanel is read only after the CreateThenShow coroutine has finished, so the
                // panel exists by then.
                _topBarPanel = (TopBarPanel)reqTopBarPanel.ResultPanel;


        }

        /// <summary>
        /// 設定數值
        /// </summary>
        public void SetNum()
        {
            // Eight chip prices come from FixedRoulette keys 301 through 308, the same keys
            // RouletteBetPoint.SetChipsValue uses for its chipsPrice array.
            CommonData.SetPrice((double)CSSettingsV3.Roulette.FixedRoulette[301].Value, (double)CSSettingsV3.Roulette.FixedRoulette[302].Value, (double)CSSettingsV3.Roulette.FixedRoulette[303].Value, (double)CSSettingsV3.Roulette.FixedRoulette[304].Value, (double)CSSettingsV3.Roulette.FixedRoulette[305].Value, (double)CSSettingsV3.Roulette.FixedRoulette[306].Value, (double)CSSettingsV3.Roulette.FixedRoulette[307].Value, (double)CSSettingsV3.Roulette.FixedRoulette[308].Value);
            foreach (RouletteBet rouletteBet in Enum.GetValues(typeof(RouletteBet)))
            {
                // The enum value 0 is skipped, so only real bet types get a weight, read from Odds
                // at the bet's integer value.
                if (rouletteBet == 0)
                {
                    continue;
                }
                CommonData.SetBetWeights(rouletteBet, CSSettingsV3.Roulette.Odds[(int)rouletteBet].Pay);
            }
            LastSuccessTotalBet = NowTotalBet = 0;
            // Sets the bet-sync wait text from string-table entry 11.
            SlotWaitBetText.text = CSSettingsV3.Roulette.StringRoulette.Get(11);
        }

        /// <summary>
        /// Keys are the integer names of the effect prefab's children.
        /// </summary>
        private Dictionary<int, Transform> allRouletteEffectSourceDic = new Dictionary<int, Transform>();
              
        private void SetSource()
        {
            if (_setting.SourceRouletteEffect)
            {
                AddRouletteEffectObj(_setting.SourceRouletteEffect);
            }
        }

        /// <summary>
        /// Each child of the clone is deactivated and registered under its name parsed as an
        /// integer. A non-numeric name makes Convert.ToInt32 throw, and a repeated name makes
        /// Dictionary.Add throw.
        /// </summary>
        private void AddRouletteEffectObj(GameObject sourceRouletteEffect)
        {
            if (sourceRouletteEffect.ExIsNull())
            {
                return;
            }

            var obj = gameObject.ExAddChild(sourceRouletteEffect);

            foreach (Transform child in obj.transform)
            {
                child.gameObject.SetActive(false);
                allRouletteEffectSourceDic.Add(Convert.ToInt32(child.name), child);
            }
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for a number that no effect child registered.
        /// </summary>
        public Transform GetRouletteEffect(int index)
        {
            return allRouletteEffectSourceDic[index];
        }

        /// <summary>
        /// Closes both panels, drops the bet data and disposes the sound pool loaded in AwakeStage.
        /// </summary>
        public override IEnumerator HideStage()
        {
            _roulettePanel.Close();
            _topBarPanel.Close();
            CommonData = null;
            this.SlotSoundPool.Dispose();
            Instance = null;

            yield break;
        }

        public void OnResultMessage_Leave()
        {
            CoroutineV2.Single(ExitTable()).Start();
        }

        IEnumerator ExitTable()
        {
            var request = new Common.Net.Table_OutRequest();
            // Waits for the leave request to finish before reading its Result.
            yield return NetManager.SendAsync(request);
            var response = request.Result;
            if (response.IsValid)
            {
                // The current bet total is added to the local money before the scene change.
                GameDatasManager.Get<UserData>().Money += NowTotalBet;

                var processSet = new List<IEnumerator>();
                processSet.Add(CoroutineV2.Action(() => MainControl.Instance.ShowInGameLoadMask(_setting), 0));
                processSet.Add(CoroutineV2.Action(() => MainControl.Instance.SetInGameLoadMaskProgress(100), 0));
                processSet.Add(LobbyController.ChangeScene(false));
                processSet.Add(CoroutineV2.Action(() => MainControl.Instance.HideInGameLoadMask(), 0));
                // The steps run one after another: show the load mask, set it to 100, change to
                // the lobby, then hide the mask.
                CoroutineV2.Serial(processSet).Start();
            }
            else
            {
                // On an invalid response the player stays at the table and the network error is
                // shown.
                CSMessage.NetError(request.Method, response.Status);
            }
        }

        public void OnClick_TopBarMask()
        {
            // Shows a message with only a yes option, using string-table entries 403 and 401.
            MessageManager.AddMessage(MessageNormalData.CreateYes(
                CSSettingsV3.Roulette.StringRoulette.Get(403), null,
                CSSettingsV3.Roulette.StringRoulette.Get(401)
            ));
        }

        /// <summary>
        /// Collects sound ids that exist in the table and have LoadEx above 0. It scans the shared
        /// ids 901 to 1000 first, then the machine's own range. For id 3 that range runs from 3001
        /// to 3999, because end is 4000 and excluded.
        /// </summary>
        private List<int> LoadSounds(int id)
        {
            var start= 1000 * id + 1;
            var end = 1000 * (id + 1);
            var sounds = new List<int>();

            for (int i = 901; i <= 1000; i++)
            {
                if (CSSettingsV3.Sound.ContainsRow(i) && CSSettingsV3.Sound.LoadEx(i) > 0)
                {
                    sounds.Add(i);
                }
            }

            for (int i = start; i < end ; i++)
            {
                if (CSSettingsV3.Sound.ContainsRow(i) && CSSettingsV3.Sound.LoadEx(i) > 0)
                {
                    sounds.Add(i);
                }
            }
            return sounds;
        }

        public static IEnumerator ChangeScene(BaseRouletteSetting setting, CommonData<RouletteBet> commonData, int index)
        {
            MainControl.Instance.ShowMask(MainControl.MaskType.DelayLoad);
				    // The background and logo load one after the other behind the DelayLoad mask,
				    // before ShowInGameLoadMask receives the same setting.
				    yield return CoroutineV2.Serial(setting.LoadLoadBG(), setting.LoadLogo()).Start();
            MainControl.Instance.HideMask(MainControl.MaskType.DelayLoad);

            MainControl.Instance.ShowInGameLoadMask(setting);
            var req = new RouletteStageRequest(setting, commonData, index);

            // The in-game load mask stays up until the stage change has been yielded on.
            yield return CoroutineV2.Single(StageManager.ChangeScene(req));
            MainControl.Instance.HideInGameLoadMask();
        }

        #region 輪盤Gm

        /// <summary>
        /// 用Request送輪盤結果QQ
        /// </summary>
        /// <param name="param"></param>
        public void OnResultMessage_RouletteGM(object[] param)
        {
            CoroutineV2.Single(RunGm(param)).Start();
        }

        private IEnumerator RunGm(System.Object[] param)
        {
            // param[0] must be a numeric string; Int32.Parse throws otherwise.
            int num = Int32.Parse((string)param[0]);
            Common.Net.Roulette_GMRequest request = new Common.Net.Roulette_GMRequest(new int[] { num });
            // The request is sent without waiting for a reply.
            NetManager.Send(request);
            yield return 0;
        }

        #endregion
        /// <summary>
        /// Reuses a LevelUpPanel already under SlotLevelUpContent, searching inactive children too,
        /// or creates one, then waits on it until it is done. Each unlock entry in data[2] is then
        /// shown one at a time through the same reuse-or-create pattern.
        /// </summary>
        public IEnumerator CreateLevleUp(Json data)
        {
            var req = new UIRequest_LevelUpPanel(data ,0, false);
            var script = SlotLevelUpContent.GetComponentInChildren<LevelUpPanel>(true);
            if (script == null)
            {
                yield return CoroutineV2.Single(UIManager.Instance.Create(SlotLevelUpContent, req, (x) =>
                {
                    script = (LevelUpPanel)x;
                })).Start();
            }

            yield return CoroutineV2.Single(UIManager.Instance.Waiting(script, req.ShowData)).Start();

            //解鎖機台判斷在這
            var slotUnLockData = data[2];
            // With no unlock data only the level-up panel is shown.
            if (slotUnLockData != null)
            {
                for (int i = 0; i < slotUnLockData.Count; i++)
                {
                    var unLockreq = new UIRequest_LevelUpSlotUnLockPanel(slotUnLockData[i]);
                    var unLockscript = SlotLevelUpSlotUnLockContent.GetComponentInChildren<LevelUpSlotUnLockPanel>(true);
                    if (unLockscript == null)
                    {
                        yield return CoroutineV2.Single(UIManager.Instance.Create(SlotLevelUpSlotUnLockContent, unLockreq, (x) =>
                        {
                            unLockscript = (LevelUpSlotUnLockPanel)x;
                        })).Start();
                    }
                    yield return CoroutineV2.Single(UIManager.Instance.Waiting(unLockscript, unLockreq.ShowData)).Start();
                }
            }
        }
    }
}
