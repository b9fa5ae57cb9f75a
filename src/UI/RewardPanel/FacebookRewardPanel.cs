/*
 * Fills the shared reward panel layout for the Facebook binding reward. The body text depends on
 * whether the user is a full member, and the reward amount comes from Fixed[10601].
 */
using System;
using UnityEngine;
using Common.Data;
using Common.Settings;
using Common.Net;
using EngineU5.NetManagerV2;
using Engine.GameDatas;
using Engine.Utility;

using UnityEngine.UI;
using UI.RewardPanel;
namespace UI.RewardPanel
{
    public class FacebookRewardPanel : BaseRewardPanel
    {
        protected override void UpdateInfo()
        {
            base.UpdateInfo();

            UITitle.text = CSSettingsV3.String.Get(1903);
            // String 1911 is used for non-full members and 1912 for full members.
            UITextUp.text = !GameDatasManager.Get<LoginData>().IsFullMember ? CSSettingsV3.String.Get(1911) : CSSettingsV3.String.Get(1912);
            UITextBottom.text = string.Empty;
            UIBtnEnter.text = CSSettingsV3.String.Get(1951);
            UIBtnCancel.text = CSSettingsV3.String.Get(1952);
            

            // The fixed value is cast to int before comma grouping.
            UIReward.text = ((int)CSSettingsV3.Fixed[10601].Value).ExFormatNumberWithComma();

        }
        #region UI呼叫
        #region FacebookRewardPanel
        /// <summary>
        /// Builds the request with both callbacks and shows the panel under parent, returning the
        /// Coroutine so callers can yield on it.
        /// </summary>
        public static Coroutine ShowUI(GameObject parent, Action onEnter = null, Action onCancel = null)
        {
            var req = new UIRequest_FacebookRewardPanel(onEnter, onCancel);
            return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, req)).Start();
        }
        #endregion

        #endregion
    }


}
