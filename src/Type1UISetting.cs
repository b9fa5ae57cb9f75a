using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Type1 滾輪(BaseRoller)在 prefab 上的介面物件
/// </summary>
[Serializable]
public class Type1UISetting
{
    [HeavyDutyInspector.Comment("所有輪軸", HeavyDutyInspector.CommentType.Info)]
    public GameObject AllReelObj;

    [HeavyDutyInspector.Comment("變換圖標動畫", HeavyDutyInspector.CommentType.Info)]
    public GameObject ChangeAniObj;

    [HeavyDutyInspector.Comment("底圖圖標動畫", HeavyDutyInspector.CommentType.Info)]
    public GameObject BaseSymbolAniObj;

    [HeavyDutyInspector.Comment("滾輪遮罩", HeavyDutyInspector.CommentType.Info)]
    public GameObject RollerMask;

    [HeavyDutyInspector.Comment("所有圖標動畫", HeavyDutyInspector.CommentType.Info)]
    public GameObject AllSymbolAniObj;

    [HeavyDutyInspector.Comment("所有連線", HeavyDutyInspector.CommentType.Info)]
    public GameObject AllLineObj;

    [HeavyDutyInspector.Comment("連線金額", HeavyDutyInspector.CommentType.Info)]
    public GameObject LineMoneyObj;

    [HeavyDutyInspector.Comment("連線金額文字", HeavyDutyInspector.CommentType.Info)]
    public Text LineMoneyText;
}
