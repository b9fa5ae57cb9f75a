using UnityEngine;

namespace Engine.Extension
{
    /// <summary>
    /// 依設計解析度自動調整攝影機(掛在攝影機上)
    /// 畫面比設計解析度窄時，放大可視範圍讓設計畫面完整顯示
    /// </summary>
    public class AutoRectifyScreen : MonoBehaviour
    {
        /// <summary>
        /// 設計解析度
        /// </summary>
        public static Vector2 DesignSize { get; private set; }

        /// <summary>
        /// 裝置解析度
        /// </summary>
        public static Vector2 ScreenSize { get; private set; }

        /// <summary>
        /// 初始化 (設計寬高、裝置寬高)
        /// </summary>
        public static void Initialize(float width, float height, float pixelWidth, float pixelHeight)
        {
            DesignSize = new Vector2(width, height);
            ScreenSize = new Vector2(pixelWidth, pixelHeight);
        }

        private bool _isRotation;

        private float _baseOrthographicSize = -1f;

        /// <summary>
        /// 是否旋轉(直式)
        /// </summary>
        public bool IsRotation
        {
            get { return _isRotation; }
            set
            {
                _isRotation = value;
                Rectify();
            }
        }

        /// <summary>
        /// 設計畫面是否以直式計算 (寬高對調)
        /// </summary>
        protected virtual bool IsSwapSize
        {
            get { return _isRotation; }
        }

        /// <summary>
        /// 目前的縮放比例
        /// </summary>
        public float Scale { get; private set; }

        protected virtual void Start()
        {
            Rectify();
        }

        /// <summary>
        /// 重新計算
        /// </summary>
        public void Rectify()
        {
            Scale = 1f;

            if (DesignSize.x <= 0f || DesignSize.y <= 0f || ScreenSize.x <= 0f || ScreenSize.y <= 0f)
            {
                return;
            }

            float designWidth = IsSwapSize ? DesignSize.y : DesignSize.x;
            float designHeight = IsSwapSize ? DesignSize.x : DesignSize.y;
            float screenWidth = IsSwapSize ? ScreenSize.y : ScreenSize.x;
            float screenHeight = IsSwapSize ? ScreenSize.x : ScreenSize.y;

            float designAspect = designWidth / designHeight;
            float screenAspect = screenWidth / screenHeight;

            // 畫面較窄: 放大可視高度讓設計寬度完整顯示
            Scale = (screenAspect < designAspect) ? (designAspect / screenAspect) : 1f;

            Camera cam = GetComponent<Camera>();
            if (cam != null && cam.orthographic)
            {
                if (_baseOrthographicSize < 0f)
                {
                    _baseOrthographicSize = cam.orthographicSize;
                }
                cam.orthographicSize = _baseOrthographicSize * Scale;
            }
        }
    }
}
