using System;
using System.Collections.Generic;

namespace Engine.Resource
{
    /// <summary>
    /// 資源(金錢、經驗、VIP點數、道具...)管理: 把伺服器給的資源資料轉成 IResourceItem 並加到玩家身上
    /// </summary>
    /// <remarks>
    /// 伺服器資源格式: 一個資源是 [類型, 編號, 數量]; 多個資源是 [[類型, 編號, 數量], ...]
    /// 遊戲層以 SetItemCreator 指定怎麼建立資源物件 (Common.Resource.CSResource.ExInitialize)
    /// </remarks>
    public static class ResourceManager
    {
        /// <summary>
        /// 建立資源物件 (類型, 編號, 數量, 伺服器的整筆資料: 第四格起為資源的附加內容, 如樂透包開出的章)
        /// </summary>
        public delegate IResourceItem ItemCreator(ResourceItemType type, int id, double num, Json data);

        private static ItemCreator _creator;

        /// <summary>
        /// 指定資源物件的建立方法
        /// </summary>
        public static void SetItemCreator(ItemCreator creator)
        {
            _creator = creator;
        }

        /// <summary>
        /// 伺服器資源資料轉成資源物件 (單一資源或資源陣列皆可), 空資料回傳空陣列
        /// </summary>
        public static IResourceItem[] GetResoureItemsFromServer(Json data)
        {
            var items = new List<IResourceItem>();

            if (ReferenceEquals(data, null) || data.Count == 0)
            {
                return items.ToArray();
            }

            if (IsSingleItem(data))
            {
                AddItem(items, data);
            }
            else
            {
                for (int i = 0; i < data.Count; i++)
                {
                    AddItem(items, data[i]);
                }
            }

            return items.ToArray();
        }

        /// <summary>
        /// 伺服器資源資料直接加到玩家身上
        /// </summary>
        public static void AddResourceItemsFromServer(Json data)
        {
            AddResourceItems(GetResoureItemsFromServer(data));
        }

        /// <summary>
        /// 資源加到玩家身上 (一個或數個)
        /// </summary>
        public static void AddResourceItems(params IResourceItem[] items)
        {
            AddResourceItems((IEnumerable<IResourceItem>)items);
        }

        /// <summary>
        /// 資源加到玩家身上
        /// </summary>
        public static void AddResourceItems(IEnumerable<IResourceItem> items)
        {
            if (items == null)
            {
                return;
            }

            foreach (var item in items)
            {
                if (item != null)
                {
                    item.AddToResource();
                }
            }
        }

        /// <summary>
        /// 建立單一資源物件
        /// </summary>
        public static IResourceItem CreateItem(ResourceItemType type, int id, double num, Json data = null)
        {
            if (_creator == null)
            {
                DebugEx.LogWarning("ResourceManager尚未指定資源建立方法");
                return null;
            }

            return _creator(type, id, num, data);
        }

        /// <summary>
        /// [類型, 編號, 數量] (第一格不是陣列)
        /// </summary>
        private static bool IsSingleItem(Json data)
        {
            if (!data.IsArray)
            {
                return false;
            }

            var first = data[0];
            return !ReferenceEquals(first, null) && !first.IsArray;
        }

        private static void AddItem(List<IResourceItem> items, Json data)
        {
            if (ReferenceEquals(data, null) || !data.IsArray || data.Count < 2)
            {
                DebugEx.LogWarning("資源格式錯誤: ", data);
                return;
            }

            var type = (ResourceItemType)(int)data[0];
            int id = data.Count >= 3 ? (int)data[1] : 0;
            double num = (double)data[data.Count >= 3 ? 2 : 1];

            var item = CreateItem(type, id, num, data);
            if (item == null)
            {
                return;
            }

            // 同類型同編號的合併
            foreach (var exist in items)
            {
                if (exist.Merge(item))
                {
                    return;
                }
            }

            items.Add(item);
        }
    }
}
