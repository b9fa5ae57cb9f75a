using UnityEngine;

/// <summary>
/// Unity Transform的扩展方法 类
/// </summary>
public static class TransformExtension
{
    /// <summary>
    /// 设置处于同父类的兄弟节点的排序
    /// Transform.SetSiblingIndex(index);
    /// 排序层级越低则最先渲染(Z轴 其本身已经绑定的 CanvasRenderer 、 RectTransform 等其他Component 亦有影响)
    /// 排序层级越高则最后渲染(Z轴 其本身已经绑定的 CanvasRenderer 、 RectTransform 等其他Component 亦有影响)
    /// </summary>
    /// <param name="trans">索引对应的</param>
    /// <param name="index">索引</param>
    public static void ExSetOrder(this Transform trans, int index)
    {
        // A negative index is clamped to 0, which puts trans first.
        if (index < 0)
        {
            index = 0;
        }

        trans.SetSiblingIndex(index);
    }

    /// <summary>
    /// 设置渲染排序层级为 obj 之上
    /// trans.SetSiblingIndex(index);
    /// 排序层级越低则最先跳渲染(Z轴 其本身已经绑定的 CanvasRenderer 、 RectTransform 等其他Component 亦有影响)
    /// 排序层级越高则最后渲染(Z轴 其本身已经绑定的 CanvasRenderer 、 RectTransform 等其他Component 亦有影响)
    /// </summary>
    /// <param name="trans">索引对应的</param>
    /// <param name="obj">指定物体</param>
    /// <param name="isNewTrans">是否是新添加的child队列。true说明 trans 从未被添加到节点中</param>
    public static int ExSetOrderOverTheObj(this Transform trans, Transform obj, bool isNewTrans = false)
    {
        // With no obj, nothing is moved and 0 is returned.
        if (obj == null)
        {
            DebugEx.LogError("ExSetOrderOverTheObj : obj is Null");
            return 0;
        }

        int index;
        int objIndex = obj.GetSiblingIndex();
        if (isNewTrans)
        {
            // A new trans is treated as if it sits after obj, so it goes one slot past obj.
            index = objIndex + 1;
        }
        else
        {
            int transIndex = trans.GetSiblingIndex();
            // When trans is before obj, taking trans out shifts obj down one. So objIndex is the
            // slot just after obj. Example: A T B C with obj C at 3 gives index 3 and order A B C
            // T.
            if (transIndex < objIndex)
            {
                index = objIndex;
            }
            else
            {
                index = objIndex + 1;
            }
        }

        trans.SetSiblingIndex(index);
        return index;
    }

    /// <summary>
    /// 设置渲染排序层级为 obj 之下
    /// trans.SetSiblingIndex(index);
    /// 排序层级越低则最先跳渲染(Z轴 其本身已经绑定的 CanvasRenderer 、 RectTransform 等其他Component 亦有影响)
    /// 排序层级越高则最后渲染(Z轴 其本身已经绑定的 CanvasRenderer 、 RectTransform 等其他Component 亦有影响)
    /// </summary>
    /// <param name="trans">索引对应的</param>
    /// <param name="obj">指定物体</param>
    /// <param name="isNewTrans">是否是新添加的child队列。true说明 trans 从未被添加到节点中</param>
    public static int ExSetOrderUnderTheObj(this Transform trans, Transform obj, bool isNewTrans = false)
    {
        if (obj == null)
        {
            DebugEx.LogError("ExSetOrderUnderTheObj : obj is Null");
            return 0;
        }

        int index;
        int objIndex = obj.GetSiblingIndex();
        if (isNewTrans)
        {
            index = objIndex;
        }
        else
        {
            int transIndex = trans.GetSiblingIndex();
            // When trans is before obj, taking it out shifts obj down one, so objIndex - 1 is just
            // before obj. Example: A T B C with obj C at 3 gives index 2 and order A B T C.
            if (transIndex < objIndex)
            {
                index = objIndex - 1;
            }
            else
            {
                index = objIndex;
            }
        }

        trans.SetSiblingIndex(index);
        return index;
    }

    /// <summary>
    /// 将渲染优先级设置为最小数据
    /// </summary>
    /// <remarks>
    /// 值越小则越先渲染
    /// </remarks>
    /// <param name="trans">指定对象</param>
    public static void ExSetLowestOrder(this Transform trans)
    {
        trans.SetAsFirstSibling();
    }

    /// <summary>
    /// 将渲染优先级设置为最大数据
    /// </summary>
    /// <remarks>
    /// 值越大则越后续渲染
    /// </remarks>
    /// <param name="trans">指定对象</param>
    public static void ExSetHighestOrder(this Transform trans)
    {
        trans.SetAsLastSibling();
    }

    /// <summary>
    /// 绑定子节点
    /// </summary>
    public static GameObject ExBindGameObject(this Transform trans, string childName)
    {
        Transform childTrans = trans.ExBindTransform(childName);
        if (childTrans != null)
        {
            return childTrans.gameObject;
        }
        return null;
    }
    
    /// <summary>
    /// 绑定子节点
    /// </summary>
    public static Transform ExBindTransform(this Transform trans, string childName)
    {
        if (trans == null)
        {
            DebugEx.LogWarning("ExBind : Transform Not Find!");
            return null;
        }

        // Find takes a name or a path relative to trans and only searches below trans.
        Transform childTrans = trans.Find(childName);
        if (childTrans == null)
        {
            // A missing child is logged at plain log level, not as a warning.
            DebugEx.Log("ExBind : ", childName, " is Not Find!");
            return null;
        }

        return childTrans;
    }

    /// <summary>
    /// 绑定子节点上的组件
    /// </summary>
    public static T ExBindComponent<T>(this Transform parent, string childName = "") where T : Component
    {
        if (parent == null)
        {
            DebugEx.LogWarning("ExBind : Transform Not Find!");
            return null;
        }

        // With an empty name the component is looked up on parent itself.
        Transform childTrans = !childName.ExIsNullOrEmpty() ? parent.Find(childName) : parent;
        if (childTrans == null)
        {
            DebugEx.LogWarning("ExBindComponent : ", childName, " is Not Find!");
            return null;
        }

        T component = childTrans.GetComponent<T>();
        if (component == null)
        {
            DebugEx.LogWarning("ExBindComponent : ", typeof(T).ToString(), " is Not Find!");
            return null;
        }

        return component;
    }

    /// <summary>
    /// 删除该节点下的所有子层级
    /// </summary>
    public static void ExRemoveAllChildren(this Transform parent)
    {
        if (parent == null || parent.childCount == 0)
        {
            return;
        }

        // Destroy is deferred to the end of the frame, so the child list stays intact while this
        // loop runs.
        foreach (Transform child in parent)
        {
            GameObject.Destroy(child.gameObject);
        }
    }
}
