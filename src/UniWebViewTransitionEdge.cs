/// <summary>
/// UniWebView transition edge mode
/// </summary>
public enum UniWebViewTransitionEdge {
    /// <summary>
    /// None transition.
    /// </summary>
    None,
    /// <summary>
    /// Bring up the web from top edge.
    /// </summary>
    Top,
    /// <summary>
    /// Bring up the web from left edge.
    /// </summary>
    Left,
    /// <summary>
    /// Bring up the web from bottom edge.
    /// </summary>
    Bottom,
    /// <summary>
    /// Bring up the web ffrom right edge.
    /// </summary>
    Right
}
