using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Common.Operation
{
    /// <summary>
    /// 個人資料頁 - 常玩機台的一格 (機台小圖示, 點選後由 ProfilePanel 顯示該機台的紀錄)
    /// </summary>
    public class ProfileSlotInfoObj : MonoBehaviour
    {
        [Comment("機台圖示", CommentType.Info)]
        public RawImage UIImg;

        [Comment("選取中", CommentType.Info)]
        public GameObject SelectObj;

        /// <summary>
        /// 在 ProfilePanel 的第幾格 (對應 SlotRecords 的索引)
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 目前顯示的機台編號 (0: 沒有)
        /// </summary>
        public int SlotId { get; private set; }

        /// <summary>
        /// 顯示機台
        /// </summary>
        /// <param name="slotId">機台編號</param>
        public void Open(int slotId)
        {
            SlotId = slotId;
            LanguageMethod.SetSlotSmallIcon(slotId, UIImg);
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 關閉 (沒有紀錄)
        /// </summary>
        public void Close()
        {
            SlotId = 0;
            Select(false);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 是否選取中
        /// </summary>
        public void Select(bool value)
        {
            if (SelectObj != null)
            {
                SelectObj.SetActive(value);
            }
        }

        /// <summary>
        /// 點選: 通知 ProfilePanel 顯示這一格的紀錄
        /// </summary>
        public void OnClick_Select()
        {
            SendMessageUpwards("OnResultMessage_ProfileSlotInfoObj", new object[] { Index }, SendMessageOptions.DontRequireReceiver);
        }
    }
}
