// Part of the headless stand-in for the Unity engine: the Projector component (projects a material, e.g. a shadow,
// onto the scene); nothing renders here, it holds its clip planes and size.
namespace UnityEngine
{
    public sealed class Projector : Behaviour
    {
        public float nearClipPlane { get; set; } = 0.1f;
        public float farClipPlane { get; set; } = 100f;
        public float orthographicSize { get; set; } = 10f;
    }
}
