/*
 * Holds one friend entry parsed from a server JSON array laid out as [aid, nickname, exp, online,
 * IsFBFriend flag, country code]. The level is computed lazily from experience, and changes to the
 * online flag are broadcast through FriendData's static event.
 */
using UnityEngine;

using Common.Net;


using EngineU5.NetManagerV2;

namespace Common.Data {
    public class UpdateFriendEvent : BaseEvent<UpdateFriendType>
    {

	}
    #region SingleFriendData
    public class SingleFriendData {

        public SingleFriendData(Json data)
        {
            Aid = (int)data[0];
            NickName = (string)data[1];
			Exp = (ulong)data[2];
            _level = 0;
            _isOnline = (bool)data[3];
            IsFBFriend = (bool)data[4];
			Flag = Country.Parse((string)data[5], CountryType.CASINO);
        }

        public int Aid {get;private set;}
        public string NickName {get;private set;}
		public ulong Exp {get;private set;}
        private int _level;
        /// <summary>
        /// Zero means "not yet computed", so the level is worked out from Exp on the first read; if
        /// settings return 0, it is computed again on each read.
        /// </summary>
        public int Level
        {
            get
            {
				if(_level == 0){
					_level = Settings.CSSettingsV3.Level.LevelPlayer.GetLevel(Exp);
				}
				return _level;
            }
        }
        private bool _isOnline;

        public bool IsOnline
        {
            get
            {
                return _isOnline;
            }
            // Every assignment dispatches, even one that does not change the value, with Aid and
            // the new state as arguments.
            set
            {
                _isOnline = value;
                FriendData.Event.DispatchCallback(UpdateFriendType.Online, Aid, _isOnline);
            }
        }
        
        public bool IsFBFriend {get;private set;}
        public CountryType Flag {get;private set;}
    }


    #endregion
}
