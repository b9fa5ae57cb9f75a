/*
 * Shows a scrolling flag picker that lists every CountryType value. Create loads the picker prefab
 * under a parent and calls SetData, which fills the country list and places the list. The
 * ScrollRectV2 then calls SetBox for each row it needs. Picking a flag sends
 * OnResultMessage_SelectFlag up the hierarchy with the chosen country, and then the picker
 * destroys itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ProfileSelectFlagObj : MonoBehaviour
{
    [HeavyDutyInspector.Comment("國旗選單", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.ScrollRectV2 List;

    List<CountryType> _allCountrys;
    CountryType _currentCountry;
    public void SetData(CountryType current, Vector2 pos)
    {
        _allCountrys = new List<CountryType>();
        // Enum.GetValues returns the values in declaration order, so the row order and row count
        // follow the enum.
        foreach (CountryType type in Enum.GetValues(typeof(CountryType)))
        {
            _allCountrys.Add(type);
        }

        _currentCountry = current;

        List.transform.localPosition = pos;
        // Setting itemCount makes the list request rows through SetBox, which indexes
        // _allCountrys, so the list has to be filled before this line.
        List.itemCount = _allCountrys.Count;
        if (List.itemCount > 0)
        {
            List.ScrollToItem(0f, false);
        }
    }

    public void SetBox(int index, GameObject go)
    {
        CountryType data = _allCountrys[index];
        // The second argument is true only for the row matching the country given to SetData. The
        // callback sends the message before OnClear destroys the picker, and DontRequireReceiver
        // keeps it silent when no ancestor handles it.
        go.GetComponent<FlagListObj>().SetData(data,data == _currentCountry,(CountryType x) => {
              SendMessageUpwards("OnResultMessage_SelectFlag", new object[]{x}, SendMessageOptions.DontRequireReceiver);
            OnClear();
        });
    }

    public void OnClear()
    {
        GameObject.Destroy(gameObject);
    }

    public static void Create(GameObject parent, CountryType current, Vector2 pos)
    {
        GameObject resource = Resources.Load("prefabs/UI/Profile/ProfileSelectFlagObj", typeof(GameObject)) as GameObject;
        ProfileSelectFlagObj obj = parent.ExAddChild(resource).GetComponent<ProfileSelectFlagObj>();
        obj.SetData(current, pos);
    }
}
