/*
 * Declares a distinct event class by closing BaseEvent over UpdateTableType.
 */
namespace Common.Data
{
    public class UpdateTableEvent : BaseEvent<UpdateTableType>
    {
    }
}
