/*
 * Announcement button that adds nothing to the base class behaviour.
 */
using Common.Data;
using Common.Net;
using Common.Settings;
using EngineU5.NetManagerV2;
using UnityEngine;
using UnityEngine.UI;
	
public class AnnouncementHappyObj : BaseAnnouncementObj {	
}
