/*
 * Keyed Json announcement for a list: func gives type and argument, with title and start and end
 * times kept as strings.
 */
namespace Common.Data
{
/// <summary>
/// 清單廣告(預留)
/// </summary>
public class SingleAnnouncementListData : SingleAnnouncementData
{
    public SingleAnnouncementListData(Json data) : 
        base((SingleAnnouncementData.AnnouncementType)(int)data["func"][0], 
            data["func"][1]) {
        Title = (string)data["title"];
        StarTime = (string)data["start"];
        EndTime = (string)data["end"];
    }

    public string Title { private set; get; }
    public string StarTime { private set; get; }
    public string EndTime { private set; get; }
}
}
