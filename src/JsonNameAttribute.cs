using System;

/// <summary>
/// Json 轉換時成員使用的名稱 (物件的 key) 與順序 (陣列的索引).
/// [JsonName("aid")]、[JsonName(0)]、[JsonName(Name = "n_uid", Order = 0)]
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class JsonNameAttribute : Attribute
{
    public JsonNameAttribute()
    {
        Order = -1;
    }

    public JsonNameAttribute(string name)
    {
        Name = name;
        Order = -1;
    }

    public JsonNameAttribute(int order)
    {
        Order = order;
    }

    /// <summary>
    /// 物件的 key; null 時使用成員名稱
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 陣列中的索引; -1 表示不在陣列中
    /// </summary>
    public int Order { get; set; }
}
