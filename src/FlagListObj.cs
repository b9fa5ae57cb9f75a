/*
 * Drives one row of a country-flag list. SetData stores the country and a callback, shows the
 * checkmark when the row is selected, and fills the name text and flag image from shared sources.
 * OnClick hands the stored country back through that callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FlagListObj : MonoBehaviour
{
    [HeavyDutyInspector.Comment("圖片", HeavyDutyInspector.CommentType.Info)]
    public Image ImgFlag;
    [HeavyDutyInspector.Comment("國家名", HeavyDutyInspector.CommentType.Info)]
    public Text TextFlag;
    [HeavyDutyInspector.Comment("確認標誌", HeavyDutyInspector.CommentType.Info)]
    public GameObject Checkmark;

    private Action<CountryType> _callback;
    private CountryType _type;

    public void SetData(CountryType type, bool isSelect, Action<CountryType> callback)
    {
        _type = type;
        Checkmark.SetActive(isSelect);
        _callback = callback;

        TextFlag.text = Country.GetName(_type);
        MainControl.Instance.MainSourceManager.NationalFlag.Set(ImgFlag, _type);
    }

    public void OnClick()
    {
        // SetData must run before any click, because _callback is assigned only there.
        _callback(_type);
    }
}
