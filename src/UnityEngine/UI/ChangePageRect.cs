/*
 * A ScrollRect that turns a horizontal drag into page events: once the content's anchored x passes
 * Range in either direction, it raises one event and ignores the rest of that drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using HeavyDutyInspector;

namespace UnityEngine.UI 
{
    public class ChangePageRect : ScrollRect
    {
        /// <summary>
        /// 上一頁
        /// </summary>
        [Comment("上一頁")]
        public UnityEvent OnLast;
        /// <summary>
        /// 下一頁
        /// </summary>
        [Comment("下一頁")]
        public UnityEvent OnNext;
        /// <summary>
        /// 切換頁面判定範圍
        /// </summary>
        [Comment("切換頁面判定範圍")]
        public float Range = 100;

        /// <summary>
        /// True from drag start until an event fires or the drag ends, so each drag raises at most
        /// one event.
        /// </summary>
        bool _beginDrag;

        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);
            _beginDrag = true;
        }

        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);

            if (_beginDrag && horizontal)
            {
                float posX = content.anchoredPosition.x;
                // With Range 100, dragging the content right to x 120 raises OnLast, and dragging
                // it to x -120 raises OnNext.
                if (posX > Range)
                {
                    OnLast.Invoke();
                    DebugEx.Log("OnDrag OnLast");
                    _beginDrag = false;
                }
                else if (posX < -Range)
                {
                    OnNext.Invoke();
                    DebugEx.Log("OnDrag OnNext");
                    _beginDrag = false;
                }
            }
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
            _beginDrag = false;
        }

        /// <summary>
        /// Only writes the given position to the log.
        /// </summary>
        public void Test(Vector2 pos)
        {
            DebugEx.Log(pos.ToString());
        }
    }
}
