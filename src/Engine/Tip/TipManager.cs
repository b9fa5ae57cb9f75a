/*
 * Shows tooltip prefabs loaded from Resources under the current canvas or a given parent. ShowTip
 * keeps one shared tip in a static field, and HideTip and updateTip act only on that tip.
 * ShowNewTip creates a tip that is never stored. Both paths run SetTipAndShow as a coroutine: it
 * parks the tip off screen, fills in its text, waits two frames, then clamps its position with
 * GetTipPos so it stays inside the canvas rectangle.
 */
using System.Collections;
using UnityEngine;

namespace Engine.Tip
{
    /// <summary>
    /// Tip管理
    /// </summary>
    public class TipManager
    {
        /// <summary>
        /// tip物件
        /// </summary>
        static GameObject tip;

        /// <summary>
        /// Created lazily by ShowTip. HideTip dispatches through it without a null check; this
        /// holds because the shared tip is only ever created from ShowTip, after this field is set.
        /// </summary>
        public static TipEvents TipDataEvents { get; private set; }

        /// <summary>
        /// 顯示Tip
        /// </summary>
        public static void ShowTip(TipID id, string text, Vector3 pos, GameObject target = null)
        {
            // If the requested parent exists but is inactive in the hierarchy, nothing is created
            // and no tip is shown.
            if (target != null && target.activeInHierarchy == false)
            {
                return;
            }

            if (TipDataEvents == null)
            {
                TipDataEvents = new TipEvents();
            }

            if (tip == null)
            {
                CreateTip(id.ToString(), target);
            }
            else if (tip.name.Equals(id) == false)
            {
                CreateTip(id.ToString(), target);
            }
            if (tip != null)
            {
                // Reached only when a tip object exists; if the canvas or the prefab is missing,
                // CreateTip only logs a warning.
                CoroutineV2.StartCoroutine(SetTipAndShow(tip, text, pos));
            }
        }

        public static void ShowNewTip(TipID id, string text, Vector3 pos, GameObject target = null)
        {
            if (target != null && target.activeInHierarchy == false)
            {
                return;
            }
            // The new object is not kept in the shared tip field, so HideTip and updateTip never
            // reach it.
            var obj = CreateNewTip(id.ToString(), target);
            CoroutineV2.StartCoroutine(SetTipAndShow(obj, text, pos));
        }

        static IEnumerator SetTipAndShow(GameObject obj,string text, Vector3 pos)
        {
            obj.transform.ExSetHighestOrder();
            // The tip is parked off screen while its text is set, so it is not seen at the wrong
            // place before it is moved.
            obj.transform.position = new Vector3(-900, -900);
            obj.GetComponent<TipBase>().ShowTip(text);
            yield return 0;
            // The two yielded frames come before GetTipPos reads the tip's RectTransform size.
            yield return 0;
            // The tip can be destroyed during those frames, for example by CreateTip replacing the
            // shared tip.
            if (obj != null)
            {
                obj.transform.position = GetTipPos(obj, pos);
            }
        }

        /// <summary>
        /// 取得Tip座標
        /// </summary>
        static Vector3 GetTipPos(GameObject obj, Vector3 pos)
        {
            var canvas = MainControl.NowCanvas;
            if (canvas == null)
            {
                DebugEx.LogWarning("ShowTip : Canvas is Null");
                return pos;
            }

            // With a 1920×1080 canvas and a 200×100 tip: halfWidth 960, tipHalfWidth 100 and
            // maxTipX -860. An x of -900 becomes -850, and an x of 900 becomes 960 - 110 = 850.
            var halfWidth = canvas.GetComponent<RectTransform>().rect.width / 2;
            var halfHeight = canvas.GetComponent<RectTransform>().rect.height / 2;
            var tipHalfWidth = obj.GetComponent<RectTransform>().rect.width / 2;
            var tipHeight = obj.GetComponent<RectTransform>().rect.height;
            //X要減tip的一半
            int tipSpace = 10;
            var maxTipX = -halfWidth + tipHalfWidth;
            if (pos.x < maxTipX)
            {
                pos.x = maxTipX + tipSpace;
            }
            else if (pos.x + tipHalfWidth > halfWidth)//X要減tip的一半
            {
                pos.x = halfWidth - (tipHalfWidth + tipSpace);
            }

            //y要減tip的高度
            var maxTipY = halfHeight - tipHeight;
            // With the same sizes, maxTipY is 440, so a y of 500 becomes 430. A y of -500 gives
            // 500 + 100 > 540, so it becomes -530.
            if (pos.y > maxTipY)
            {
                pos.y = maxTipY - tipSpace;
            }
            else if (System.Math.Abs(pos.y) + tipHeight > halfHeight)
            {
                pos.y = -(halfHeight - tipSpace);
            }
            return pos;
        }

        /// <summary>
        /// 更新Tip文字
        /// </summary>
        public static void updateTip(string str)
        {
            if (tip != null) { tip.GetComponent<TipBase>().UpdateTip(str); }
        }

        /// <summary>
        /// 隱藏Tip文字
        /// </summary>
        public static void HideTip()
        {
            if (tip != null)
            {
                // Only tips that carry a TextTipController can be hidden here; any other tip just
                // logs a warning and stays up.
                var text = tip.GetComponent<TextTipController>();
                if (text == null)
                {
                    DebugEx.LogWarning("HideTip : Tip is not find TextTipController component");
                    return;
                }

                TipDataEvents.DispatchCallback(TipDataType.UDPATE, null);
                text.HideTip();
            }
        }

        /// <summary>
        /// 建立Tip物件
        /// </summary>
        static void CreateTip(string id, GameObject target = null)
        {
            DebugEx.Log("CreateTip");
            GameObject canvas;
            if (target != null)
            {
                canvas = target;
            }
            else
            {
                canvas = MainControl.NowCanvas;
            }
            if (canvas == null)
            {
                DebugEx.LogWarning("ShowTip : Canvas is Null");
                return;
            }

            if(tip != null)
            {
                // Only one shared tip exists at a time, so the previous one is destroyed before
                // the new prefab is added.
                Object.Destroy(tip);
            }
            GameObject prefab = getTipPrefab(id);
            if (prefab != null)
            {
                tip = canvas.ExAddChild(prefab);
                tip.name = id;
            }
            else
            {
                DebugEx.LogWarning("ShowTip : not Resources data");
            }
        }
        static GameObject CreateNewTip(string id, GameObject target = null)
        {
            DebugEx.Log("CreateTip");
            GameObject canvas;
            if (target != null)
            {
                canvas = target;
            }
            else
            {
                canvas = MainControl.NowCanvas;
            }
            if (canvas == null)
            {
                DebugEx.LogWarning("ShowTip : Canvas is Null");
                return null;
            }

            GameObject prefab = getTipPrefab(id);
            if (prefab != null)
            {
                var obj = canvas.ExAddChild(prefab);
                obj.name = id;
                return obj;
            }
            return null;
        }

        static GameObject getTipPrefab(string id)
        {
            // The prefab is looked up by the TipID name under prefabs/Tip in a Resources folder; a
            // missing asset gives null.
            var prefab = Resources.Load("prefabs/Tip/" + id, typeof(GameObject)) as GameObject;
            return prefab;
        }

    }

}
