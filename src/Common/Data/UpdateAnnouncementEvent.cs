/*
 * Event type for announcement updates, parameterised by UpdateAnnouncementType.
 */
namespace Common.Data
{
    public class UpdateAnnouncementEvent : BaseEvent<UpdateAnnouncementType> {

    }
}
