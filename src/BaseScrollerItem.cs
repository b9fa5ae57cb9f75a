/// <summary>
/// Base for rows in the lobby machine scroll list; subclasses must override Type, because the base
/// getter throws.
/// </summary>
public abstract class BaseScrollerItem
{
    public enum ItemType
    {
        /// <summary>
        /// 機台
        /// </summary>
        Machine = 0,

        /// <summary>
        /// 廣告
        /// </summary>
        AD
    }

    public virtual ItemType Type
    {
        get { throw new System.NotSupportedException("Type必須被override"); }
    }
}
