using UnityEngine.UI;

/// <summary>
/// Bonus 小遊戲可以點的金幣 (點過的不能再點: interactable = false)
/// </summary>
public class PokeCoinButton : Button
{
}
