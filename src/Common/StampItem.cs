using System.Collections.Generic;
using Common.Resource;

namespace Common
{
    /// <summary>
    /// 樂透章: 編號為章的編號 (CSSettingsV3.StampBook.Stamp)
    /// </summary>
    public class StampItem : ResourceItem
    {
        public StampItem(int id, int count)
            : base(ResourceItemType.Stamp, id, count)
        {
        }

        /// <summary>
        /// 章的編號
        /// </summary>
        public int ID
        {
            get { return Id; }
        }
    }

    /// <summary>
    /// 樂透包: 編號為包的編號 (CSSettingsV3.StampBook.StampPack), 內含開出的章
    /// </summary>
    public class StampPackageItem : ResourceItem
    {
        public StampPackageItem(int id, int count, List<int> ids = null)
            : base(ResourceItemType.StampPackage, id, count)
        {
            IDs = ids ?? new List<int>();
        }

        /// <summary>
        /// 包的編號
        /// </summary>
        public int ID
        {
            get { return Id; }
        }

        /// <summary>
        /// 包內開出的章編號
        /// </summary>
        public List<int> IDs { get; private set; }
    }
}
