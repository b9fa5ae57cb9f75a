using System;
using System.Collections;
using Engine.Loader;

namespace Engine.Stage
{
    /// <summary>
    /// 遊戲設定檔 (gamesettings.txt，由Patch伺服器下載，TableManager.LoadTables依此讀表)
    /// </summary>
    public class GameSettings
    {
        /// <summary>
        /// 目前的遊戲設定
        /// </summary>
        public static GameSettings Instance { get; private set; }

        /// <summary>
        /// 是否已讀取
        /// </summary>
        public static bool IsLoaded
        {
            get { return Instance != null; }
        }

        /// <summary>
        /// 設定檔名稱
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// 設定檔內容
        /// </summary>
        public Json Data { get; private set; }

        /// <summary>
        /// 取得設定欄位
        /// </summary>
        public Json this[string key]
        {
            get { return Data[key]; }
        }

        private GameSettings(string fileName, Json data)
        {
            FileName = fileName;
            Data = data;
        }

        /// <summary>
        /// 下載並讀取遊戲設定檔 (失敗時 IsLoaded 為 false)
        /// </summary>
        public static IEnumerator Load(string fileName)
        {
            Instance = null;

            string path = LoaderManager.GetUrl(fileName) + "?v=" + (DateTime.Now.Ticks / 10000000L);

            WWWRequest wwwReq = new WWWRequest(path);
            yield return wwwReq.Start();

            if (wwwReq.Data != null && string.IsNullOrEmpty(wwwReq.Data.error))
            {
                Json json = Json.Parse(wwwReq.Data.text);
                if ((object)json != null)
                {
                    Instance = new GameSettings(fileName, json);
                }
            }

            if (Instance == null)
            {
                DebugEx.LogWarning("遊戲設定檔讀取失敗: ", path);
            }
        }

        /// <summary>
        /// 清除遊戲設定 (登出時)
        /// </summary>
        public static void Reset()
        {
            Instance = null;
        }
    }
}
