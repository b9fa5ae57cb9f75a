/*
 * Holds no announcement state of its own; each construction replaces the shared static event that
 * announcement listeners use.
 */
using Common.Data;

namespace Common.Data {
    public class AnnouncementData : IGameDatas {
        public static UpdateAnnouncementEvent Event { get; private set; }
        public AnnouncementData ()
        {
            Event = new UpdateAnnouncementEvent();
        }

        #region IGameDatas implementation
        public void Clear ()
        {
        }
        #endregion
    }
}
