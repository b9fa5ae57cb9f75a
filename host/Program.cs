// The start: plays Unity's part. It points the game at the server stand-in on this machine, sets up the
// first scene, runs the frame loop on a virtual clock, prints the log and reads typed commands.
using System;
using System.Linq;
using System.Text;
using Common.Data;
using Engine.GameDatas;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        const string Help = @"commands:
  tree [all] [path]       print the objects (active ones; 'all': inactive ones too) with their texts
  click <path>            click the object at path (e.g. Canvas/LoginBtnsObj/BtnGuest)
  type <path> <text>      type text into the input field at path
  choose <path> <index>   choose a dropdown entry by index or by its text
  drag <path> <dx> [dy]   drag the object at path by dx, dy (a finger's swipe: scroll a list, turn a page)
  wait <seconds>          let game time pass
  scroll <path> <item>    scroll the list at path to an item, as a drag would
  quit
a path with spaces goes in double quotes: click ""Canvas/List/item [0]""";

        public static void Main(string[] args)
        {
            if (args.Length > 0) Examples.Start(args[0]);
            else Start();
            Run(2f);
            Console.WriteLine(Help);
            string line;
            while (!Player.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (!Command(line.Trim())) break;
            }
        }

        /// <summary>Sets up what the first scene holds and starts the game on the server stand-in.</summary>
        public static LoginController Start(ServerType serverType = ServerType.Local)
        {
            Scenes.ServerType = serverType;
            Scenes.Register();
            return Scenes.BuildLogin();
        }

        /// <summary>Runs one typed command, then lets half a second of game time pass. False on quit.</summary>
        public static bool Command(string line)
        {
            string[] words = Words(line);
            if (words.Length == 0) return true;
            GameObject target = words.Length > 1 ? Find(words[1]) : null;
            switch (words[0])
            {
                case "quit": return false;
                case "tree":
                    bool all = words.Length > 1 && words[1] == "all";
                    string path = all ? (words.Length > 2 ? words[2] : null) : (words.Length > 1 ? words[1] : null);
                    GameObject from = path != null ? Find(path) : null;
                    if (path != null && from == null) Console.WriteLine("not found: " + path);
                    else Console.Write(Tree(from, all));
                    return true;
                case "wait": Run(float.Parse(words[1])); return true;
                case "drag":
                    var d = (words.Length > 2 ? words[2] : "0").Split(' ');
                    if (target == null) Report(false, line);
                    else UIInput.Swipe(target, new Vector2(float.Parse(d[0]), d.Length > 1 ? float.Parse(d[1]) : 0));
                    break;
                case "click": Report(target != null && UIInput.Click(target), line); break;
                case "type": Report(target != null && UIInput.Type(target, words.Length > 2 ? words[2] : ""), line); break;
                case "choose":
                    var dropdown = target != null ? target.GetComponent<Dropdown>() : null;
                    Report(dropdown != null && (int.TryParse(words[2], out int i) ? UIInput.Choose(dropdown, i) : UIInput.Choose(dropdown, words[2])), line);
                    break;
                case "scroll":
                    var list = target != null ? target.GetComponent<ScrollRectV2>() : null;
                    if (list != null) list.ScrollToItem(float.Parse(words[2]));
                    Report(list != null, line);
                    break;
                default: Console.WriteLine(Help); return true;
            }
            Run(0.5f);
            return true;
        }

        /// <summary>Runs frames for some seconds of game time, no faster than real time (the server answers in real time).</summary>
        public static void Run(float seconds)
        {
            const float dt = 1f / 30f;
            for (float t = 0; t < seconds && !Player.QuitRequested; t += dt)
            {
                Player.Frame(dt);
                System.Threading.Thread.Sleep((int)(dt * 1000));
            }
        }

        /// <summary>The command's words: a word in double quotes may hold spaces ("Canvas/List/item [0]").</summary>
        static string[] Words(string line)
        {
            var words = new System.Collections.Generic.List<string>();
            var m = System.Text.RegularExpressions.Regex.Matches(line, "\"([^\"]*)\"|(\\S+)");
            foreach (System.Text.RegularExpressions.Match w in m) words.Add(w.Groups[1].Success ? w.Groups[1].Value : w.Groups[2].Value);
            if (words.Count > 3) words[2] = string.Join(" ", words.Skip(2));
            return words.Take(3).ToArray();
        }

        static void Report(bool ok, string line)
        {
            if (!ok) Console.WriteLine("not done: " + line);
        }

        /// <summary>The object at a path of names from a root object, inactive ones included.</summary>
        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            foreach (var root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
            {
                if (root.name != names[0]) continue;
                Transform t = root.transform;
                for (int i = 1; i < names.Length && t != null; i++)
                {
                    Transform next = null;
                    for (int c = 0; c < t.childCount && next == null; c++)
                        if (t.GetChild(c).name == names[i]) next = t.GetChild(c);
                    t = next;
                }
                if (t != null) return t.gameObject;
            }
            return null;
        }

        /// <summary>The path of names from the root object, as Find takes it.</summary>
        public static string Path(GameObject obj)
        {
            string path = obj.name;
            for (Transform t = obj.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }

        /// <summary>The object tree with active states and what the UI shows.</summary>
        public static string Tree(GameObject from = null, bool all = false)
        {
            var sb = new StringBuilder();
            var roots = from != null ? new[] { from } : UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects();
            foreach (var root in roots) Tree(sb, root.transform, 0, all);
            return sb.ToString();
        }

        static void Tree(StringBuilder sb, Transform t, int depth, bool all)
        {
            if (!all && !t.gameObject.activeSelf) return;
            sb.Append(new string(' ', depth * 2)).Append(t.name);
            if (!t.gameObject.activeSelf) sb.Append(" [off]");
            var text = t.GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(text.text)) sb.Append(" \"").Append(text.text).Append('"');
            var image = t.GetComponent<Image>();
            if (image != null && image.sprite != null) sb.Append(" sprite=").Append(image.sprite.name);
            var raw = t.GetComponent<RawImage>();
            if (raw != null && raw.texture != null) sb.Append(" texture=").Append(raw.texture.name);
            var input = t.GetComponent<InputField>();
            if (input != null) sb.Append(" input=\"").Append(input.text).Append('"');
            var dropdown = t.GetComponent<Dropdown>();
            if (dropdown != null) sb.Append(" dropdown=[").Append(string.Join(", ", dropdown.options.Select(o => o.text))).Append("] value=").Append(dropdown.value);
            var button = t.GetComponent<Button>();
            if (button != null) sb.Append(button.interactable ? " (button)" : " (button, disabled)");
            sb.AppendLine();
            for (int i = 0; i < t.childCount; i++) Tree(sb, t.GetChild(i), depth + 1, all);
        }
    }
}
