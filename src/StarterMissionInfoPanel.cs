/*
 * Shows a popup with the title, tip and icon of one starter mission at a given level. The request
 * packs type and level into ShowData in that order, and ImplementReadyShow reads them back by the
 * same positions.
 */
using System.Collections;
using Common.Data;
using Common.Settings;
using static Common.Settings.TablesV3.MissionTable;
using Engine.Datas;
using Engine.GameDatas;
using UnityEngine;
using UnityEngine.UI;

public class UIRequest_StarterMissionInfoPanel : UIRequest
{
    public override string Path { get { return "prefabs/UI/Mission/StarterMissionInfoPanel"; } }

    public UIRequest_StarterMissionInfoPanel(int type, int level)
    {
        ShowData = new object[] { type, level };
    }
}

public class StarterMissionInfoPanel : UIPanel
{
    [HeavyDutyInspector.Comment("任務Icon", HeavyDutyInspector.CommentType.Info)]
    public RawImage Icon;
    [HeavyDutyInspector.Comment("標題", HeavyDutyInspector.CommentType.Info)]
    public Text Title;
    [HeavyDutyInspector.Comment("內容", HeavyDutyInspector.CommentType.Info)]
    public Text Content;

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        int type = (int)showData[0];
        int level = (int)showData[1];

        // A type missing from the Newbie table leaves the texts and icon as the prefab has them.
        if (CSSettingsV3.Mission.Newbie.ContainsRow(type))
        {
            NewbieTable.Row row = CSSettingsV3.Mission.Newbie[type];
            Title.text = row.GetTitle(level);
            Content.text = row.GetTip(level);

            int id = row.GetIconId(level);

            // Icon id 0 means no icon, so no texture load is attempted; otherwise the icon table
            // row gives the file name and version used to load it from a bundle.
            if (id != 0)
            {
                IconTable.Row icon = CSSettingsV3.Mission.Icon[id];
                Icon.ExSetTextureFromBundle(string.Format("images/Other/Mission/Mission_{0}", icon.FileName), icon.Version, StorageType.WeakSave);
            }
        }

        yield break;
    }

    public void OnClick_Cancel()
    {
        Close();
    }

    /// <summary>
    /// Unlike StarterMissionPanel.ShowUI, this opens the popup without checking any remaining time.
    /// </summary>
    public static Coroutine ShowUI(GameObject parent, int type, int level)
    {
        UIRequest_StarterMissionInfoPanel request = new UIRequest_StarterMissionInfoPanel(type, level);
        return CoroutineV2.Single(UIManager.Instance.CreateThenShowWaiting(parent, request)).Start();
    }
}
