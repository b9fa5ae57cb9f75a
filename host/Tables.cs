// The start: what the table games' scenes and prefabs would hold, built here since scenes and prefabs are not written
// (roulette: the Roulette scene with RouletteController; its game UI Main/SlotRoller_N with Roulette_N: a bet point per
// row of the game's #roulette#odds table, the seats of its TableSeat, the chip buttons, the record; its bundle source
// (the wheel, the ball, the digit board and the crowns); its info page; the emoji prefab). Buttons get their
// inspector-wired calls as TableCall components. No game logic.
using System;
using System.Collections.Generic;
using System.Reflection;
using Casino.Roulette;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;

namespace Host
{
    public static class Tables
    {
        /// <summary>The chip buttons of the roulette UI (Roulette_3021 sets five of its CommonData prices).</summary>
        const int ChipButtons = 5;

        static bool registered;

        /// <summary>Hooks the table games' scenes and prefabs into the stand-in (after Scenes.Register).</summary>
        public static void Register()
        {
            if (registered) return;
            registered = true;
            Placeholder.PrefabCreated += OnPrefab;
            var previous = Player.SceneLoader;
            Player.SceneLoader = name =>
            {
                if (name == "Roulette") BuildRouletteScene();
                else previous?.Invoke(name);
            };
        }

        /// <summary>The Roulette scene: the canvas holding RouletteController with its contents.</summary>
        public static RouletteController BuildRouletteScene()
        {
            var controller = Scenes.Stage<RouletteController>();
            var canvas = controller.gameObject;
            controller.SlotWaitBetMask = Child(canvas, "SlotWaitBetMask");
            Child(controller.SlotWaitBetMask, "Bg");
            Child(Child(controller.SlotWaitBetMask, "Group"), "Content");
            controller.SlotWaitBetText = Child(controller.SlotWaitBetMask, "SlotWaitBetText").AddComponent<Text>();
            controller.SlotWaitBetMask.SetActive(false);
            controller.TopBarMask = Child(canvas, "TopBarMask");
            Click(controller.TopBarMask, controller, "OnClick_TopBarMask");
            controller.TopBarMask.SetActive(false);
            Placeholder.Fill(controller);
            canvas.SetActive(true);
            return controller;
        }

        static void OnPrefab(string path, GameObject template)
        {
            int id = Id(template.name);
            bool roulette = id > 0 && id < int.MaxValue && IsRoulette(id);
            if (roulette && path.StartsWith("Main/SlotRoller_")) RouletteUI(template);
            else if (roulette && path.StartsWith("prefabs/Slot/BundleSource/")) RouletteSource(template);
            else if (roulette && path.StartsWith("Info/Slotinfo_")) InfoPage(template);
            else if (path == EmojiController.PrefabPath) Emoji(template);
        }

        static bool IsRoulette(int id)
        {
            try { return CasinoGameType.Get(id) == CasinoGameType.Type.Roulette; }
            catch (NotSupportedException) { return false; }
        }

        /// <summary>Main/SlotRoller_N: Roulette_N with its bet points, seats, chips, record and buttons.</summary>
        static void RouletteUI(GameObject root)
        {
            Panel(root);
            var type = Placeholder.FindBehaviourType("Roulette_" + Id(root.name));
            if (type == null) return;
            var ui = (Roulette_3021)root.AddComponent(type);

            // a bet point per bet of the odds table; its button bets the chosen chip there (a touch landing on it)
            var table = Child(root, "Table");
            var points = new List<RouletteBetPoint>();
            foreach (var row in Common.Settings.CSSettingsV3.Roulette.Odds)
            {
                var obj = Child(table, ((RouletteBet)row.Id).ToString());
                Placeholder.Fill(obj.AddComponent<RouletteBetButton>());
                var point = obj.AddComponent<RouletteBetPoint>();
                point.BetType = (RouletteBet)row.Id;
                point.Roulette = ui;
                point.ChipPos = Child(obj, "ChipPos");
                SetField(point, "isVirtual", false);
                var groups = Child(obj, "Groups");
                Child(groups, "preview").SetActive(false);
                Child(groups, "light").AddComponent<Image>();
                Click(Child(obj, "Btn"), ui, "OnLongClick_Bet", point);
                points.Add(point);
            }
            ui.AllBetPoint = points.ToArray();

            var seat = new TableSeat();
            seat.SetData(ChipGameType.Roulette);
            var seats = Child(root, "Seats");
            ui.AllTableSeat = new TableSeatObj[seat.MaxPlayerNum];
            for (int i = 0; i < seat.MaxPlayerNum; i++)
            {
                ui.AllTableSeat[i] = Child(seats, "Seat" + i).AddComponent<TableSeatObj>();
                Placeholder.Fill(ui.AllTableSeat[i]);
            }

            var chips = Child(root, "Chips");
            ui.ChipObjs = new TableChipObj[ChipButtons];
            for (int i = 0; i < ChipButtons; i++)
            {
                var chip = ui.ChipObjs[i] = Child(chips, "Chip" + (i + 1)).AddComponent<TableChipObj>();
                Placeholder.Fill(chip);
                chip.chipId = i;
                chip.lightObj.SetActive(i == 0);
                Click(chip.gameObject, ui, "OnClick_ChangeChipValue", chip);
            }

            ui.TimeText = Child(Child(root, "Time"), "TimeText").AddComponent<Text>();
            ui.WaitServerObj = Child(root, "WaitServerObj");
            Child(ui.WaitServerObj, "Bg");
            Child(Child(ui.WaitServerObj, "Group"), "Text").AddComponent<Text>();
            ui.WaitServerObj.SetActive(false);

            var record = ui.RecordPanel = Child(root, "RecordPanel").AddComponent<RouletteRecordPanel>();
            record.RecordContent = Child(record.gameObject, "Content").transform;
            record.RecordItem = Child(record.gameObject, "Item");
            Child(record.RecordItem, "Text").AddComponent<Text>();
            Click(Child(record.gameObject, "BtnClose"), record, "OnClick_Close");

            var show = Child(root, "ShowRouletteGroup");
            Child(show, "Mask");
            SetField(ui, "showRouletteGroup", show);
            var pool = Child(root, "ChipPool").AddComponent<ChipItemController>();
            pool.chipsPoolObj = Child(pool.gameObject, "Pool");
            SetField(ui, "chipPool", pool);

            ui.GMButton = Child(root, "BtnGM").AddComponent<ButtonEx>();
            Click(ui.GMButton.gameObject, ui, "OnClick_GM");
            Click(Child(root, "BtnRecord"), ui, "OnClick_Record");
            Click(Child(root, "BtnInfo"), ui, "OnClick_OpenInfo");
            Click(Child(root, "BtnUndo"), ui, "OnClick_Undo");
            Click(Child(root, "BtnCancelAll"), ui, "OnClick_CancelAllChip");
            var reBet = Child(root, "BtnReBet");
            Click(reBet, ui, "OnClick_ReChip", reBet);

            Placeholder.Fill(ui);
            // the point under the finger is set while playing, not in the inspector
            UnityEngine.Object.DestroyImmediate(ui.nowBetPoint.gameObject);
            ui.nowBetPoint = null;
            ui.CanBetObj.SetActive(false);
            ui.LimitObj.SetActive(false);
            ui.OperationMask.SetActive(false);
        }

        /// <summary>
        /// SlotBundleSource_N of a roulette: SourceSlotEffect/0 (table, digit board, wheel with its mold, roller, frame and
        /// lights, the ball) and SourceSlotEffect/1 (a crown per seat, then the big crown).
        /// </summary>
        static void RouletteSource(GameObject root)
        {
            var effects = Child(root, "SourceSlotEffect");
            var wheelSet = Child(effects, "0");
            Child(wheelSet, "Table");
            var board = Child(wheelSet, "Digiboard");
            Child(board, "Num").AddComponent<Text>();
            var group = Child(board, "Group");
            Child(group, "Red");
            Child(group, "Green");
            var roulette = Child(wheelSet, "Roulette");
            var wheel = Child(roulette, "Wheel");
            Child(wheel, "Mold");
            Child(wheel, "Roller");
            Child(wheel, "Frame");
            var lights = Child(roulette, "Lights");
            Child(lights, "PointLight");
            Child(lights, "DirectionLight");
            Child(wheelSet, "Ball").AddComponent<Rigidbody>();

            var crowns = Child(effects, "1");
            var seat = new TableSeat();
            seat.SetData(ChipGameType.Roulette);
            for (int i = 0; i < seat.MaxPlayerNum; i++) Child(crowns, "Crown" + i);
            Child(crowns, "crown");
        }

        /// <summary>Info/Slotinfo_N: the rule pages and, third, the close button (the game wires it).</summary>
        static void InfoPage(GameObject root)
        {
            Child(root, "Page");
            Child(root, "Text").AddComponent<Text>();
            var close = Child(root, "BtnClose");
            close.AddComponent<Image>();
            close.AddComponent<Button>();
        }

        /// <summary>EmojiController: the open button, a button and an animation per row of #emoticons.</summary>
        static void Emoji(GameObject root)
        {
            var ui = root.GetComponent<EmojiController>();
            if (ui == null) return;
            Click(ui.emojiBtn, ui, "OnClick");
            int count = Common.Settings.CSSettingsV3.Emoticons.Count;
            ui.emojiAni = new GameObject[count];
            for (int i = 1; i <= count; i++)
            {
                var button = Child(ui.emojiBtnGroup, "Emoji" + i);
                button.AddComponent<Image>();
                button.AddComponent<Button>();
                ui.emojiAni[i - 1] = Child(ui.emojiAniGroup, "EmojiAni" + i);
            }
        }

        #region helpers

        static int Id(string name)
        {
            int i = name.LastIndexOf('_');
            return i >= 0 && int.TryParse(name.Substring(i + 1), out int id) ? id : 0;
        }

        static void Panel(GameObject root)
        {
            if (root.GetComponent<Canvas>() == null) root.AddComponent<Canvas>();
            if (root.GetComponent<GraphicRaycaster>() == null) root.AddComponent<GraphicRaycaster>();
        }

        static GameObject Child(GameObject parent, string name)
        {
            var obj = new GameObject(name);
            obj.transform.SetParent(parent.transform, false);
            return obj;
        }

        /// <summary>A Button on obj calling target.method(arg) when clicked (arg: an object of the prefab, or none).</summary>
        static void Click(GameObject obj, MonoBehaviour target, string method, UnityEngine.Object arg = null)
        {
            if (obj.GetComponent<Image>() == null) obj.AddComponent<Image>();
            if (obj.GetComponent<Button>() == null) obj.AddComponent<Button>();
            var call = obj.AddComponent<TableCall>();
            call.Target = target;
            call.Method = method;
            call.Arg = arg;
        }

        static void SetField(object target, string name, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
        }

        #endregion
    }

    /// <summary>
    /// A call wired in a prefab's inspector (Button.onClick → target's method, with an object of the prefab as its argument
    /// or none); Instantiate keeps Target and Arg pointing into the copy, and the copy adds the listener when it wakes.
    /// </summary>
    public class TableCall : MonoBehaviour
    {
        public MonoBehaviour Target;
        public string Method;
        public UnityEngine.Object Arg;

        void Awake()
        {
            var button = GetComponent<Button>();
            if (button != null) button.onClick.AddListener(Invoke);
        }

        void Invoke()
        {
            if (Target == null) return;
            var method = Arg == null ? Target.GetType().GetMethod(Method, Type.EmptyTypes) : Target.GetType().GetMethod(Method, new[] { Arg.GetType() });
            if (method == null) { Debug.LogWarning("TableCall: no " + Target.GetType().Name + "." + Method); return; }
            try
            {
                method.Invoke(Target, Arg == null ? null : new object[] { Arg });
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
