/*
 * Writes messages to Unity's log with a PostProcess prefix.
 */
using System.Diagnostics;

using UnityEngine;

public static class XCodePostProcess{
    public static void Log(string message) {
        // Fully qualified because System.Diagnostics also declares a Debug class.
        UnityEngine.Debug.Log("PostProcess: " + message);
    }
}
