// The start: what the table games' scenes and prefabs would hold, built here since scenes and prefabs are not written
// (roulette: the Roulette scene with RouletteController; its game UI Main/SlotRoller_N with Roulette_N: a bet point per
// row of the game's #roulette#odds table, the seats of its TableSeat, the chip buttons, the record; its bundle source
// (the wheel, the ball, the digit board and the crowns); its info page; the emoji prefab; baccarat: the Card scene with
// CardController, Main/SlotRoller_N with Card_N: a bet point per row of #baccarat#paytable, the seats, the chips, the
// cards dealt, the result, the roads; its bundle source (crowns, the card machine, the card faces); its info page). Buttons get their
// inspector-wired calls as TableCall components. No game logic.
using System;
using Casino.Dice;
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
                else if (name == "Card") BuildCardScene();
                else if (name == "Dice") BuildDiceScene();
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
            else if (IsCard(id) && path.StartsWith("Main/SlotRoller_")) CardUI(template);
            else if (IsCard(id) && path.StartsWith("prefabs/Slot/BundleSource/")) CardSource(template);
            else if (IsCard(id) && path.StartsWith("Info/Slotinfo_")) InfoPage(template);
            else if (id > 0 && id < int.MaxValue && IsDice(id)) DicePrefab(path, template);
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

            ui.AllTableSeat = Seats(root, ChipGameType.Roulette);
            ui.ChipObjs = Chips(root, ui, "OnClick_ChangeChipValue");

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
            Crowns(crowns, ChipGameType.Roulette);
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

        #region sic bo

        static bool IsDice(int id)
        {
            try { return CasinoGameType.Get(id) == CasinoGameType.Type.Dice; }
            catch (NotSupportedException) { return false; }
        }

        /// <summary>The Dice scene: the canvas holding DiceController with its contents.</summary>
        public static DiceController BuildDiceScene()
        {
            var controller = Scenes.Stage<DiceController>();
            var canvas = controller.gameObject;
            controller.SlotWaitBatMask = Child(canvas, "SlotWaitBatMask");
            Child(controller.SlotWaitBatMask, "Bg");
            Child(Child(controller.SlotWaitBatMask, "Group"), "Content");
            controller.SlotWaitBatText = Child(controller.SlotWaitBatMask, "SlotWaitBatText").AddComponent<Text>();
            controller.SlotWaitBatMask.SetActive(false);
            controller.SlotMask = Child(canvas, "SlotMask");
            controller.SlotMask.SetActive(false);
            Placeholder.Fill(controller);
            canvas.SetActive(true);
            return controller;
        }

        static void DicePrefab(string path, GameObject template)
        {
            if (path.StartsWith("Main/SlotRoller_")) DiceUI(template);
            else if (path.StartsWith("prefabs/Slot/BundleSource/")) DiceSource(template);
            else if (path.StartsWith("Info/Slotinfo_")) DiceInfo(template);
        }

        /// <summary>
        /// Main/SlotRoller_N: Dice_N with a bet area per row of #sicbo#odds (named after its DiceBet; its Btn bets the chosen
        /// chip there), the seats, chips, the result, the record page and the buttons.
        /// </summary>
        static void DiceUI(GameObject root)
        {
            Panel(root);
            var type = Placeholder.FindBehaviourType("Dice_" + Id(root.name));
            if (type == null) return;
            var ui = (Dice_3001)root.AddComponent(type);

            var table = Child(root, "Table");
            var bets = new List<DiceBetButton>();
            var odds = new List<Text> { Child(table, "OddsText").AddComponent<Text>() };
            foreach (var row in Common.Settings.CSSettingsV3.Sicbo.Odds)
            {
                var obj = Child(table, ((DiceBet)row.Id).ToString());
                var bet = obj.AddComponent<DiceBetButton>();
                bet.BetId = (DiceBet)row.Id;
                bet.ChipPos = Child(obj, "ChipPos");
                bet.lightObj = Child(obj, "Light");
                bet.lightObj.AddComponent<Image>();
                bet.playerNumObj = Child(obj, "PlayerNum");
                Child(bet.playerNumObj, "Text").AddComponent<Text>();
                odds.Add(Child(obj, "OddsText").AddComponent<Text>());
                Click(Child(obj, "Btn"), ui, "ClickBet", bet);
                bets.Add(bet);
            }
            ui.BetsObj = bets.ToArray();
            ui.BetsText = odds.ToArray();

            ui.Seatobjs = Seats(root, ChipGameType.Galaxy);
            ui.crownObjs = Array.ConvertAll(ui.Seatobjs, seat => Child(seat.gameObject, "Crown"));
            ui.Chipbjs = Chips(root, ui, "ChangeChipValue");

            // the three panels the game reads by child index: Bg, then Group with its parts
            ui.WaitServerObj = Child(root, "WaitServerObj");
            Child(ui.WaitServerObj, "Bg");
            var wait = Child(ui.WaitServerObj, "Group");
            Child(wait, "Dice");
            var waitTexts = Child(wait, "Texts");
            Child(waitTexts, "Text1").AddComponent<Text>();
            Child(waitTexts, "Text2").AddComponent<Text>();
            ui.WaitServerObj.SetActive(false);
            ui.CanBetObj = Child(root, "CanBetObj");
            Child(ui.CanBetObj, "Bg");
            var canBet = Child(ui.CanBetObj, "Group");
            Child(canBet, "Bg");
            Child(Child(canBet, "Texts"), "Text").AddComponent<Text>();
            ui.CanBetObj.SetActive(false);
            ui.LimitObj = Child(root, "LimitObj");
            Child(ui.LimitObj, "Bg");
            Child(ui.LimitObj, "Text").AddComponent<Text>();
            ui.LimitObj.SetActive(false);

            ui.RewardObj = Child(root, "RewardObj");
            DiceResult(ui.RewardObj);
            ui.RewardObj.SetActive(false);
            ui.resultObj = DiceResult(Child(root, "Result"));
            ui.recordPage = Child(root, "RecordPage");
            ui.resultPageObjs = new DiceResultButton[10];
            for (int i = 0; i < ui.resultPageObjs.Length; i++) ui.resultPageObjs[i] = DiceResult(Child(ui.recordPage, "Record" + i));
            ui.resultPageNoThriceBetTimeText = Child(ui.recordPage, "NoTripleText").AddComponent<Text>();
            Click(Child(ui.recordPage, "BtnClose"), ui, "CloseRecord");
            ui.recordPage.SetActive(false);
            ui.NoThriceBetTimeText = Child(root, "NoTripleText").AddComponent<Text>();

            ui.mainText = Texts(Child(root, "MainTexts"), "Text", 7);
            ui.betText = Texts(Child(root, "BetTexts"), "Text", 9);
            ui.totalPlayerNumText = Child(root, "TotalBetText").AddComponent<Text>();
            ui.winText = Child(root, "WinText").AddComponent<Text>();
            ui.timeText = Child(Child(root, "Time"), "TimeText").AddComponent<Text>();

            ui.GMButton = Child(root, "BtnGM").AddComponent<ButtonEx>();
            Click(ui.GMButton.gameObject, ui, "OnClickGM");
            Click(Child(root, "BtnRecord"), ui, "OpenRecord");
            Click(Child(root, "BtnInfo"), ui, "OpenInfo");
            Click(Child(root, "BtnCancel"), ui, "ClickCancel");
            var reBet = Child(root, "BtnReBet");
            Click(reBet, ui, "ClickRechip", reBet);

            Placeholder.Fill(ui);
        }

        /// <summary>A DiceResultButton: the three dice, the total, big / small / triple.</summary>
        static DiceResultButton DiceResult(GameObject obj)
        {
            var result = obj.AddComponent<DiceResultButton>();
            result.diceImgs = new Image[3];
            for (int i = 0; i < 3; i++) result.diceImgs[i] = Child(obj, "Dice" + (i + 1)).AddComponent<Image>();
            result.sumText = Child(obj, "SumText").AddComponent<Text>();
            result.bigObj = Child(obj, "Big");
            result.smallObj = Child(obj, "Small");
            result.cofferdamObj = Child(obj, "Triple");
            return result;
        }

        static Text[] Texts(GameObject parent, string name, int count)
        {
            var texts = new Text[count];
            for (int i = 0; i < count; i++) texts[i] = Child(parent, name + i).AddComponent<Text>();
            return texts;
        }

        /// <summary>
        /// SlotBundleSource_N of a sic bo: SourceSlotEffect/0 (the roll: dice/left, center, right, each with its image 1),
        /// SourceSlotEffect/1 (a crown per seat, then the big crown), SourceDicePic (SlotSymbolSource: six faces a die, left,
        /// center, right).
        /// </summary>
        static void DiceSource(GameObject root)
        {
            var effects = Child(root, "SourceSlotEffect");
            var dice = Child(Child(effects, "0"), "dice");
            foreach (var side in new[] { "left", "center", "right" }) Child(Child(dice, side), "1").AddComponent<Image>();
            var crowns = Child(effects, "1");
            Crowns(crowns, ChipGameType.Galaxy);

            var pic = Child(root, "SourceDicePic");
            var source = pic.AddComponent<SlotSymbolSource>();
            source.Symbols = new Sprite[18];
            string[] sides = { "Left", "Center", "Right" };
            for (int i = 0; i < source.Symbols.Length; i++)
            {
                source.Symbols[i] = (Sprite)Placeholder.Asset(typeof(Sprite), "Dice" + sides[i / 6] + (i % 6 + 1));
                Child(pic, source.Symbols[i].name);
            }
        }

        /// <summary>Info/Slotinfo_N of a sic bo: DiceInfoPage with the bet limits by VIP level.</summary>
        static void DiceInfo(GameObject root)
        {
            var page = root.AddComponent<DiceInfoPage>();
            page.numText = Texts(Child(root, "Limits"), "Limit", 12);
            Child(root, "Page");
        }

        #endregion

        #region baccarat

        static bool IsCard(int id)
        {
            try { return id > 0 && id < int.MaxValue && CasinoGameType.Get(id) == CasinoGameType.Type.Card; }
            catch (NotSupportedException) { return false; }
        }

        /// <summary>The Card scene: the canvas holding CardController with its contents.</summary>
        public static Casino.Card.CardController BuildCardScene()
        {
            var controller = Scenes.Stage<Casino.Card.CardController>();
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

        /// <summary>The first name a CardBet value has (Banker stands for BankerWin).</summary>
        static string CardBetName(int value)
        {
            foreach (var f in typeof(CardBet).GetFields(BindingFlags.Public | BindingFlags.Static))
                if ((int)f.GetValue(null) == value) return f.Name;
            return "Bet" + value;
        }

        /// <summary>
        /// Main/SlotRoller_N of a card table: Card_N with a bet point per row of #baccarat#paytable (its Btn bets the chosen
        /// chip there), the seats, the chips, the cards dealt, the result, the roads and the buttons.
        /// </summary>
        static void CardUI(GameObject root)
        {
            Panel(root);
            var type = Placeholder.FindBehaviourType("Card_" + Id(root.name));
            if (type == null) return;
            var ui = (Card_3011)root.AddComponent(type);

            var pool = Child(root, "ChipPool").AddComponent<ChipItemController>();
            pool.chipsPoolObj = Child(pool.gameObject, "Pool");
            SetField(ui, "chipPool", pool);

            var table = Child(root, "Table");
            var points = new List<CardBetPoint>();
            foreach (var row in Common.Settings.CSSettingsV3.Baccarat.Paytable)
            {
                var obj = Child(table, CardBetName(row.Id - 1));
                var point = obj.AddComponent<CardBetPoint>();
                point.BetType = (CardBet)(row.Id - 1);
                point.ChipPos = Child(obj, "ChipPos");
                point.lightObj = Child(obj, "light");
                point.lightObj.AddComponent<Image>();
                SetField(point, "chipPool", pool);
                Click(Child(obj, "Btn"), ui, "OnClick_Bet", point);
                points.Add(point);
            }
            ui.AllBetPoint = points.ToArray();

            ui.AllTableSeat = Seats(root, ChipGameType.Card);
            ui.ChipObjs = Chips(root, ui, "OnClick_ChangeChipValue");

            // the cards dealt in order: player, banker, player, banker, the player's third, the banker's third
            ui.ShowUpObjContent = Child(root, "ShowUpObjContent");
            var cardGroup = Child(ui.ShowUpObjContent, "CardGroup");
            var cardNames = new[] { "Player1", "Banker1", "Player2", "Banker2", "Player3", "Banker3" };
            ui.Cards = new GameObject[cardNames.Length];
            for (int i = 0; i < cardNames.Length; i++)
            {
                ui.Cards[i] = Child(cardGroup, cardNames[i]);
                ui.Cards[i].AddComponent<Image>();
                ui.Cards[i].SetActive(false);
            }
            ui.ShowResultUI = Child(root, "ShowResultUI");
            ui.PlayerPoint = Child(ui.ShowResultUI, "PlayerPoint").AddComponent<Text>();
            ui.BankerPoint = Child(ui.ShowResultUI, "BankerPoint").AddComponent<Text>();
            ui.winners = new GameObject[3];
            for (int i = 0; i < ui.winners.Length; i++) ui.winners[i] = Child(ui.ShowResultUI, CardBetName(i));
            ui.superSixObj = Child(ui.ShowResultUI, "SuperSix");
            ui.ShowResultUI.SetActive(false);

            ui.HistoryBar = Child(root, "HistoryBar").AddComponent<HistoryBar>();
            ui.HistoryBar.beadRoadForm = Roads(ui.HistoryBar.gameObject);

            ui.TimeText = Child(Child(root, "Time"), "TimeText").AddComponent<Text>();
            ui.WaitServerObj = Child(root, "WaitServerObj");
            Child(ui.WaitServerObj, "Bg");
            Child(Child(ui.WaitServerObj, "Group"), "Text").AddComponent<Text>();
            ui.WaitServerObj.SetActive(false);

            ui.GMButton = Child(root, "BtnGM").AddComponent<ButtonEx>();
            Click(ui.GMButton.gameObject, ui, "OnClick_GM");
            Click(Child(root, "BtnInfo"), ui, "OnClick_OpenInfo");
            Click(Child(root, "BtnCancelAll"), ui, "OnClick_CancelAllChip");
            var reBet = Child(root, "BtnReBet");
            Click(reBet, ui, "OnClick_ReChip", reBet);

            Placeholder.Fill(ui);
            foreach (var obj in new[] { ui.CanBetObj, ui.LimitObj, ui.ShuffleObj, ui.OperationMask, ui.superSixObj })
                obj.SetActive(false);
            foreach (var winner in ui.winners) winner.SetActive(false);
        }

        /// <summary>The roads: the bead plate and the big road (a cell prefab each), the three roads derived from the big road.</summary>
        static BeadRoadForm Roads(GameObject parent)
        {
            var form = Child(parent, "BeadRoadForm").AddComponent<BeadRoadForm>();
            form.sw = false;
            form.beadPlateRoadForm = Child(form.gameObject, "BeadPlateRoad");
            form.bigRoadForm = Child(form.gameObject, "BigRoad");
            form.bottomRoadForm = new[] { Child(form.gameObject, "BigEyeRoad"), Child(form.gameObject, "SmallRoad"), Child(form.gameObject, "CockroachRoad") };
            var templates = Child(form.gameObject, "Templates");
            templates.SetActive(false);

            var bead = Child(templates, "Bead").AddComponent<BeadPlateRoad>();
            bead.winnerImg = bead.gameObject.AddComponent<Image>();
            bead.winnerText = Child(bead.gameObject, "Text").AddComponent<Text>();
            bead.bPair = Child(bead.gameObject, "BankerPair");
            bead.pPair = Child(bead.gameObject, "PlayerPair");
            form.beadPlateRoadPrefab = bead.gameObject;

            var big = Child(templates, "Cell").AddComponent<BigRoad>();
            big.winnerImg = big.gameObject.AddComponent<Image>();
            big.bPair = Child(big.gameObject, "BankerPair");
            big.pPair = Child(big.gameObject, "PlayerPair");
            big.tieSlash = Child(big.gameObject, "TieSlash");
            big.tieCountObj = Child(big.gameObject, "TieCount");
            big.tieCountObj.AddComponent<Text>();
            form.bigRoadPrefab = big.gameObject;

            Placeholder.Fill(form);
            return form;
        }

        /// <summary>
        /// SlotBundleSource_N of a card table: SourceSlotEffect/0 (a crown per seat, then the big crown), /1 (the card
        /// machine, then the six cards on their way), /2 (the card turning, its face Num), /3 (the 52 card faces, then the back).
        /// </summary>
        static void CardSource(GameObject root)
        {
            var effects = Child(root, "SourceSlotEffect");
            var crowns = Child(effects, Casino.Card.CardAction._3011_Start_Draw.ToString());
            Crowns(crowns, ChipGameType.Card);

            var send = Child(effects, Casino.Card.CardAction._3011_SendCard.ToString());
            Child(send, "SendMachine").AddComponent<Animator>();
            for (int i = 1; i <= 6; i++) Child(send, "SendCard" + i);

            var flip = Child(effects, Casino.Card.CardAction._3011_FlipCard.ToString());
            Child(Child(flip, "FlipCard"), "Num").AddComponent<Image>();

            var faces = Child(effects, Casino.Card.CardAction._3011_CardSetting.ToString());
            string[] ranks = { "K", "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q" };
            string suits = "SHDC";
            for (int card = 1; card <= 53; card++)
            {
                string name = card <= 52 ? ranks[card % 13] + suits[(card - 1) / 13] : "Back";
                Child(faces, name).AddComponent<Image>().sprite = (Sprite)Placeholder.Asset(typeof(Sprite), name);
            }
        }

        #endregion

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

        /// <summary>The table's seats (a TableSeatObj each, Seat0..) under "Seats", as many as the game type seats.</summary>
        static TableSeatObj[] Seats(GameObject root, ChipGameType type)
        {
            var seat = new TableSeat();
            seat.SetData(type);
            var seats = Child(root, "Seats");
            var objs = new TableSeatObj[seat.MaxPlayerNum];
            for (int i = 0; i < objs.Length; i++)
            {
                objs[i] = Child(seats, "Seat" + i).AddComponent<TableSeatObj>();
                Placeholder.Fill(objs[i]);
            }
            return objs;
        }

        /// <summary>The chip buttons (Chips/Chip1..), the first one lit, each calling the game UI's method with its chip.</summary>
        static TableChipObj[] Chips(GameObject root, MonoBehaviour ui, string method)
        {
            var chips = Child(root, "Chips");
            var objs = new TableChipObj[ChipButtons];
            for (int i = 0; i < objs.Length; i++)
            {
                var chip = objs[i] = Child(chips, "Chip" + (i + 1)).AddComponent<TableChipObj>();
                Placeholder.Fill(chip);
                chip.chipId = i;
                chip.lightObj.SetActive(i == 0);
                Click(chip.gameObject, ui, method, chip);
            }
            return objs;
        }

        /// <summary>The winners' crowns of a table's effect: one a seat (Crown0..), and "crown".</summary>
        static void Crowns(GameObject crowns, ChipGameType type)
        {
            var seat = new TableSeat();
            seat.SetData(type);
            for (int i = 0; i < seat.MaxPlayerNum; i++) Child(crowns, "Crown" + i);
            Child(crowns, "crown");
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
