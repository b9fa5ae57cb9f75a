using UnityEngine;
using UnityEngine.UI;

namespace Engine.Extension
{
    /// <summary>
    /// 讀取遮罩 (MainControl底下的各種Mask: EmptyMask、DelayLoadMask、LoginLoadMask ...)
    /// 顯示時擋住下層操作，讀取類的遮罩可顯示進度
    /// </summary>
    public class LoadMaskObj : MonoBehaviour
    {
        [HeavyDutyInspector.Comment("進度條(Filled圖，可無)", HeavyDutyInspector.CommentType.Info)]
        public Image ProgressBar;

        [HeavyDutyInspector.Comment("進度文字(可無)", HeavyDutyInspector.CommentType.Info)]
        public Text ProgressText;

        /// <summary>
        /// 是否顯示中
        /// </summary>
        public bool IsShow
        {
            get { return gameObject.activeSelf; }
        }

        /// <summary>
        /// 目前進度 (0~100)
        /// </summary>
        public int Progress { get; private set; }

        /// <summary>
        /// 顯示時帶入的參數
        /// </summary>
        public object[] Param { get; private set; }

        /// <summary>
        /// 顯示遮罩
        /// </summary>
        public void Show(object[] param)
        {
            if (!IsShow)
            {
                SetProgress(0);
            }

            Param = param;
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
        }

        /// <summary>
        /// 隱藏遮罩
        /// </summary>
        public void Hide(object[] param)
        {
            Param = param;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 設定進度 (0~100)
        /// </summary>
        public void SetProgress(int value)
        {
            Progress = Mathf.Clamp(value, 0, 100);

            if (ProgressBar != null)
            {
                ProgressBar.fillAmount = Progress / 100f;
            }

            if (ProgressText != null)
            {
                ProgressText.text = Progress + "%";
            }
        }
    }
}
