/*
 * Turns a pair of child buttons into a two-state tab toggle. Clicking the normal button plays a
 * click sound and sets IsOn. Clicking the checked button turns it off unless its group must keep
 * one button checked. IsOn reports a newly checked button to its TabButtonGroup, raises
 * OnValueChanged only while both the group and this button are interactable, and then redraws.
 * RefreshUI works out which button is shown and clickable from _isOn and the two interactable
 * flags. Enabling joins the group and hooks the click listeners, and disabling leaves the group
 * and removes those same listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using EngineU5.SamUtils.Attributes;
using Engine.TableV3.Additional;
using Engine.AudioV2;
using System.Collections;
using HeavyDutyInspector;

namespace Cyrevio.UI
{
    [ExecuteInEditMode]
    public class TabButton : UIBehaviour
    {

        [SerializeField]
        [SetProperty("IsOn")]
        bool _isOn;

        [SerializeField]
        [SetProperty("Group")]
        TabButtonGroup _group;

        [Comment("正常狀態按鈕", CommentType.Info)]
        public Button NormalButton;

        [Comment("選取狀態按鈕", CommentType.Info)]
        public Button CheckedButton;

        [Comment("被選取時要連同顯示的物件", CommentType.Info)]
        public GameObject[] CheckedShowObjects;

        [Comment("點擊音效", CommentType.Info)]
        public AudioClip ClickSound;

        [Comment("音效來源 => TableV3", CommentType.Info)]
        [Indent(1)]
        [SetMethod("ResetVersion")]
        public TableV3Column soundUrl;

        [Indent(1)]
        [SetMethod("ResetUrl")]
        public TableV3Column soundVersion;

        [Comment("狀態改變事件", CommentType.Info)]
        public OnValueChangedEvent OnValueChanged;

        public bool Interactable
        {
            get
            {
                return _interactable;
            }
            set
            {
                // Only a real change redraws, so assigning the current value does nothing.
                if (_interactable != value)
                {
                    _interactable = value;
                    RefreshUI();
                }
            }
        }
        [SerializeField]
        [SetProperty("Interactable")]
        private bool _interactable = true;


        public virtual bool IsOn
        {
            get
            {
                return _isOn;
            }
            set
            {
                if (_isOn != value)
                {
                    _isOn = value;
                    // Only turning on is reported to the group; turning off leaves the group
                    // alone. The true argument is what separates this path from
                    // IsOnWithoutDispatchEvent.
                    if (value && _group)
                    {
                        _group.NotifyChecked(this, true);
                    }
                    // The event is suppressed when the group or this button is not interactable,
                    // but the state and visuals still change.
                    if ((!_group) || _group.Interactable)
                    {
                        if (_interactable)
                        {
                            OnValueChanged.Invoke(value);
                        }
                    }
                    RefreshUI();
                }
            }
        }

        /// <summary>
        /// Write-only counterpart of IsOn. It makes the same state change and group notice but
        /// passes false to NotifyChecked and never invokes OnValueChanged.
        /// </summary>
        public virtual bool IsOnWithoutDispatchEvent
        {
            set
            {
                if (_isOn != value)
                {
                    _isOn = value;
                    if (value && _group)
                    {
                        _group.NotifyChecked(this, false);
                    }
                    RefreshUI();
                }
            }
        }

        public TabButtonGroup Group
        {
            get
            {
                return _group;
            }
            set
            {
                // Membership moves in order: leave the old group, join the new one with false,
                // then store it. Assigning null only leaves the old group.
                if (_group != value)
                {
                    if (_group)
                    {
                        _group.RemoveTabButton(this);
                    }
                    if (value)
                    {
                        value.AddTabButton(this, false);
                    }
                    _group = value;
                }
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (Group)
            {
                // Joins with true here, unlike the Group setter, which passes false.
                Group.AddTabButton(this, true);
            }

            if (NormalButton)
            {
                NormalButton.onClick.AddListener(SetOn);
            }

            if (CheckedButton)
            {
                CheckedButton.onClick.AddListener(SetOff);
            }
            // The first redraw is deferred by one frame rather than done inline.
            StartCoroutine(DelayRefreshUI());
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (Group)
            {
                Group.RemoveTabButton(this);
            }

            if (NormalButton)
            {
                NormalButton.onClick.RemoveListener(SetOn);
            }

            if (CheckedButton)
            {
                CheckedButton.onClick.RemoveListener(SetOff);
            }
        }

        void SetOn()
        {
            PlayAudio();
            IsOn = true;
        }

        void PlayAudio()
        {
            // A directly assigned clip wins; the table column url is used only when no clip is
            // set.
            if (ClickSound != null)
            {
                AudioManagerV2.Play(ClickSound, AudioKind.Sound);
            }
            else if (soundUrl != null)
            {
                string url = soundUrl.value as string;
                if (url != null)
                {
                    // TryParse leaves version at 0 when the column text is missing or not a
                    // number, e.g. "abc" plays with version 0.
                    int version = 0;

                    int.TryParse(soundVersion.value as string, out version);
                    AudioManagerV2.Play(url, version, AudioKind.Sound);
                }
            }
        }

        void SetOff()
        {
            PlayAudio();
            // The button stays on when it is the group's only checked button and the group
            // disallows all-off, though the click sound still plays.
            if (!Group || Group.AllowAllOff || Group.HasOtherCheckedExceptButton(this))
            {
                IsOn = false;
            }
        }

        IEnumerator DelayRefreshUI()
        {
            // Resumes on the next frame.
            yield return null;
            RefreshUI();
        }

        internal virtual void RefreshUI()
        {
            // Inactive objects are skipped; the delayed redraw from OnEnable covers them once they
            // become active.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            // choose is true only when this button is interactable and so is its group, if it has
            // one.
            bool choose = (!_group || _group.Interactable) && _interactable;
            if (NormalButton)
            {
                NormalButton.interactable = choose;
                // The normal button shows unless the checked button replaces it. With both buttons
                // assigned, choose true and _isOn true, only CheckedButton is visible; with choose
                // false the normal button shows, unclickable, even while on.
                NormalButton.gameObject.SetActive(!CheckedButton || !choose || !_isOn);
            }
            if (CheckedButton)
            {
                CheckedButton.gameObject.SetActive(choose && _isOn);
            }

            if (CheckedShowObjects != null && CheckedShowObjects.Length > 0)
            {
                // These extra objects follow _isOn alone and ignore both interactable flags.
                CheckedShowObjects.ForEach(o => o.SetActive(_isOn));
            }

        }

        /// <summary>
        /// A serializable UnityEvent&lt;bool&gt; subclass, so the event can be wired in the
        /// inspector; it receives the new IsOn value.
        /// </summary>
        [System.Serializable]
        public class OnValueChangedEvent : UnityEvent<bool>
        {
        }
    }

}
