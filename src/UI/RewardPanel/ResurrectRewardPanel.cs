/*
 * Request and panel for the resurrect reward. The body text and reward amount come from the
 * LevelVip row one step above the user's current VIP level.
 */
using System;
using UnityEngine;
using Common.Data;
using Common.Settings;
using Common.Net;
using EngineU5.NetManagerV2;
using Engine.GameDatas;

using UnityEngine.UI;
using UI.RewardPanel;

using Engine.Utility;



namespace UI.RewardPanel
{
    public class UIRequest_ResurrectRewardPanel : UIRequest
    {
        public override string Path { get { return "prefabs/UI/RewardPanel/ResurrectRewardPanel"; } }

        public UIRequest_ResurrectRewardPanel(Action onEnter, Action onCancel)
        {
            // The Resurrect activity type goes first, followed by the enter and cancel callbacks.
            ShowData = new object[] { ActivityType.Resurrect, onEnter, onCancel };
        }
    }

    public class ResurrectRewardPanel : BaseRewardPanel
    {

        protected override void UpdateInfo()
        {
            base.UpdateInfo();

            UITitle.text = CSSettingsV3.String.Get(1961);
            // Reads the next VIP row: VipLevel 3 uses LevelVip[4].Set7 in string 1962, and Set8 of
            // the same row gives the reward.
            UITextUp.text = string.Format(CSSettingsV3.String.Get(1962), CSSettingsV3.Level.LevelVip[GameDatasManager.Get<UserData>().VipLevel + 1].Set7);
            UITextBottom.text = string.Empty;
            UIBtnEnter.text = CSSettingsV3.String.Get(1951);
            UIBtnCancel.text = CSSettingsV3.String.Get(1952);
            UIReward.text = CSSettingsV3.Level.LevelVip[GameDatasManager.Get<UserData>().VipLevel + 1].Set8.ExFormatNumberWithComma();

        }
        #region UI呼叫
        #region ResurrectRewardPanel
        public static Coroutine ShowUI(GameObject parent, Action onEnter = null, Action onCancel = null)
        {
            var req = new UIRequest_ResurrectRewardPanel(onEnter, onCancel);
            return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, req)).Start();
        }
        #endregion
        #endregion

    }


}
