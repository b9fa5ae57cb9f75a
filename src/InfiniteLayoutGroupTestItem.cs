/*
 * Shows a cell's item number in its Text by writing the given integer as a string.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfiniteLayoutGroupTestItem : MonoBehaviour
{
    //=========================================================================================
    // Function:
    public void SetData(int index)
    {
        text.text = index.ToString();
    }

    //=========================================================================================
    // Variable:
    public Text text;
}
