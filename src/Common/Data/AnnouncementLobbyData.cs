/*
 * Builds a lobby advertisement from a keyed Json object, taking url as image path, func as action
 * type and argument pair, and id.
 */
namespace Common.Data
{
/// <summary>
/// 大廳廣告
/// </summary>
public class AnnouncementLobbyData : SingleAnnouncementImageData
{
    public AnnouncementLobbyData(Json data) :
        base((string)data["url"],
            (SingleAnnouncementData.AnnouncementType)(int)data["func"][0],
            data["func"][1]) {
        Id = (int)data["id"];
    }
    public int Id { private set; get; }
}
}
