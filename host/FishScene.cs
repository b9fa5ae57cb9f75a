// The start: what the Fish scene and the fish game's prefabs would hold (the FishController stage with its top bar's place,
// the attack area over the pond, TowerManager's four seats with their texts and buttons; the tower, weapon, bullet and fish
// prefabs with their parts and trigger colliders), built here since scenes and prefabs are not written. No game logic.
using System.Reflection;
using Casino.Fish;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;

namespace Host
{
    public static class FishScene
    {
        /// <summary>TowerManager's seats P1 ~ P4 (P1 and P2 at the bottom), in the canvas' units.</summary>
        static readonly Vector2[] Seats = { new Vector2(-300, -330), new Vector2(300, -330), new Vector2(-300, 330), new Vector2(300, 330) };

        static bool registered;

        /// <summary>Hooks the Fish scene and the fish prefabs into the stand-in (after Scenes.Register).</summary>
        public static void Register()
        {
            if (registered) return;
            registered = true;
            Placeholder.PrefabCreated += OnPrefab;
            var previous = Player.SceneLoader;
            Player.SceneLoader = name =>
            {
                if (name == "Fish") BuildScene();
                else previous?.Invoke(name);
            };
        }

        /// <summary>The Fish scene: its camera and the canvas holding FishController, the attack area (the pond's fish in it) and the seats.</summary>
        public static FishController BuildScene()
        {
            var controller = Scenes.Stage<FishController>();
            var canvas = controller.gameObject;
            controller.TopBarContent = Child(canvas, "TopBarContent");
            var area = Child(canvas, "UserAtkArea");
            area.AddComponent<Image>();
            var atkArea = area.AddComponent<UserAtkArea>();
            controller.FishContent = Child(area, "FishContent");

            var managerObj = Child(canvas, "TowerManager");
            var manager = managerObj.AddComponent<TowerManager>();
            var seats = new TowerInfo[Seats.Length];
            for (int i = 0; i < seats.Length; i++) seats[i] = Seat(managerObj, controller, i);
            SetField(manager, "PlayerTowerInfo", seats);
            SetField(manager, "SourceTower", Placeholder.Prefab("Fish/Tower/TowerObject"));
            SetField(manager, "_userAtkArea", atkArea);
            controller.TowerManager = manager;
            canvas.SetActive(true);
            return controller;
        }

        /// <summary>A seat (TowerInfo): waiting sign, player info with texts and the bet / weapon buttons, skill and score shows, the tower's place.</summary>
        static TowerInfo Seat(GameObject parent, FishController controller, int index)
        {
            var main = Child(parent, "P" + (index + 1));
            main.transform.localPosition = Seats[index];
            var info = new TowerInfo { UIMain = main };
            info.TxPlayer = Text(main, "TxPlayer");
            info.UIWait = Child(main, "UIWait");
            Text(info.UIWait, "Text").text = "WAIT";
            info.UIInfo = Child(main, "UIInfo");
            info.BgMy = Child(info.UIInfo, "BgMy");
            info.BgOther = Child(info.UIInfo, "BgOther");
            info.ImgHead = Child(info.UIInfo, "ImgHead").AddComponent<Image>();
            info.UIFBHead = Child(info.UIInfo, "UIFBHead").AddComponent<RawImage>();
            info.TxNameMyself = Text(info.UIInfo, "TxNameMyself");
            info.TxNameOther = Text(info.UIInfo, "TxNameOther");
            info.TxMoney = Text(info.UIInfo, "TxMoney");
            info.TxBetMoney = Text(info.UIInfo, "TxBetMoney");
            info.TxBonus = Text(Child(info.UIInfo, "Bonus"), "TxBonus");
            info.BtnDown = Slot3D.Click(Child(info.UIInfo, "BtnDown"), controller, "OnClick_BetDown");
            info.BtnUp = Slot3D.Click(Child(info.UIInfo, "BtnUp"), controller, "OnClick_BetUp");
            info.BtnSwitch = Slot3D.Click(Child(info.UIInfo, "BtnSwitch"), controller, "OnClick_ChangeWeapon");

            // skill: its content, then the bet (an icon and the text)
            info.UISkill = Child(main, "UISkill");
            Child(info.UISkill, "Content");
            var bet = Child(info.UISkill, "Bet");
            Child(bet, "Icon");
            Text(bet, "Text");

            // score: three art words, the middle one the number
            info.GetScore = Child(main, "GetScore");
            Text(info.GetScore, "Word1");
            Text(info.GetScore, "Word2").gameObject.AddComponent<TextSpacing>();
            Text(info.GetScore, "Word3");

            info.UIHighestMultiple = Child(main, "UIHighestMultiple");
            info.UITimeCount = Child(main, "UITimeCount");
            info.TowerPoints = Child(main, "TowerPoints");
            return info;
        }

        static void OnPrefab(string path, GameObject template)
        {
            if (path.StartsWith("Fish/Weapon/WeaponObject_")) Weapon(template);
            else if (path.StartsWith("Fish/Bullet/BulletObject_")) Bullet(template.GetComponent<BaseBulletObject>());
            else if (path == "Fish/Effect/Explosion") template.AddComponent<EffectLife>();
            else if (path.StartsWith(FishSourceType.BULLET)) Collider<SphereCollider>(template).radius = 20f;
            else if (path.StartsWith(FishSourceType.FISH)) Collider<BoxCollider>(template).size = new Vector3(140f, 80f, 200f);
            else if (path == "Fish/FishObj/FishObj") template.AddComponent<FishObject>();
        }

        /// <summary>
        /// WeaponObject_N: the cannon (the only cannon script the code has is WeaponObject_1, so a weapon without its own
        /// script holds that one), its own and the others' barrels with their sound, the muzzles at the barrels' ends, the bullet.
        /// </summary>
        static void Weapon(GameObject root)
        {
            var weapon = root.GetComponent<WeaponObject>();
            if (weapon == null || weapon.GetType() == typeof(WeaponObject))
            {
                if (weapon != null)
                {
                    foreach (var part in new[] { weapon.MyFire3D, weapon.MyFirepos, weapon.OtherFire3D, weapon.OtherFirepos }) Object.DestroyImmediate(part, true);
                    Object.DestroyImmediate(weapon, true);
                }
                weapon = root.AddComponent<WeaponObject_1>();
                Placeholder.Fill(weapon);
            }
            foreach (var (barrel, muzzle) in new[] { (weapon.MyFire3D, weapon.MyFirepos), (weapon.OtherFire3D, weapon.OtherFirepos) })
            {
                barrel.AddComponent<AudioSource>();
                muzzle.transform.SetParent(barrel.transform, false);
                muzzle.transform.localPosition = new Vector3(0f, 60f, 0f);
            }
            var cannon = weapon as WeaponObject_1;
            if (cannon == null) return;
            Object.DestroyImmediate(cannon.SourceBullet, true);
            cannon.SourceBullet = Placeholder.Prefab("Fish/Bullet/BulletObject_1");
        }

        /// <summary>BulletObject_N: its explosion is the effect prefab.</summary>
        static void Bullet(BaseBulletObject bullet)
        {
            Object.DestroyImmediate(bullet.Explosion, true);
            bullet.Explosion = Placeholder.Prefab("Fish/Effect/Explosion");
        }

        /// <summary>A trigger collider; a bullet's body also has the Rigidbody and passes its hits up to the bullet.</summary>
        static T Collider<T>(GameObject root) where T : Collider
        {
            var collider = root.AddComponent<T>();
            collider.isTrigger = true;
            if (typeof(T) == typeof(SphereCollider))
            {
                root.AddComponent<Rigidbody>();
                root.AddComponent<BulletTrigger>();
            }
            return collider;
        }

        static GameObject Child(GameObject parent, string name)
        {
            var obj = new GameObject(name);
            obj.transform.SetParent(parent.transform, false);
            return obj;
        }

        static Text Text(GameObject parent, string name) => Child(parent, name).AddComponent<Text>();

        static void SetField(object target, string name, object value) =>
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    /// <summary>
    /// On a bullet's body: a fish's collider entering it goes up to the bullet as OnResultMessage_BulletTrigger(collider), as
    /// the prefab's trigger script and the physics layers (bullets hit fish only) would do.
    /// </summary>
    public class BulletTrigger : MonoBehaviour
    {
        void OnTriggerEnter(Collider other)
        {
            if (other.GetComponentInParent<FishObject>() != null)
                SendMessageUpwards("OnResultMessage_BulletTrigger", new object[] { other }, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>An effect that ends by itself (a particle system destroying its object when done).</summary>
    public class EffectLife : MonoBehaviour
    {
        void Start() => Destroy(gameObject, 1f);
    }
}
