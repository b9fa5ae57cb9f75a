/*
 * Base component for a playable effect: EffectManager reads PlaySec, Key and IsCache, and
 * subclasses override Run and Clone for their particle system.
 */
using UnityEngine;
using HeavyDutyInspector;


namespace Engine.Effect
{
    /// <summary>
    /// 特效Object，外部呼叫請全用此類，不要用特效製作類
    /// 例如UnityParticle、NsParticle
    /// </summary>
    public class EffectObj : MonoBehaviour
    {
        /// <summary>
        /// 播放秒數
        /// </summary>    
        [Comment("播放秒數")]
        public float PlaySec;

        public string Key  {get;set;}
        public bool IsCache {get;set;}

        /// <summary>
        /// 初始化
        /// </summary>
        void Awake()
        {
            // Resets pool state so a fresh clone starts unkeyed and uncached.
            Key = null;
            IsCache = false;
        }

        /// <summary>
        /// 執行
        /// </summary>
        public virtual void Run()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 複製自己
        /// </summary>
        public virtual EffectObj Clone(GameObject parent)
        {
            var go = parent.ExAddChild(gameObject, null, true);
            // The copy is deactivated so it stays hidden until Run activates it.
            go.SetActive(false);
            return go.GetComponent<EffectObj>();
        }
    }
    
}
