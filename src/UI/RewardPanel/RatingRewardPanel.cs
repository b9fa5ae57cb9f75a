/*
 * Request and panel for the rating prompt. ShowRatingsUI decides whether to show it from a JSON
 * record in PlayerPrefs with flag, count and sec keys. The prompt is shown only if the user has
 * not rated yet, the decline count is below Fixed[11201], and more than Fixed[11202] seconds have
 * passed since the last decline. Confirming opens the store page and sets flag; declining raises
 * count and resets sec.
 */
using System;
using UnityEngine;
using Common.Data;
using Common.Settings;
using Common.Net;
using EngineU5.NetManagerV2;
using Engine.Utility;

using UnityEngine.UI;
using UI.RewardPanel;
using Engine;


namespace UI.RewardPanel
{
    public class UIRequest_RatingRewardPanel : UIRequest
    {
        public override string Path { get { return "prefabs/UI/RewardPanel/RatingRewardPanel"; } }

        public UIRequest_RatingRewardPanel(Action onEnter, Action onCancel)
        {
            ShowData = new object[] { ActivityType.Ratings, onEnter, onCancel };
        }
    }

    public class RatingRewardPanel : BaseRewardPanel
    {
        private static Action _onEnterCallBack;
        private static Action _onCancelCallBack;

        protected override void UpdateInfo()
        {
            base.UpdateInfo();

            UITitle.text = CSSettingsV3.String.Get(1904);
            UITextUp.text = string.Empty;
            UITextBottom.text = string.Empty;
            UIBtnEnter.text = CSSettingsV3.String.Get(1953);
            UIBtnCancel.text = CSSettingsV3.String.Get(1954);

        }
        #region UI呼叫
        #region RatingRewardPanel
        public static Coroutine ShowUI(GameObject parent, Action onEnter = null, Action onCancel = null)
        {
            UIRequest_RatingRewardPanel req = new UIRequest_RatingRewardPanel(onEnter, onCancel);
            // Unlike the other reward panels, this one uses CreateThenShowWaiting, with null as
            // its third argument.
            return CoroutineV2.Single(UIManager.Instance.CreateThenShowWaiting(parent, req, null)).Start();
        }

        public static Coroutine ShowRatingsUI(GameObject parent)
        {
            // A missing record falls back to PlayerPrefsName.DefaultRatingsData.
            var data = Json.Parse(PlayerPrefs.GetString(PlayerPrefsName.RatingsData, PlayerPrefsName.DefaultRatingsData));

            DebugEx.Log(data.ToString());

            if (!(bool)data["flag"] && (int)data["count"] < (int)CSSettingsV3.Fixed[11201].Value)
            {
                // DateTime ticks are 100 ns units, so dividing by 10,000,000 gives whole seconds
                // of local time.
                var sec = DateTime.Now.Ticks / 10000000L;
                var prestamp = (long)data["sec"];

                // Example: with sec stored as 1000, a current time of 1500 and a threshold of 300,
                // the gap of 500 is over the threshold, so the prompt shows.
                if (sec - prestamp > (int)CSSettingsV3.Fixed[11202].Value)
                {
                    return ShowUI(parent,
                        ()=>
                        {
                            Application.OpenURL(Config.StorePath);
                            // The record is parsed again here so the update builds on what is
                            // saved now.
                            var js  = Json.Parse(PlayerPrefs.GetString(PlayerPrefsName.RatingsData, PlayerPrefsName.DefaultRatingsData));
                            // Once flag is set, the check above fails and the prompt is never
                            // offered again.
                            js["flag"] = (Json)1;
                            PlayerPrefs.SetString(PlayerPrefsName.RatingsData, js.ToString());
                        }
                        ,
                        ()=>
                        {
                            var js  = Json.Parse(PlayerPrefs.GetString(PlayerPrefsName.RatingsData,PlayerPrefsName.DefaultRatingsData));
                            js["count"] = (Json)((int)js["count"] + 1);
                            // Writing the current time restarts the cooldown from this decline.
                            js["sec"] = (Json)(DateTime.Now.Ticks / 10000000L);
                            PlayerPrefs.SetString(PlayerPrefsName.RatingsData,js.ToString());
                        }
                        );
                }
                
            }

            // The method returns null when the prompt is skipped; yielding null in a Unity
            // coroutine waits one frame.
            return null;
        }

        public static System.Collections.IEnumerator ShowUIRoutines(GameObject parent,bool bShow = true)
        {
            // When bShow is false, the routine ends at once without checking the record.
            if (bShow)
                yield return ShowRatingsUI(parent);
        }
        #endregion
        #endregion

    }


}
