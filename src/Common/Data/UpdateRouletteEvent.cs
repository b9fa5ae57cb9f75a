/*
 * Declares a distinct event class by closing BaseEvent over UpdateRouletteType.
 */
namespace Common.Data
{
    public class UpdateRouletteEvent : BaseEvent<UpdateRouletteType>
    {
    }
}
