using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 升級視窗的UIRequest
/// </summary>
public class UIRequest_LevelUpPanel : UIRequest
{
    /// <param name="lvData">伺服器的升級資料 [新等級, 升級獎勵, 解鎖的機台]</param>
    /// <param name="type">升級的來源 (0: 遊戲中)</param>
    /// <param name="isAutoClose">是否自動關閉</param>
    public UIRequest_LevelUpPanel(Json lvData, int type, bool isAutoClose)
    {
        ShowData = new object[] { lvData, type, isAutoClose };
    }

    public override string Path { get { return "prefabs/UI/LevelUp/LevelUpPanel"; } }
}

/// <summary>
/// 升級視窗: 顯示新等級, 按下確定後關閉
/// </summary>
public class LevelUpPanel : UIPanel
{
    public Text LevelText;

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        LevelText.text = ((int)((Json)showData[0])[0]).ToString();
        yield break;
    }

    public void OnClick_Close()
    {
        Close();
    }
}
