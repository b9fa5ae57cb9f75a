using System;
using UnityEngine;

namespace Engine.Extension
{
    /// <summary>
    /// 全域輸入管理 (滑鼠/觸控放開時通知世界座標)
    /// </summary>
    public static class GlobalInputManager
    {
        /// <summary>
        /// 滑鼠/觸控放開 (世界座標)
        /// </summary>
        public static event Action<Vector3> OnWorldMouseUp;

        private static InputListener _listener;

        /// <summary>
        /// 初始化 (建立常駐的輸入偵測物件)
        /// </summary>
        public static void Initialize()
        {
            if (_listener != null)
            {
                return;
            }

            var obj = new GameObject("GlobalInputManager");
            UnityEngine.Object.DontDestroyOnLoad(obj);
            _listener = obj.AddComponent<InputListener>();
        }

        /// <summary>
        /// 通知放開 (螢幕座標)
        /// </summary>
        public static void MouseUp(Vector3 screenPos)
        {
            if (OnWorldMouseUp == null)
            {
                return;
            }

            Vector3 worldPos = screenPos;
            Camera cam = Camera.main;
            if (cam != null)
            {
                worldPos = cam.ScreenToWorldPoint(screenPos);
            }

            OnWorldMouseUp(worldPos);
        }

        /// <summary>
        /// 每個Frame偵測輸入
        /// </summary>
        private class InputListener : MonoBehaviour
        {
            private void Update()
            {
                if (Input.GetMouseButtonUp(0))
                {
                    MouseUp(Input.mousePosition);
                }
            }
        }
    }
}
