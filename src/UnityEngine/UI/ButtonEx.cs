/*
 * A Button that plays a click sound on press and ignores further clicks for clickDelayTime seconds
 * after each accepted click. The sound comes from clickSound if it is set, otherwise from the url
 * and version held in two TableV3Column fields.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Engine.TableV3.Additional;
using UnityEngine;
using System.Collections;
using Engine.AudioV2;
using HeavyDutyInspector;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Cyrevio/ButtonEx", 30)]
    public class ButtonEx : Button
    {
        /// <summary>
        /// 按鈕點擊音效，代表 疊代直接拉的音效優先度高於 tableiterater
        /// </summary>
        [Comment("音效來源 => 直接拉(優先撿查)")]
        public AudioClip clickSound;

        /// <summary>
        /// 按鈕點擊音效，代表 疊代直接拉的音效優先度高於 tableiterater
        /// </summary>
        [Comment("音效來源 => TableV3")]
        [Indent(1)]
        [SetMethod("ResetVersion")]
        public TableV3Column soundUrl;

        [Indent(1)]
        [SetMethod("ResetUrl")]
        public TableV3Column soundVersion;

        /// <summary>
        /// 點擊延遲時間        
        /// </summary>
        [Comment("點擊延遲時間")]
        public float clickDelayTime = 0.2f;

        private bool _canClick = true;

        protected override void OnEnable()
        {
            // Resets the lock because deactivating the GameObject stops the delay coroutine, which
            // would otherwise leave the button unclickable.
            _canClick = true;
            base.OnEnable();
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            // The sound plays on pointer down whenever the button is interactable, even while
            // clicks are still locked.
            if (interactable)
            {
                if (clickSound != null)
                {
                    AudioManagerV2.Play(clickSound, AudioKind.Sound);
                }
                else if (soundUrl != null)
                {
                    string url = soundUrl.value as string;
                    if (url != null)
                    {
                        int audioVresion = 0;
                        // A version that is missing or not an integer parses as 0.
                        int.TryParse(this.soundVersion.value as string, out audioVresion);
                        AudioManagerV2.Play(url, audioVresion, AudioKind.Sound);
                    }
                }
            }

            base.OnPointerDown(eventData);
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            if (_canClick)
            {
                _canClick = false;
                // WaitForSeconds runs on scaled time, so with Time.timeScale at 0 the lock does
                // not lift.
                StartCoroutine(RunClickDelayTimer());
                base.OnPointerClick(eventData);
            }
        }

        IEnumerator RunClickDelayTimer()
        {
            yield return new WaitForSeconds(clickDelayTime);
            _canClick = true;
        }


    }
}
