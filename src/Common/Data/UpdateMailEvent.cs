namespace Common.Data
{
    public class UpdateMailEvent : BaseEvent<UpdateMailType>
    {
    }
}
