/*
 * Demo driver for a paged scroll view. Start finds the ScrollViewPage_SomeItem object by name,
 * registers OnScrollEvent with it, and shows its deltaTimeFrequency and deltaSide values in two
 * Text labels. The step methods change those values by one and refresh the matching label.
 * OnScrollEvent writes item indexes into each panel's child "num" Text and stores the page number
 * that the button handlers log. Start has to run before the step methods, which use the component
 * and labels it looks up.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExampleScrollViewPage : MonoBehaviour
{
    private ScrollViewPage_SomeItem script;
    private Text _timeFrequency;
    private Text _deltaSide;
    private int CurrentPage;

    // Use this for initialization
    void Start()
    {
        // GameObject.Find only sees active objects, so all three names must exist and be active
        // when Start runs.
        script = GameObject.Find("ScrollViewPage_SomeItem").GetComponent<ScrollViewPage_SomeItem>();
        script.AddCallback(OnScrollEvent);
        _timeFrequency = GameObject.Find("TimeFrequency").GetComponent<Text>();
        _deltaSide = GameObject.Find("Delta").GetComponent<Text>();
        _timeFrequency.text = script.deltaTimeFrequency.ToString();
        _deltaSide.text = script.deltaSide.ToString();
    }

    public void UpDeltaTimeFrequency()
    {
        script.deltaTimeFrequency += 1;
        _timeFrequency.text = script.deltaTimeFrequency.ToString();
    }

    public void DownDeltaTimeFrequency()
    {
        // No bounds are applied, so repeated presses can take the value below zero; the same holds
        // for deltaSide.
        script.deltaTimeFrequency -= 1;
        _timeFrequency.text = script.deltaTimeFrequency.ToString();
    }

    public void UpDeltaSide()
    {
        script.deltaSide += 1;
        _deltaSide.text = script.deltaSide.ToString();
    }

    public void DownDeltaSide()
    {
        script.deltaSide -= 1;
        _deltaSide.text = script.deltaSide.ToString();
    }

    public void OnScrollEvent(ScrollViewPageEvent evt)
    {
        switch (evt.State)
        {
            case ScrollViewPageState.GoAssignPage:
                // 設定所有panel的編號
                for (int i = 0; i < evt.ScrollItems.Length; i++)
                {
                    evt.ScrollItems[i].Panel.transform.Find("num").GetComponent<Text>().text = evt.ScrollItems[i].Index.ToString();
                }
                CurrentPage = evt.CurrentPage;
                DebugEx.Log("設定頁面資訊, 目前頁面 : ", evt.CurrentPage);
                break;

            case ScrollViewPageState.GoLastPage:
                // Going back relabels only item 0, and going forward relabels only item 2, so the
                // other panels keep their text; GoNextPage needs ScrollItems to hold at least
                // three entries.
                evt.ScrollItems[0].Panel.transform.Find("num").GetComponent<Text>().text = evt.ScrollItems[0].Index.ToString();
                CurrentPage = evt.CurrentPage;
                DebugEx.Log("前往上一頁, 目前頁面 : ", evt.CurrentPage);
                break;

            case ScrollViewPageState.GoNextPage:
                evt.ScrollItems[2].Panel.transform.Find("num").GetComponent<Text>().text = evt.ScrollItems[2].Index.ToString();
                CurrentPage = evt.CurrentPage;
                DebugEx.Log("前往下一頁, 目前頁面 : ", evt.CurrentPage);
                break;

            default:
                break;
        }
    }

    public void OnClickBtn0()
    {
        // CurrentPage reads 0 until the first scroll event arrives.
        DebugEx.Log("按下Btn 0, 目前頁面 : ", CurrentPage);
    }

    public void OnClickBtn1()
    {
        DebugEx.Log("按下Btn 1, 目前頁面 : ", CurrentPage);
    }

    public void OnClickBtn2()
    {
        DebugEx.Log("按下Btn 2, 目前頁面 : ", CurrentPage);
    }
}
