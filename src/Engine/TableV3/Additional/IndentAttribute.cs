using UnityEngine;

namespace Engine.TableV3.Additional
{
    /// <summary>
    /// Inspector縮排 (編輯器用)
    /// </summary>
    public class IndentAttribute : PropertyAttribute
    {
        public IndentAttribute(int level)
        {
            Level = level;
        }

        public int Level { get; private set; }
    }
}
