namespace Common.Settings
{
    /// <summary>
    /// 內建字串 (同 global::DefaultString)
    /// </summary>
    public static class DefaultString
    {
        public static string Get(int id)
        {
            return global::DefaultString.Get(id);
        }

        public static string Get(Language language, int id)
        {
            return global::DefaultString.Get(language, id);
        }
    }
}
