/*
 * Plays and copies the effect through NsEffectManager's replay calls instead of plain activation
 * and cloning.
 */
using UnityEngine;

namespace Engine.Effect
{
    /// <summary>
    /// NsParticle特效
    /// </summary>
    public class EffectObj_Ns : EffectObj
    {
        /// <summary>
        /// 執行
        /// </summary>
        public override void Run()
        {
            NsEffectManager.RunReplayEffect(gameObject, true);
        }

        /// <summary>
        /// 複製自己
        /// </summary>
        public override EffectObj Clone(GameObject parent)
        {
            var go = NsEffectManager.CreateReplayEffect(gameObject);
            if (go != null)
            {
                // Passing false keeps the copy's local transform relative to the new parent; a
                // failed copy returns null, which AddEffect passes on.
                go.transform.SetParent(parent.transform, false);
                return go.GetComponent<EffectObj>();
            }
            return null;
        }
    }
}
