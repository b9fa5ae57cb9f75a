/*
 * Shared base for reward dialogs: it reads its callbacks from the show data, loads an image, then
 * lets subclasses fill in the text through UpdateInfo. Enter and cancel each run their callback
 * and then close the panel.
 */
using Engine;
using Engine.Datas;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using Common;
using Common.Settings;
using Common.Data;
using EngineU5.Analytics;
using Con = EngineU5.Analytics.SendAnalytics.EventCategory;
using Ction = EngineU5.Analytics.SendAnalytics.EventAction;
using Label = EngineU5.Analytics.SendAnalytics.EventLabel;
using GA = EngineU5.Analytics.SendAnalytics;

namespace UI.RewardPanel
{
    [Serializable]
    public abstract class BaseRewardPanel : UIPanel
    {
        public ActivityType Type;

        public Text UIReward;
        [Comment("圖片")]
        public RawImage UIImg;
        [Comment("標題")]
        public Text UITitle;
        [Comment("上方內文")]
        public Text UITextUp;
        [Comment("下方內文")]
        public Text UITextBottom;
        [Comment("確認按鈕文字")]
        public Text UIBtnEnter;
        [Comment("取消按鈕文字")]
        public Text UIBtnCancel;

        protected Action _onEnter;
        protected Action _onCancel;

        protected override IEnumerator ImplementReadyShow(object[] showData)
        {
            var type = (ActivityType)showData[0];
            _onEnter = (Action)showData[1];
            _onCancel = (Action)showData[2];

            // The path uses the inspector field Type, not the slot value read above; for
            // BindFacebook it becomes "images/Other/Activity/OtherBindFacebook" before
            // LanguageMethod.GetImgPath.
            UIImg.ExSetTextureFromBundle(LanguageMethod.GetImgPath(string.Format("images/Other/Activity/Other{0}", Type)));

            // Runs after the callbacks are stored and the image is requested; the base version
            // does nothing.
            UpdateInfo();

            yield break;
        }

        // 更新領獎標題、提示內文、按鈕、圖示與獎勵
        protected virtual void UpdateInfo() { }

        public void OnClick_Enter()
        {
            if (_onEnter != null)
            {
                _onEnter();
            }

            Close();
        }

        public void OnClick_Cancel()
        {
            if (_onCancel != null)
            {
                _onCancel();
            }

            Close();
        }
    }
}
