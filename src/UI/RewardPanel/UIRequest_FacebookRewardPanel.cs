/*
 * Opens the Facebook reward panel at its prefab path, packing BindFacebook and the two callbacks
 * in the slot order BaseRewardPanel.ImplementReadyShow reads.
 */
using System;
using Common;
using Common.Settings;
using Engine;
using Engine.Datas;
using EngineU5.Analytics;
using Con = EngineU5.Analytics.SendAnalytics.EventCategory;
using Label = EngineU5.Analytics.SendAnalytics.EventLabel;

namespace UI.RewardPanel
{
    public class UIRequest_FacebookRewardPanel : UIRequest
    {
        public UIRequest_FacebookRewardPanel(Action onEnter, Action onCancel)
        {
            this.ShowData = new object[] { ActivityType.BindFacebook, onEnter, onCancel };
        }

        public override string Path { get { return "prefabs/UI/RewardPanel/FacebookRewardPanel"; } }
    }
}
