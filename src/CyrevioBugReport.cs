using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// 錯誤回報：把 Reporter(遊戲內Log視窗) 選取的那條記錄與前後的記錄整理成一份回報
/// 沒有回報伺服器，回報存成 persistentDataPath/BugReports/ 下的檔案，檔名即回報編號
/// </summary>
public static class CyrevioBugReport
{
    /// <summary>
    /// 回報的專案
    /// </summary>
    public enum Project
    {
        /// <summary>
        /// Bonus Casino
        /// </summary>
        BC,
    }

    /// <summary>
    /// 一份回報最多附帶的記錄數
    /// </summary>
    private const int MAX_LOGS = 200;

    /// <summary>
    /// 最後一次回報的錯誤 (成功時為空)
    /// </summary>
    public static string LastSendError { get; private set; }

    /// <summary>
    /// 最後一次回報成功的編號
    /// </summary>
    public static string LastSuccessId { get; private set; }

    /// <summary>
    /// 回報錯誤
    /// </summary>
    /// <param name="project">專案</param>
    /// <param name="name">玩家暱稱</param>
    /// <param name="id">玩家id</param>
    /// <param name="selectedLog">要回報的記錄</param>
    /// <param name="logs">全部記錄</param>
    public static IEnumerator SendBug(Project project, string name, string id, Reporter.Log selectedLog, IList<Reporter.Log> logs)
    {
        LastSendError = string.Empty;
        LastSuccessId = string.Empty;

        if (selectedLog == null)
        {
            LastSendError = "no log selected";
            yield break;
        }

        string reportId = string.Format("{0}_{1:yyyyMMddHHmmss}_{2}", project, DateTime.Now, string.IsNullOrEmpty(id) ? "0" : id);
        string report = BuildReport(project, name, id, selectedLog, logs);

        try
        {
            string folder = Path.Combine(Application.persistentDataPath, "BugReports");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, reportId + ".txt"), report, Encoding.UTF8);
            LastSuccessId = reportId;
        }
        catch (Exception e)
        {
            LastSendError = e.Message;
        }
    }

    private static string BuildReport(Project project, string name, string id, Reporter.Log selectedLog, IList<Reporter.Log> logs)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(string.Format("Project: {0}", project));
        sb.AppendLine(string.Format("Version: {0}", Config.Version));
        sb.AppendLine(string.Format("Player: {0} ({1})", name, id));
        sb.AppendLine(string.Format("Device: {0} / {1}", SystemInfo.deviceModel, SystemInfo.operatingSystem));
        sb.AppendLine(string.Format("Time: {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now));
        sb.AppendLine();
        sb.AppendLine("== Selected ==");
        AppendLog(sb, selectedLog);

        if (logs != null)
        {
            sb.AppendLine();
            sb.AppendLine("== Logs ==");
            int start = Math.Max(0, logs.Count - MAX_LOGS);
            for (int i = start; i < logs.Count; i++)
            {
                AppendLog(sb, logs[i]);
            }
        }

        return sb.ToString();
    }

    private static void AppendLog(StringBuilder sb, Reporter.Log log)
    {
        if (log == null) return;

        sb.AppendLine(string.Format("[{0}] x{1} {2}", log.logType, log.count, log.condition));
        if (!string.IsNullOrEmpty(log.stacktrace))
        {
            sb.AppendLine(log.stacktrace);
        }
    }
}
