/// <summary>
/// Two orientations, Portrait as zero and LandScape as one.
/// </summary>
public enum UniWebViewOrientation {
    Portrait,
    LandScape
}
