/*
 * Moves fish-game bullets across the play area, bounces them off its edges, and turns enemy
 * contacts into server hit requests. BulletSendTrigger relays each trigger contact upward to
 * OnResultMessage_BulletTrigger. That handler checks the bullet is on screen and the fish alive,
 * spawns an optional explosion, and sends a hit request when the bullet belongs to the local
 * player. The base bullet is spent on its first valid hit; variant 4 can hit the same fish again
 * once its heading changes, and variant 8 hits each fish once. Variants 4 and 8 end on a countdown
 * timer that calls OnLeave, and their hit handlers rely on the state that SetData creates.
 */
using System;
using UnityEngine;

namespace Casino.Fish
{
	public abstract class BaseBulletObject : MonoBehaviour
	{
		[HeavyDutyInspector.Comment("爆炸", HeavyDutyInspector.CommentType.Info)]
		public GameObject Explosion;

		protected BulletData _bulletData;

		/// <summary>
		/// Read from settings on every access, so a settings change affects bullets already in
		/// flight; both overrides below read the same entry.
		/// </summary>
		public virtual float Speed
		{
			get
			{
				return Common.Settings.CSSettingsV3.Fish001.Fixed[1004].BValue;
			}
		}

		/// <summary>
		/// Cleared after the first hit, so the base bullet reports at most one fish even if several
		/// triggers fire in the same frame before the deferred Destroy takes effect.
		/// </summary>
		protected bool _canWork
		{
			get;
			set;
		}

		protected BaseBulletObject()
		{
		}

		/// <summary>
		/// Call after instantiation, because the hit handlers need _canWork and _bulletData. The
		/// bullet's visual is added as a child prefab chosen by BodyID.
		/// </summary>
		public virtual void SetData(BulletData bulletData)
		{
			_canWork = true;
			_bulletData = bulletData;
			GameObject gameObject = base.gameObject.ExAddChild(FishController.GetSource(FishSourceType.BULLET, _bulletData.BodyID), null, true);
		}

		/// <summary>
		/// Moves along local up at Speed units per second and reflects the heading when the step
		/// would leave the play area; the x limit is half the screen width but the y limit is the
		/// full screen height.
		/// </summary>
		private void Update()
		{
			Vector3 vector3 = base.transform.position;
			Quaternion quaternion = base.transform.rotation;
			base.transform.Translate(Vector3.up * Speed * Time.deltaTime);
			int num = -1;
			// Side walls take priority, so in a corner only the x reflection is applied that
			// frame.
			if(base.transform.position.x > Config.ScreenWidth / 2 || base.transform.position.x < -(Config.ScreenWidth / 2))
			{
				num = 0;
			}
			else if(base.transform.position.y > Config.ScreenHeight || base.transform.position.y < -Config.ScreenHeight)
			{
				num = 180;
			}
			// On a wall hit the step is undone, so the bullet loses one frame of movement instead
			// of ending up outside the bounds.
			if(num != -1)
			{
				base.transform.position = vector3;
				base.transform.rotation = quaternion;
				float num1 = (float)num;
				Vector3 vector31 = base.transform.eulerAngles;
				float single = vector31.z;
				// New z = num − z mirrors the heading: at a side wall z 30 becomes −30, so the x
				// direction flips; at the top or bottom z 30 becomes 180 − 30 = 150, so the y
				// direction flips.
				base.transform.eulerAngles = new Vector3(base.transform.eulerAngles.x, base.transform.eulerAngles.y, num1 - single);
			}
		}

		/// <summary>
		/// Unity's Destroy is deferred to the end of the frame, so code after this call in
		/// overrides still runs on a live object.
		/// </summary>
		public virtual void OnLeave()
		{
			if (base.gameObject != null)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}

		public virtual void OnResultMessage_BulletTrigger(object[] param)
		{
			// Contacts while the bullet sits outside the play area are ignored, so fish beyond the
			// edge are not reported.
			if (!this.CheckPos())
			{
				return;
			}
			Collider collider = (Collider)param[0];
			FishObject componentInParent = collider.GetComponentInParent<FishObject>();
			// Each contact is expected to come from a collider under a FishObject, since
			// componentInParent is used without a null check.
			if (!componentInParent.IsAlive || !this._canWork)
			{
				return;
			}
			this._canWork = false;
			if (this.Explosion != null)
			{
				// The explosion is parented to the fish's parent rather than the fish. Its
				// position is taken from the collider and flattened to z = 0 by the Vector2 cast.
				GameObject gameObject = componentInParent.transform.parent.gameObject.ExAddChild(this.Explosion, null, true);
				gameObject.transform.position = (Vector2)collider.gameObject.transform.position;
			}
			// Only the shooter's own client reports the hit, so other players' bullets just play
			// the visual.
			if (this._bulletData.FromIndex == FishController.CommonData.IndexMine)
			{
				// The target list is a JSON array holding one SID; for example, SID 57 gives
				// "[57]".
				Common.Net.Fish_HitRequest fishHitRequest = new Common.Net.Fish_HitRequest(this._bulletData.WType, this._bulletData.BetLevel, Json.Parse(string.Concat("[", componentInParent.FishData.SID, "]")));
				EngineU5.NetManagerV2.NetManager<Common.Net.Internal.CasinoConnector, Common.Net.CasinoRequest, Common.Net.CasinoResponse>.Send(fishHitRequest);
			}
			this.OnLeave();
		}

		/// <summary>
		/// Returns false when no FishController instance exists. It uses the same bounds as Update,
		/// with each edge excluded from the area, so a bullet exactly on a limit still counts as
		/// inside.
		/// </summary>
		protected bool CheckPos()
		{
			if ((FishController.Instance == null))
			{
				return false;
			}
			if (!(this.transform.position.x > (float)(Config.ScreenWidth / 2)))
			{
				if (!(this.transform.position.x < (float)(-(Config.ScreenWidth / 2))))
				{
					if (!(this.transform.position.y > (float)Config.ScreenHeight))
					{
						if (!(base.transform.position.y < (float)(-Config.ScreenHeight)))
						{
							return true;
						}
					}
				}
			}
			return false;
		}
	}

	public class BulletObject_1 : BaseBulletObject
	{
		public BulletObject_1()
		{
		}
	}

	/// <summary>
	/// Stays alive for _liveT seconds after SetData and is not consumed by hits.
	/// </summary>
	public class BulletObject_4 : BaseBulletObject
	{
		private ITimer _timer
		{
			get;
			set;
		}

		private float _liveT
		{
			get
			{
				return Common.Settings.CSSettingsV3.Fish001.WeaponType[4].ActionB;
			}
		}

		public override float Speed
		{
			get
			{
				return Common.Settings.CSSettingsV3.Fish001.Fixed[1004].BValue;
			}
		}

		/// <summary>
		/// Maps a fish SID to the bullet rotation at its last reported hit.
		/// </summary>
		private System.Collections.Generic.Dictionary<int, Quaternion> _used
		{
			get;
			set;
		}

		public BulletObject_4()
		{
		}

		/// <summary>
		/// Ends by dispatching TOWER_ANI_END with the shooter index and a TowerAniInfo, whether the
		/// timer ran out or the object was removed another way.
		/// </summary>
		public override void OnLeave()
		{
			base.OnLeave();
			_canWork = false;
			_timer.Remove();
			TowerAniInfo towerAniInfo = new TowerAniInfo(500, 0, null, 999487d);
			FishController.CommonData.Event.DispatchCallback(FishEventType.TOWER_ANI_END, new object[] { _bulletData.FromIndex, towerAniInfo });
		}

		/// <summary>
		/// Also stops the countdown when the object is destroyed by other code, so its completion
		/// callback does not reach a destroyed bullet.
		/// </summary>
		private void OnDestroy()
		{
			this._timer.Remove();
		}

		public override void OnResultMessage_BulletTrigger(object[] param)
		{
			if (!this.CheckPos())
			{
				return;
			}
			Collider collider = (Collider)param[0];
			FishObject componentInParent = collider.GetComponentInParent<FishObject>();
			if (!componentInParent.IsAlive)
			{
				return;
			}
			// The same fish is skipped while the heading is unchanged, but it can be hit again
			// after a wall bounce alters the rotation. For example, a fish touched at z 30 is hit
			// again once the heading becomes −30.
			if ((this._used.ContainsKey(componentInParent.FishData.SID) ? this._used[componentInParent.FishData.SID] == base.transform.rotation : false))
			{
				return;
			}
			if (!(this._used.ContainsKey(componentInParent.FishData.SID)))
			{
				this._used.Add(componentInParent.FishData.SID, base.transform.rotation);
			}
			else
			{
				this._used[componentInParent.FishData.SID] = base.transform.rotation;
			}
			if (this.Explosion != null)
			{
				GameObject gameObject = componentInParent.transform.parent.gameObject.ExAddChild(this.Explosion, null, true);
				gameObject.transform.position = (Vector2)collider.gameObject.transform.position;
			}
			if (this._bulletData.FromIndex == FishController.CommonData.IndexMine)
			{
				Common.Net.Fish_HitRequest fishHitRequest = new Common.Net.Fish_HitRequest(this._bulletData.WType, this._bulletData.BetLevel, Json.Parse(string.Concat("[", componentInParent.FishData.SID, "]")));
				EngineU5.NetManagerV2.NetManager<Common.Net.Internal.CasinoConnector, Common.Net.CasinoRequest, Common.Net.CasinoResponse>.Send(fishHitRequest);
			}
		}

		/// <summary>
		/// _used and the timer must exist before the first trigger message; base.SetData then arms
		/// the bullet and adds its visual.
		/// </summary>
		public override void SetData(BulletData bulletData)
		{
			this._used = new System.Collections.Generic.Dictionary<int, Quaternion>();
			ITimer oTimer = TimerEx.Countdown(this._liveT);
			this._timer = oTimer.OnCompleted((float seconds) => this.OnLeave());
			this._timer.Start(0f);
			base.SetData(bulletData);
		}
	}

	public class BulletObject_8 : BaseBulletObject
	{
		private ITimer _timer
		{
			get;
			set;
		}

		private float _liveT
		{
			get
			{
				return Common.Settings.CSSettingsV3.Fish001.WeaponType[8].ActionB;
			}
		}

		public override float Speed
		{
			get
			{
				return Common.Settings.CSSettingsV3.Fish001.Fixed[1004].BValue;
			}
		}

		private System.Collections.Generic.List<int> _used
		{
			get;
			set;
		}

		public BulletObject_8()
		{
		}

		/// <summary>
		/// Unity looks up Update by name on this type, so this empty method runs instead of the
		/// base one, and the base translation and wall bounce do not run for this bullet.
		/// </summary>
		private void Update()
		{
		}

		public override void OnLeave()
		{
			base.OnLeave();
			_canWork = false;
			_timer.Remove();
			TowerAniInfo towerAniInfo = new TowerAniInfo(500, 0, null, 999487d);
			FishController.CommonData.Event.DispatchCallback(FishEventType.TOWER_ANI_END, new object[] { _bulletData.FromIndex, towerAniInfo });
		}

		private void OnDestroy()
		{
			this._timer.Remove();
		}

		/// <summary>
		/// Skips the on-screen check and the explosion, and never clears _canWork, so the bullet
		/// keeps reporting new fish until its timer ends.
		/// </summary>
		public override void OnResultMessage_BulletTrigger(object[] param)
		{
			Collider collider = (Collider)param[0];
			FishObject componentInParent = collider.GetComponentInParent<FishObject>();
			// Each SID is reported at most once per bullet; the list only grows for the bullet's
			// lifetime.
			if ((!componentInParent.IsAlive ? true : this._used.Contains(componentInParent.FishData.SID)))
			{
				return;
			}
			this._used.Add(componentInParent.FishData.SID);
			if (this._bulletData.FromIndex == FishController.CommonData.IndexMine)
			{
				Common.Net.Fish_HitRequest fishHitRequest = new Common.Net.Fish_HitRequest(this._bulletData.WType, this._bulletData.BetLevel, Json.Parse(string.Concat("[", componentInParent.FishData.SID, "]")));
				EngineU5.NetManagerV2.NetManager<Common.Net.Internal.CasinoConnector, Common.Net.CasinoRequest, Common.Net.CasinoResponse>.Send(fishHitRequest);
			}
		}

		public override void SetData(BulletData bulletData)
		{
			ITimer oTimer = TimerEx.Countdown(this._liveT);
			this._timer = oTimer.OnCompleted((float seconds) => this.OnLeave());
			this._timer.Start(0f);
			this._used = new System.Collections.Generic.List<int>();
			base.SetData(bulletData);
		}
	}
}
