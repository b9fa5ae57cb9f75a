// Part of the headless stand-in for the Unity engine: the host's "finger" - clicks, presses, drags, typing and dropdown choices sent the way EventSystem would.
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Headless
{
    /// <summary>
    /// Sends UI input to a GameObject as a touch would (enter, down, up, click, exit), bubbling to the
    /// nearest ancestor that handles each event, through ExecuteEvents; handler exceptions are logged.
    /// </summary>
    public static class UIInput
    {
        // A touch cannot reach an object under a CanvasGroup that does not block raycasts.
        static bool BlocksRaycasts(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!g.blocksRaycasts) return false;
                    if (g.ignoreParentGroups) return true;
                }
            return true;
        }

        // The click reached a handler, and if that object is a Selectable (Button ...) it was interactable.
        static bool Accepted(GameObject handler)
        {
            var selectables = handler.GetComponents<Selectable>();
            if (selectables.Length == 0) return true;
            foreach (var s in selectables) if (s.IsActive() && s.IsInteractable()) return true;
            return false;
        }

        static Vector2 ScreenPos(GameObject go) => go != null ? (Vector2)go.transform.position : Vector2.zero;

        /// <summary>Pointer enters and presses on go. Returns the event data to pass to Release (or Drag), or null if go is not active.</summary>
        public static PointerEventData Press(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) { Debug.LogWarning("[UIInput] cannot press " + (go == null ? "null" : go.name + " (inactive)")); return null; }
            if (!BlocksRaycasts(go)) { Debug.LogWarning("[UIInput] cannot press " + go.name + " (a CanvasGroup has blocksRaycasts = false)"); return null; }
            var pos = ScreenPos(go);
            var ed = new PointerEventData(EventSystem.current)
            {
                pointerId = 0, position = pos, pressPosition = pos, delta = Vector2.zero,
                button = PointerEventData.InputButton.Left, eligibleForClick = true, useDragThreshold = true,
                clickCount = 1, clickTime = Time.unscaledTime,
            };
            // enter: every object from go up to the root, as Unity's touch module does when a finger lands
            for (var t = go.transform; t != null; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, ed, ExecuteEvents.pointerEnterHandler);
                ed.hovered.Add(t.gameObject);
            }
            ed.pointerEnter = go;
            var pressed = ExecuteEvents.ExecuteHierarchy(go, ed, ExecuteEvents.pointerDownHandler);
            if (pressed == null) pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            ed.pointerPress = pressed;
            ed.rawPointerPress = go;
            ed.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(go);
            if (ed.pointerDrag != null) ExecuteEvents.Execute(ed.pointerDrag, ed, ExecuteEvents.initializePotentialDrag);
            return ed;
        }

        /// <summary>Lifts the finger: pointer up, click (if still eligible and the same object handles it), end drag, exit. True if a click handler took the click (a Selectable only when interactable).</summary>
        public static bool Release(PointerEventData ed)
        {
            if (ed == null) return false;
            var go = ed.rawPointerPress ?? ed.pointerEnter;
            bool clicked = false;
            if (ed.pointerPress != null) ExecuteEvents.Execute(ed.pointerPress, ed, ExecuteEvents.pointerUpHandler);
            var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            if (ed.pointerPress != null && ed.pointerPress == clickHandler && ed.eligibleForClick)
            {
                bool accepted = Accepted(ed.pointerPress);
                clicked = ExecuteEvents.Execute(ed.pointerPress, ed, ExecuteEvents.pointerClickHandler) && accepted;
            }
            else if (ed.pointerDrag != null && ed.dragging)
                ExecuteEvents.ExecuteHierarchy(go, ed, ExecuteEvents.dropHandler);
            if (ed.pointerDrag != null && ed.dragging) ExecuteEvents.Execute(ed.pointerDrag, ed, ExecuteEvents.endDragHandler);
            ed.eligibleForClick = false;
            ed.pointerPress = null;
            ed.rawPointerPress = null;
            ed.dragging = false;
            ed.pointerDrag = null;
            foreach (var h in new List<GameObject>(ed.hovered)) ExecuteEvents.Execute(h, ed, ExecuteEvents.pointerExitHandler);
            ed.hovered.Clear();
            ed.pointerEnter = null;
            return clicked;
        }

        /// <summary>Taps go (press then release in the same frame). True if the click was taken (e.g. an interactable Button, which then invoked onClick); false if nothing handles clicks there, the object is inactive or behind a non-blocking CanvasGroup, or the Selectable is not interactable.</summary>
        public static bool Click(GameObject go) => Release(Press(go));
        public static bool Click(Component c) => c != null && Click(c.gameObject);

        /// <summary>Moves a pressed finger by delta in `steps` drag events (begin drag on the first). Call Release afterwards.</summary>
        public static void Drag(PointerEventData ed, Vector2 delta, int steps = 5)
        {
            if (ed == null || ed.pointerDrag == null || steps < 1) return;
            if (!ed.dragging)
            {
                ed.dragging = true;
                ExecuteEvents.Execute(ed.pointerDrag, ed, ExecuteEvents.beginDragHandler);
                // a drag cancels the click, and the pressed object gets its pointer up now
                if (ed.pointerPress != ed.pointerDrag && ed.pointerPress != null)
                {
                    ExecuteEvents.Execute(ed.pointerPress, ed, ExecuteEvents.pointerUpHandler);
                    ed.pointerPress = null;
                    ed.rawPointerPress = null;
                }
                ed.eligibleForClick = false;
            }
            var step = delta / steps;
            for (int i = 0; i < steps; i++)
            {
                ed.delta = step;
                ed.position += step;
                ExecuteEvents.Execute(ed.pointerDrag, ed, ExecuteEvents.dragHandler);
            }
        }

        /// <summary>Press on go, drag by delta, release.</summary>
        public static void Swipe(GameObject go, Vector2 delta, int steps = 5)
        {
            var ed = Press(go);
            if (ed == null) return;
            Drag(ed, delta, steps);
            Release(ed);
        }

        /// <summary>Focuses the field and types the text character by character (replacing what is there unless append), then ends the edit (onEndEdit). False if the field is inactive, not interactable or read-only.</summary>
        public static bool Type(InputField field, string text, bool append = false, bool endEdit = true)
        {
            if (field == null || !field.IsActive()) return false;
            return field.SimulateTyping(text, !append, endEdit);
        }
        public static bool Type(GameObject go, string text, bool append = false, bool endEdit = true) =>
            go != null && Type(go.GetComponent<InputField>(), text, append, endEdit);

        /// <summary>Opens the dropdown and picks entry index (onValueChanged fires if it changes). False if inactive, not interactable or out of range.</summary>
        public static bool Choose(Dropdown dropdown, int index)
        {
            if (dropdown == null || !dropdown.IsActive() || !dropdown.IsInteractable()) return false;
            if (index < 0 || index >= dropdown.options.Count) return false;
            dropdown.Show();
            dropdown.value = index;
            dropdown.Hide();
            return true;
        }

        /// <summary>Picks the first entry whose text equals optionText.</summary>
        public static bool Choose(Dropdown dropdown, string optionText) =>
            dropdown != null && Choose(dropdown, dropdown.options.FindIndex(o => o.text == optionText));
    }
}
