using UnityEngine;

namespace EngineU5.SamUtils.Attributes
{
    /// <summary>
    /// Inspector 改欄位值時改經由同名屬性的 setter 設定 (讓 setter 內的更新邏輯在編輯器中也會執行)
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SetPropertyAttribute : PropertyAttribute
    {
        public SetPropertyAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        /// 屬性名稱
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Inspector 已改值, 等著呼叫 setter
        /// </summary>
        public bool IsDirty { get; set; }
    }
}
