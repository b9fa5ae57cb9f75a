// The start: what the Slot3D scene and the slot machine prefabs would hold (the SlotController stage with its contents,
// machine 1's roller, reel, symbol, bundle source, bottom bars, big win, GM and bet select panels), built here since
// scenes and prefabs are not written. Buttons get their inspector-wired calls as PersistentCall components.
using System;
using System.Linq;
using System.Reflection;
using Engine.Extension;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;

namespace Host
{
    public static class Slot3D
    {
        const int LineCount = 25;

        static bool registered;

        /// <summary>
        /// Per machine, the parts its SourceSlotEffect holds beyond each numbered effect's "0" and Column1..5, as the machine's
        /// code finds them: "effect number/path[:Component]" (e.g. machine 6's roulette with its Animator under effect 2); a leading
        /// "+" holds the effect's child shown (a copy the code reads without showing it, machine 48's wild multiplier).
        /// </summary>
        static readonly System.Collections.Generic.Dictionary<int, string[]> EffectParts = new System.Collections.Generic.Dictionary<int, string[]>
        {
            [3] = new[] { "4/0:Animator", "6/0:Animator", "9/0:Animator", "10/0:Animator", "7/0:Animator", "7/0/Morning:RawImage", "7/0/Night:Image" },
            [4] = new[] { "11/0/Image:RawImage", "12/0" },
            [5] = new[] { "2/light:Animator", "2/light3" },
            [6] = new[] { "2/Roulette:Animator", "4/F" },
            [11] = new[] { "2/Girl:Animator", "3/Girl:Animator", "5/Present:Animator", "4/Column_D", "4/Column_U" },
            [39] = new[] { "8/0/S{0-2}:Image", "9/0" },
            // machine 50's treasure bowl (its money picture third, the pictures of its 4 states beside it), the coin pick's opening,
            // flying treasure, JP info, the free game's background and the choice page's mystery pick (its rows 3~6 and spins)
            [50] = new[]
            {
                "2/0:Animator", "2/0/Bowl", "2/0/Light", "2/0/Money:Image", "2/1/{0-3}:Image", "3/0:Animator", "5/0:Image", "6/0/Text:Text", "6/0/1", "6/0/2",
                "6/0/4", "6/0/5", "8/0:Animator", "13/0/Result/Reels/BG", "13/0/Result/Reels/R{1-4}", "13/0/Result/Times/T{0-3}",
            },
            // machine 48's treasure bowl (its money picture third), its wild multiplier and dragons' page animation (copied as shown), the JP info of its coin pick
            [48] = new[] { "2/0:Animator", "2/0/Bowl", "2/0/Light", "2/0/Money:Image", "2/1/{0-3}:Image", "+9/0:Text", "+8/0:Animator", "6/0/Text:Text", "6/0/1", "6/0/2", "6/0/4", "6/0/5" },
            // machine 51's dice climb: its dice by look (effect 8's children 0~6)
            [51] = new[] { "8/{0-6}:Animator" },
            // machine 54's token on a symbol (its count in the effect's Text)
            [54] = new[] { "2/0/Content/1", "2/0/Text:Text", "3/0:Animator", "3/0/Text:Text" },
            [42] = new[] { "4/0/0", "4/0/1", "5/0/0", "5/0/1" },
            // machine 16's griffin (effect 2's second child, JpRoller_16.RunAni) and its backgrounds up to effect 9
            [16] = new[] { "2/Column1:Animator", "9/0" },
            // machine 43's ready hand columns
            [43] = new[] { "1/Column{0-8}" },
            [40] = new[]
            {
                "2/Column{1-5}:Animator", "6/3Rows/GoldenRow/Text:Text", "6/3Rows/GoldenRow/Text2:Text", "6/3Rows/GoldenRow/Text3:Text", "6/4Rows1", "6/4Rows2",
                "6/5Rows:Animator", "6/5Rows/GoldenRow/Text:Text", "6/5Rows/GoldenRow/Text2:Text", "6/5Rows/GoldenRow/Text3:Text", "8/Open:Animator", "10/Open:Animator",
                // its coin pick's result page
                "9/0/TextNum:Text",
            },
            [28] = new[]
            {
                "2/Column{1-5}:Animator", "6/3Rows/GoldenRow/Text:Text", "6/3Rows/GoldenRow/Text2:Text", "6/3Rows/GoldenRow/Text3:Text", "6/4Rows1", "6/4Rows2",
                "6/5Rows:Animator", "6/5Rows/GoldenRow/Text:Text", "6/5Rows/GoldenRow/Text2:Text", "6/5Rows/GoldenRow/Text3:Text", "8/Open/Door:Animator",
                "7/MainColumn{2-5}:SymbolController_28", "7/FreeColumn{2-5}:SymbolController_28",
                // its coin bonus: the door the panel waits on, the JP info (its text, the pictures of JP 1, 2, 4, 5)
                "8/Open:Animator", "9/0/Text:Text", "9/0/1", "9/0/2", "9/0/4", "9/0/5",
            },
            // machine 52's little Mary end page: its win text
            [52] = new[] { "19/0/0/Text:Text" },
            // machine 55's coin animations, the wheel's page turn and spin button
            [55] = new[] { "15/0:Animator", "11/0:Animator", "16/0:Animator", "6/0/Cash", "6/0/Text:Text" },
            [35] = new[] { "2/0/Glass", "2/0/Glasses/1/{0-5}", "2/0/Glasses/2/{0-5}", "2/0/Glasses/3/{0-5}" },
            [15] = new[] { "2/0:Animator(atk=men atk)", "3/0:Animator(atk=girls_atk)", "4/door_close/Text:Text", "4/door_close:Animator", "4/door_open:Animator", "5/EffectsOpen/Wheel01", "5/EffectsOpen:Animator", "6/Slot15_BgSparkle 1", "6/Partcle", "7/WheelEffect", "8/WheelEffect_Win:Animator", "9/BonusWinMoney" },
            [13] = new[]
            {
                "3/L/01:Animator", "3/R/01:Animator", "4/L:Animator(clips=2)", "4/R:Animator", "6/respin:Animator", "7/Change/{0-4}",
                // its little Mary: the loading page and its text, the multiple sign (its 5 lights after child 0, the number got), fireworks
                "2/loadingScene/loadingBonusAnimate:Animator", "2/loadingScene/loadingBonusAnimate/tx:Text", "5/MultipleSign:Animator(clips=4)",
                "5/MultipleSign/{0-5}:Animator(clips=3)", "5/MultipleSign/GetNum/Img:Image", "8/0",
            },
            [14] = new[] { "3/Knight:Animator", "6/1/0", "6/2/0", "6/3/0", "6/4/0", "6/5/0", "6/6/0", "6/7/0", "6/8/0", "6/9/0", "6/10/0", "6/11/0" },
            [21] = new[] { "7/0:Animator" },
            [31] = new[] { "12/0/0/Text:Text" },
            // machine 17's star that flies to the free game's bar
            // machine 17's poke bonus: the hats' boxes (money, multiplier, poke), the money shown (shown as copied: its text is read
            // under MoneyAniContent), its total caption
            [17] = new[] { "100/RunGetBead", "9/0:Animator", "10/0:Animator", "11/0:Animator", "+14/0:Animator", "14/0/Text:Text", "16/0:Animator",
                // its hat roller's money: the flash on a hat, the money flying to the total, the total's flash
                "5/TextEffect1", "6/TextEffect2", "7/TextEffect3" },
            // machine 24's treasure bowl (its money picture third, the pictures of its 4 states beside it), flying treasure, JP info
            [24] = new[] { "2/0:Animator", "2/0/Bowl", "2/0/Light", "2/0/Money:Image", "2/1/{0-3}:Image", "5/0:Image", "6/0/Text:Text", "6/0/1", "6/0/2", "6/0/4", "6/0/5" },
            [20] = new[]
            {
                "2/Scanning", "3/Column1/Mask/Symbol", "3/Column1/Mask/ScanMask", "3/Column2/Mask/Symbol", "3/Column2/Mask/ScanMask",
                "3/Column3/Mask/Symbol", "3/Column3/Mask/ScanMask", "3/Column4/Mask/Symbol", "3/Column4/Mask/ScanMask",
                "3/Column5/Mask/Symbol", "3/Column5/Mask/ScanMask", "4/0/0", "11/0/0", "11/0/1", "11/0/2", "11/0/3", "14/0/0:Animator", "18/0",
                "7/Frog:Animator", "7/Frog/bar:Animator", "7/Frog/bar/1", "7/Frog/bar/2", "7/Frog/bar/3", "7/Frog/bar/4",
                "8/Bird_A-1:Animator", "8/Bird_A-2:Animator", "9/Bird_B-1:Animator", "9/Bird_B-2:Animator", "9/Bird_B-3:Animator",
                "10/Bird_C-1:Animator", "10/Bird_C-2:Animator", "10/Bird_C-3:Animator",
                "12/Xbomb-1:Animator", "12/Xbomb-1/Content/002", "12/Xbomb-2:Animator", "12/Xbomb-2/Content/002", "12/Xbomb-3:Animator", "12/Xbomb-3/Content/002",
                "13/Change:Animator", "15/0/0", "16/0", "17/Normal/A", "17/Normal/B", "17/Normal/C", "17/Max/A", "17/Max/B", "17/Max/C",
            },
        };

        /// <summary>Per machine, the effects that hold only their EffectParts rows (no "0" or Column1..5: their first children are the parts the code takes by index).</summary>
        static readonly System.Collections.Generic.Dictionary<int, int[]> EffectsOfParts = new System.Collections.Generic.Dictionary<int, int[]>
        {
            [20] = new[] { 7, 8, 9, 10, 12, 17 },
            [48] = new[] { 2 },
            [50] = new[] { 2 },
            [24] = new[] { 2 },
            [51] = new[] { 8 },
        };

        /// <summary>
        /// Per machine, the parts its SourceMainSymbol holds beyond each symbol's effects "1" and "2":
        /// "SymbolEffectN/path[:Component]" (e.g. machine 11's wilds, whose effect holds WildAnimation_11 over a body of 5 layers).
        /// </summary>
        static readonly System.Collections.Generic.Dictionary<int, string[]> SymbolParts = new System.Collections.Generic.Dictionary<int, string[]>
        {
            // machine 17's money hats (MONEY_1~13) show their value on their win effect
            [17] = Enumerable.Range(18, 13).Select(i => "SymbolEffect" + i + "/1/0/Text:Text").ToArray(),
            // machine 42's wild plays its stack's height
            [42] = new[] { "SymbolEffect3/1/Wild:Animator" },
            // machine 58's free game flies its wilds (effect "2") and Free1 symbols (effect "1") by their first child
            [58] = new[] { "SymbolEffect2/2/0", "SymbolEffect16/1/0" },
            // machine 52's symbols' win effects (played by its little Mary roller)
            [52] = Enumerable.Range(1, 9).Select(i => "SymbolEffect" + i + "/2/0:Animator").ToArray(),
            // machine 20's scan symbols show their prize
            [20] = Enumerable.Range(16, 10).SelectMany(i => new[] { "SymbolEffect" + i + "/1/Text:Text", "SymbolEffect" + i + "/2/Text:Text" }).ToArray(),
            // machine 31's little Mary plays its symbols' effects "2" (their first child's Animator)
            [31] = Enumerable.Range(1, 10).Select(i => "SymbolEffect" + i + "/2/0:Animator").ToArray(),
            // machine 15's MS turns into a symbol (or a JackPot) by that symbol's effect "2" (or "3"), their first child's Animator
            [15] = Enumerable.Range(2, 12).SelectMany(i => new[] { "SymbolEffect" + i + "/2/0:Animator", "SymbolEffect" + i + "/3/0:Animator" }).ToArray(),
            // machine 54's Bonus symbols are picked (a button) and show their tokens (Text), the others turn over (Pick_up / down)
            [54] = new[] { "SymbolEffect1/1:Button", "SymbolEffect1/1/Text:Text", "SymbolEffect1/1/Pick_up" },
            // machine 43's Bonus symbol shows its multiplier of the wins (bm) in its effects 3 to 5
            [43] = new[] { "SymbolEffect1/3/0/0/TxWin03:Text", "SymbolEffect1/4/0/0/TxWin03:Text", "SymbolEffect1/5/0/0/TxWin03:Text" },
            // machine 34's SS shows its prize: money (Num) or JP1~JP5
            [34] = new[] { "SymbolEffect13/1/Image", "SymbolEffect13/1/Num:Text", "SymbolEffect13/1/JP1", "SymbolEffect13/1/JP2", "SymbolEffect13/1/JP3", "SymbolEffect13/1/JP4", "SymbolEffect13/1/JP5" },
            [11] = new[]
            {
                "SymbolEffect2/2/Body/0", "SymbolEffect2/2/Body/1", "SymbolEffect2/2/Body/2", "SymbolEffect2/2/Body/3", "SymbolEffect2/2/Body/4", "SymbolEffect2/2:WildAnimation_11",
                "SymbolEffect14/2/Body/0", "SymbolEffect14/2/Body/1", "SymbolEffect14/2/Body/2", "SymbolEffect14/2/Body/3", "SymbolEffect14/2/Body/4", "SymbolEffect14/2:WildAnimation_11",
            },
        };

        /// <summary>Per machine, the parts its rollers' fields hold that its code looks into: "field/path[:Component]"; "{a-b}" in a
        /// path makes one part each, "path>field" adds the part to the roller's array field of that name.</summary>
        static readonly System.Collections.Generic.Dictionary<int, string[]> RollerParts = new System.Collections.Generic.Dictionary<int, string[]>
        {
            [8] = new[] { "FadeIn/Effect:Animator", "FadeOut/Effect:Animator" },
            // machine 27's lantern that counts the dragons
            [27] = new[] { "LanternItem:Animator" },
            [39] = new[] { "AniContent{0-2}>AniContent" },
            [47] = new[] { "CoinObj:CanvasGroup" },
            // machine 51's count of picks in its frame
            [51] = new[] { "ChoiceTimes/Count:Text>TxChoicTimes" },
            // machine 50's free roller: a bowl, frame, JP texts and treasure path for each of its boards of 3~6 rows (the bowl of 3 rows first)
            [50] = new[] { "TreasureBowlGroup0>TreasureBowl", "TreasurePathPointGroup{0-3}/P0", "TreasurePathPointGroup{0-3}/P1", "FrameGroup/F{0-3}", "AllJPText/R{0-3}" },
            [9] = new[] { "FadeIn/Bg1/Image:RawImage", "FadeIn/Bg2/Image:RawImage", "FadeIn/Effect:Animator", "FadeOut/Bg2/Image:RawImage" },
            // machine 17's hat, transition caption and the free game's star multiplier
            [17] = new[] { "EffectMan:Animator", "Hat_Ani:Animator", "TranAni/Text:Text", "TotalAdditionText:Animator" },
            // machine 19's transitions into its mini games, the level awards of mini game B
            [19] = new[] { "FadeIn1/0/0", "FadeIn2/0/0", "FadeIn3/0/0", "BonusBAwardAni/{0-2}" },
            // machine 21's dragon eyes (its free spin roller's Stages array)
            [21] = Enumerable.Range(0, 4).SelectMany(i => new[] { "Stages" + i + "/EyeClose", "Stages" + i + "/EyeOpen" }).ToArray(),
            // machine 25's hold spin titles
            [25] = new[] { "holdSpinMoneyText1:Text", "holdSpinMoneyText2:Text" },
            // machine 49's free spin roller: a light for each of its 15 cells
            [49] = new[] { "lightAniObj/L{0-14}" },
            // machine 54's tokens held: a click opens its collect page
            [54] = new[] { "ObjToken!OnCollect" },
            // machine 42's hold spin opening (the free roller's own; the main roller adds its effect 6 after it)
            [42] = new[] { "holdSpinAniObj/0/0" },
            // machine 58's fire on each reel a phoenix flying over the free game's board lights (one child a reel)
            [58] = new[] { "rollerFireOpenAni/{0-4}", "rollerFireCloseAni/{0-4}" },
        };


        /// <summary>Per machine, the children its rollers hold first, before their fields' placeholders, that its code takes by
        /// index (transform.GetChild): "path[:Component]", "{a-b}" making one part each, in the order of the prefab's children.</summary>
        static readonly System.Collections.Generic.Dictionary<int, string[]> RollerChildren = new System.Collections.Generic.Dictionary<int, string[]>
        {
            // machine 58's free roller: 0 its backgrounds, 2 the JP board (flip, level text, phoenix), 6 the wilds collected,
            // 7 the spins left, 8 the free game's win panel (free game, JP and total wins)
            [58] = new[]
            {
                "Bg/B{0-3}", "C1", "Jp/J{0-1}", "Jp/Flip:Animator", "Jp/Level/L{0-1}", "Jp/Level/Text:Text", "Jp/J4", "Jp/Phoenix", "C3", "C4", "C5",
                "Wilds/W{0-3}", "Wilds/Count:Text", "Spins/S{0-3}", "Spins/Count:Text", "Info/Win/Title",
                "Info/Win/Free/Title", "Info/Win/Free/Box/Text:Text", "Info/Win/Jp/Title", "Info/Win/Jp/Box/Text:Text", "Info/Win/Total/Title", "Info/Win/Total/Box/Text:Text",
            },
        };

        /// <summary>Per machine, the arrays its rollers' inspector fields hold: "field:count[:text]" (blank objects of the element type, zeros of a number type; texts starting as text).</summary>
        static readonly System.Collections.Generic.Dictionary<int, string[]> RollerArrays = new System.Collections.Generic.Dictionary<int, string[]>
        {
            [20] = new[] { "enemysNumText:4:0", "enemysMoneyText:4:0", "frogStandPos:5" },
            [21] = new[] { "Stages:4" },
            [27] = new[] { "AniTime:5" },
            [58] = new[] { "jpAniText:5:0", "jpActiveAni:5", "jpWildCountAni:9" },
            [24] = new[] { "TreasurePathPoint:2" },
            [50] = new[] { "TreasurePathPoint:2", "TreasureBowlGroup:4", "TreasurePathPointGroup:4" },
            [17] = new[] { "Star:15", "Star_get_on:5", "AdditionText:5:*1" },
            // machine 10's clouds and top contents (main, free spins)
            [10] = new[] { "CloudObj:2", "contentObj:2" },
            // machine 19's mini game B level pictures (levels 1~3)
            [19] = new[] { "BonusBPics:3" },
        };

        /// <summary>Per machine, its rollers' spin settings that turn the reels up (each speed's proportion negative).</summary>
        static readonly System.Collections.Generic.Dictionary<int, string[]> SpinsUp = new System.Collections.Generic.Dictionary<int, string[]>
        {
            [39] = new[] { "UpSpinSetting" },
        };

        /// <summary>Machines whose main roller takes its free spin roller from the scene's SlotFreeSpinRollerContent when made
        /// (machine 43's "fake" one): the scene holds it there (put by the machine's effects, made before its roller).</summary>
        static readonly System.Collections.Generic.HashSet<int> FreeSpinRollersInScene = new System.Collections.Generic.HashSet<int> { 43 };

        /// <summary>Per machine, the parts its bundle source holds beyond the effects, symbols and lines: "path[:Component]".</summary>
        static readonly System.Collections.Generic.Dictionary<int, string[]> SourceParts = new System.Collections.Generic.Dictionary<int, string[]>
        {
            [31] = new[] { "SourceBonus/Symbol:SlotSymbolSource" },
            // machine 3's bonus board: its pieces (worth x1 to x5 after the cover "0"), then its lines
            [3] = new[] { "SourceBonus/0/{0-5}/Mask", "SourceBonus/0/{0-5}/Effect/Image:Animator", "SourceBonus/0/{0-5}/Effect/Image/ScalePic", "SourceBonus/1/{1-25}" },
            // machine 10's bead game: the beads' sprites (0) and effects (1) by #bonus_symbol id
            [10] = Enumerable.Range(1, 5).SelectMany(i => new[] { "SourceBonus/0/" + i + ":Image", "SourceBonus/1/" + i }).ToArray(),
            // machine 52's little Mary: its symbol source
            [52] = new[] { "SourceBonus/Symbol:SlotSymbolSource" },
            [16] = new[] { "SourceBonus:BonusSymbolSource_16[5]" },
            // machine 13's little Mary: its symbol source, the plate of pays (symbols M10 to M2), the numbers got
            [13] = new[] { "SourceBonus/Symbol:SlotSymbolSource[12]", "SourceBonus/PlateInfo/{0-8}/Img:Animator", "SourceBonus/GetNum/{0-5}:Image" },
            [15] = new[] { "SourceBonus/0/1:Image", "SourceBonus/0/2:Image", "SourceBonus/1/1:Image", "SourceBonus/1/2:Image", "SourceBonus/1/3:Image", "SourceBonus/1/4:Image" },
        };

        /// <summary>
        /// Per machine, the parts of its bonus game panel (SlotBonusGamePanel_N carrying SlotBonusGame_N): "path[:Component][>field]",
        /// "{1-11}" in a path making one part each, ">field" adding the component to the panel's list field of that name,
        /// "path!Method" a button calling the panel's Method (with the part's number when the path has one).
        /// </summary>
        static readonly System.Collections.Generic.Dictionary<int, string[]> BonusParts = new System.Collections.Generic.Dictionary<int, string[]>
        {
            [35] = new[] { "BtnBonus{1-3}!OnClickBonus" },
            // the poke game 1001's panel (Roller_1001): its 9 cards (each its icon and reward)
            [1001] = new[] { "Cards/Card{0-8}:PokeCoinButton!OnClickCard>Cards", "Cards/Card{0-8}/Icon:Image", "Cards/Card{0-8}/Text:Text" },
            // machine 13's little Mary: the ring's 25 blocks (block 0's symbol under its mask), the roller's 3 pay notices, 5 multiples,
            // the reels' cover (its on and off clips)
            [13] = new[]
            {
                "Blocks/B{0-24}>Blocks", "Blocks/B{0-24}/goal", "Blocks/B{0-24}/symbol", "Blocks/B{0-24}/mask/symbol", "Blocks/B{0-24}/black:Image",
                "Blocks/B{0-24}/cap:Animator(clips=2)", "RollerPay/P{0-2}>RollerPay", "RollerPay/P{0-2}:Animator>RollerPayAni", "RollerPay/P{0-2}/Img:Image",
                "Multiple/M{0-4}>MultipleObjs", "LockReelAni:Animator(clips=2)",
            },
            // machine 31's little Mary: the ring's 26 cells, the symbols' notices, the bonus reels' mask
            [31] = new[]
            {
                "Blocks/B{0-25}>Blocks", "Blocks/B{0-25}/goal", "Blocks/B{0-25}/symbol", "Blocks/B{0-25}/mask", "Blocks/B{0-25}/Image:Image",
                "Notices/N{0-8}>RewardNoticeObjs", "BonusRoller/_reelMask:Image",
            },
            // machine 52's ring of 26 blocks (each with its dark cover "Image", lit symbol and goal light) and the notices of symbols 2 to 9
            [52] = new[] { "Blocks/B{0-25}>Blocks", "Blocks/B{0-25}/Image:Image", "Blocks/B{0-25}/Symbol>Blocks_Symbol", "Blocks/B{0-25}/Goal>Blocks_Goal", "Notices/N{2-9}>RewardNoticeObjs" },
            // machine 55's wheel and small wheel (their WheelModule2 wheels turn by a Rigidbody2D), its 16 zones' pictures and money
            [55] = new[] { "wheelMod/wheelObj:Rigidbody2D", "smallWheelMod/wheelObj:Rigidbody2D", "wheelImageGroup/{0-15}:Image", "wheelMoneyGroup/{0-15}:Text",
                // the pot's JP level pictures; the cash game's notes (their fall and new ones every second), each falling note
                // taken by the auto mode
                "JpPics/P{0-4}>wheelGetJpPagePics", "cashFlyTime=3", "cashGrowTime=1", "cashBaseObjs/C{0-6}:CashButton_55~OnAutoClick!CashAutoClick",
                // the full collection's multiplier page: three closed picks (each a click) and their opened faces, each with its text
                "cashMultPage/Wait{0-2}!ClickCashMult>cashMultWaitOpenObjs", "cashMultPage/Wait{0-2}/Text:Text>cashMultWaitOpenTexts",
                "cashMultPage/Open{0-2}>cashMultOpenObjs", "cashMultPage/Open{0-2}/Text:Text>cashMultOpenTexts" },
            // machine 58's phoenix wheel (its WheelModule's wheel turns by a Rigidbody2D), the award under its child 2 (wheelMod),
            // the result page as its child 3 (after the fields' placeholders: AllJPText): a text per language, the spins won
            [58] = new[] { "wheelMod/wheelObj:Rigidbody2D", "wheelMod/Light", "wheelMod/GetAward", "AllJPText/Bg", "AllJPText/En", "AllJPText/Tw", "AllJPText/Ch", "AllJPText/Spins/S{0-3}" },
            [3] = new[] { "Bg/Bg:Image" },
            // machine 24's 12 coins (CoinButtons: left to right, top to bottom)
            [24] = new[] { "Coins/Coin{0-11}:PokeCoinButton!OnClickCoin>CoinButtons", "Coins/Coin{0-11}/Groups", "Coins/Coin{0-11}/Coin:Animator" },
            [40] = new[] { "Coins/Coin{0-11}:PokeCoinButton!OnClickCoin>CoinButtons", "Coins/Coin{0-11}/Groups", "Coins/Coin{0-11}/Coin:Animator" },
            // machine 28's 12 coins, as machine 24's
            [28] = new[] { "Coins/Coin{0-11}:PokeCoinButton!OnClickCoin>CoinButtons", "Coins/Coin{0-11}/Groups", "Coins/Coin{0-11}/Coin:Animator" },
            // machine 50's 12 coins, the panel's fade (the auto-open text's parent)
            [50] = new[] { ":CanvasGroup", "Coins/Coin{0-11}:PokeCoinButton!OnClickCoin>CoinButtons", "Coins/Coin{0-11}/Groups", "Coins/Coin{0-11}/Coin:Animator" },
            // machine 51's dice climb: the 8 levels' prizes and lights, the 8 climbing dice and the re-roll one, its start button
            [51] = new[] { "Levels/L{0-7}:Text>LEVEL8_TEXT", "Wins/W{0-7}>LEVEL8_WIN", "Dices/D{0-8}>DICE_CON", "CLICK_BTN!ClickStart" },
            [15] = new[]
            {
                "Wheels/W{1-3}:WheelBonusGame_15>Wheels", "Wheels/W{1-3}/WheelItem:WheelItem_15", "Wheels/W{1-3}/EffectWinning/Image03", "WheelContents/C{1-3}>WheelContents", "WheelAnis/A{1-3}:Animator>WheelAniS",
                "EffectChangeAni/Wheel01", "EffectChangeAni/Wheel02", "EffectChangeAni:Animator",
            },
            // machine 14's knight's wheel: its fade, the spin button (a turn starts on its click, else by itself), the 11 rates
            [14] = new[]
            {
                ":Animator", "BtnSpin!OnClickSpinButton", "BtnSpin/Text:Text", "Symbols/S{1-11}/Img:Image", "Symbols/S{1-11}/Light", "Symbols/S{1-11}/Upgrade1", "Symbols/S{1-11}/Upgrade2",
                "Symbols/S{1-11}/Zone", "Symbols/S{1-11}/Effect", "Symbols/S{1-11}/levellight", "Symbols/S{1-11}:Animator", "Symbols/S{1-11}:BonusSymbol_14>_symbolList",
            },
        };

        /// <summary>The parts of a bonus game's own page, a prefab named after its class that the machine's bonus panel makes
        /// (Bonus48/SlotBonusPoke_48), written as BonusParts rows.</summary>
        static readonly System.Collections.Generic.Dictionary<string, string[]> BonusPageParts = new System.Collections.Generic.Dictionary<string, string[]>
        {
            // machine 48's 12 coins (CoinButtons: left to right, top to bottom)
            ["SlotBonusPoke_48"] = new[] { "Coins/Coin{0-11}:PokeCoinButton!OnClickCoin>CoinButtons", "Coins/Coin{0-11}/Groups", "Coins/Coin{0-11}/Coin:Animator" },
            // machine 17's 20 hats (each poked by its own OnClick_PokeHat), the 3 multipliers, the poke count's caption
            ["BonusPoke_17"] = new[] { "Hats/Hat{1-20}:BonusPokeHat_17!.OnClick_PokeHat>HatContent", "Hats/Hat{1-20}/Btn/Groups", "OnObjs/On{0-2}:Animator>OnObjs", "DoublePokeContent:Text", "DoublePokeContent:Animator" },
            // machine 54's collect page (Slot/UI/SlotCollectPanel_1): a lock and an open look per page, 9 cells (each its parts
            // by field name, its token cost), its close button
            ["SlotCollectPanel_1"] = new[] { "Locks/L{0-3}>LockSymbol", "UnLocks/U{0-3}>UnLockSymbol", "Cells/C{0-8}!OnClickObjToken>Btns", "Cells/C{0-8}/Mask", "BtnClose!OnCanel" },
        };

        /// <summary>Per machine, the parts of its choice page (SlotChoicePage_N), written as BonusParts rows.</summary>
        static readonly System.Collections.Generic.Dictionary<int, string[]> ChoiceParts = new System.Collections.Generic.Dictionary<int, string[]>
        {
            [47] = new[] { "BTN{1-5}:Button>BTNS", "BTN{1-5}:CanvasGroup", "BtnAni{1-5}>BTN_CLICK_ANI_CON" },
            [48] = new[] { "BTN{1-3}:Button>BTNS" },
            // machine 50's five picks (each with its picture, dimmed and chosen looks) and the boards of the mystery pick
            [50] = new[] { ":CanvasGroup", "BTN{1-5}:Button>BTNS", "BTN{1-5}/0", "BTN{1-5}/1", "BTN{1-5}/2", "Ways/W{0-3}>Ways" },
            // machine 42's choice page (SlotChoicePage_42, its own class): two choices, each with its answers
            [42] = new[] { "Left:Button>BTNS", "Left/Image", "Right:Button>BTNS", "Right/Image", "LeftAns/{0-2}>leftAnsObjs", "RightAns/{0-2}>rightAnsObjs" },
            [51] = new[] { "BTN{1-6}:Button>BTNS", "BtnAni{1-6}>BTN_CLICK_ANI_CON", "Up{1-4}:Image>RND_UP_CON", "Down{1-4}:Image>RND_DOWN_CON" },
        };

        /// <summary>Hooks the Slot3D scene and the slot prefabs into the stand-in (after Scenes.Register).</summary>
        public static void Register()
        {
            if (registered) return;
            registered = true;
            Placeholder.PrefabCreated += OnPrefab;
            var previous = Player.SceneLoader;
            Player.SceneLoader = name =>
            {
                if (name == "Slot3D") BuildScene();
                else previous?.Invoke(name);
            };
        }

        /// <summary>The Slot3D scene: its camera and the canvas holding SlotController with its contents.</summary>
        public static SlotController BuildScene()
        {
            var controller = Scenes.Stage<SlotController>();
            var canvas = controller.gameObject;
            Placeholder.Fill(controller);
            controller.SlotFreeSpinRollerContent.SetActive(false);
            // the machines' own free-spin notices (SlotFreeSpinGetPanel_N, which their states find in SlotFreeSpinGetContent)
            foreach (var type in typeof(SlotController).Assembly.GetTypes().Where(t => t.Name.StartsWith("SlotFreeSpinGetPanel_") && typeof(MonoBehaviour).IsAssignableFrom(t)))
            {
                var panel = Child(controller.SlotFreeSpinGetContent, type.Name);
                Placeholder.Fill((MonoBehaviour)panel.AddComponent(type));
                panel.SetActive(false);
            }
            canvas.SetActive(true);
            return controller;
        }

        static void OnPrefab(string path, GameObject template)
        {
            string name = template.name;
            // a customize game's own panel (CustomizeState_N's Roller_N, not a roller: the poke game 1001) is built as a bonus game panel
            if (path.StartsWith("Slot/UI/Main/SlotRoller_") && Placeholder.FindBehaviourType("Roller_" + Id(name)) is Type own && !typeof(BaseRoller).IsAssignableFrom(own)) BonusGame(template, name, Id(name));
            else if (path.StartsWith("Slot/UI/Main/SlotRoller_")) Roller(template, Id(name), "Roller_");
            else if (path.StartsWith("Slot/UI/FreeSpin/SlotFreeSpinRoller_")) Roller(template, Id(name), "FreeSpinRoller_");
            else if (path.StartsWith("Slot/UI/BonusGame/") && name.StartsWith("JpRoller_")) Roller(template, Id(name), "JpRoller_");
            else if (path.StartsWith("Slot/UI/BonusGame/") && name.StartsWith("ReSpinRoller_")) Roller(template, Id(name), "ReSpinRoller_");
            else if (path.StartsWith("Slot/UI/BonusGame/") && name.Contains("BGRoller_")) Roller(template, Id(name), !name.StartsWith("FreeSpin") ? "BGRoller_" : Placeholder.FindBehaviourType("FresSpinBGRoller_" + Id(name)) != null ? "FresSpinBGRoller_" : "FreeSpinBGRoller_");
            else if (path.StartsWith("Slot/UI/BonusGame/") && typeof(BaseRoller).IsAssignableFrom(Placeholder.FindBehaviourType(name) ?? typeof(object)))
                Roller(template, Id(name), name.Substring(0, name.LastIndexOf('_') + 1));
            else if (path.StartsWith("Slot/UI/BonusGame/") || path.StartsWith("Slot/UI/SlotCollectPanel_")) BonusGame(template, name, Id(name));
            else if (path.StartsWith("Slot/UI/Reel/McReelType_") || path.StartsWith("Slot/UI/Reel/ReelByRoller_") || path.StartsWith("Slot/UI/Reel/ReelByReSpinRoller_")) Fill<ReelBase>(template);
            else if (path.StartsWith("Slot/UI/Reel/CollectMcReelType_")) Fill<CollectReelBase>(template);
            else if (path.StartsWith("Slot/UI/Symbol/McSymbolHasTokenType_")) Symbol(template, "SymbolHasTokenType" + Id(name));
            else if (path.StartsWith("Slot/UI/Symbol/McSymbolType_")) Symbol(template, "SymbolType" + Id(name));
            else if (path.StartsWith("prefabs/Slot/BundleSource/")) BundleSource(template, Id(name));
            else if (path.StartsWith("Slot/UI/BottomUI/SlotBottomUI_Main")) BottomMain(template);
            else if (path.StartsWith("Slot/UI/BottomUI/SlotBottomUI_FreeSpin")) BottomFreeSpin(template);
            else if (path.StartsWith("Slot/UI/BigWin/SlotBigWinPanel")) BigWin(template);
            else if (path.StartsWith("Slot/UI/BigWin/BigWinButton")) BigWinButton(template);
            else if (path == "prefabs/UI/GMPanel") GM(template);
            else if (path == "prefabs/UI/SlotBetSelect/SlotBetSelectPanel") BetSelect(template);
            else if (path.StartsWith("prefabs/UI/SlotBetSelect/MachineType/MType")) MachineType(template);
            else if (path.StartsWith("prefabs/UI/SlotBetSelect/BetType/BetType_")) BetType(template, Id(name));
        }

        /// <summary>A machine's roller: Roller_N (FreeSpinRoller_N for free spins when the machine has one) with its UI setting
        /// objects, the JP texts and the parts of its RollerParts row.</summary>
        static void Roller(GameObject root, int id, string kind)
        {
            Panel(root);
            var type = Placeholder.FindBehaviourType(kind + id) ?? Placeholder.FindBehaviourType("Roller_" + id);
            if (type == null) return;
            if (RollerChildren.TryGetValue(id, out var children)) foreach (var child in children.SelectMany(Range)) Part(root, child);
            // a roller prefab named after its class (Bonus16/ReSpinRoller_16) already carries it
            var roller = (BaseRoller)(root.GetComponent(type) ?? root.AddComponent(type));
            Placeholder.Fill(roller);
            if (RollerParts.TryGetValue(id, out var parts))
                foreach (var part in parts.SelectMany(Range))
                {
                    var split = part.Split('>');
                    var click = split[0].Split('!');
                    var obj = Part(root, click[0]);
                    if (click.Length > 1) Click(obj, roller, click[1]);
                    if (split.Length > 1) AddTo(roller, split[1], obj);
                }
            if (SpinsUp.TryGetValue(id, out var ups)) foreach (var up in ups) SpinUp(roller, up);
            Reels(roller, id, kind == "ReSpinRoller_" ? 9004 : kind == "JpRoller_" ? 9005 : kind == "Roller_" ? 9006 : kind == "FreeSpinRoller_" ? 9007 : 9002);
            if (RollerArrays.TryGetValue(id, out var arrays)) foreach (var array in arrays) RollerArray(roller, array);
            // the roller's own speed arrays (e.g. a JP roller's second ShowAnsSpeeds / StopSpeeds) as its spin setting's
            if (roller is RollerType1 type1)
                foreach (var field in roller.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.FieldType == typeof(RunSpeedSetting[])))
                    if (((RunSpeedSetting[])field.GetValue(roller)).Length == 0 && typeof(Type1SpinSetting).GetField(field.Name) is FieldInfo same)
                        field.SetValue(roller, same.GetValue(type1.SpinSettingParam));
            roller.UISettingParam.LineMoneyObj.SetActive(false);
            roller.UISettingParam.RollerMask.SetActive(false);
            for (int i = 1; i <= 5; i++) Child(roller.AllJPText, "Jp" + i).AddComponent<Text>();
        }

        /// <summary>
        /// A board of other than 5 reels (#slot_NNN#fixed 9002; a re-spin roller's: 9004; a JP roller's: 9005; a main / free spin
        /// roller's own when the client shows other than the server's board: 9006 / 9007): each spin setting of the roller holds
        /// one order for each of its reels (those its prefab gives, more made after them).
        /// </summary>
        static void Reels(BaseRoller roller, int id, int row)
        {
            var table = Engine.TableV3.TableManager.GetTable("#slot_" + id.ToString("D3") + "#fixed");
            if (table != null && !table.ContainsRow(row)) row = 9002;
            if (!(roller is RollerType1) || table == null || !table.ContainsRow(row)) return;
            int reels = (int)Common.Settings.CSSettingsV3.SlotFixedBvalue(id, row);
            foreach (var field in roller.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!(field.GetValue(roller) is Type1SpinSetting setting)) continue;
                setting.StartReel = Orders(setting.StartReel, reels, 0.1f);
                setting.StopReel = Orders(setting.StopReel, reels, 0.25f);
            }
        }

        /// <summary>The roller's spin setting of that name turning the reels up: every speed of it moving the other way.</summary>
        static void SpinUp(BaseRoller roller, string name)
        {
            var setting = roller.GetType().GetField(name)?.GetValue(roller) as Type1SpinSetting;
            if (setting == null) return;
            foreach (var speeds in new[] { setting.StartSpeeds, setting.ReadyHandSpeeds, setting.ShowAnsSpeeds, setting.ReadyHandShowAnsSpeeds, setting.StopSpeeds, setting.ClickStopSpeeds, setting.ReadyHandStopSpeeds })
                foreach (var speed in speeds) speed.Proportion = -speed.Proportion;
        }

        static ReelRunSetting[] Orders(ReelRunSetting[] orders, int reels, float delay) =>
            Enumerable.Range(1, reels).Select(i => orders?.FirstOrDefault(r => r.Order == i) ?? new ReelRunSetting { Order = i, DelayTime = i == 1 ? 0f : delay }).ToArray();

        /// <summary>SlotBonusGamePanel_N: SlotBonusGame_N with the parts of its BonusParts row; SlotChoicePage_N: the machine's
        /// choice page (SlotChoicePage_N, or ChoicePage_N where no class of the prefab's name is written) with its ChoiceParts row.</summary>
        static void BonusGame(GameObject root, string name, int id)
        {
            bool choice = name.StartsWith("SlotChoicePage_");
            bool page = BonusPageParts.TryGetValue(name, out var parts);
            // the panel's game: SlotBonusGame_N, or a machine's BonusRoller_N that is one (machine 55), or a customize game's
            // Roller_N (1001); a page: its own class
            var type = page ? Placeholder.FindBehaviourType(name) : choice ? Placeholder.FindBehaviourType(name) ?? Placeholder.FindBehaviourType("ChoicePage_" + id)
                : Placeholder.FindBehaviourType("SlotBonusGame_" + id) ?? Placeholder.FindBehaviourType("BonusRoller_" + id) ?? Placeholder.FindBehaviourType("Roller_" + id);
            if (type == null || !typeof(BaseSlotBonusGame).IsAssignableFrom(type) && type.Name.StartsWith("BonusRoller_")) return;
            Panel(root);
            // a prefab named after its class (Bonus10/SlotBonusGame_10) already carries it
            var game = root.GetComponent(type);
            if (game == null) Placeholder.Fill(game = root.AddComponent(type));
            if (!page && !(choice ? ChoiceParts : BonusParts).TryGetValue(id, out parts)) return;
            foreach (var row in parts)
            {
                var range = System.Text.RegularExpressions.Regex.Match(row, @"\{(\d+)-(\d+)\}");
                int from = range.Success ? int.Parse(range.Groups[1].Value) : 0, to = range.Success ? int.Parse(range.Groups[2].Value) : 0;
                for (int i = from; i <= to; i++)
                {
                    var split = (range.Success ? row.Replace(range.Value, i.ToString()) : row).Split('>');
                    // "field=value": a number field of the panel set in its inspector
                    if (!split[0].Contains(':') && split[0].Split('=') is var set && set.Length == 2)
                    {
                        SetField(game, set[0], Convert.ChangeType(set[1], type.GetField(set[0]).FieldType, System.Globalization.CultureInfo.InvariantCulture));
                        continue;
                    }
                    var click = split[0].Split('!');
                    // "path:Component~Event!Method": the component's UnityEvent calls the panel's Method with the component
                    var wired = click[0].Split('~');
                    var obj = Part(root, wired[0]);
                    if (wired.Length > 1) obj.AddComponent<EventCall>().Set((MonoBehaviour)game, wired[0].Split(':')[1], wired[1], click[1]);
                    // "path:Component!.Method": the part's own component's Method
                    else if (click.Length > 1 && click[1].StartsWith(".")) Click(obj, (MonoBehaviour)obj.GetComponent(Placeholder.FindBehaviourType(click[0].Split(':')[1])), click[1].Substring(1));
                    else if (click.Length > 1) Click(obj, (MonoBehaviour)game, click[1], range.Success ? i : null);
                    if (split.Length < 2) continue;
                    var field = type.GetField(split[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    var itemType = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType.GetGenericArguments()[0];
                    object item = itemType == typeof(GameObject) ? obj : typeof(Component).IsAssignableFrom(itemType) ? obj.GetComponent(itemType) : Fields(obj, itemType);
                    var list = (System.Collections.IList)field.GetValue(game);
                    if (!field.FieldType.IsArray) { list.Add(item); continue; }
                    // an array field: one longer, the item last
                    var longer = Array.CreateInstance(itemType, list.Count + 1);
                    ((Array)list).CopyTo(longer, 0);
                    longer.SetValue(item, list.Count);
                    field.SetValue(game, longer);
                }
            }
        }

        /// <summary>An inspector item of a plain class (SlotCollectPanel_1.BtnToken): each field the object's own component of
        /// its type (a button), else a child named after it.</summary>
        static object Fields(GameObject obj, Type type)
        {
            var item = Activator.CreateInstance(type);
            foreach (var f in type.GetFields())
                f.SetValue(item, f.FieldType == typeof(GameObject) ? Part(obj, f.Name) : (object)obj.GetComponent(f.FieldType) ?? Part(obj, f.Name + ":" + f.FieldType.Name).GetComponent(f.FieldType));
            return item;
        }

        /// <summary>McSymbolType_N (McSymbolHasTokenType_N): SymbolType1 (the game's SymbolTypeN, SymbolHasTokenTypeN where it has one) with its layers; the middle layer shows the symbol's sprite.</summary>
        static void Symbol(GameObject root, string name)
        {
            var own = typeof(SymbolType1).Assembly.GetType(name);
            var symbol = own != null && typeof(SymbolType1).IsAssignableFrom(own) ? (SymbolType1)(root.GetComponent(own) ?? root.AddComponent(own)) : Fill<SymbolType1>(root);
            Placeholder.Fill(symbol);
            symbol.Mg.AddComponent<Image>();
            // the effect layer is held hidden until an effect plays in it (SymbolType2's own Awake does not hide it, as SymbolType1's does)
            symbol.Ani.SetActive(false);
            // the layers the machine's own symbol class adds (e.g. SymbolType55.coinObj) show a sprite too
            foreach (var field in symbol.GetType().GetFields().Where(f => f.DeclaringType != typeof(SymbolType1) && f.FieldType == typeof(GameObject)))
                if (field.GetValue(symbol) is GameObject layer && layer.GetComponent<Image>() == null) layer.AddComponent<Image>();
        }

        /// <summary>
        /// SlotBundleSource_N: SourceSlotEffect (effects by SlotController.AniType number), SourceMainSymbol (SlotSymbolSource:
        /// a sprite and an effect object per symbol id), SourceMainLine (a line object per line id).
        /// </summary>
        static void BundleSource(GameObject root, int id)
        {
            // symbol art by symbol id, one per row of the machine's #slot_NNN#symbol table
            var table = Common.Settings.CSSettingsV3.SlotSymbolTable(id);
            int count = 0;
            while (table != null && table.ContainsRow(count + 1)) count++;
            if (count == 0) return;

            var effects = Child(root, "SourceSlotEffect");
            if (FreeSpinRollersInScene.Contains(id)) effects.AddComponent<FreeSpinRollerInScene>().Id = id;
            EffectParts.TryGetValue(id, out var parts);
            int last = Math.Max((int)SlotController.AniType.ReSpinLoopAni, parts?.Max(p => int.Parse(p.Split('/')[0])) ?? 0);
            EffectsOfParts.TryGetValue(id, out var ofParts);
            for (int number = 1; number <= last; number++)
            {
                var effect = Child(effects, number.ToString());
                if (ofParts != null && ofParts.Contains(number)) continue;
                // each effect: its animation "0" (the background one showing the free spin picture), then the ready-hand lights by reel
                var ani = Child(effect, "0");
                if (number == (int)SlotController.AniType.BgEffect) Child(Child(ani, "Bg"), "back01").AddComponent<RawImage>();
                for (int reel = 1; reel <= 5; reel++) Child(effect, "Column" + reel);
            }
            foreach (var part in (parts ?? new string[0]).SelectMany(Range)) Part(effects, part.TrimStart('+'));
            // a prefab holds each effect's animations hidden (the code shows them), but for the parts marked "+" (shown as copied)
            var shown = (parts ?? new string[0]).Where(p => p.StartsWith("+")).Select(p => string.Join("/", p.Substring(1).Split(':')[0].Split('/').Take(2))).ToList();
            foreach (Transform effect in effects.transform)
                foreach (Transform ani in effect) ani.gameObject.SetActive(shown.Contains(effect.name + "/" + ani.name));

            var symbols = Child(root, "SourceMainSymbol");
            var source = symbols.AddComponent<SlotSymbolSource>();
            source.Symbols = new Sprite[count];
            source.SymbolEffects = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                source.Symbols[i] = (Sprite)Placeholder.Asset(typeof(Sprite), "Symbol" + (i + 1));
                var effect = Child(symbols, "SymbolEffect" + (i + 1));
                // its animations by effect type (1: win, 2: feature, 0 and 3~5: machines' own, e.g. a wild's multiplier)
                foreach (var type in new[] { "1", "2", "0", "3", "4", "5" }) Child(effect, type).AddComponent<Animator>();
                source.SymbolEffects[i] = effect;
            }

            if (SymbolParts.TryGetValue(id, out var symbolParts))
                foreach (var part in symbolParts) Part(symbols, part);
            // a machine with its own free spin symbols (its Setting's FreeSpinSymbolID, machine 28): the same art under SourceFreeSpinSymbol
            if (typeof(BaseSlotSetting).Assembly.GetType("Setting" + id)?.GetProperty("FreeSpinSymbolID", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null)
                UnityEngine.Object.Instantiate(symbols, root.transform).name = "SourceFreeSpinSymbol";

            if (SourceParts.TryGetValue(id, out var sourceParts))
                foreach (var part in sourceParts.SelectMany(Range)) Part(root, part);

            var lines = Child(root, "SourceMainLine");
            for (int line = 1; line <= LineCount; line++) Child(lines, line.ToString()).SetActive(false);
        }

        /// <summary>SlotBottomUI_Main_N: its buttons wired, the auto panel's counts and buttons, the re-spin info in its own group.</summary>
        static void BottomMain(GameObject root)
        {
            var ui = root.GetComponent<SlotBottomUI_Main>();
            if (ui == null) return;
            Panel(root);
            var reSpinInfo = Child(root, "ReSpinInfo");
            ui.UIReSpin.transform.SetParent(reSpinInfo.transform, false);
            ui.UIReSpinMaxRound.text = "0";

            Simple(ui.UISpinButton, ui, "OnClickSpin");
            Simple(ui.UIAutoButtons, ui, "OnClickAutoButtons");
            Click(ui.UIAutoButtonsRed, ui, "OnClickAutoButtons");
            Click(ui.UIStopButton, ui, "OnClickStop");
            Click(ui.UIGMButton, ui, "OnClickGM");
            Click(ui.UIDailyMissionGift, ui, "OnClickDailyMission").gameObject.AddComponent<Animator>();
            Click(ui.AutoPanelMask, ui, "OnClickAutoButtonsBack");
            Call(ui.BtnUpBet.gameObject, ui, "OnClickUpBet");
            Call(ui.BtnDownBet.gameObject, ui, "OnClickDownBet");
            Call(ui.TipBtnUpBet.gameObject, ui, "OnClickUpBet");
            Call(ui.TipBtnDownBet.gameObject, ui, "OnClickDownBet");

            var num = Child(ui.UIAutoPanel, "Num");
            for (int i = 1; i <= 5; i++)
            {
                Child(num, "Num" + i).AddComponent<Text>();
                Click(Child(ui.UIAutoPanel, "BtnAuto" + i), ui, "OnClickAutoSpin", i);
            }
            Click(Child(ui.UIAutoPanel, "BtnTurbo"), ui, "OnClickTurboSpin");
        }

        static void BottomFreeSpin(GameObject root)
        {
            var ui = root.GetComponent<SlotBottomUI_FreeSpin>();
            if (ui == null) return;
            Panel(root);
            ui.UIReSpinMaxRound.text = "0";
        }

        /// <summary>SlotBigWinPanel_N: its canvases, a window and a coin effect per big win level, the buttons' place.</summary>
        static void BigWin(GameObject root)
        {
            var ui = root.GetComponent<SlotBigWinPanel>();
            if (ui == null) return;
            Panel(root);
            SetField(ui, "_canvas", new[] { root.GetComponent<Canvas>() });
            SetField(ui, "_graphicRaycaster", new[] { root.GetComponent<GraphicRaycaster>() });
            ui.SlotBigWin = new GameObject[5];
            ui.CoinAniContent = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                (ui.SlotBigWin[i] = Child(root, "BigWin" + (i + 1))).SetActive(false);
                (ui.CoinAniContent[i] = Child(root, "Coin" + (i + 1))).SetActive(false);
            }
        }

        /// <summary>BigWinButton: skip / ok / share buttons named as SlotBigWinPanel's click event reads them.</summary>
        static void BigWinButton(GameObject root)
        {
            var ui = root.AddComponent<UISlotBigWinBtn>();
            ui.skipBtn = Simple(Child(root, "Button_skip"), ui, "clickSkipBtn");
            ui.okBtn = Simple(Child(root, "Button_ok"), ui, "clickOkBtn");
            ui.shareBtn = Simple(Child(root, "Button_share"), ui, "clickShareBtn");
            Placeholder.Fill(ui);
        }

        static void GM(GameObject root)
        {
            var ui = root.GetComponent<GMPanel>();
            if (ui == null) return;
            Panel(root);
            Click(Child(root, "BtnSpin"), ui, "OnClick_SendSpin");
            Click(Child(root, "BtnAuto"), ui, "OnClick_SendAuto");
            Click(Child(root, "BtnTurbo"), ui, "OnClick_SendTurbo");
            Click(Child(root, "BtnRoulette"), ui, "OnClick_RouletteSend");
            Click(Child(root, "BtnCard"), ui, "OnClick_CardSend");
            Click(Child(root, "BtnDice"), ui, "OnClick_DiceSend", 0);
            Click(Child(root, "BtnCancel"), ui, "OnClick_Cancel");
        }

        static void BetSelect(GameObject root)
        {
            var ui = root.GetComponent<SlotBetSelectPanel>();
            if (ui == null) return;
            Panel(root);
            Click(Child(root, "BtnCancel"), ui, "OnClick_Cancel");
            Click(Child(root, "BtnPre"), ui, "OnClick_PreSlot");
            Click(Child(root, "BtnNext"), ui, "OnClick_NextSlot");
        }

        /// <summary>MTypeN: the machine picture of the bet select panel (MachineType_N).</summary>
        static void MachineType(GameObject root)
        {
            var digits = root.name.Substring("MType".Length).Split('_')[0];
            var type = Placeholder.FindBehaviourType("MachineType_" + digits);
            if (type == null) return;
            var c = root.AddComponent(type);
            Placeholder.Fill(c);
            var m1 = c as MachineType_1;
            if (m1 == null) return;
            // one JP, or three JPs (the first one's text, then the other two with their pictures)
            m1.JPObj = new[] { Child(root, "JP1"), Child(root, "JP3") };
            m1.JpTx = new Text[3];
            for (int i = 0; i < 3; i++) m1.JpTx[i] = Child(m1.JPObj[i == 0 ? 0 : 1], "JpTx" + (i + 1)).AddComponent<Text>();
            m1.JpSource = new[] { Child(m1.JPObj[1], "JpSource1").AddComponent<Image>(), Child(m1.JPObj[1], "JpSource2").AddComponent<Image>() };
            m1.JpImg = new Sprite[5];
            for (int i = 0; i < 5; i++) m1.JpImg[i] = (Sprite)Placeholder.Asset(typeof(Sprite), "JP" + (i + 1));
        }

        /// <summary>BetType_N: four bet buttons (each with Groups/Text) and their locks.</summary>
        static void BetType(GameObject root, int id)
        {
            var type = Placeholder.FindBehaviourType("SlotBetBtnType_" + id);
            if (type == null) return;
            var ui = (SlotBetBtnTypeBase)root.AddComponent(type);
            Placeholder.Fill(ui);
            ui.BetBtn = new SimpleButton[4];
            ui.Lock = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                ui.BetBtn[i] = Simple(Child(root, "BtnBet" + (i + 1)), ui, "OnClick_SlotBetSelect", i + 1);
                (ui.Lock[i] = Child(root, "Lock" + (i + 1))).SetActive(false);
            }
        }

        #region helpers

        /// <summary>A path of children under root ("a/b/c:Component"), made where missing; the last one gets the component.</summary>
        static GameObject Part(GameObject root, string part)
        {
            var split = part.Split(':');
            var obj = root;
            foreach (var name in split[0].Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                obj = obj.transform.Find(name) != null ? obj.transform.Find(name).gameObject : Child(obj, name);
            // an Animator's transitions: "Animator(parameter=state,...)"
            var transitions = split.Length > 1 && split[1].StartsWith("Animator(") ? split[1].Substring(9).TrimEnd(')').Split(',', '=') : null;
            if (transitions != null) split[1] = "Animator";
            // "Component[n]": its sprite and object array fields hold n blank items (e.g. machine 16's bonus symbols)
            var items = split.Length > 1 ? System.Text.RegularExpressions.Regex.Match(split[1], @"\[(\d+)\]$") : System.Text.RegularExpressions.Match.Empty;
            if (items.Success) split[1] = split[1].Substring(0, items.Index);
            if (split.Length > 1) Placeholder.Fill(obj.AddComponent(Placeholder.FindBehaviourType(split[1]) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + split[1]) ?? typeof(Image).Assembly.GetType("UnityEngine.UI." + split[1])));
            if (items.Success) Items(obj.GetComponent(Placeholder.FindBehaviourType(split[1])), int.Parse(items.Groups[1].Value));
            // "Animator(clips=N)": its controller holds N clips (the game reads them by number)
            if (transitions != null && transitions[0] == "clips")
                obj.GetComponent<Animator>().runtimeAnimatorController.animationClips = Enumerable.Range(0, int.Parse(transitions[1])).Select(i => new AnimationClip()).ToArray();
            else if (transitions != null) obj.GetComponent<Animator>().Transitions = transitions;
            return obj;
        }

        /// <summary>Fills a component's sprite and object array fields with count blank items (objects as its children, named by number from 1).</summary>
        static void Items(Component c, int count)
        {
            foreach (var field in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.FieldType == typeof(Sprite[]))
                    field.SetValue(c, Enumerable.Range(1, count).Select(i => (Sprite)Placeholder.Asset(typeof(Sprite), field.Name + i)).ToArray());
                else if (field.FieldType == typeof(GameObject[]))
                    field.SetValue(c, Enumerable.Range(1, count).Select(i => Child(c.gameObject, i.ToString())).ToArray());
            }
        }

        /// <summary>A roller's array field ("field:count"): that many children named field0.., each with the element type.</summary>
        static void RollerArray(BaseRoller roller, string array)
        {
            var split = array.Split(':');
            var field = roller.GetType().GetField(split[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field == null) return;
            var type = field.FieldType.GetElementType();
            var items = System.Array.CreateInstance(type, int.Parse(split[1]));
            for (int i = 0; i < items.Length; i++)
            {
                var obj = roller.transform.Find(split[0] + i)?.gameObject ?? Child(roller.gameObject, split[0] + i);
                items.SetValue(type == typeof(GameObject) ? obj : type == typeof(Transform) ? obj.transform : typeof(Component).IsAssignableFrom(type) ? obj.AddComponent(type) : Activator.CreateInstance(type), i);
            }
            if (split.Length > 2) foreach (var text in (object[])items) ((Text)text).text = split[2];
            field.SetValue(roller, items);
        }

        /// <summary>Adds obj to the array field of that name on target (a field of one object: sets it to obj's component of its type).</summary>
        static void AddTo(object target, string name, GameObject obj)
        {
            var field = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (!field.FieldType.IsArray)
            {
                field.SetValue(target, field.FieldType == typeof(GameObject) ? obj : obj.GetComponent(field.FieldType));
                return;
            }
            var old = (Array)field.GetValue(target) ?? Array.CreateInstance(field.FieldType.GetElementType(), 0);
            var grown = Array.CreateInstance(field.FieldType.GetElementType(), old.Length + 1);
            Array.Copy(old, grown, old.Length);
            grown.SetValue(field.FieldType.GetElementType() == typeof(GameObject) ? obj : obj.GetComponent(field.FieldType.GetElementType()), old.Length);
            field.SetValue(target, grown);
        }

        /// <summary>A part row with "{a-b}" in it: one row for each number from a to b.</summary>
        static System.Collections.Generic.IEnumerable<string> Range(string row)
        {
            var range = System.Text.RegularExpressions.Regex.Match(row, @"\{(\d+)-(\d+)\}");
            if (!range.Success) return new[] { row };
            return Enumerable.Range(int.Parse(range.Groups[1].Value), int.Parse(range.Groups[2].Value) - int.Parse(range.Groups[1].Value) + 1)
                .Select(i => row.Replace(range.Value, i.ToString()));
        }

        static int Id(string name)
        {
            int i = name.LastIndexOf('_');
            return i >= 0 && int.TryParse(name.Substring(i + 1), out int id) ? id : 0;
        }

        /// <summary>A UIPanel prefab holds a Canvas and a GraphicRaycaster.</summary>
        static void Panel(GameObject root)
        {
            if (root.GetComponent<Canvas>() == null) root.AddComponent<Canvas>();
            if (root.GetComponent<GraphicRaycaster>() == null) root.AddComponent<GraphicRaycaster>();
        }

        static T Fill<T>(GameObject root) where T : Component
        {
            var c = root.GetComponent<T>() ?? root.AddComponent<T>();
            Placeholder.Fill(c);
            return c;
        }

        static GameObject Child(GameObject parent, string name)
        {
            var obj = new GameObject(name);
            obj.transform.SetParent(parent.transform, false);
            return obj;
        }

        /// <summary>A Button on obj calling target.method(arg) when clicked.</summary>
        internal static Button Click(GameObject obj, MonoBehaviour target, string method, int? arg = null)
        {
            if (obj.GetComponent<Image>() == null) obj.AddComponent<Image>();
            var button = obj.GetComponent<Button>() ?? obj.AddComponent<Button>();
            Call(obj, target, method, arg);
            return button;
        }

        /// <summary>A SimpleButton (it needs its Groups child) on obj calling target.method(arg).</summary>
        static SimpleButton Simple(GameObject obj, MonoBehaviour target, string method, int? arg = null)
        {
            var groups = obj.transform.Find("Groups") != null ? obj.transform.Find("Groups").gameObject : Child(obj, "Groups");
            if (groups.transform.Find("Text") == null) Child(groups, "Text").AddComponent<Text>();
            if (obj.GetComponent<Image>() == null) obj.AddComponent<Image>();
            var button = obj.GetComponent<SimpleButton>();
            if (button == null)
            {
                button = obj.AddComponent<SimpleButton>();
                Placeholder.Fill(button);
            }
            Call(obj, target, method, arg);
            return button;
        }

        static void Call(GameObject obj, MonoBehaviour target, string method, int? arg = null)
        {
            var call = obj.AddComponent<PersistentCall>();
            call.Target = target;
            call.Method = method;
            call.HasArg = arg.HasValue;
            call.Arg = arg ?? 0;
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
    /// A call wired in a prefab's inspector (Button.onClick → target's method with an optional int argument); Instantiate
    /// keeps Target pointing into the copy, and the copy adds the listener when it wakes.
    /// </summary>
    public class PersistentCall : MonoBehaviour
    {
        public MonoBehaviour Target;
        public string Method;
        public bool HasArg;
        public int Arg;

        void Awake()
        {
            var button = GetComponent<Button>();
            if (button != null) button.onClick.AddListener(Invoke);
        }

        void Invoke()
        {
            if (Target == null) return;
            var method = Target.GetType().GetMethod(Method, HasArg ? new[] { typeof(int) } : Type.EmptyTypes);
            if (method == null) { Debug.LogWarning("PersistentCall: no " + Target.GetType().Name + "." + Method); return; }
            try
            {
                method.Invoke(Target, HasArg ? new object[] { Arg } : null);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    /// <summary>
    /// A component's UnityEvent wired in a prefab's inspector to target's method taking the component (machine 55's notes:
    /// CashButton_55.OnAutoClick → BonusRoller_55.CashAutoClick(button)); each copy wires its own when it wakes.
    /// </summary>
    public class EventCall : MonoBehaviour
    {
        public MonoBehaviour Target;
        public string Component, Event, Method;

        public void Set(MonoBehaviour target, string component, string eventName, string method)
        {
            Target = target;
            Component = component;
            Event = eventName;
            Method = method;
        }

        void Awake()
        {
            var source = GetComponent(Placeholder.FindBehaviourType(Component));
            var field = source.GetType().GetField(Event);
            var fresh = (UnityEngine.Events.UnityEventBase)Activator.CreateInstance(field.FieldType);
            field.SetValue(source, fresh);
            var method = Target.GetType().GetMethod(Method);
            ((UnityEngine.Events.UnityEvent)fresh).AddListener(() => method.Invoke(Target, new object[] { source }));
        }
    }

    /// <summary>On the effects of a machine of FreeSpinRollersInScene (made before its rollers): puts the machine's free spin
    /// roller in the scene's SlotFreeSpinRollerContent, as the machine's scene holds it.</summary>
    public class FreeSpinRollerInScene : MonoBehaviour
    {
        public int Id;

        void Awake()
        {
            var content = SlotController.Instance.SlotFreeSpinRollerContent.transform;
            if (content.childCount > 0 && content.GetChild(0).GetComponent<BaseRoller>() != null) return;
            var free = UnityEngine.Object.Instantiate((GameObject)Resources.Load("Slot/UI/FreeSpin/SlotFreeSpinRoller_" + Id));
            free.transform.SetParent(content, false);
            free.transform.SetAsFirstSibling();
        }
    }
}
