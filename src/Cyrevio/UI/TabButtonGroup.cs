using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using HeavyDutyInspector;

namespace Cyrevio.UI
{
    /// <summary>
    /// 分頁按鈕群組: 群組內同時只有一個 TabButton 是選取狀態
    /// </summary>
    public class TabButtonGroup : UIBehaviour
    {
        [Comment("允許全部不選", CommentType.Info)]
        public bool AllowAllOff;

        [SerializeField]
        private bool _interactable = true;

        private readonly List<TabButton> _tabButtons = new List<TabButton>();

        /// <summary>
        /// 群組是否可操作 (不可操作時群組內按鈕都不可點, 也不發狀態改變事件)
        /// </summary>
        public bool Interactable
        {
            get
            {
                return _interactable;
            }
            set
            {
                if (_interactable != value)
                {
                    _interactable = value;
                    foreach (var button in _tabButtons.ToArray())
                    {
                        if (button)
                        {
                            button.RefreshUI();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 加入按鈕; 加入的按鈕是選取狀態時, 群組內其他按鈕改為不選
        /// </summary>
        /// <param name="button"></param>
        /// <param name="dispatchEvent">其他按鈕改為不選時是否發狀態改變事件</param>
        public void AddTabButton(TabButton button, bool dispatchEvent)
        {
            if (!button)
            {
                return;
            }

            if (!_tabButtons.Contains(button))
            {
                _tabButtons.Add(button);
            }

            if (button.IsOn)
            {
                NotifyChecked(button, dispatchEvent);
            }
        }

        /// <summary>
        /// 移除按鈕
        /// </summary>
        /// <param name="button"></param>
        public void RemoveTabButton(TabButton button)
        {
            _tabButtons.Remove(button);
        }

        /// <summary>
        /// 按鈕被選取: 群組內其他按鈕改為不選
        /// </summary>
        /// <param name="button"></param>
        /// <param name="dispatchEvent">是否發其他按鈕的狀態改變事件</param>
        public void NotifyChecked(TabButton button, bool dispatchEvent)
        {
            foreach (var other in _tabButtons.ToArray())
            {
                if (!other || other == button || !other.IsOn)
                {
                    continue;
                }

                if (dispatchEvent)
                {
                    other.IsOn = false;
                }
                else
                {
                    other.IsOnWithoutDispatchEvent = false;
                }
            }
        }

        /// <summary>
        /// 除了指定按鈕外, 群組內是否還有選取中的按鈕
        /// </summary>
        /// <param name="button"></param>
        /// <returns></returns>
        public bool HasOtherCheckedExceptButton(TabButton button)
        {
            foreach (var other in _tabButtons)
            {
                if (other && other != button && other.IsOn)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
