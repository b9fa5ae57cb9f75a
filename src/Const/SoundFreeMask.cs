namespace Const
{
    /// <summary>
    /// 免費遊戲遮罩(轉場)時的音效編號 (音效表編號 = 機台編號 * 1000 + 預製音效編號, 見 SlotCommonData.GetSoundStartId)
    /// </summary>
    public enum SoundFreeMask
    {
        /// <summary>
        /// 19號機台: 進入小遊戲A的訊息
        /// </summary>
        FreeSpin_MaskMessage19 = 19211,

        /// <summary>
        /// 19號機台: 進入小遊戲B的訊息
        /// </summary>
        FreeSpin_MaskMessage20 = 19212,

        /// <summary>
        /// 19號機台: 轉場亮起
        /// </summary>
        FreeSpin_MaskLightUp19 = 19213,

        /// <summary>
        /// 19號機台: 能量收集 (第 1 + 等級 個)
        /// </summary>
        FreeSpin_EnergyCollect19_1 = 19221,
        FreeSpin_EnergyCollect19_2 = 19222,
        FreeSpin_EnergyCollect19_3 = 19223,
        FreeSpin_EnergyCollect19_4 = 19224,
    }
}
