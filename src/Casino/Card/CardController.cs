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

namespace Casino.Card
{
    public class CardStageRequest : StageRequest
    {
        public CardStageRequest(BaseCardSetting setting, CommonData<CardBet> commonData, int index)
        {
            this.Param = new object[] { setting, commonData, index };
        }

        public override SID Target { get { return SID.CardController; } }
    }

    public class CardController : BaseStage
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

        private BaseCardGameUI _cardPanel;

        [HideInInspector]
        public GameObject ChipItemPrefab;

        public static CommonData<CardBet> CommonData { get; private set; }
        public TableSeat TableSeat { get; private set; }

        private TopBarPanel _topBarPanel;

        private BaseCardSetting _setting;
        public static Common.Audio.SoundPoolPlayer SlotSoundPool { get; private set; }

        public double LastSuccessTotalBet = 0;
        public double NowTotalBet = 0;
        public int chipType = 0;
        public bool IsCanReBet = false;

        public Dictionary<CardBet, double> LastSuccessBets = new Dictionary<CardBet, double>();
        public Dictionary<CardBet, double> NowBets = new Dictionary<CardBet, double>();
        public Dictionary<CardBet, double> NowFakeBets = new Dictionary<CardBet, double>();
        public CommonData<CardBet> NowAllBetRecord = new CommonData<CardBet>();

        void Awake()
        {
            DebugEx.Log("牌桌 controller Awake");
        }

        public override IEnumerator AwakeStage(System.Object[] param)
        {
            this._setting = (BaseCardSetting)param[0];

            CommonData = (CommonData<CardBet>)param[1];
            TableSeat = new TableSeat();
            TableSeat.userRealSeat = (int)param[2];
            TableSeat.SetData(ChipGameType.Card);

            SetNum();

            ChipItemPrefab = Resources.Load<GameObject>("prefabs/Chip/chipBase");
            MainControl.Instance.SetInGameLoadMaskProgress(5);

            SlotSoundPool = new Common.Audio.SoundPoolPlayer();
            yield return CoroutineV2.Single(SlotSoundPool.LoadSounds(LoadSounds(this._setting.ID))).Start();

            Common.Audio.CSAudio.Play(this._setting.ID * 1000 + 1);// 開局音樂

            var slotData = GameDatasManager.Get<SlotData>();
            var slotMachine = slotData.GetSlotMachine(this._setting.ID);

            // 下載牌桌設定
            yield return CoroutineV2.Single(slotMachine.Download(this._setting, (x) => MainControl.Instance.SetInGameLoadMaskProgress(x), 20, 100)).Start();

            SetSource();

            GameObject infoObj = Resources.Load<GameObject>(_setting.SlotInfoPath);
            SlotInfoContent.ExAddChild(infoObj);
            SlotInfoContent.SetActive(false);

            // 創建對應的遊戲UI
            yield return CoroutineV2.Single(BaseCardGameUI.CreateThenShow(SlotRollerContent, _setting.controllerPath, this, _setting, (x) =>
            {
                _cardPanel = (BaseCardGameUI)x;
            })).Start();

            var reqTopBarPanel = new UIRequest_TopBarPanel(TopBarPanel.TopBarType.No_2);
                reqTopBarPanel.IsRecovery = true;
            yield return CoroutineV2.Single(UIManager.Instance.CreateThenShow(this.TopBarContent, reqTopBarPanel, null)).Start();
                _topBarPanel = (TopBarPanel)reqTopBarPanel.ResultPanel;


        }

        /// <summary>
        /// 設定數值
        /// </summary>
        public void SetNum()
        {
            var fixedTable = CSSettingsV3.Baccarat.Fixed;
            CommonData.SetPrice(fixedTable[1].BValue, fixedTable[2].BValue, fixedTable[3].BValue, fixedTable[4].BValue, fixedTable[5].BValue, fixedTable[6].BValue, fixedTable[7].BValue, fixedTable[8].BValue);
            LastSuccessTotalBet = NowTotalBet = 0;
            SlotWaitBetText.text = CSSettingsV3.Baccarat.StringBaccarat.Get(11);
        }

        private Dictionary<int, Transform> allCardEffectSourceDic = new Dictionary<int, Transform>();

        private void SetSource()
        {
            if (_setting.SourceCardEffect)
            {
                AddCardEffectObj(_setting.SourceCardEffect);
            }
        }

        private void AddCardEffectObj(GameObject sourceCardEffect)
        {
            if (sourceCardEffect.ExIsNull())
            {
                return;
            }

            var obj = gameObject.ExAddChild(sourceCardEffect);

            foreach (Transform child in obj.transform)
            {
                child.gameObject.SetActive(false);
                allCardEffectSourceDic.Add(Convert.ToInt32(child.name), child);
            }
        }

        /// <summary>
        /// 取得牌桌的動態效果 (CardAction)
        /// </summary>
        public Transform GetCardEffect(int index)
        {
            return allCardEffectSourceDic[index];
        }

        public override IEnumerator HideStage()
        {
            _cardPanel.Close();
            _topBarPanel.Close();
            CommonData = null;
            SlotSoundPool.Dispose();

            yield break;
        }

        public void OnResultMessage_Leave()
        {
            CoroutineV2.Single(ExitTable()).Start();
        }

        IEnumerator ExitTable()
        {
            var request = new Common.Net.Table_OutRequest();
            yield return NetManager.SendAsync(request);
            var response = request.Result;
            if (response.IsValid)
            {
                GameDatasManager.Get<UserData>().Money += NowTotalBet;

                var processSet = new List<IEnumerator>();
                processSet.Add(CoroutineV2.Action(() => MainControl.Instance.ShowInGameLoadMask(_setting), 0));
                processSet.Add(CoroutineV2.Action(() => MainControl.Instance.SetInGameLoadMaskProgress(100), 0));
                processSet.Add(LobbyController.ChangeScene(false));
                processSet.Add(CoroutineV2.Action(() => MainControl.Instance.HideInGameLoadMask(), 0));
                CoroutineV2.Serial(processSet).Start();
            }
            else
            {
                CSMessage.NetError(request.Method, response.Status);
            }
        }

        public void OnClick_TopBarMask()
        {
            MessageManager.AddMessage(MessageNormalData.CreateYes(
                CSSettingsV3.Baccarat.StringBaccarat.Get(403), null,
                CSSettingsV3.Baccarat.StringBaccarat.Get(401)
            ));
        }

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

        public static IEnumerator ChangeScene(BaseCardSetting setting, CommonData<CardBet> commonData, int index)
        {
            MainControl.Instance.ShowMask(MainControl.MaskType.DelayLoad);
				    yield return CoroutineV2.Serial(setting.LoadLoadBG(), setting.LoadLogo()).Start();
            MainControl.Instance.HideMask(MainControl.MaskType.DelayLoad);

            MainControl.Instance.ShowInGameLoadMask(setting);
            var req = new CardStageRequest(setting, commonData, index);

            yield return CoroutineV2.Single(StageManager.ChangeScene(req));
            MainControl.Instance.HideInGameLoadMask();
        }

        #region 百家樂Gm

        /// <summary>
        /// 用Request指定下一局發的牌 (依發牌順序: 閒, 莊, 閒, 莊, 補牌..., 以逗號分隔的牌號 1~52)
        /// </summary>
        /// <param name="param"></param>
        public void OnResultMessage_CardGM(object[] param)
        {
            CoroutineV2.Single(RunGm(param)).Start();
        }

        private IEnumerator RunGm(System.Object[] param)
        {
            var cards = Array.ConvertAll(((string)param[0]).Split(','), Int32.Parse);
            Common.Net.Baccarat_GMRequest request = new Common.Net.Baccarat_GMRequest(cards);
            NetManager.Send(request);
            yield return 0;
        }

        #endregion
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
