/// <summary>
/// 程式用到的字串表(#string)編號
/// </summary>
public static class CSString
{
    public static class Strings
    {
        /// <summary>
        /// GM面板: 請輸入資料
        /// </summary>
        public const int GMPANEL_NULL_PLEASEENTER = 90001;
    }
}
