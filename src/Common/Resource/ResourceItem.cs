using System.Globalization;
using Common.Data;
using Engine.GameDatas;
using UnityEngine;

namespace Common.Resource
{
    /// <summary>
    /// 一筆資源 (類型, 編號, 數量): 加到玩家身上時更新 UserData
    /// </summary>
    public class ResourceItem : IResourceItem
    {
        public ResourceItem(ResourceItemType type, int id, double num)
        {
            ResourceType = type;
            Id = id;
            Num = num;
        }

        /// <summary>
        /// 編號 (點數卡、收集代幣等有多種的資源)
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// 數量
        /// </summary>
        public double Num { get; private set; }

        #region IResourceItem

        public bool IsAdd
        {
            get { return Num >= 0; }
        }

        public string NumStr
        {
            get { return (IsAdd ? "+" : string.Empty) + Num.ToString("N0", CultureInfo.InvariantCulture); }
        }

        public string IconStr
        {
            get { return ResourceType.ToString(); }
        }

        public ResourceItemType ResourceType { get; private set; }

        public string ResourceName
        {
            get
            {
                switch (ResourceType)
                {
                    case ResourceItemType.Money: return "金錢";
                    case ResourceItemType.Contribution: return "軍功章";
                    case ResourceItemType.Exp: return "經驗";
                    case ResourceItemType.VipPoint: return "VIP點數";
                    case ResourceItemType.GuestMoney: return "遊客金錢";
                    case ResourceItemType.HappyTicket: return "快樂券";
                    case ResourceItemType.ChangeNameCard: return "改名卡";
                    case ResourceItemType.BonusCard: return "點數卡";
                    case ResourceItemType.Stamp: return "樂透章";
                    case ResourceItemType.StampPackage: return "樂透包";
                    case ResourceItemType.CollectToken: return "武功章";
                    default: return ResourceType.ToString();
                }
            }
        }

        public string UsingTypeName
        {
            get { return ResourceName; }
        }

        public string UsingTypeMsg
        {
            get { return ResourceName + NumStr; }
        }

        public string UsingDescriptionMsg
        {
            get { return ResourceName + NumStr; }
        }

        /// <summary>
        /// 加到玩家身上
        /// </summary>
        public void AddToResource()
        {
            var user = GameDatasManager.Get<UserData>();
            switch (ResourceType)
            {
                case ResourceItemType.Money:
                case ResourceItemType.GuestMoney:
                    user.Money += Num;
                    break;
                case ResourceItemType.Contribution:
                    user.Contribution += (int)Num;
                    break;
                case ResourceItemType.Exp:
                    user.Exp = (ulong)System.Math.Max(0d, user.Exp + Num);
                    break;
                case ResourceItemType.VipPoint:
                    user.VipPoint += (int)Num;
                    break;
                case ResourceItemType.ChangeNameCard:
                    user.ChangeNameCard += (int)Num;
                    break;
                case ResourceItemType.BonusCard:
                    user.AddBonusCard(Id, (int)Num);
                    CSResource.Event.DispatchCallback(ResourceType, Id, Num);
                    break;
                case ResourceItemType.CollectToken:
                    user.AddCollectToken(Id, (long)Num);
                    break;
                case ResourceItemType.Stamp:
                    GameDatasManager.Get<BonusStampsData>().AddStamp(Id, (long)Num);
                    CSResource.Event.DispatchCallback(ResourceType, Id, Num);
                    break;
                case ResourceItemType.StampPackage:
                    // 樂透包: 開出的章加到集郵冊
                    foreach (var sid in ((StampPackageItem)this).IDs)
                        GameDatasManager.Get<BonusStampsData>().AddStamp(sid, 1);
                    CSResource.Event.DispatchCallback(ResourceType, Id, Num);
                    break;
                default:
                    // 其他資源(快樂券)由各自的資料處理, 這裡只通知
                    CSResource.Event.DispatchCallback(ResourceType, Id, Num);
                    break;
            }
        }

        public void ShowTip(GameObject parent)
        {
            CSTipManager.ShowIResourceItemsTip(new IResourceItem[] { this });
        }

        public ResourceRecoveryContainer AddIconObj(GameObject parent, object[] param = null)
        {
            return AddObj(parent, "Icon");
        }

        public ResourceRecoveryContainer AddSmallCardObj(GameObject parent, object[] param = null)
        {
            return AddObj(parent, "SmallCard");
        }

        public ResourceRecoveryContainer AddBigCardObj(GameObject parent, object[] param = null)
        {
            return AddObj(parent, "BigCard");
        }

        /// <summary>
        /// 同類型同編號合併數量
        /// </summary>
        public bool Merge(IResourceItem item)
        {
            var other = item as ResourceItem;
            // 樂透包各自帶有開出的章, 不合併
            if (other == null || other == this || other.ResourceType != ResourceType || other.Id != Id
                || ResourceType == ResourceItemType.StampPackage)
            {
                return false;
            }

            Num += other.Num;
            return true;
        }

        #endregion

        /// <summary>
        /// 在parent底下建立資源物件的回收容器
        /// </summary>
        private ResourceRecoveryContainer AddObj(GameObject parent, string kind)
        {
            var obj = new GameObject(string.Format("{0}_{1}_{2}", kind, ResourceType, Id));
            if (parent != null)
            {
                obj.transform.SetParent(parent.transform, false);
            }
            return obj.AddComponent<ResourceRecoveryContainer>();
        }
    }
}
