using System;

namespace Common.Settings
{
    /// <summary>
    /// 以表格編號取設定值 (例 1802.Get&lt;string&gt;() 取字串表第 1802 筆的目前語系文字)
    /// </summary>
    public static class SettingsIdExtension
    {
        public static T Get<T>(this int id)
        {
            if (typeof(T) == typeof(string))
            {
                return (T)(object)CSSettingsV3.String.Get(id);
            }

            throw new NotSupportedException("不支援的設定值類型: " + typeof(T));
        }
    }
}
