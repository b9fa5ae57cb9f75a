/*
 * Declares a distinct event class by closing BaseEvent over UpdateSicboType.
 */
namespace Common.Data
{
    public class UpdateSicboEvent : BaseEvent<UpdateSicboType>
    {
    }
}
