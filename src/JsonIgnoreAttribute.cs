using System;

/// <summary>
/// Json 轉換時略過此成員
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class JsonIgnoreAttribute : Attribute
{
}
