public enum OtherType
{
    /// <summary>
    /// The only member is 1, so the default value 0 is not a named member.
    /// </summary>
    GoldWheel = 1//輪盤
}
