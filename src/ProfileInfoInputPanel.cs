/*
 * Panel where a player sets a nickname and a flag, plus static helpers that validate and send
 * nickname, flag and message changes. On show it fills in the current flag and a random name.
 * Enter runs the nickname and flag sends in parallel and closes the panel only if both succeed.
 * Each Send helper checks its input locally, sends its request and updates cached user data on
 * success. Failures are gathered into one line-broken error string and shown as a message box.
 * ShowUIRoutines opens the panel only for full members whose nickname still has the account-style
 * form.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Common.Data;
using Common.Net;
using Common.Settings;
using Engine.Resource;
using Engine.Message;

public class UIRequest_InfoInputPanel : UIRequest
{
    public override string Path { get { return "prefabs/UI/Profile/InfoInputPanel"; } }
}

public class InfoInputPanel : UIPanel
{
    [HeavyDutyInspector.Comment("暱稱", HeavyDutyInspector.CommentType.Info)]
    public InputField UINickname;
    [HeavyDutyInspector.Comment("國旗 Icon", HeavyDutyInspector.CommentType.Info)]
    public FlagStruct UIFlag;

    protected override IEnumerator ImplementReadyShow(object[] showData = null)
    {
        UIFlag.Set(Engine.GameDatas.GameDatasManager.Get<UserData>().Flag);
        // The field starts with a random name, not the player's current nickname.
        UINickname.text = CSSettingsV3.Name.RandomGetName();
        yield break;
    }

    public void OnClick_Enter()
    {
        CoroutineV2.Single(OnEnter()).Start();
    }

    public void OnClick_SelectFlag()
    {
        ProfileSelectFlagObj.Create(gameObject, UIFlag.CurrentCountry, new Vector2(68, -230f));
    }

    public void OnClick_RandomNam()
    {
        UINickname.text = CSSettingsV3.Name.RandomGetName();
    }

    public void OnResultMessage_SelectFlag(object[] param)
    {
        // param[0] must hold the chosen CountryType.
        UIFlag.Set((CountryType)param[0]);
    }

    IEnumerator OnEnter()
    {
        // These flags are set only by the onComplete callbacks, which each helper runs only on
        // success. A failed send therefore leaves the panel open with its error message shown.
        bool isNickNameComplete = false;
        bool isFlagComplete = false;

        yield return CoroutineV2.Parallel(
            SendNickName(UINickname.text, null, () =>
            {
                isNickNameComplete = true;
            }),
            SendFlag(UIFlag.CurrentCountry, () =>
            {
                isFlagComplete = true;
            })
            ).Start();

        if (isNickNameComplete && isFlagComplete)
        {
            Close();
        }
    }


    public static bool IsMatchAccountFormat(string str)
    {
        // Matches "ct" followed by at least eight digits, so "ct12345678" matches and "ct1234567"
        // does not. Such names are refused as nicknames and trigger the panel in ShowUIRoutines.
        return Regex.IsMatch(str, "^ct[0-9]{8,}$");
    }

    public static IEnumerator SendNickName(string str, GameObject obj = null, Action onComplete = null)
    {
        string errorStr = string.Empty;

        // The checks do not return early. Each failure appends its string with a line break, so
        // several failures show together in one message.
        if (str.ExIsNullOrEmpty())
        {
            errorStr = errorStr.ExComboWithBreak(CSSettingsV3.String.Get(355));
        }

        //檢查關鍵字: 
        if (CSSettingsV3.String.StringFilter.CheckDirtyWord(str) || IsMatchAccountFormat(str))
        {
            errorStr = errorStr.ExComboWithBreak(CSSettingsV3.String.Get(357));
        }

        if (errorStr.ExIsNullOrEmpty())
        {
            // Reached only when every local check has passed.
            Profile_NameRequest request = new Profile_NameRequest(str);
            yield return request.SendAsync();

            CasinoResponse result = request.Result;

            if (result.IsValid)
            {
                Engine.GameDatas.GameDatasManager.Get<UserData>().NickName = str;

                Engine.GameDatas.GameDatasManager.Get<LoginData>().IsFirstRename = true;

                Json resourceJson;

                // Resource items come from "pay" when that entry is truthy, and from "get"
                // otherwise.
                if (result.Data["pay"])
                {
                    resourceJson = result.Data["pay"];
                }
                else
                {
                    resourceJson = result.Data["get"];
                }

                IResourceItem[] items = ResourceManager.GetResoureItemsFromServer(resourceJson);

                // The fly animation plays only when obj is given and the response has "get" items.
                // The first item flies at once. Every later item is wrapped behind the same 0.85 s
                // wait, and all start in parallel, so the later ones all begin together after that
                // delay.
                if (obj != null && result.Data["get"])
                {
                    List<IEnumerator> routines = new List<IEnumerator>();
                    float sec = .85f;

                    if (items != null)
                        foreach (IResourceItem item in items)
                        {
                            if (routines.Count > 0)
                                routines.Add(CoroutineV2.Serial(CoroutineV2.WaitTime(sec), EffectItemFly.Show(obj, item.ResourceType, null, obj.transform.position)));
                            else
                                routines.Add(EffectItemFly.Show(obj, item.ResourceType, null, obj.transform.position));
                        }

                    yield return CoroutineV2.Parallel(routines).Start(obj);
                    // Stops any coroutines still tied to obj once the parallel group has finished.
                    CoroutineV2.StopCoroutinesBy(obj);
                }

                // Items are added after the animation, or at once when no animation plays.
                ResourceManager.AddResourceItems(items);

                MainControl.Instance.HideMask();

                if (onComplete != null)
                    onComplete();
            }
            else
            {
                // Known server statuses map to their own strings, and any other status uses string
                // 359.
                switch (result.Status)
                {
                    case 11:
                        errorStr = errorStr.ExComboWithBreak(CSSettingsV3.String.Get(357));
                        break;
                    case 12:
                        errorStr = errorStr.ExComboWithBreak(CSSettingsV3.String.Get(356));
                        break;
                    case 14:
                        errorStr = errorStr.ExComboWithBreak(CSSettingsV3.String.Get(364));
                        break;
                    default:
                        errorStr = errorStr.ExComboWithBreak(CSSettingsV3.String.Get(359));
                        break;
                }
            }
        }

        // Both local and server failures end here, and onComplete is not called on either path.
        if (!errorStr.ExIsNullOrEmpty())
            MessageManager.AddMessage(MessageNormalData.CreateYes(errorStr));
    }

    public static IEnumerator SendFlag(CountryType type, Action onComplete = null)
    {
        string errorStr = string.Empty;

        Profile_FlagRequest request = new Profile_FlagRequest(type);

        yield return request.SendAsync();

        CasinoResponse result = request.Result;

        if (result.IsValid)
        {
            // The cached flag changes only after the server accepts the request.
            Engine.GameDatas.GameDatasManager.Get<UserData>().Flag = type;

            if (onComplete != null)
                onComplete();
        }
        else
        {
            // Only status 11 produces a message. Any other failure status ends silently, without
            // calling onComplete.
            switch (result.Status)
            {
                case 11:
                    errorStr = errorStr.ExComboWithBreak(CSSettingsV3.String.Get(361));
                    break;
            }
        }

        if (!errorStr.ExIsNullOrEmpty())
            MessageManager.AddMessage(MessageNormalData.CreateYes(errorStr));
    }

    public static IEnumerator SendMessage(string str, Action onComplete = null)
    {
        string errorStr = string.Empty;

        //檢查長度
        if (str.ExGetCharLen() > 30)
        {
            errorStr = errorStr.ExComboWithBreak(CSSettingsV3.String.Get(352));
        }

        //檢查關鍵字: 
        if (CSSettingsV3.String.StringFilter.CheckDirtyWord(str))
        {
            errorStr = errorStr.ExComboWithBreak(CSSettingsV3.String.Get(353));
        }

        if (errorStr.ExIsNullOrEmpty())
        {
            Profile_MsgRequest request = new Profile_MsgRequest(str);
            yield return request.SendAsync();

            CasinoResponse result = request.Result;

            if (result.IsValid)
            {
                Engine.GameDatas.GameDatasManager.Get<UserData>().Message = str;

                if (onComplete != null)
                    onComplete();
            }
            else
            {
                switch (result.Status)
                {
                    case 11:
                        errorStr = errorStr.ExComboWithBreak(CSSettingsV3.String.Get(353));
                        break;
                    case 12:
                        errorStr = errorStr.ExComboWithBreak(CSSettingsV3.String.Get(354));
                        break;
                    default:
                        errorStr = errorStr.ExComboWithBreak(CSSettingsV3.String.Get(355));
                        break;
                }
            }
        }

        if (!errorStr.ExIsNullOrEmpty())
            MessageManager.AddMessage(MessageNormalData.CreateYes(errorStr));
    }

    public static IEnumerator ShowUIRoutines(GameObject parent)
    {
		// Players who are not full members skip the panel entirely.
		if (Engine.GameDatas.GameDatasManager.Get<LoginData> ().IsFullMember == false)
			yield break;

        // Only a nickname still in account form, such as "ct12345678", opens the panel, and the
        // routine waits until it finishes.
        if (IsMatchAccountFormat(Engine.GameDatas.GameDatasManager.Get<UserData>().NickName))
            yield return ShowUI(parent);
        else
            yield break;
    }

    public static Coroutine ShowUI(GameObject parent)
    {
        UIRequest_InfoInputPanel request = new UIRequest_InfoInputPanel();
        // The started coroutine is returned so that ShowUIRoutines can yield on it while
        // CreateThenShowWaiting runs.
        return CoroutineV2.Single(UIManager.Instance.CreateThenShowWaiting(parent, request)).Start();
    }
}
