// Stand-in for the "Unity-Logs-Viewer" plug-in (Reporter / ReporterMessageReceiver, by aliessmael),
// as the game's copy of it is used: the game made Reporter.Instance, logs and selectedLog public.
// Only the members the game calls. MainControl destroys both components at start (release build).
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public enum _LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public class Log
    {
        public int count = 1;
        public _LogType logType;
        public string condition;
        public string stacktrace;
        public int sampleId;
    }

    public static Reporter Instance { get; private set; }

    public List<Log> logs = new List<Log>();

    public Log selectedLog;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}

public class ReporterMessageReceiver : MonoBehaviour
{
}
