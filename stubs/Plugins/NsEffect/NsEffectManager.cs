// Stand-in for the FX Maker plug-in's NsEffectManager (the NsParticle effects' replay helper, global class): the
// headless stand-in draws no particles, so replaying shows the effect object and a replay copy is a plain copy of it.
// Only the members the game calls (Engine.Effect.EffectObj_Ns).
using UnityEngine;

public static class NsEffectManager
{
    /// <summary>A copy of the effect object, ready to be replayed.</summary>
    public static GameObject CreateReplayEffect(GameObject effect)
    {
        return effect != null ? Object.Instantiate(effect) : null;
    }

    /// <summary>Plays the effect again from its start: here it shows the object (and its children when asked).</summary>
    public static void RunReplayEffect(GameObject effect, bool includeChildren)
    {
        if (effect == null) return;
        effect.SetActive(false);
        effect.SetActive(true);
    }
}
