using Common.Data;
using Common.Data.UpdateEvent;
using Common.Net;
using Common.Settings;
using Common.Settings.TablesV2.I2.Languages;
using EngineU5.NetManagerV2;
using UnityEngine;
using UnityEngine.UI;
	
public class AnnouncementHappyObj : BaseAnnouncementObj {	
}
