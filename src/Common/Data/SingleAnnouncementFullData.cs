/*
 * Builds a full cover advertisement from a positional Json array: element 0 is the image path,
 * element 1 the action type and argument pair.
 */
using UnityEngine;
using Common;
using EngineU5;
using Net = Common.Net;

namespace Common.Data
{
/// <summary>
/// (完整版)廣告
/// </summary>
public class SingleAnnouncementFullData : SingleAnnouncementImageData
{
    public SingleAnnouncementFullData(Json data) :
        base((string)data[0],
            (SingleAnnouncementData.AnnouncementType)(int)data[1][0], 
            data[1][1]){
        
    }
}
}
