/*
 * Packs PhoneInputPanel's show data: slots 0 and 1 hold type and callback, and slots 2 to 6 are
 * read by index in PhoneInputPanel.ImplementReadyShow, so the order here must not change; Path
 * names the prefab.
 */
using System;
using System.Collections.Generic;
using Common;
using Engine;
using Common.Settings;
using Common.Net;

public class UIRequest_PhoneInputPanel : UIRequest
{
    public UIRequest_PhoneInputPanel(BaseInputPanel.Type type, Action<object[]> onComplete,
                                    CountryType countryType, bool isAutoCreate, string account, string password,
                                    List<CountryType> phoneCountrys)
    {
        this.ShowData = new object[] { type, onComplete, countryType, isAutoCreate, account, password, phoneCountrys };
    }

    public override string Path { get { return "prefabs/UI/Register/PhoneInputPanel"; } }
}
