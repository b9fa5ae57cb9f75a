/*
 * Pools chip objects, with one list per chip type under chipsPoolObj. create must be called first
 * because it fills the prefab array and the per-type lists that the other two methods index.
 * getChipItem takes a pooled chip or creates a new one. destroyChipItem parks a chip back at
 * poolObjVector, or destroys it once that type's list holds more than maxNum.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChipItemController : MonoBehaviour {

    //Pool
    public GameObject chipsPoolObj;
    GameObject[] chipObjPrefabs;
    public int baseNum = 10;
    public int maxNum = 100;
    public List<List<GameObject>> chipsPoolList = new List<List<GameObject>>();
    public int chipsTypeTotalNum = 8;
    public bool bChangeParent = true;
    public Vector3 poolObjVector = new Vector3(600, -150, 0);

    /// <summary>
    /// Loads prefabs from the Type folder named by type and pre-creates baseNum chips of each type,
    /// parked at poolObjVector.
    /// </summary>
    public void create(int type = 1)
    {
        chipObjPrefabs = new GameObject[chipsTypeTotalNum];

        for (int i = 0; i < chipsTypeTotalNum; i++)
        {
            List <GameObject> chipsList = new List<GameObject>();
            chipObjPrefabs[i] = Resources.Load<GameObject>("prefabs/Chip/Type" + type + "/TableChip" + (i + 1));

            for (int j = 0; j < baseNum; j++)
            {
                GameObject chipItem = chipsPoolObj.ExAddChild(chipObjPrefabs[i]);
                chipsList.Add(chipItem);
                chipItem.transform.localPosition = poolObjVector;
            }
            chipsPoolList.Add(chipsList);
        }
    }

    public GameObject getChipItem(int chipsType)
    {
        GameObject chipObj;
        // Reuses the oldest pooled chip first. Chips created when the pool is empty are not moved
        // to poolObjVector.
        if (chipsPoolList[chipsType].Count>0)
        {
            chipObj = chipsPoolList[chipsType][0];

            chipsPoolList[chipsType].RemoveAt(0);
        }
        else
        {
            chipObj = chipsPoolObj.ExAddChild(chipObjPrefabs[chipsType]);
        }

        return chipObj;
    }



    public void destroyChipItem(GameObject chipItem, int chipsType)
    {
        // Destroys the chip once the list already holds more than maxNum, so a list can reach
        // maxNum plus one.
        if (chipsPoolList[chipsType].Count > maxNum)
        {
            DestroyObject(chipItem);
        }
        else
        {
            // When bChangeParent is false, a chip keeps its current parent and its localPosition
            // is set relative to that parent.
            if (chipItem.transform.parent != chipsPoolObj.transform && bChangeParent)
            {
                chipItem.transform.SetParent(chipsPoolObj.transform);
            }

            chipsPoolList[chipsType].Add(chipItem);
            chipItem.transform.localPosition = poolObjVector;
        }
    }
}
