namespace Common.Settings.TablesV3.Sound001Table
{
    /// <summary>
    /// 音效表(CSSettingsV3.Sound)的音效id，以 (AudioID)id 轉入
    /// </summary>
    public enum AudioID
    {
    }
}
