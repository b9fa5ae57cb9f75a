namespace Const
{
    /// <summary>
    /// ReSpin 相關表演的音效編號 (音效表編號 = 機台編號 * 1000 + 預製音效編號, 見 SlotCommonData.GetSoundStartId)
    /// </summary>
    public enum SoundReSpinMask
    {
        /// <summary>
        /// 19號機台: 敵人蝙蝠
        /// </summary>
        ReSpinMask_EnemyBat19 = 19301,

        /// <summary>
        /// 19號機台: 敵人老鼠
        /// </summary>
        ReSpinMask_EnemyMouse19 = 19302,

        /// <summary>
        /// 19號機台: 主角跳起
        /// </summary>
        ReSpinMask_HeroJump19 = 19303,
    }
}
