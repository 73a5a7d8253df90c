// The start: does the engine's part for the game's scripts. It builds the Main scene in code, runs the
// frames on the engine stand-in and reads the user's commands, one a line, from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using TMPro;

public static class Player
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = new UTF8Encoding(false);
        Console.InputEncoding = new UTF8Encoding(false);
        Engine.Init();
        Engine.SceneBuilder = MainScene.Build;
        Engine.BeginLoad();
        MainScene.Build("Main");
        Engine.EndLoad();
        Engine.Frame();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (line == "quit") break;
            try { Run(line); }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) { Console.WriteLine("? " + e.Message); }
        }
        if (!Engine.QuitRequested) Engine.Quit();
        Console.Out.Flush();
        return 0;
    }

    /// <summary>
    /// Splits only at the first space, so `rest` keeps any spaces a path or value holds, as in
    /// "Main Camera".
    /// </summary>
    static void Run(string line)
    {
        var parts = line.Split(new[] { ' ' }, 2);
        string cmd = parts[0], rest = parts.Length > 1 ? parts[1] : "";
        switch (cmd)
        {
            case "wait":
                // Seconds become whole frames, rounded up: with a frame of 0.02 s, "wait 0.05"
                // gives 2.5, so 3 frames. Zero or a negative time runs none, and a quit request
                // stops the loop early. The 1 ms sleep hands the thread away on each frame.
                int frames = (int)Math.Ceiling(float.Parse(rest, CultureInfo.InvariantCulture) / Engine.FrameSeconds);
                for (int i = 0; i < frames && !Engine.QuitRequested; i++) { Engine.Frame(); System.Threading.Thread.Sleep(1); }
                return;
            // "wait" and "screen" return here, so they get neither the 50 ms pause below nor the
            // trailing frame.
            case "screen": Screen(); return;
        }
        // A person's hand takes a moment between actions: the game's background tasks (a word reload, say) get it.
        System.Threading.Thread.Sleep(50);
        switch (cmd)
        {
            // The key name is matched case-insensitively against KeyCode. An unknown name throws
            // ArgumentException, which Main prints as "? ...".
            case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
            case "switch": Input.PressButton("Oneswich"); break;
            case "mouse":
                // The two numbers must be separated by single spaces. A double space gives an
                // empty piece and a FormatException. Only one number gives an
                // IndexOutOfRangeException. Numbers past the second are ignored.
                var xy = rest.Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                Input.mousePosition = new Vector3(xy[0], xy[1], 0);
                break;
            // Uses Find rather than Reach, so the pointer can leave an object that is blocked now.
            case "leave": Pointer.Exit(Find(rest)); break;
            case "hover": case "click":
                var go = Reach(rest);
                // A blocked click does nothing beyond the "blocked" line that Reach printed, and
                // it runs no frame. A blocked hover still reports the pointer as over the object.
                if (go == null && cmd == "click") return;
                if (go == null) Pointer.Over(Find(rest)); else if (cmd == "hover") Pointer.Enter(go); else Pointer.Click(go);
                break;
            case "slide": case "choose": case "type":
                // "slide" and "choose" cut at the last space, so their path may hold spaces.
                // "type" cuts at the first space, so the typed text may hold spaces: "type A/Input
                // hi there" gives path "A/Input" and text "hi there". With no space the whole rest
                // is the path and the value is "", which makes "slide" or "choose" throw
                // FormatException.
                int cut = rest.LastIndexOf(' ');
                if (cmd == "type") cut = rest.IndexOf(' ');
                var target = Reach(cut < 0 ? rest : rest.Substring(0, cut));
                string value = cut < 0 ? "" : rest.Substring(cut + 1);
                if (target == null) return;
                // The target must carry the matching component. The value is parsed only after the
                // target is known to be reachable.
                if (cmd == "slide") target.GetComponent<Slider>().value = float.Parse(value, CultureInfo.InvariantCulture);
                else if (cmd == "choose") target.GetComponent<TMP_Dropdown>().value = int.Parse(value);
                else { var f = target.GetComponent<TMP_InputField>(); f.text = value; f.onEndEdit.Invoke(value); }
                // Raising onEndEdit after setting the text makes listeners see a finished edit, as
                // when a user confirms the field.
                break;
            default: Console.WriteLine("? unknown command: " + cmd); return;
        }
        // One frame after each action lets its effects run before the next command is read.
        Engine.Frame();
    }

    /// <summary>The object at the path; a name ending in #N is the Nth (from 0) child of that name.</summary>
    static GameObject Find(string path)
    {
        var parts = path.Split('/');
        // The first root with an exact name match starts the walk. Each later part narrows it to a
        // child.
        var t = Engine.Roots().FirstOrDefault(r => r.name == parts[0])?.transform;
        for (int i = 1; t != null && i < parts.Length; i++)
        {
            string name = parts[i];
            int hash = name.LastIndexOf('#'), nth;
            // "Item#2" gives name "Item" and index 2. A suffix that isn't a number, as in "A#b",
            // stays part of the name with index 0.
            if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out nth)) nth = 0; else name = name.Substring(0, hash);
            t = Child(t, name, nth);
        }
        // ArgumentException lets Main report a bad path as "? no object ..." and go on.
        if (t == null) throw new ArgumentException("no object " + path);
        return t.gameObject;
    }

    /// <summary>The Nth (from 0) child of that name, or null.</summary>
    public static Transform Child(Transform t, string name, int nth)
    {
        // `nth` counts down only on children with that name. So ("Row", 1) returns the second
        // "Row" and skips differently named children in between.
        for (int c = 0; c < t.childCount; c++) if (t.GetChild(c).name == name && nth-- == 0) return t.GetChild(c);
        return null;
    }

    /// <summary>The object at the path, if the pointer can reach it; else says why not.</summary>
    static GameObject Reach(string path)
    {
        var go = Find(path);
        // Pointer.Blocked gives null when the pointer can reach the object; otherwise it gives the
        // reason printed below.
        var why = Pointer.Blocked(go);
        if (why == null) return go;
        Console.WriteLine("blocked: " + path + " (" + why + ")");
        return null;
    }

    /// <summary>What a person would see: each active object under an enabled canvas that draws something.</summary>
    static void Screen()
    {
        foreach (var go in Engine.SceneObjects())
        {
            if (!go.activeInHierarchy || !UnderEnabledCanvas(go)) continue;
            var sb = new StringBuilder();
            // Only enabled Graphic components are listed. Newlines in text are written as \n, so
            // each object stays on one output line.
            foreach (var g in go.GetComponents<Graphic>().Where(g => g.enabled))
            {
                if (g is TMP_Text t) sb.Append(" \"" + t.text.Replace("\n", "\\n") + "\"");
                if (g is Text ut) sb.Append(" \"" + ut.text.Replace("\n", "\\n") + "\"");
                if (g is Image im)
                {
                    if (im.sprite != null) sb.Append(" sprite=" + im.sprite.name);
                    // The fill is shown only when below 1, with two decimals.
                    if (im.fillAmount < 1f) sb.Append(" fill=" + im.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
                }
                sb.Append(" " + Hex(g.color));
            }
            var p = go.transform.position;
            // Position and turn are added only when an enabled graphic already wrote something. A
            // slider or toggle with no graphic prints just its value or state.
            if (sb.Length > 0 && (p.x != 0 || p.y != 0)) sb.Append(string.Format(CultureInfo.InvariantCulture, " at ({0:0},{1:0})", p.x, p.y));
            // A turn under half a degree is treated as none. At 90 degrees the line gets " turned
            // 90".
            float turn = go.transform.localEulerAngles.z % 360;
            if (sb.Length > 0 && Math.Abs(turn) >= 0.5f) sb.Append(string.Format(CultureInfo.InvariantCulture, " turned {0:0}", turn));
            var s = go.GetComponent<Slider>();
            if (s != null) sb.Append(" value=" + s.value.ToString(CultureInfo.InvariantCulture));
            var tg = go.GetComponent<Toggle>();
            if (tg != null) sb.Append(tg.isOn ? " [on]" : " [off]");
            if (sb.Length > 0) Console.WriteLine(go.transform.Path + ":" + sb);
        }
        var cam = Camera.main;
        // The camera line comes after all objects, and only when there is a main camera.
        if (cam != null) Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "view: {0} at ({1:0.00},{2:0.00})", cam.name, cam.transform.position.x, cam.transform.position.y));
    }

    static bool UnderEnabledCanvas(GameObject go)
    {
        // True only when some Canvas sits on the object or an ancestor, and every such canvas,
        // with its world camera if one is set, is enabled.
        bool any = false;
        for (var t = go.transform; t != null; t = t.parent)
        {
            var c = t.gameObject.GetComponent<Canvas>();
            if (c != null) { if (!c.enabled || (c.worldCamera != null && !c.worldCamera.enabled)) return false; any = true; }
        }
        return any;
    }

    static string Hex(Color c)
    {
        // Each channel is clamped to 0..1, scaled to 0..255 and rounded, half to even: 0.5 gives
        // 127.5, which rounds to 128, written as 80. The order is RGBA.
        Func<float, int> b = v => (int)Math.Round(Mathf.Clamp01(v) * 255);
        return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", b(c.r), b(c.g), b(c.b), b(c.a));
    }
}
