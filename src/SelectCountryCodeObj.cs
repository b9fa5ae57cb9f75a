/*
 * Country picker list: SetData loads the countries into the scroll list, SetBox fills each row,
 * and picking a row sends the choice up the hierarchy and destroys the picker. PhoneInputPanel
 * adds it as a child and receives the choice in OnResultMessage_SelectPhoneCode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Common;

using HeavyDutyInspector;

public class SelectCountryCodeObj : MonoBehaviour
{
    [Comment("國碼選單")]
    public ScrollRectV2 List;

    private List<CountryType> _allCountrys;
    private CountryType _currentCountry;

    public void SetData(CountryType current, List<CountryType> allCountrys)
    {
        _allCountrys = allCountrys;
        // A current country missing from the list falls back to the first entry; an empty list
        // throws here on index 0.
        _currentCountry = _allCountrys.Contains(current) ? current : _allCountrys[0];
        List.itemCount = _allCountrys.Count;
        if (List.itemCount > 0)
        {
            List.ScrollToItem(0f);
        }
    }

    public void SetBox(int index, GameObject go)
    {
        var data = _allCountrys[index];
        go.GetComponent<CountryCodeListObj>()
            .SetData(data, data == _currentCountry, x =>
            {
                // DontRequireReceiver means no error if no ancestor handles the message; the
                // picker is destroyed either way.
                SendMessageUpwards("OnResultMessage_SelectPhoneCode", new object[] { x }, SendMessageOptions.DontRequireReceiver);
                OnClear();
            });
    }

    public void OnClear()
    {
        Destroy(gameObject);
    }
}
