/*
 * Defines load event type strings and a static callback hub. Listeners register with AddCallback,
 * and DispatchEvent hands each LoadEvent to all of them. LoadEvent carries the event type, file
 * name and optional parameters, tagged with JsonName keys.
 */
using System;

namespace Engine.Loader
{
    /// <summary>
    /// 事件類型
    /// </summary>
    public class LoadEventType
    {
        public static string EVENT_TYPE_LOAD_PROGRESS = "event_type_load_progress";
        public static string EVENT_TYPE_LOAD_COMPLETE = "event_type_load_complete";
    }

    /// <summary>
    /// 載入事件物件
    /// </summary>
    public class LoadEvent
    {
        public static void AddCallback(Action<LoadEvent> callback)
        {
            // The callback field is a multicast delegate, so adding the same method twice makes it
            // run twice per event; each remove takes away one occurrence.
            _callback += callback;
        }
        public static void RemoveCallback(Action<LoadEvent> callback)
        {
            _callback -= callback;
        }

        public static void DispatchEvent(LoadEvent data)
        {
            // With no listeners the event is dropped. With several, they run in the order added,
            // and an exception in one stops the rest.
            if (_callback != null)
            {
                _callback(data);
            }
        }

        private static Action<LoadEvent> _callback;

        public LoadEvent(string evtType, string fileName, object[] param = null)
        {
            EvtType = evtType;
            FileName = fileName;
            Param = param;
        }

        /// <summary>
        /// 事件類型
        /// </summary>
        [JsonName("Type")]
        public string EvtType{ get; set; }

        /// <summary>
        /// 檔案名稱
        /// </summary>
        [JsonName("File_Name")]
        public string FileName { get; set; }

        /// <summary>
        /// 參數
        /// </summary>
        [JsonName("Param")]
        public object[] Param { get; set; }
    }
}
