namespace Engine.Tip
{
    /// <summary>
    /// 文字提示框: 可由 TipManager.HideTip 隱藏
    /// </summary>
    public class TextTipController : TipBase
    {
        /// <summary>
        /// 隱藏提示框
        /// </summary>
        public virtual void HideTip()
        {
            StopAllCoroutines();
            gameObject.SetActive(false);
        }
    }
}
