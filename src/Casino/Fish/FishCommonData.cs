namespace Casino.Fish
{
    using System.Collections.Generic;
    using Common.Data;
    using Common.Settings;
    using Engine.GameDatas;

    /// <summary>
    /// 捕魚的共用資料: 事件、各塔資料、押注等級
    /// </summary>
    public class FishCommonData
    {
        /// <summary>
        /// 塔、武器、魚王的事件
        /// </summary>
        public BaseEvent<FishEventType> Event { get; private set; }

        /// <summary>
        /// 自己的塔位置 (還沒入座為 -1)
        /// </summary>
        public int IndexMine { get; set; }

        private readonly Dictionary<int, TowerData> _towers = new Dictionary<int, TowerData>();

        /// <summary>
        /// 目前押注等級 (遊戲編號 => 等級)
        /// </summary>
        private readonly Dictionary<int, int> _betLevels = new Dictionary<int, int>();

        public FishCommonData()
        {
            this.Event = new BaseEvent<FishEventType>();
            this.IndexMine = -1;
        }

        #region 塔

        public TowerData GetTower(int index)
        {
            TowerData tower;
            return _towers.TryGetValue(index, out tower) ? tower : null;
        }

        /// <summary>
        /// 新增或更新塔資料, 回傳是否為新的塔
        /// </summary>
        public bool SetTower(Json data)
        {
            int index = (int)data[0];
            TowerData tower = this.GetTower(index);
            if (tower != null)
            {
                tower.Update(data);
                return false;
            }

            _towers.Add(index, new TowerData(data));
            return true;
        }

        public void RemoveTower(int index)
        {
            _towers.Remove(index);
        }

        #endregion

        #region 押注

        /// <summary>
        /// 目前可用的押注等級 (依玩家等級)
        /// </summary>
        private Json BetRange
        {
            get { return CSSettingsV3.Level.LevelBet[GameDatasManager.Get<SlotData>().GetNowCanUseMaxBetLevelFormId()].BetRange; }
        }

        public int GetBetLevel(int id)
        {
            int level;
            return _betLevels.TryGetValue(id, out level) ? level : (int)this.BetRange[0];
        }

        public void SetBetIndex(int id, int level)
        {
            _betLevels[id] = level;
        }

        public bool IsMaxBetLevel(int id)
        {
            return this.GetBetLevel(id) >= (int)this.BetRange[this.BetRange.Count - 1];
        }

        public bool IsMinBetLevel(int id)
        {
            return this.GetBetLevel(id) <= (int)this.BetRange[0];
        }

        /// <summary>
        /// 上一個(step -1)或下一個(step 1)押注等級
        /// </summary>
        public int GetNextBetLevel(int id, int step)
        {
            Json range = this.BetRange;
            int level = this.GetBetLevel(id);
            for (int i = 0; i < range.Count; i++)
            {
                if ((int)range[i] == level && i + step >= 0 && i + step < range.Count)
                {
                    return (int)range[i + step];
                }
            }

            return level;
        }

        /// <summary>
        /// 押注等級的一發金額: 捕魚固定表 1001 × 押注倍率
        /// </summary>
        public double GetTotalBet(int level)
        {
            return (double)((decimal)CSSettingsV3.Fish001.Fixed[1001].BValue * GameDatasManager.Get<SlotData>().GetBetLevelRate(level));
        }

        #endregion
    }
}
