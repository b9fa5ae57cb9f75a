using UnityEngine;

/// <summary>
/// Shared contract for rewards and items. The three Add*Obj methods take an optional parameter
/// array that defaults to null, so implementers must handle a null param. Merge returns a bool, so
/// callers can see whether the given item was combined into this one.
/// </summary>
public interface IResourceItem {

    /// <summary>
    /// 加算中
    /// </summary>
    bool IsAdd { get; }

    /// <summary>
    /// 數字
    /// </summary>
    string NumStr { get; }

    /// <summary>
    /// 圖示
    /// </summary>
    string IconStr { get; }

    /// <summary>
    /// 類型
    /// </summary>
    ResourceItemType ResourceType { get; }

    /// <summary>
    /// 名字
    /// </summary>
    string ResourceName { get; }

    /// <summary>
    /// 加入背包
    /// </summary>
    void AddToResource();

    /// <summary>
    /// 詳細資訊
    /// </summary>
    /// <param name="parent"></param>
    void ShowTip(GameObject parent);

    /// <summary>
    /// 使用類型(文字)
    /// </summary>
    string UsingTypeName { get; }

    /// <summary>
    /// 使用類型(訊息)
    /// </summary>
    string UsingTypeMsg { get; }

    /// <summary>
    /// 使用效用描述
    /// </summary>
    string UsingDescriptionMsg { get; }

    /// <summary>
    /// 產生Icon回收物件
    /// </summary>
    /// <returns></returns>
    ResourceRecoveryContainer AddIconObj(GameObject parent, object[] param = null);

    /// <summary>
    /// 產生SmallCard物件
    /// </summary>
    /// <returns></returns>
    ResourceRecoveryContainer AddSmallCardObj(GameObject parent, object[] param = null);

    /// <summary>
    /// 產生BigCard物件
    /// </summary>
    /// <returns></returns>
    ResourceRecoveryContainer AddBigCardObj(GameObject parent, object[] param = null);


    /// <summary>
    /// 合併物品
    /// </summary>
    bool Merge(IResourceItem item);
}
