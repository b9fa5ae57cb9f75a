/*
 * Base stage for UI scenes. A subclass overrides NowSID, and UIData uses that SID to fetch the
 * scene's UI data from the UIDatas store in GameDatasManager. CheckEndStage is the coroutine a
 * leaving stage runs; by default it writes true into the caller's first array slot.
 */
using UnityEngine;

using System.Collections;

using Engine;

using Engine.GameDatas;


using Common.Settings;

using Common.Data;





//如果有轉跳的狀況，最好都在CheckEndStage結束後再做跳轉KeepStage

namespace Assets.Common.Scripts.Stage {

    public class BaseUIStage : BaseStage {

        public BaseUIStage() {

        }



        /// <summary>

        /// 取得當前可使用的UIData(只有繼承這個類別的Stage能使用)

        /// </summary>

        /// <value>The UI data.</value>

        public global::Common.Data.BaseUIData UIData {

            get {

                return GameDatasManager.Get<UIDatas>().UI(NowSID);

            }

        }



        /// <summary>

        /// 當下Scene的SID(只有繼承這個類別的Stage能使用)

        /// </summary>

        public virtual SID NowSID {

            // Subclasses must override this, because UIData reads it and the base getter throws
            // NotSupportedException.
            get { throw new System.NotSupportedException("請設定SID"); }//定義在里偏好設定/Stage&Scene/UI&Scene

        }



        /// <summary>

        /// 要離開的Stage會開始執行

        /// </summary>

        /// <returns>The end stage.</returns>

        public virtual IEnumerator CheckEndStage(object[] param) {

            yield return param[0] = true;

        }

    }



}
