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

namespace Casino.Dice
{
    public class DiceStageRequest : StageRequest
    {
        public DiceStageRequest(BaseDiceSetting setting, CommonData<DiceBet> commonData, int index)
        {
            this.Param = new object[] { setting, commonData, index };
        }

        public override SID Target { get { return SID.DiceController; } }
    }

    public class DiceController : BaseStage
    {
        public GameObject SlotRollerContent;

        [Attr("上方Bar內容")]
        public GameObject TopBarContent;

        [Attr("上方Bar遮罩 (已押注時不能離開)")]
        public GameObject SlotMask;

        [Attr("升級視窗")]
        public GameObject SlotLevelUpContent;

        [Attr("機台解鎖視窗")]
        public GameObject SlotLevelUpSlotUnLockContent;

        [Attr("規則頁", HeavyDutyInspector.CommentType.None)]
        public GameObject SlotInfoContent;

        [Attr("同步壓注資訊遮罩")]
        public GameObject SlotWaitBatMask;

        [Attr("同步壓注資訊文字")]
        public UnityEngine.UI.Text SlotWaitBatText;

        private BaseDiceGameUI _dicePanel;

        [HideInInspector]
        public GameObject chipBaseObj;

        public CommonData<DiceBet> CommonData { get; private set; }
        public TableSeat tableSeat { get; private set; }

        private TopBarPanel _topBarPanel;

        private BaseDiceSetting _setting;
        public Common.Audio.SoundPoolPlayer SlotSoundPool { get; private set; }

        public double LastSuccessTotalBetNum = 0;
        public double NowSuccessTotalBetNum = 0;
        public int chipType = 0;
        public bool bReBet = false;

        /// <summary>距離上次開出圍骰的局數</summary>
        public int NoThriceBetTime = 0;

        public Dictionary<DiceBet, double> LastSuccessBets = new Dictionary<DiceBet, double>();
        public Dictionary<DiceBet, double> NowBets = new Dictionary<DiceBet, double>();
        public Dictionary<DiceBet, double> NowFakeBets = new Dictionary<DiceBet, double>();
        public CommonData<DiceBet> NowAllBetRecord = new CommonData<DiceBet>();

        /// <summary>最近開出的骰子 (0 為最新)</summary>
        public DiceBetRecord[] betRecords = new DiceBetRecord[10];

        public override IEnumerator AwakeStage(System.Object[] param)
        {
            this._setting = (BaseDiceSetting)param[0];

            CommonData = (CommonData<DiceBet>)param[1];
            tableSeat = new TableSeat();
            tableSeat.userRealSeat = (int)param[2];
            tableSeat.SetData(ChipGameType.Galaxy);

            for (int i = 0; i < betRecords.Length; i++)
            {
                betRecords[i] = new DiceBetRecord();
            }

            SetNum();

            chipBaseObj = Resources.Load<GameObject>("prefabs/Chip/chipBase");
            MainControl.Instance.SetInGameLoadMaskProgress(5);

            SlotSoundPool = new Common.Audio.SoundPoolPlayer();
            yield return CoroutineV2.Single(SlotSoundPool.LoadSounds(LoadSounds(this._setting.ID))).Start();

            Common.Audio.CSAudio.Play(this._setting.ID * 1000 + 1);// 開局音樂

            var slotData = GameDatasManager.Get<SlotData>();
            var slotMachine = slotData.GetSlotMachine(this._setting.ID);

            // 下載骰寶設定
            yield return CoroutineV2.Single(slotMachine.Download(this._setting, (x) => MainControl.Instance.SetInGameLoadMaskProgress(x), 20, 100)).Start();

            SetSource();

            GameObject infoObj = Resources.Load<GameObject>(_setting.SlotInfoPath);
            SlotInfoContent.ExAddChild(infoObj);
            SlotInfoContent.SetActive(false);

            // 創建對應的遊戲UI
            yield return CoroutineV2.Single(BaseDiceGameUI.CreateThenShow(SlotRollerContent, _setting.controllerPath, this, _setting, (x) =>
            {
                _dicePanel = (BaseDiceGameUI)x;
            })).Start();

            var reqTopBarPanel = new UIRequest_TopBarPanel(TopBarPanel.TopBarType.No_2);
            reqTopBarPanel.IsRecovery = true;
            yield return CoroutineV2.Single(UIManager.Instance.CreateThenShow(this.TopBarContent, reqTopBarPanel, null)).Start();
            _topBarPanel = (TopBarPanel)reqTopBarPanel.ResultPanel;
        }

        /// <summary>
        /// 設定數值: 籌碼面額與各押注區賠率
        /// </summary>
        public void SetNum()
        {
            CommonData.SetPrice(CSSettingsV3.Sicbo.FixedSicBo[301].Value, CSSettingsV3.Sicbo.FixedSicBo[302].Value, CSSettingsV3.Sicbo.FixedSicBo[303].Value, CSSettingsV3.Sicbo.FixedSicBo[304].Value, CSSettingsV3.Sicbo.FixedSicBo[305].Value, CSSettingsV3.Sicbo.FixedSicBo[306].Value, CSSettingsV3.Sicbo.FixedSicBo[307].Value, CSSettingsV3.Sicbo.FixedSicBo[308].Value);
            foreach (DiceBet diceBet in Enum.GetValues(typeof(DiceBet)))
            {
                if (diceBet == DiceBet.None)
                {
                    continue;
                }
                CommonData.SetBetWeights(diceBet, CSSettingsV3.Sicbo.Odds[(int)diceBet].Value);
            }
            LastSuccessTotalBetNum = NowSuccessTotalBetNum = 0;
            SlotWaitBatText.text = string.Format(CSSettingsV3.Sicbo.StringSicBo.Get(21), string.Empty);
        }

        private Dictionary<int, Transform> allDiceEffectSourceDic = new Dictionary<int, Transform>();

        private void SetSource()
        {
            var sourceDiceEffect = _setting.SourceDiceEffect;
            if (sourceDiceEffect.ExIsNull())
            {
                return;
            }

            var obj = gameObject.ExAddChild(sourceDiceEffect);

            foreach (Transform child in obj.transform)
            {
                child.gameObject.SetActive(false);
                allDiceEffectSourceDic.Add(Convert.ToInt32(child.name), child);
            }
        }

        public Transform GetDiceEffect(int index)
        {
            return allDiceEffectSourceDic[index];
        }

        public override IEnumerator HideStage()
        {
            ((Dice_3001)_dicePanel).close();
            _dicePanel.Close();
            _topBarPanel.Close();
            CommonData = null;
            this.SlotSoundPool.Dispose();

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
                // 未開獎的押注由伺服器退回
                GameDatasManager.Get<UserData>().Money += NowSuccessTotalBetNum;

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

        private List<int> LoadSounds(int id)
        {
            var start = 1000 * id + 1;
            var end = 1000 * (id + 1);
            var sounds = new List<int>();

            for (int i = 901; i <= 1000; i++)
            {
                if (CSSettingsV3.Sound.ContainsRow(i) && CSSettingsV3.Sound.LoadEx(i) > 0)
                {
                    sounds.Add(i);
                }
            }

            for (int i = start; i < end; i++)
            {
                if (CSSettingsV3.Sound.ContainsRow(i) && CSSettingsV3.Sound.LoadEx(i) > 0)
                {
                    sounds.Add(i);
                }
            }
            return sounds;
        }

        public static IEnumerator ChangeScene(BaseDiceSetting setting, CommonData<DiceBet> commonData, int index)
        {
            MainControl.Instance.ShowMask(MainControl.MaskType.DelayLoad);
            yield return CoroutineV2.Serial(setting.LoadLoadBG(), setting.LoadLogo()).Start();
            MainControl.Instance.HideMask(MainControl.MaskType.DelayLoad);

            MainControl.Instance.ShowInGameLoadMask(setting);
            var req = new DiceStageRequest(setting, commonData, index);

            yield return CoroutineV2.Single(StageManager.ChangeScene(req));
            MainControl.Instance.HideInGameLoadMask();
        }

        #region 骰寶Gm

        /// <summary>
        /// GM: 指定下一局開出的三顆骰子 (param[1]: 如 "1,1,1" 或 "111")
        /// </summary>
        public void OnResultMessage_DiceGM(object[] param)
        {
            var dices = new List<int>();
            foreach (char c in (string)param[1])
            {
                if (char.IsDigit(c))
                {
                    dices.Add(c - '0');
                }
            }
            NetManager.Send(new Common.Net.Dice_GMRequest(dices.ToArray()));
        }

        #endregion

        public IEnumerator CreateLevleUp(Json data)
        {
            var req = new UIRequest_LevelUpPanel(data, 0, false);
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
