using System;

/// <summary>
/// 此類別轉成 Json 時輸出為陣列, 成員依 [JsonName(索引)] 排列
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = true)]
public class JsonArrayAttribute : Attribute
{
}
