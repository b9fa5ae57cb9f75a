/*
 * Tracks one slot machine for the lobby: its lock level, its download state, and a jackpot value
 * for every SlotJackpotType. The constructor sets the first state: ComingSoon, then unlocked
 * (download needed or complete), then LockGame. Download and SetLock move the state later on. The
 * New, Hot and open-level flags are read from the Slotset table each time they are accessed.
 */
namespace Common.Data
{
    using Common.Settings;
    using Engine;
    using Engine.GameDatas;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class SlotMachineData
    {
        private Dictionary<SlotJackpotType, decimal> _jps;

        public SlotMachineData(int id, bool isComingSoon=false)
        {
            this.ID = id;
            this.Progress = 0;
            // A non-zero result from CheckOpenID, like a non-zero lock level, sends the machine to
            // LockGame below.
            this.LockGameStrId = GameDatasManager.Get<SlotData>().CheckOpenID(id);
            this.LockGameLevel = this.CheckSlotLockLevel();
            if(isComingSoon)
            {
                this.State = StateType.ComingSoon;
                // Only the coming-soon path sets bLock here; a LockGame machine keeps bLock false
                // until SetLock is called.
                bLock = true;
            }
            else if (this.LockGameStrId == 0 && this.LockGameLevel == 0)
            {
                this.State = !SlotData.NeedDownload(this.ID) ? (StateType.DownloadComplete) : StateType.NeedDownload;
            }
            else
            {
                this.State = StateType.LockGame;
            }
            // Machines with no Slotset row keep Index and LogoSize at 0.
            if (CSSettingsV3.Slotset.ContainsRow(this.ID))
            {
                this.Index = CSSettingsV3.Slotset.GetIndex(this.ID);
                this.LogoSize = CSSettingsV3.Slotset.GetSize(this.ID);
            }
            this._jps = new Dictionary<SlotJackpotType, decimal>();
            // Every jackpot type starts at 0 so that GetJp never misses a key, whatever SetJpData
            // later receives.
            foreach (SlotJackpotType item in Enum.GetValues(typeof(SlotJackpotType)))
            {
                this._jps.Add(item, 0M);
            }
        }

        private int CheckSlotLockLevel()
        {
            // Both branches return the open level only when it is above the user's level: open
            // level 20 with user level 15 gives 20, while user level 20 gives 0, meaning unlocked.
            int openLevel = 0;
            if (!GameDatasManager.Get<LoginData>().IsFullMember)
            {
                if (this.Open_level > GameDatasManager.Get<UserData>().Level)
                {
                    openLevel = this.Open_level;
                }
            }
            else if (GameDatasManager.Get<UserData>().Level < this.Open_level)
            {
                openLevel = this.Open_level;
            }
            return openLevel;
        }

        public IEnumerator Download(Action<int> onProgress=null, int Min=0, int Max=100) => 
            this.Download(BaseSetting.CreateInstance(this.ID), onProgress, Min, Max);

        public IEnumerator Download(BaseSetting setting, Action<int> onProgress=null, int Min=0, int Max=100)
        {
            this.State = StateType.Downloading;
            // The caller's callback is combined with one that records Progress, so both receive
            // each value, even when the caller passed null.
            onProgress = (Action<int>) Delegate.Combine(onProgress, new Action<int>(delegate (int x) {
                this.Progress = x;
            }));
            // The resources load first and then 0.2 s pass, one after the other, before the
            // machine is marked complete.
            yield return CoroutineV2.Serial(new IEnumerator[] { setting.LoadAllRes(onProgress, Min, Max), CoroutineV2.WaitTime(0.2f) }).Start(null);
            this.State = StateType.DownloadComplete;
            // Stores a PlayerPrefs flag keyed by the SlotDownload prefix plus the ID, recording
            // that this machine finished downloading.
            PlayerPrefs.SetInt(string.Concat(PlayerPrefsName.SlotDownload, this.ID), 1);
        }

        public decimal GetJp(SlotJackpotType type) => 
            this._jps[type];

        public void SetJpData(Json jps)
        {
            foreach (KeyValuePair<string, Json> pair in jps)
            {
                // Keys are numeric strings turned into the enum through Int16. Keys that are not
                // in the table are skipped, but a non-numeric key makes Convert.ToInt16 throw.
                SlotJackpotType key = (SlotJackpotType) Convert.ToInt16(pair.Key);
                if (this._jps.ContainsKey(key))
                {
                    this._jps[key] = (decimal) pair.Value;
                }
            }
        }

        public void SetLock(bool Lock)
        {
            this.bLock = Lock;
            // Unlocking clears both lock reasons and recomputes the download state, but never
            // overrides ComingSoon. Locking only sets the flag and leaves State unchanged.
            if (!this.bLock)
            {
                this.LockGameLevel = 0;
                this.LockGameStrId = 0;
                if (this.State != StateType.ComingSoon)
                {
                    this.State = !SlotData.NeedDownload(this.ID) ? (StateType.DownloadComplete) : StateType.NeedDownload;
                }
            }
        }

        public int ID { get; private set; }

        public int Progress { get; private set; }

        public StateType State { get; private set; }

        public int Index { get; private set; }

        public bool bLock { get; private set; }

        public bool IsNew =>
            CSSettingsV3.Slotset[this.ID].New;

        public bool IsHot =>
            CSSettingsV3.Slotset[this.ID].Hot;

        public int Open_level =>
            CSSettingsV3.Slotset[this.ID].OpenLevel;

        public int LockGameStrId { get; private set; }

        public int LockGameLevel { get; private set; }

        public int LogoSize { get; private set; }

        public int ScrollerIndex { get; set; }

        public enum StateType
        {
            NeedDownload,
            Downloading,
            DownloadComplete,
            ComingSoon,
            LockGame
        }
    }
}
