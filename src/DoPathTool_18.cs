using UnityEngine;
using DG.Tweening;

/// <summary>
/// 18號圖版型
/// 拿取dotween設定檔 路徑,在遊戲中須將此類拿掉
/// </summary>
public class DoPathTool_18 : DoPathTool
{
    protected override void RunPath()
    {
        DoPathObj.RunObject.gameObject.SetActive(false);

        for (int i = 0; i < TestPathIds.Length; i++)
        {
            var Obj = DoPathObj.AllPath.gameObject.ExAddChild(DoPathObj.RunObject.gameObject);
            CheckRun_18(Obj, i);
        }
    }

    void CheckRun_18(GameObject obj, int index)
    {
        var con = this.TestPathIds[index];
        obj.transform.localPosition = PathPoints[con.PATHID - 1].Points[0];

        obj.transform.DOPath(PathPoints[con.PATHID - 1].Points, con.Time, PathType.CatmullRom, PathMode.TopDown2D, 20)
            .SetEase(con.EaseType)
            .OnComplete(() => CheckRun_18(obj, index));
    }
}
