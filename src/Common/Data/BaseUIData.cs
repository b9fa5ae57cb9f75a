/*
 * Base for UI data objects: AppInit hooks the pause and restore handlers to ApplicationEx events,
 * and subclasses override those handlers, reset and clear.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using Engine.Stage;
using Engine.Loader;
using Engine.Utility;


namespace Common.Data
{
    public class BaseUIData {
        public BaseUIData() { }
        /// <summary>
        /// Each call adds the handlers again, so calling it twice makes each event run them twice.
        /// </summary>
        public void AppInit() {
            ApplicationEx.OnAppPause += WhenAppPasue;
            ApplicationEx.OnAppRestore += WhenAppRestore;
        }
        protected virtual void WhenAppPasue() {
            DebugEx.Log("Main APP Pasue");
        }
        protected virtual void WhenAppRestore() {
            DebugEx.Log("Main APP Restore");
        }
        public virtual void reset()
        {

        }
        public virtual void clear()
        {

        }
    }
}
