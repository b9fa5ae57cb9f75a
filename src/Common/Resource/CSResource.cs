using System.Collections.Generic;
using Common.Event;
using Engine.Resource;

namespace Common.Resource
{
    /// <summary>
    /// 遊戲層的資源設定: 資源更新事件, 資源物件的建立方法
    /// </summary>
    public static class CSResource
    {
        /// <summary>
        /// 資源更新事件 (依資源類型; 參數見 UserData)
        /// </summary>
        public static UpdateResourceEvent Event { get; private set; }

        static CSResource()
        {
            Event = new UpdateResourceEvent();
        }

        /// <summary>
        /// 初始化: 指定 ResourceManager 建立資源物件的方法
        /// </summary>
        public static void ExInitialize()
        {
            ResourceManager.SetItemCreator(CreateItem);
        }

        /// <summary>
        /// 表格/信件裡的單一資源 [類型, 編號, 數量] 轉成資源物件
        /// </summary>
        public static IResourceItem GetResoureItemFromServerPackage(Json package)
        {
            var items = ResourceManager.GetResoureItemsFromServer(package);
            return items.Length > 0 ? items[0] : null;
        }

        /// <summary>
        /// 表格/信件裡的資源包 [[類型, 編號, 數量], ...] 轉成資源物件
        /// </summary>
        public static IResourceItem[] GetResoureItemsFromServerPackage(Json package)
        {
            return ResourceManager.GetResoureItemsFromServer(package);
        }

        private static IResourceItem CreateItem(ResourceItemType type, int id, double num, Json data)
        {
            switch (type)
            {
                case ResourceItemType.BonusCard:
                    return new BonusCardItem(id, (int)num);
                case ResourceItemType.Stamp:
                    return new StampItem(id, (int)num);
                case ResourceItemType.StampPackage:
                    return new StampPackageItem(id, (int)num, StampIds(data));
                case ResourceItemType.Money:
                    return new MoneyItem(num);
            }
            return new ResourceItem(type, id, num);
        }

        /// <summary>
        /// 樂透包 [類型, 編號, 數量, [開出的章編號...]] 的章編號
        /// </summary>
        private static List<int> StampIds(Json data)
        {
            var ids = new List<int>();
            if (ReferenceEquals(data, null) || data.Count < 4 || !data[3].IsArray) return ids;
            for (int i = 0; i < data[3].Count; i++) ids.Add((int)data[3][i]);
            return ids;
        }
    }
}
