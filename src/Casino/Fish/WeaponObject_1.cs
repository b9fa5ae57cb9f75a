/*
 * A Position-input cannon of type T1. Its fire interval is read from Fish001 fixed setting 1002.
 * Each shot spawns SourceBullet under the tower at the muzzle, rotated by the angle in the bullet
 * data.
 */
namespace Casino.Fish
{
    using System;
    using Common.Settings;
    using EngineU5;
    using HeavyDutyInspector;
    using UnityEngine;

    public class WeaponObject_1 : WeaponObject
    {
        /// <summary>
        /// 子彈資源
        /// </summary>
        [Comment("子彈資源", CommentType.Info)]
        public GameObject SourceBullet;

        public override float FireRate
        {
            get { return CSSettingsV3.Fish001.Fixed[1002].BValue; }
        }

        public override WeaponType Type { get { return WeaponType.T1; } }

        public override WeaponInputType InputType { get { return WeaponInputType.Position; } }

        public override BaseBulletObject FireBullet(BulletData data)
        {
            GameObject bullet = _tower.gameObject.ExAddChild(SourceBullet);
            // z is forced to 0 so the bullet lies on the z=0 plane whatever the muzzle's depth.
            bullet.transform.position = new Vector3(this._firepos.transform.position.x, this._firepos.transform.position.y, 0);

            // For this Position weapon, TargetPoint holds the angle that TowerObject.InputPosition
            // passed in.
            bullet.transform.eulerAngles = new Vector3(0, 0, data.TargetPoint);
            BaseBulletObject scrip = bullet.GetComponent<BaseBulletObject>();
            scrip.SetData(data);

            return scrip;
        }
    }
}
