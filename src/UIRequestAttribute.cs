using System;

/// <summary>
/// 標示UI面板對應的UIRequest
/// [UIRequest(typeof(UIRequest_XXX), true)]
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
public class UIRequestAttribute : Attribute
{
    /// <param name="requestType">面板對應的UIRequest類別</param>
    /// <param name="isRecovery">是否回收至物件池</param>
    public UIRequestAttribute(Type requestType, bool isRecovery = false)
    {
        this.RequestType = requestType;
        this.IsRecovery = isRecovery;
    }

    /// <summary>
    /// 面板對應的UIRequest類別
    /// </summary>
    public Type RequestType { get; private set; }

    /// <summary>
    /// 是否回收至物件池
    /// </summary>
    public bool IsRecovery { get; private set; }
}
