/*
 * Runs one seat's cannon. SetData binds it to the seat's TowerData from CommonData and builds its
 * weapon and base style, and Remove clears them. Type changes rebuild the WeaponObject and swap
 * the base between the player style and style 3 when the type value crosses 3. For seats other
 * than the local player, Update feeds queued angles or the locked fish id to the weapon each
 * frame. Shots are throttled per weapon type by _nextSendFire, and money is deducted through
 * TowerData.CutMoney after each shot or refused lock.
 */
namespace Casino.Fish
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Common.Net;
    using Common.Settings;
    using DG.Tweening;
    using EngineU5;
    using EngineU5.NetManagerV2;
    using HeavyDutyInspector;
    using UnityEngine;

    public class TowerObject : MonoBehaviour
    {
        /// <summary>
        /// 塔內容
        /// </summary>
        [Comment("塔內容", CommentType.Info)]
        public GameObject TowerContent;

        /// <summary>
        /// 武器內容
        /// </summary>
        [Comment("武器內容", CommentType.Info)]
        public GameObject WeaponContent;

        /// <summary>
        /// 塔管理器
        /// </summary>
        private TowerManager _manager { get; set; }

        public WeaponObject Weapon { get; private set; }

        /// <summary>
        /// 這個塔的資料
        /// </summary>
        public TowerData ThisTowerData { get; private set; }

        /// <summary>
        /// False while TowerManager plays a skill show for this tower. During that time, new shows
        /// are queued in NextTowerAni.
        /// </summary>
        public bool IsTowerAniEnd { get; set; }

        /// <summary>
        /// The last type with a value of 3 or lower. TowerManager restores it after skill shows
        /// end.
        /// </summary>
        public WeaponType LastWeaponType { get; private set; }

        public List<TowerAniInfo> NextTowerAni { get; private set; } 

        /// <summary>
        /// Earliest Time.time at which each weapon type may fire again. Lookups use the indexer, so
        /// a type missing from the table built in SetData throws KeyNotFoundException.
        /// </summary>
        private Dictionary<WeaponType, float> _nextSendFire { get; set; }

        private Tween _tweenMoney { get; set; }

        public virtual void SetData(TowerManager towerManager, int index)
        {
            this._manager = towerManager;
            // This TowerData comes from CommonData. TowerManager and this class both change it
            // (AtkPoses, Type, BetLevel).
            this.ThisTowerData = FishController.CommonData.GetTower(index);

            this._nextSendFire = new Dictionary<WeaponType, float>
            {
                { WeaponType.T1, 0f },
                { WeaponType.T2, 0f }, 
                { WeaponType.Normal, 0f },
                { WeaponType.T4, 0f },
                { WeaponType.T5, 0f },
                { WeaponType.T6, 0f },
                { WeaponType.T7, 0f },
                { WeaponType.T8, 0f },
                { WeaponType.T9, 0f },
                { WeaponType.T10, 0f },
                { WeaponType.T11, 0f },
                { WeaponType.T12, 0f },
            };

            this.NextTowerAni = new List<TowerAniInfo>();
            // Starts idle so the first show plays at once.
            this.IsTowerAniEnd = true;

            // UpdateWeapon reads ThisTowerData.Type, so it must run after the data is loaded
            // above.
            this.UpdateWeapon();
            var style = this.ThisTowerData.IsUser ? (int)TowerStyle.User : (int)TowerStyle.Other;
            this.TowerContent.ExAddChild(FishController.GetSource(FishSourceType.TOWER_STYLE, style));
        }

        /// <summary>
        /// 移除
        /// </summary>
        public virtual void Remove()
        {
            // Stops this tower's coroutines, drops its data and queued shows, and destroys its
            // weapon and base children. TowerManager then destroys the tower object itself.
            CoroutineV2.StopCoroutinesBy(this, true);

            this._nextSendFire = null;
            this.ThisTowerData = null;
            this.Weapon = null;
            this.NextTowerAni.Clear();

            this.WeaponContent.ExRemoveAllChildren();
            this.TowerContent.ExRemoveAllChildren();
        }

        #region 改變武器

        /// <summary>
        /// 改變武期
        /// </summary>
        /// <param name="type"></param>
        public void ChangeWeaponType(int type)
        {
            // 記錄型態
            if ((int)this.ThisTowerData.Type <= 3)
            {
                // Values up to 3 count as regular cannons. The current type is remembered before
                // it is overwritten: switching from 2 to a skill type 5 stores 2, and then
                // switching from 5 to 6 keeps 2.
                this.LastWeaponType = this.ThisTowerData.Type;
            }

            // 變成塔的時候
            if ((int)this.ThisTowerData.Type <= 3 && type > 3)
            {
                // Regular to special: the base is replaced with style 3 (Special).
                this.TowerContent.ExRemoveAllChildren();
                this.TowerContent.ExAddChild(FishController.GetSource(FishSourceType.TOWER_STYLE, 3));
            }
            else if ((int)this.ThisTowerData.Type > 3 && type <= 3)
            {
                // 變成砲台時候
                this.TowerContent.ExRemoveAllChildren();

                // Special back to regular: the player or other-player base is restored.
                var style = this.ThisTowerData.IsUser ? (int)TowerStyle.User : (int)TowerStyle.Other;
                this.TowerContent.ExAddChild(FishController.GetSource(FishSourceType.TOWER_STYLE, style));
            }

            // Type must be written before UpdateWeapon, because WeaponObject.Create picks its
            // prefab from it.
            this.ThisTowerData.Type = (WeaponType)type;
            this.UpdateWeapon();
        }

        public void ChangeWeaponMultiple(int BetLevel)
        {
            // Only the stored level changes. Bullets created afterwards carry the new level.
            this.ThisTowerData.BetLevel = BetLevel;
        }

        /// <summary>
        /// 更新物件砲台
        /// </summary>
        public void UpdateWeapon()
        {
            // The previous weapon is destroyed before its replacement is created from the current
            // Type.
            this.WeaponContent.ExRemoveAllChildren();
            this.Weapon = WeaponObject.Create(this, this.ThisTowerData.Type);
            this.Weapon.Fire3D.SetActive(true);
        }

        #endregion

        #region 發射武器

        private void Update()
        {
            // The local player's tower is skipped here, as is any frame with no CommonData.
            if (FishController.CommonData.ExIsNull() || this.ThisTowerData.IsUser)
            {
                return;
            }

            // Position weapons take one queued angle per frame. Target weapons retry the locked
            // fish every frame.
            switch (this.Weapon.InputType)
            {
                case WeaponInputType.Position:
                    if (this.ThisTowerData.AtkPoses.Count > 0)
                    {
                        // The angle is taken off the queue even if the cooldown refuses the shot,
                        // so a refused angle is lost rather than retried.
                        int angle = this.ThisTowerData.AtkPoses.ExRemoveAt<int>(0);
                        this.Weapon.Fire3D.transform.eulerAngles = new Vector3(0, 0, angle);
                        this.InputPosition(angle);
                    }

                    break;
                case WeaponInputType.Target:
                    this.InputTarget(this.ThisTowerData.AtkLockFishId);
                    break;
            }
        }

        public void InputPosition(int angle)
        {
            // 不使用子彈計速
            float next = this._nextSendFire[this.ThisTowerData.Type];
            // Cooldown check. For example, with FireRate 0.2 and the last shot at t=10.0, calls up
            // to and including t=10.2 are ignored.
            if (Time.time <= next)
            {
                return;
            }

            // 記錄下次間隔時間
            this._nextSendFire[this.ThisTowerData.Type] = Time.time + this.Weapon.FireRate;

            // 動畫
            CoroutineV2.Single(this.FireAct()).Start(this);

            // 產子彈
            BulletData bulletData = new BulletData(this.ThisTowerData.Index, this.ThisTowerData.BetLevel, (int)this.Weapon.Type, angle);
            // The bullet carries the seat, bet level, weapon type number and the angle as its
            // target point.
            this.Weapon.FireBullet(bulletData);

            // 自己才送出
            if (this.ThisTowerData.IsUser)
            {
                this.Weapon.SendNetFire();
            }

            // 塔扣分
            this.ThisTowerData.CutMoney();
        }

        public void InputTarget(int sid)
        {
            // A lock id of 0 means no target, so the barrel returns to its idle animation.
            if (sid == 0)
            {
                this.StopFire();
                return;
            }

            // 不使用子彈計速
            float next = this._nextSendFire[this.ThisTowerData.Type];
            if (Time.time <= next)
            {
                return;
            }

            // 有鎖定就會可以發射
            if (!this.ThisTowerData.IsUser && this.ThisTowerData.CheckFishCanAtk(sid) == null)
            {
                // For other players, a fish that cannot be attacked still costs a cooldown and a
                // money deduction, but no bullet is fired.
                this.StopFire();
                this._nextSendFire[this.ThisTowerData.Type] = Time.time + this.Weapon.FireRate;
                this.ThisTowerData.CutMoney();
                return;
            }

            // 記錄下次間隔時間
            this._nextSendFire[this.ThisTowerData.Type] = Time.time + this.Weapon.FireRate;

            // 動畫
            CoroutineV2.Single(this.FireAct()).Start(this);

            // 產子彈
            BulletData bulletData = new BulletData(this.ThisTowerData.Index, this.ThisTowerData.BetLevel, (int)this.Weapon.Type, sid);
            // Here the target point is the locked fish id rather than an angle.
            this.Weapon.FireBullet(bulletData);

            // 自己才送出
            if (this.ThisTowerData.IsUser)
            {
                this.Weapon.SendNetFire();
            }

            // 塔扣分
            this.ThisTowerData.CutMoney();
        }

        public IEnumerator FireAct()
        {
            yield return this.Weapon.FireAct();
        }

        private void StopFire()
        {
            this.Weapon.StopFire();
        }

        #endregion

        /// <summary>
        /// The values are passed as the TOWER_STYLE resource index. ChangeWeaponType uses the
        /// literal 3 for Special.
        /// </summary>
        private enum TowerStyle
        {
            User = 1,
            Other = 2,
            Special = 3
        }
    }
}
