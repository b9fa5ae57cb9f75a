namespace Casino.Fish
{
    using System.Collections.Generic;
    using Common.Data;
    using Engine.GameDatas;

    /// <summary>
    /// 塔(玩家座位)的資料 (伺服器 fish.update 的 tower: [位置, 名字, FBID, 金額, 押注等級, 武器種類])
    /// </summary>
    public class TowerData
    {
        private double _money;

        /// <summary>
        /// 塔的位置 (0~3, 0、1 在下方)
        /// </summary>
        public int Index { get; private set; }

        public string Name { get; private set; }

        public string FBID { get; private set; }

        /// <summary>
        /// 是否為自己的塔
        /// </summary>
        public bool IsUser
        {
            get { return this.Index == FishController.CommonData.IndexMine; }
        }

        /// <summary>
        /// 金額 (自己的塔是身上的金幣)
        /// </summary>
        public double Money
        {
            get { return this.IsUser ? GameDatasManager.Get<UserData>().Money : this._money; }
        }

        public int BetLevel { get; set; }

        public WeaponType Type { get; set; }

        public WeaponSkillData SkillData { get; set; }

        /// <summary>
        /// 別人的塔: 等著發射的角度
        /// </summary>
        public List<int> AtkPoses { get; private set; }

        /// <summary>
        /// 別人的塔: 鎖定的魚 (0: 沒有)
        /// </summary>
        public int AtkLockFishId { get; set; }

        public TowerData(Json data)
        {
            this.AtkPoses = new List<int>();
            this.Index = (int)data[0];
            this.Update(data);
        }

        /// <summary>
        /// 更新資料
        /// </summary>
        public void Update(Json data)
        {
            this.Name = (string)data[1];
            this.FBID = (string)data[2];
            this._money = (double)data[3];
            this.BetLevel = (int)data[4];
            this.Type = (WeaponType)(int)data[5];
        }

        /// <summary>
        /// 塔在畫面下方
        /// </summary>
        public bool CheckPosIsDown()
        {
            return this.Index < 2;
        }

        /// <summary>
        /// 魚還在可以打: 回傳那條魚, 不行時 null
        /// </summary>
        public FishObject CheckFishCanAtk(int sid)
        {
            FishObject fish = FishController.Instance.GetFish(sid);
            return fish != null && fish.IsAlive ? fish : null;
        }

        /// <summary>
        /// 發射一發: 扣押注
        /// </summary>
        public void CutMoney()
        {
            double bet = FishController.CommonData.GetTotalBet(this.BetLevel);
            if (this.IsUser)
            {
                GameDatasManager.Get<UserData>().Money -= bet;
            }
            else
            {
                this._money -= bet;
            }
        }
    }
}
