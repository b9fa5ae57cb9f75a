using System.Diagnostics;

using UnityEngine;
using UnityEditor.iOS.Xcode;
using UnityEditor.Callbacks;
using Ionic.Zip;

public static class XCodePostProcess{
    public static void Log(string message) {
        UnityEngine.Debug.Log("PostProcess: " + message);
    }
}
