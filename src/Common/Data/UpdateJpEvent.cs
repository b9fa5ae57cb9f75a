/*
 * Declares a distinct event class by closing BaseEvent over UpdateSlotType.
 */
namespace Common.Data
{
    public class UpdateJpEvent : BaseEvent<UpdateSlotType>
    {
    }
}
