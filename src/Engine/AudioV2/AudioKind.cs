namespace Engine.AudioV2
{
    /// <summary>
    /// 聲音種類 (音效表的 Type 欄位即此值)
    /// </summary>
    public enum AudioKind
    {
        /// <summary>
        /// 音效 (可同時播放多個，播完即止)
        /// </summary>
        Sound,

        /// <summary>
        /// 背景音樂 (同時只播一首，重複播放)
        /// </summary>
        Music,
    }
}
