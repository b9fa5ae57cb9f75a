using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Engine.Tip
{
    /// <summary>
    /// 提示框 (prefabs/Tip/ 底下的提示框物件掛的元件)
    /// </summary>
    public class TipBase : MonoBehaviour
    {
        [HeavyDutyInspector.Comment("文字", HeavyDutyInspector.CommentType.Info)]
        public Text UIText;

        [HeavyDutyInspector.Comment("顯示秒數, 時間到自動移除 (0為不移除)", HeavyDutyInspector.CommentType.Info)]
        public float LifeTime;

        /// <summary>
        /// 顯示提示文字
        /// </summary>
        /// <param name="text"></param>
        public virtual void ShowTip(string text)
        {
            gameObject.SetActive(true);
            UpdateTip(text);

            if (LifeTime > 0)
            {
                StopAllCoroutines();
                StartCoroutine(DestroyAfter(LifeTime));
            }
        }

        /// <summary>
        /// 更新提示文字
        /// </summary>
        /// <param name="text"></param>
        public virtual void UpdateTip(string text)
        {
            if (UIText != null)
            {
                UIText.text = text;
            }
        }

        private IEnumerator DestroyAfter(float sec)
        {
            yield return new WaitForSeconds(sec);
            Destroy(gameObject);
        }
    }
}
