namespace Common.Event {
    /// <summary>
    /// 更新 資源 事件
    /// </summary>
    public class UpdateResourceEvent : BaseEvent<ResourceItemType> { }
}
