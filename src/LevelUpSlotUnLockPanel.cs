using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 機台解鎖視窗的UIRequest
/// </summary>
public class UIRequest_LevelUpSlotUnLockPanel : UIRequest
{
    /// <param name="slotId">解鎖的機台編號</param>
    public UIRequest_LevelUpSlotUnLockPanel(Json slotId)
    {
        ShowData = new object[] { slotId };
    }

    public override string Path { get { return "prefabs/UI/LevelUp/LevelUpSlotUnLockPanel"; } }
}

/// <summary>
/// 機台解鎖視窗: 顯示升級後解鎖的機台, 按下確定後關閉
/// </summary>
public class LevelUpSlotUnLockPanel : UIPanel
{
    public Text SlotIdText;

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        SlotIdText.text = ((int)(Json)showData[0]).ToString();
        yield break;
    }

    public void OnClick_Close()
    {
        Close();
    }
}
