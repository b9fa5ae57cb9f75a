// The start: what the game's scenes and the MainCanvas prefab would hold, built here since scenes are not written.
using System;
using Engine.Extension;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Headless;
using UnityEngine.UI;

namespace Host
{
    public static class Scenes
    {
        /// <summary>The server the game is pointed at: a ServerType that Config maps to this machine.</summary>
        public static ServerType ServerType = ServerType.Local;

        static bool registered;

        /// <summary>Hooks the scene and prefab builders into the stand-in.</summary>
        public static void Register()
        {
            if (registered) return;
            registered = true;
            Placeholder.PrefabCreated += (path, template) =>
            {
                if (path == "prefabs/MainCanvas/MainCanvas") BuildMainCanvas(template);
                if (path == "prefabs/UI/Message/MessagePanel") BuildMessagePanel(template.GetComponent<MessagePanel>());
                else LobbyPrefabs.Build(path, template);
            };
            Player.SceneLoader = name =>
            {
                if (name == "Login") BuildLogin();
                if (name == "Lobby") BuildLobby();
            };
            Slot3D.Register();
            Tables.Register();
        }

        /// <summary>The MainCanvas prefab: MainControl with its masks, message layer and camera.</summary>
        static void BuildMainCanvas(GameObject root)
        {
            foreach (var mask in new[] { "EmptyMask", "DelayLoadMask", "LoginLoadMask", "InGameLoadMask_Landscape", "InGameLoadMask_Portrait", "TopBarMask" })
            {
                var obj = Child(root, mask);
                obj.AddComponent<LoadMaskObj>();
                obj.SetActive(false);
            }
            var control = root.AddComponent<MainControl>();
            control.MainControlCamera = Child(root, "MainControlCamera").AddComponent<Camera>();
            control.MainControlCamera.gameObject.AddComponent<AutoRectifyScreen>();
            control.SystemMsgLayer = Child(root, "SystemMsgLayer");
            Placeholder.Fill(control);
            root.AddComponent<ServerSetting>();
        }

        /// <summary>The message panel prefab: its OK and Cancel texts are the buttons.</summary>
        static void BuildMessagePanel(MessagePanel panel)
        {
            Slot3D.Click(panel.Enter.gameObject, panel, "OnClick_Enter");
            Slot3D.Click(panel.Cancel.gameObject, panel, "OnClick_Cancel");
        }

        /// <summary>The Login scene: its camera and the canvas holding LoginController with its buttons.</summary>
        public static LoginController BuildLogin()
        {
            var login = Stage<LoginController>();
            var canvas = login.gameObject;
            login.UIVersion = Child(canvas, "UIVersion").AddComponent<Text>();
            login.Dropdown_Language = Child(canvas, "Dropdown_Language").AddComponent<Dropdown>();
            login.Dropdown_Language.onValueChanged.AddListener(login.OnClick_SwatchLanguage);
            login.LogoBgCongent = Child(canvas, "LogoBgCongent");
            login.PhoneAwardObj = Child(canvas, "PhoneAwardObj");
            Child(login.PhoneAwardObj, "Text").AddComponent<Text>();
            login.LoginBtnsObj = Child(canvas, "LoginBtnsObj");
            login.BtnGuest = Button(login.LoginBtnsObj, "BtnGuest", "GUEST", login.OnClick_Guest);
            login.BtnPlayNow = Button(login.LoginBtnsObj, "BtnPlayNow", "PLAY", login.OnClick_ImmediateLogin);
            Button(login.LoginBtnsObj, "BtnFacebook", "FACEBOOK", login.OnClick_Facebook);
            Button(login.LoginBtnsObj, "BtnLogin", "LOGIN", login.OnClick_Login);
            Button(login.LoginBtnsObj, "BtnPhone", "SMS", login.OnClick_Phone);
            canvas.SetActive(true);
            return login;
        }

        /// <summary>The Lobby scene: its camera and the canvas holding LobbyController with the places its panels go.</summary>
        public static LobbyController BuildLobby()
        {
            var lobby = Stage<LobbyController>();
            var canvas = lobby.gameObject;
            lobby.SelectMachineContent = Child(canvas, "SelectMachineContent");
            lobby.BottomContent = Child(canvas, "BottomContent");
            lobby.TopBarContent = Child(canvas, "TopBarContent");
            canvas.SetActive(true);
            return lobby;
        }

        /// <summary>Sets the server on the login data once MainControl has made it, before the login stage loads.</summary>
        public class ServerSetting : MonoBehaviour
        {
            void Awake()
            {
                Engine.GameDatas.GameDatasManager.Get<Common.Data.LoginData>().ServerType = ServerType;
            }
        }

        /// <summary>What every stage's scene holds: the camera, and the inactive canvas with the stage on it.</summary>
        public static T Stage<T>() where T : Component
        {
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.AddComponent<AutoRectifyScreen>();

            var canvas = new GameObject("Canvas");
            canvas.tag = "MainCanvas";
            canvas.SetActive(false);
            canvas.AddComponent<Canvas>();
            return canvas.AddComponent<T>();
        }

        static GameObject Child(GameObject parent, string name)
        {
            var obj = new GameObject(name);
            obj.transform.SetParent(parent.transform, false);
            return obj;
        }

        static GameObject Button(GameObject parent, string name, string label, UnityAction onClick)
        {
            var obj = Child(parent, name);
            obj.AddComponent<Image>();
            obj.AddComponent<Button>().onClick.AddListener(onClick);
            Child(obj, "Text").AddComponent<Text>().text = label;
            return obj;
        }
    }
}
