/// <summary>
/// 機台特效 (SourceSlotEffect) 的編號
/// </summary>
public enum EffectZIndex {
  READY_HAND = 1,
}
