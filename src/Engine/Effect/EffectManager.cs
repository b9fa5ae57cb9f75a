/*
 * Pools and plays prefab effects loaded from Resources, on one lazily built manager object that
 * survives scene loads. Create is a coroutine the caller must run: it reuses a pooled clone for
 * the path or loads a new one, places it, runs it for PlaySec seconds, fires onComplete, then
 * pools or destroys it. The pool maps each Resources path to idle, deactivated clones parented
 * under the manager. A clone's Key ties it back to its path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Engine.Effect
{
    /// <summary>
    /// 特效管理
    /// </summary>
    public class EffectManager : MonoBehaviour
    {
        static EffectManager _instance = null;

        /// <summary>
        /// 特效暫存池
        /// </summary>
        Dictionary<string, List<EffectObj>> _cacheEffect = null;


        /// <summary>
        /// 取得單例
        /// </summary>
        public static EffectManager Instance
        {
            get
            {
                // Adding the component runs Awake at once, so the pool dictionary exists before
                // the instance is returned.
                if (_instance == null)
                {
                    GameObject go = new GameObject("EffectManager", typeof(EffectManager));
                    go.transform.localPosition = new Vector3(0f, 0f, -50f);
                    go.transform.localScale = Vector3.one;
                    _instance = go.GetComponent<EffectManager>();

                }
                return _instance;
            }
        }

        /// <summary>
        ///初始化
        /// </summary>
        void Awake()
        {
            DontDestroyOnLoad(gameObject);
            _cacheEffect = new Dictionary<string, List<EffectObj>>();
        }

        /// <summary>
        /// 先預載
        /// </summary>
        public void Preload(string path)
        {
            // The preloaded clone goes straight into the pool, which also marks it IsCache so it
            // returns there after each later Create.
            var effect = AddEffect(gameObject, path);
            if (effect != null)
            {
                PushCachePool(effect);
            }
        }

        /// <summary>
        /// 創建特效
        /// </summary>
        public IEnumerator Create(GameObject parent, string path, System.Action onComplete = null)
        {
            return Create(parent, path, Vector3.zero, Vector3.one, onComplete);
        }

        /// <summary>
        /// 創建特效
        /// </summary>
        public IEnumerator Create(GameObject parent, string path, Vector3 pos, Vector3 size, System.Action onComplete = null)
        {
            var effect = PopCachePool(path);
            if (effect != null)
            {   
                effect.transform.SetParent(parent.transform);
            }
            else
            {
                effect = AddEffect(parent, path);
            }

            if (effect != null)
            {                
                // Only x and y are taken from pos; local z is forced to 0.
                effect.transform.localPosition = new Vector3(pos.x, pos.y, 0f);
                effect.transform.localScale = size;

                //播放特效
                if (effect.PlaySec > 0)
                {
                    // With PlaySec of 0 or less the effect is never run, and onComplete fires
                    // right away in the same step.
                    effect.Run();
                    yield return new WaitForSeconds(effect.PlaySec);
                }

                if(onComplete != null)
                {
                    onComplete();
                }

                // IsCache is set only by PushCachePool, so a clone loaded fresh here is destroyed
                // after playing, while one that came from Preload or the pool goes back.
                if (effect.IsCache)
                {
                    PushCachePool(effect);
                }
                else
                {
                    GameObject.Destroy(effect.gameObject);
                }
            }
        }

        /// <summary>
        /// 依路徑抓取物件或新增
        /// </summary>
        private EffectObj AddEffect(GameObject parent, string path)
        {            
            // The prefab at path must carry EffectObj on its root; otherwise, or if nothing loads,
            // null is returned and Create does nothing.
            GameObject item = Resources.Load(path, typeof(GameObject)) as GameObject;
            if (item != null)
            {
                EffectObj effect = item.GetComponent<EffectObj>();
                if (effect != null)
                {                    
                    var ne = effect.Clone(parent);
                    // Key records the path so PushCachePool can file the clone under it.
                    ne.Key = path;
                    return ne;
                }
            }
            return null;
        }

        /// <summary>
        /// 由暫存池拿特效
        /// </summary>
        private EffectObj PopCachePool(string path)
        {
            if (_cacheEffect.ContainsKey(path) == true && _cacheEffect[path].Count > 0)
            {
                // Hands back the first pooled clone for the path.
                return _cacheEffect[path].ExRemoveAt(0);
            }
            return null;
        }

        /// <summary>
        /// 放回特效暫存池
        /// </summary>
        private void PushCachePool(EffectObj effect)
        {
            effect.gameObject.SetActive(false);
            effect.transform.SetParent(transform);

            // A clone with no Key is still deactivated and moved under the manager, but it never
            // enters the pool or gets IsCache.
            var key = effect.Key;
            if (key != null)
            {
                if (_cacheEffect.ContainsKey(key))
                {
                    _cacheEffect[key].Add(effect);
                }
                else
                {
                    _cacheEffect.Add(key, new List<EffectObj> { effect });
                }

                effect.IsCache = true;
            }
        }
    }

}
