/*
 * Request and panel for the first-purchase reward. The panel writes the reward amount from
 * Fixed[10701] into both the body text and the reward label. It shows a full-member declaration
 * object only to non-full members, and that object's button opens the matching
 * RegisterExplainPanel.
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
using Engine;
using Engine.Utility;

namespace UI.RewardPanel
{
    public class UIRequest_FirstPurchaseRewardPanel : UIRequest
    {
        public override string Path { get { return "prefabs/UI/RewardPanel/FirstPurchaseRewardPanel"; } }

        public UIRequest_FirstPurchaseRewardPanel(Action onEnter, Action onCancel)
        {
            // ShowData order is activity type, then enter callback, then cancel callback, the same
            // layout as the other reward requests here.
            ShowData = new object[] { ActivityType.FirstPurchase, onEnter, onCancel };
        }
    }

    public class FirstPurchaseRewardPanel : BaseRewardPanel
    {
        public GameObject FullMemberDeclarationObj;

        protected override void UpdateInfo()
        {
            base.UpdateInfo();

            UITitle.text = CSSettingsV3.String.Get(1901);

            // The reward string is built once, then used in the body text and the reward label.
            var strReward = ((int)CSSettingsV3.Fixed[10701].Value).ExFormatNumberWithComma();
            UITextUp.text = !GameDatasManager.Get<LoginData>().IsFullMember ? CSSettingsV3.String.Get(1915) : CSSettingsV3.String.Get(1916);
            // The chosen string is then formatted with the reward as its first argument.
            UITextUp.text = string.Format(UITextUp.text, strReward);
            UITextBottom.text = string.Empty;
            UIBtnEnter.text = CSSettingsV3.String.Get(1951);

            UIReward.text = strReward;

            // The declaration object is hidden for full members and shown for everyone else.
            if (GameDatasManager.Get<LoginData>().IsFullMember)
            {
                FullMemberDeclarationObj.SetActive(false);
            }
            else
            {
                FullMemberDeclarationObj.SetActive(true);
            }
        }

        #region UI呼叫
        #region FirstPurchaseRewardPanel
        public static Coroutine ShowUI(GameObject parent, Action onEnter = null, Action onCancel = null)
        {
            var req = new UIRequest_FirstPurchaseRewardPanel(onEnter, onCancel);
            return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, req)).Start();
        }
        #endregion
        #endregion

        #region 遊戲邏輯按鈕呼叫
        public void OnClick_FullMemberdeclaration()
        {
            // Opens the explanation panel in the FirstPurchase mode on the current canvas.
            RegisterExplainPanel.ShowUI(MainControl.NowCanvas, RegisterExplainPanel.Type.FirstPurchase);
        }
        #endregion
    }
}
