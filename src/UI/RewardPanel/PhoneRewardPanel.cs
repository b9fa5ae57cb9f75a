/*
 * Request and panel for the phone binding reward. Apart from filling its texts, the panel reports
 * FTUE steps to the server: one on each UpdateInfo, one on confirm and one on close. The confirm
 * and close handlers call the stored callbacks only when they are set, then close the panel.
 */
using System;
using UnityEngine;
using Common.Data;
using Common.Settings;
using Common.Net;
using Common.Net.Internal;
using EngineU5.NetManagerV2;
using Engine.GameDatas;
using Engine.Utility;

using UnityEngine.UI;
using UI.RewardPanel;
using Engine;

namespace UI.RewardPanel
{
    public class UIRequest_PhoneRewardPanel : UIRequest
    {
        public override string Path { get { return "prefabs/UI/RewardPanel/PhoneRewardPanel"; } }

        public UIRequest_PhoneRewardPanel(Action onEnter, Action onCancel)
        {
            ShowData = new object[] { ActivityType.BindPhone, onEnter, onCancel };
        }
    }

    public class PhoneRewardPanel : BaseRewardPanel
    {
        public Text UIContent;
        public GameObject FullMemberDeclarationObj;

        protected override void UpdateInfo()
        {
            base.UpdateInfo();

            // This is sent each time UpdateInfo runs, not only the first time.
            CasinoConnector.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.PhoneRegisterPage));
            UITitle.text = CSSettingsV3.String.Get(1902);
            var strReward = ((int)CSSettingsV3.Fixed[11701].Value).ExFormatNumberWithComma();
            // Full members get string 1914 with the reward. Others get 1913 with the reward and
            // Fixed[10304], both comma-formatted.
            if (GameDatasManager.Get<LoginData>().IsFullMember)
                UITextUp.text = string.Format(CSSettingsV3.String.Get(1914),strReward);
            else
                UITextUp.text = string.Format(CSSettingsV3.String.Get(1913), strReward, ((int)CSSettingsV3.Fixed[10304].Value).ExFormatNumberWithComma());
            UITextBottom.text = CSSettingsV3.String.Get(1922);
            UIBtnEnter.text = CSSettingsV3.String.Get(1951);

            UIReward.text = strReward;
            // Fixed[10304] goes into string 1921 as the raw value, without comma grouping.
            UIContent.text = string.Format(CSSettingsV3.String.Get(1921), CSSettingsV3.Fixed[10304].Value);
        }

        #region UI呼叫
        #region PhoneRewardPanel
        public static Coroutine ShowUI(GameObject parent, Action onEnter = null, Action onCancel = null)
        {
            var req = new UIRequest_PhoneRewardPanel(onEnter, onCancel);
            return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, req)).Start();
        }
        #endregion
        #endregion

        #region 遊戲邏輯按鈕呼叫
        public void OnClick_FullMemberDeclaration()
        {
            RegisterExplainPanel.ShowUI(MainControl.NowCanvas, RegisterExplainPanel.Type.BindPhone);
        }

        public void OnClick_Enter()
        {
            CasinoConnector.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.PhoneRegisterConfirmBtn));
            // The null check allows the null defaults of ShowUI.
            if (_onEnter != null)
                _onEnter();

            Close();
        }
                
        /// <summary>
        /// Cancel sends its own FTUE step, runs the cancel callback if one is set, and closes.
        /// </summary>
        public void OnClick_Cancel()
        {
            CasinoConnector.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.PhoneRegisterCloseBtn));
            if (_onCancel != null)
                _onCancel();
            Close();
        }
        #endregion
    }


}
