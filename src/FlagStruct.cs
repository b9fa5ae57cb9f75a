/*
 * Serializable pair of a flag image and a name text. Set records the country in CurrentCountry and
 * fills both widgets from it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class FlagStruct
{
    public CountryType CurrentCountry { get; private set; }
    public Image UIFlagIcon;
    public Text UICountryName;

    public void Set(CountryType country)
    {
        CurrentCountry = country;

        MainControl.Instance.MainSourceManager.NationalFlag.Set(UIFlagIcon, CurrentCountry);
        UICountryName.text = Country.GetName(CurrentCountry);
    }
}
