/*
 * SetItemData fits the signature of InfiniteLayoutGroup.OnChildIndexChanged and shows the
 * zero-based index as a one-based number on the item.
 */
using UnityEngine;

public class InfiniteLayoutGroupTestPanel : MonoBehaviour
{
    //=========================================================================================
    // Function:
    public void SetItemData(int index, GameObject go)
    {
        go.GetComponent<InfiniteLayoutGroupTestItem>().SetData(index + 1); // 數字1開始
    }
}
