using UnityEngine;

/// <summary>
/// 43 免費遊戲轉輪
/// </summary>
public class FreeSpinRoller_43 : RollerType1
{
    // 鎖住的Wild容器
    public GameObject LockedWildContent;

    // 主遊戲有新出現的W
    public bool NewWildFlag;
}
