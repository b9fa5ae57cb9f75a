/*
 * Defines the popularize event type and a member record read from a server JSON array.
 */
namespace Common.Data
{
    using Common.Net;
    using Engine.GameDatas;
    using EngineU5.GameDatas;

    public class UpdatePopularizeEvent : BaseEvent<UpdatePopularizeType>
    {
        public UpdatePopularizeEvent() { }
    }

    public class SinglePopularizeMemberData
    {
        /// <summary>
        /// Positions 0 to 5 hold Aid, nickname, point, day, accumulate and the full-member value.
        /// Only Point is publicly writable, so ClearAllPoint can reset it.
        /// </summary>
        public SinglePopularizeMemberData(Json data)
        {
            this.Aid = (int)data[0];
            this.NickName = (string)data[1];
            this.Point = (int)data[2];
            this.Day = (int)data[3];
            this.Accumulate = (int)data[4];
            this.IsFullMember = (int)data[5];
        }

        public int Aid { get; private set; }

        public string NickName { get; private set; }

        public int Point { get; set; }

        public int Day { get; private set; }

        public int Accumulate { get; private set; }

        public int IsFullMember { get; private set; }
    }
}
