using System;
using UnityEngine;
using UnityEngine.UI;

namespace Engine.Extension
{
    /// <summary>
    /// 主要資源管理器 (共用圖示: 資源道具、國旗、VIP、信件、寶箱)
    /// </summary>
    public class MainSourceManager : MonoBehaviour
    {
        /// <summary>
        /// 依編號取圖的資源
        /// </summary>
        [Serializable]
        public class SpriteSource
        {
            [HeavyDutyInspector.Comment("圖片(依編號)", HeavyDutyInspector.CommentType.Info)]
            public Sprite[] Sprites;

            /// <summary>
            /// 取得編號對應的圖
            /// </summary>
            public Sprite Get(int index)
            {
                if (Sprites == null || index < 0 || index >= Sprites.Length)
                {
                    return null;
                }
                return Sprites[index];
            }

            protected void SetSprite(Image img, int index, bool nativeSize)
            {
                if (img == null)
                {
                    return;
                }

                var sprite = Get(index);
                if (sprite == null)
                {
                    DebugEx.LogWarning(GetType().Name, " 沒有編號的圖: ", index);
                    return;
                }

                img.sprite = sprite;
                if (nativeSize)
                {
                    img.SetNativeSize();
                }
            }
        }

        /// <summary>
        /// 資源道具圖示 (編號為 ResourceItemType)
        /// </summary>
        [Serializable]
        public class ResourceItemIconSource : SpriteSource
        {
            public void Set(Image img, int type, bool nativeSize = true)
            {
                SetSprite(img, type, nativeSize);
            }

            public void Set(Image img, ResourceItemType type, bool nativeSize = true)
            {
                SetSprite(img, (int)type, nativeSize);
            }

            public void SetMoney(Image img, bool nativeSize = true)
            {
                Set(img, ResourceItemType.Money, nativeSize);
            }
        }

        /// <summary>
        /// 國旗 (編號為 CountryType)
        /// </summary>
        [Serializable]
        public class NationalFlagSource : SpriteSource
        {
            public void Set(Image img, CountryType type, bool nativeSize = true)
            {
                SetSprite(img, (int)type, nativeSize);
            }
        }

        /// <summary>
        /// VIP圖示 (編號為VIP等級)
        /// </summary>
        [Serializable]
        public class VipSource : SpriteSource
        {
            public void Set(Image img, int level, bool nativeSize = true)
            {
                SetSprite(img, level, nativeSize);
            }
        }

        /// <summary>
        /// 已讀/未讀圖示 (0:未讀 1:已讀)
        /// </summary>
        [Serializable]
        public class ReadStateSource : SpriteSource
        {
            public void Set(Image img, bool isRead, bool nativeSize = false)
            {
                SetSprite(img, isRead ? 1 : 0, nativeSize);
            }
        }

        [HeavyDutyInspector.Comment("資源道具圖示", HeavyDutyInspector.CommentType.Info)]
        public ResourceItemIconSource ResourceItemIcon = new ResourceItemIconSource();

        [HeavyDutyInspector.Comment("國旗", HeavyDutyInspector.CommentType.Info)]
        public NationalFlagSource NationalFlag = new NationalFlagSource();

        [HeavyDutyInspector.Comment("VIP圖示", HeavyDutyInspector.CommentType.Info)]
        public VipSource Vip = new VipSource();

        [HeavyDutyInspector.Comment("信件", HeavyDutyInspector.CommentType.Info)]
        public ReadStateSource Mail = new ReadStateSource();

        [HeavyDutyInspector.Comment("寶箱", HeavyDutyInspector.CommentType.Info)]
        public ReadStateSource Treasure = new ReadStateSource();
    }
}
