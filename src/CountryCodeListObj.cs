/*
 * Fills one row of a country-code list. SetData stores the country, toggles the checkmark, writes
 * the country name and phone code, and sets the flag image. OnClick then hands that stored country
 * back to the callback given to SetData, so SetData must run before any click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CountryCodeListObj : MonoBehaviour
{
    [HeavyDutyInspector.Comment("圖片")]
    public Image ImgFlag;
    [HeavyDutyInspector.Comment("國家名")]
    public Text TextFlag;
    [HeavyDutyInspector.Comment("國碼")]
    public Text TextCode;
    [HeavyDutyInspector.Comment("確認標誌")]
    public GameObject Checkmark;
    private Action<CountryType> _callback;
    private CountryType _type;

    public void SetData(CountryType type, bool isSelect, Action<CountryType> callback)
    {
        _type = type;
        Checkmark.SetActive(isSelect);
        _callback = callback;

        TextFlag.text = Country.GetName(_type);
        TextCode.text = Country.GetPhoneCode(_type);
        MainControl.Instance.MainSourceManager.NationalFlag.Set(ImgFlag, _type, false);
    }

    public void OnClick()
    {
        _callback(_type);
    }
}
