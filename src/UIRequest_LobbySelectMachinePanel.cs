/*
 * Declares the UI request for the lobby machine selection panel, which sets no show data and only
 * supplies the panel's resource path.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Engine.Message;
using Engine.Utility;
using Engine.Resource;
using Engine.GameDatas;
using Common.Audio;
using Common.Net;
using Common;
using Common.Settings;
using Common.Data;
using DG.Tweening;
using EngineU5.NetManagerV2;
using Engine;

/// <summary>
/// 大廳-選擇機台面板
/// </summary>
public class UIRequest_LobbySelectMachinePanel : UIRequest
{
    public UIRequest_LobbySelectMachinePanel()
    {
    }

    public override string Path
    {
        get { return "Lobby/UI/LobbySelectMachine/LobbySelectMachinePanel"; }
    }
}
