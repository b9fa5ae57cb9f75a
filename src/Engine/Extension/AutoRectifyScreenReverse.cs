namespace Engine.Extension
{
    /// <summary>
    /// 依設計解析度自動調整攝影機 (設計為直式的場景: 旋轉時反而以橫式計算)
    /// </summary>
    public class AutoRectifyScreenReverse : AutoRectifyScreen
    {
        protected override bool IsSwapSize
        {
            get { return !IsRotation; }
        }
    }
}
