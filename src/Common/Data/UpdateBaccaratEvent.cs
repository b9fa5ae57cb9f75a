/*
 * Declares a distinct event class by closing BaseEvent over UpdateBaccaratType.
 */
namespace Common.Data
{
    public class UpdateBaccaratEvent : BaseEvent<UpdateBaccaratType>
    {
    }
}
