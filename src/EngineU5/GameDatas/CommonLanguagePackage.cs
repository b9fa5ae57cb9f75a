using System.Collections.Generic;
using Engine.TableV3;

namespace EngineU5.GameDatas
{
    /// <summary>
    /// 伺服器送來的多語系文字包: 字串, 或以語系為 key 的物件 ({"zn_tw": "...", "en": "...", "zn_ch": "..."})
    /// </summary>
    public static class CommonLanguagePackage
    {
        /// <summary>
        /// 預設語系 (目前語系沒有文字時)
        /// </summary>
        public const string FallbackLanguage = "en";

        /// <summary>
        /// 取目前語系 (TableManager.Language) 的文字
        /// </summary>
        /// <param name="package"></param>
        /// <returns></returns>
        public static string Get(Json package)
        {
            return Get(package, TableManager.Language);
        }

        /// <summary>
        /// 取指定語系的文字
        /// </summary>
        /// <param name="package"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public static string Get(Json package, string language)
        {
            if (package == null)
            {
                return string.Empty;
            }

            if (!package.IsObject)
            {
                return (string)package;
            }

            if (!string.IsNullOrEmpty(language) && package.ContainsKey(language))
            {
                return (string)package[language];
            }

            if (package.ContainsKey(FallbackLanguage))
            {
                return (string)package[FallbackLanguage];
            }

            foreach (KeyValuePair<string, Json> pair in package)
            {
                return (string)pair.Value;
            }

            return string.Empty;
        }
    }
}
