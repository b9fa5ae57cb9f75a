using UnityEngine;

namespace Engine.TableV3.Additional
{
    /// <summary>
    /// Inspector改值時要呼叫的方法 (編輯器用)
    /// </summary>
    public class SetMethodAttribute : PropertyAttribute
    {
        public SetMethodAttribute(string methodName)
        {
            MethodName = methodName;
        }

        public string MethodName { get; private set; }
    }
}
