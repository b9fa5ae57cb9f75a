// Stand-in for the Dynamic Shadow Projector plug-in's DrawTargetObject (the component that renders an object's shadow
// into a projector's texture, global class as DoPathTool uses it): the headless stand-in renders nothing, it holds the
// light direction it is given. Only the members the game calls (DoPathTool).
using UnityEngine;

public class DrawTargetObject : MonoBehaviour
{
    /// <summary>The transform whose direction the shadow is cast along.</summary>
    public Transform targetDirection;
}
