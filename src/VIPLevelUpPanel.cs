/*
 * Opens the VIP level-up panel from its prefab path and, once it is ready, sizes and places Panel
 * for the current orientation. Both buttons close it, and the enter button then opens the coin
 * payment UI.
 */
using UnityEngine;
using System.Collections;
using Common.Data;
using Common.Resource;
using Engine.GameDatas;
using UnityEngine.UI;

using System;

/// <summary>
/// VIP到達某等級的入口
/// VIP 升級跳出後, 轉轉熱力圖也不可操作或點擊. 菜單可點擊
/// </summary>
public class UIRequest_VIPLevelUpPanel : UIRequest {
	public override string Path { get { return "prefabs/UI/VIP/VIPLevelUpPanel"; } }
}
public class VIPLevelUpPanel : UIPanel {

	public GameObject Panel;

	/// <summary>
    /// 打開介面的方法
    /// </summary>
    /// <param name="parent">要放在哪個節點的目錄下</param>
    /// <param name="t">為0時以等待模式開啟</param>
    public static Coroutine ShowUI(GameObject parent, float t = 0) {
        UIRequest_VIPLevelUpPanel req = new UIRequest_VIPLevelUpPanel { IsRecovery = false };

        // Only an exact 0 uses the waiting creation; any other value, negative included, shows
        // normally and is otherwise unused.
        if (t == 0) {
            return CoroutineV2.Single(UIManager.Instance.CreateThenShowWaiting(parent, req)).Start(null);
        } 
		else {
            return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, req)).Start(null);
        }
    }

    public static IEnumerator ShowUIRoutines(GameObject parent, float t = 0) {
        yield return ShowUI(parent, t);
    }

    protected override IEnumerator ImplementReadyShow(System.Object[] showData) {
		// Portrait shifts the panel 24 units left and scales x and y to 0.95. Landscape puts it at
		// the origin at full scale. Scale z is kept, while position z becomes 0.
		Vector3 panelPosition = MainControl.Instance.IsPortrait ? new Vector3( -24, 0 ): new Vector3( 0, 0 );
		float scaleXAndY  = MainControl.Instance.IsPortrait ? 0.95F : 1F ;
		var panelScale = Panel.transform.localScale;
		panelScale.x = scaleXAndY;
		panelScale.y = scaleXAndY;

		Panel.transform.localScale = panelScale;

		var panelLocalPosition = Panel.transform.localPosition;
		panelLocalPosition = panelPosition ; 
		Panel.transform.localPosition = panelLocalPosition;
        yield break;
    }

	public void OnClose() {
		Close();
	}

	public void OnEnter() {
		// The panel closes first, then the payment UI opens on the main canvas.
		Close();
		PaymentPanel.ShowCoinUI(MainControl.NowCanvas, true);
	}
}
