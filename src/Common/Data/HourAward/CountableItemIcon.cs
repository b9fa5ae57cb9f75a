using UnityEngine;
using UnityEngine.UI;

namespace Common.Data.HourAward
{
    /// <summary>
    /// 可計數道具的圖示: 顯示一個資源道具的圖示與數量
    /// </summary>
    public class CountableItemIcon : MonoBehaviour
    {
        [HeavyDutyInspector.Comment("圖示", HeavyDutyInspector.CommentType.Info)]
        public Image UIImage;

        [HeavyDutyInspector.Comment("數量", HeavyDutyInspector.CommentType.Info)]
        public Text UINumber;

        /// <summary>
        /// 顯示的道具
        /// </summary>
        public IResourceItem Item { get; private set; }

        /// <summary>
        /// 設定顯示的道具
        /// </summary>
        /// <param name="item"></param>
        public void Set(IResourceItem item)
        {
            Item = item;

            if (UIImage != null && item != null)
            {
                MainControl.Instance.MainSourceManager.ResourceItemIcon.Set(UIImage, item.ResourceType);
            }

            if (UINumber != null)
            {
                UINumber.text = item != null ? item.NumStr : string.Empty;
            }
        }
    }
}
