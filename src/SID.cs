/// <summary>
/// NONE is minus one, so LoginController is zero and later controllers count upward.
/// </summary>
public enum SID
{
    NONE = -1,
    LoginController,
    LobbyController,
    SlotController,
    FishController,
    DiceController,
    CardController,
    RouletteController,
    SlotPortraitController,
}
