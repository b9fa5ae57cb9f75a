/*
 * Base class for cannon prefabs, loaded from Resources by weapon type number. Subclasses supply
 * FireRate, Type, InputType and FireBullet, and the base getters throw NotSupportedException when
 * these are not overridden. SetData picks the own or other barrel and muzzle depending on whether
 * the tower belongs to the local user. The remaining helpers act on that barrel: they play its
 * animator states and sound, send a fire request with its current angle, or aim it at a world
 * point clamped to ±65 degrees.
 */
namespace Casino.Fish
{
    using System;
    using System.Collections;
    using Common.Net;
    using Common.Net.Internal;
    using EngineU5;
    using EngineU5.NetManagerV2;
    using HeavyDutyInspector;
    using UnityEngine;

    public class WeaponObject : MonoBehaviour
    {
        /// <summary>
        /// 自己砲管
        /// </summary>
        [Comment("自己砲管", CommentType.Info)]
        public GameObject MyFire3D;

        /// <summary>
        /// 自己發射位置
        /// </summary>
        [Comment("自己發射位置", CommentType.Info)]
        public GameObject MyFirepos;

        /// <summary>
        /// 別人砲管
        /// </summary>
        [Comment("別人砲管", CommentType.Info)]
        public GameObject OtherFire3D;

        /// <summary>
        /// 別人發射位置
        /// </summary>
        [Comment("別人發射位置", CommentType.Info)]
        public GameObject OtherFirepos;

        /// <summary>
        /// 顯示發射的位址
        /// </summary>
        public GameObject Fire3D { get; private set; }

        /// <summary>
        /// 對應台子
        /// </summary>
        protected TowerObject _tower { get; private set; }

        /// <summary>
        /// 發射的位址
        /// </summary>
        protected GameObject _firepos { get; private set; }

        /// <summary>
        /// 產生武器物件
        /// </summary>
        /// <param name="parent">Parent.</param>
        /// <param name="weaponTypeid">Fish weapontypeid.</param>
        public static WeaponObject Create(TowerObject parent, WeaponType weaponTypeid)
        {
            // The prefab path uses the enum's numeric value. For example, a type with value 5
            // loads Fish/Weapon/WeaponObject_5.
            GameObject source = Resources.Load("Fish/Weapon/WeaponObject_" + (int)weaponTypeid) as GameObject;
            WeaponObject obj = parent.WeaponContent.ExAddChild(source).GetComponent<WeaponObject>();
            // Runs right after instantiation, so Fire3D is set before TowerObject.UpdateWeapon
            // activates it.
            obj.SetData(parent);
            return obj;
        }

        /// <summary>
        /// 用來讀取武器的射速
        /// </summary>
        public virtual float FireRate
        {
            get { throw new NotSupportedException("Type必須被override"); }
        }

        public virtual WeaponType Type
        {
            get { throw new NotSupportedException("Type必須被override"); }
        }

        public virtual WeaponInputType InputType
        {
            get { throw new NotSupportedException("InputType必須被override"); }
        }

        public virtual void SetData(TowerObject tower)
        {
            this._tower = tower;
            this.MyFire3D.SetActive(this._tower.ThisTowerData.IsUser);
            this.OtherFire3D.SetActive(!this._tower.ThisTowerData.IsUser);
            this.Fire3D = this._tower.ThisTowerData.IsUser ? this.MyFire3D : this.OtherFire3D;
            this._firepos = this._tower.ThisTowerData.IsUser ? this.MyFirepos : this.OtherFirepos;
        }

        public virtual void FireStandBy()
        {
            
        }

        public IEnumerator FireAct()
        {
            // The Animator is optional. The AudioSource is expected on the barrel and played on
            // every shot.
            Animator anim = this.Fire3D.GetComponent<Animator>();
            if (!anim.ExIsNull())
            {
                anim.Play("attack");
            }

            AudioSource sfx = this.Fire3D.GetComponent<AudioSource>();
            sfx.Play();

            yield break;
        }

        /// <summary>
        /// 發射子彈
        /// </summary>
        public virtual BaseBulletObject FireBullet(BulletData data)
        {
            // The base class spawns no bullet and returns null.
            return null;
        }

        /// <summary>
        /// 送出發射
        /// </summary>
        public virtual void SendNetFire()
        {
            // Sends the barrel's z rotation truncated to an int. Unity reports eulerAngles in
            // 0–360, so a barrel set to −30 is sent as 330.
            var request = new Fish_FireRequest((int)Fire3D.transform.eulerAngles.z, 0);
            NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.Send(request);
        }

        public virtual void StopFire()
        {
            Animator anim = this.Fire3D.GetComponent<Animator>();
            if (!anim.ExIsNull())
            {
                anim.Play("normal");
            }
        }

        public int RotateFire3D(Vector3 targetPos)
        {
            // Direction from the barrel to the target. z is dropped by the Vector2 conversion.
            Vector2 tar = targetPos - this.Fire3D.transform.position;
            int angle = 0;

            if (this._tower.ThisTowerData.CheckPosIsDown())
            {
                // Bottom towers measure from straight up, and a target to the right gets a
                // negative angle. For example, a target at (1,1) relative to the barrel gives −45.
                angle = (int)Math.Ceiling(Vector2.Angle(tar, Vector3.up));

                if (targetPos.x > this.Fire3D.transform.position.x)
                {
                    angle = -angle;
                }
            }
            else
            {
                // Top towers measure from straight down, and a target to the left gets the
                // negative angle.
                angle = (int)Math.Ceiling(Vector2.Angle(tar, Vector3.down));

                if (targetPos.x < this.Fire3D.transform.position.x)
                {
                    angle = -angle;
                }
            }

            // Clamped to ±65, so a nearly horizontal target at 80 degrees aims at 65.
            if (angle < 0 && angle < -65)
            {
                angle = -65;
            }
            else if (angle > 0 && angle > 65)
            {
                angle = 65;
            }

            this.Fire3D.transform.eulerAngles = new Vector3(0, 0, angle);
            return angle;
        }
    }
}
