// The game's start: builds GameScene as Unity loads it, runs frames and plays typed commands from
// standard input (see Commands) until `quit` or the end of input, which quits the game as well.
// Option: --data DIR, the saved-data folder (default ./save).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// Points the saved data at --data (default ./save), builds GameScene through EngineLoop and runs
// 0.2 seconds of frames. It then reads commands one per line, echoing each one and printing what
// Commands.Exec returns. This goes on until the game quits or input ends. Commands turns each verb
// into simulated input or a reflective call, then steps frames so the game reacts before the
// result is written. Errors the game logs in between are added below that result.
string data = "save";
// The bound i + 1 < args.Length ignores a trailing --data that has no value; if the option is
// given more than once, the last one wins.
for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--data") data = args[i + 1];
Application.persistentDataPath = Path.GetFullPath(data);
EngineLoop.RegisterScene("GameScene", GameScene.Build);
EngineLoop.LoadScene("GameScene");
EngineLoop.Run(0.2f);
string line;
// HasQuit is checked before ReadLine, so after a quit command no further line is read.
while (!EngineLoop.HasQuit && (line = Console.ReadLine()) != null)
{
    if (line.Trim() == "") continue;
    Console.WriteLine("> " + line.Trim());
    Console.WriteLine(Commands.Exec(line));
}
// Running out of input quits the game as well, unless a command has already done so.
if (!EngineLoop.HasQuit) Application.Quit();

/// <summary>
/// The player's commands on the running scene; the result (and any errors the game logged) as text.
/// PATH is '/'-separated from a root object, e.g. Canvas/m_mainPanel; `call` invokes METHOD on the
/// first component of that object having it, else on its GameObject (e.g. SetActive true).
/// </summary>
public static class Commands
{
    const string Usage = "commands: click PATH | call PATH METHOD [ARG...] | tap COL ROW | drag FINGERS PIXELS | key escape | focus off|on | wait SECONDS | show | quit";
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static string Exec(string line)
    {
        // RemoveEmptyEntries lets words be separated by several spaces.
        string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string r;
        try { r = a.Length == 0 ? "" : Run(a); }
        catch (Exception e)
        {
            // Exceptions from MethodInfo.Invoke come wrapped in TargetInvocationException, so the
            // inner exception is the game's own failure; only the first stack frame is kept.
            e = e.InnerException ?? e;
            r = "failed: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.TrimStart().Split('\n')[0].Trim();
        }
        // Identical errors are grouped, so three equal lines print once with "(3 times)". Clearing
        // the list afterwards makes each result report only errors logged since the previous
        // command.
        foreach (var e in GameScene.Errors.GroupBy(x => x)) r += "\n! " + e.Key + (e.Count() > 1 ? " (" + e.Count() + " times)" : "");
        GameScene.Errors.Clear();
        return r;
    }

    static string Run(string[] a)
    {
        switch (a[0])
        {
            // Each case checks its word count with a when guard; a wrong count falls through to
            // the usage text.
            case "click" when a.Length == 2:
                Selectable s = Find(a[1])?.GetComponent<Selectable>();
                if (s == null) return "no button or toggle at " + a[1];
                if (!s.isActiveAndEnabled || !s.interactable) return a[1] + " is not clickable now";
                EngineLoop.Step(input: () => { if (s is Toggle t) t.Click(); else ((Button)s).Click(); });
                return "clicked " + a[1];
            case "call" when a.Length >= 3:
                Transform o = Find(a[1]);
                if (o == null) return "no object at " + a[1];
                string[] args = a.Skip(3).ToArray();
                // Components are tried before the GameObject. The first one with an instance
                // method of that name and argument count is used, so an overload on a later
                // component is never reached.
                foreach (object mb in o.GetComponents<MonoBehaviour>().Append<object>(o.gameObject))
                {
                    MethodInfo m = mb.GetType().GetMethods(All).FirstOrDefault(x => x.Name == a[2] && x.GetParameters().Length == args.Length);
                    if (m == null) continue;
                    // "null" becomes null for reference parameters, enums are parsed by name, and
                    // other values are converted with the invariant culture; for example, "true"
                    // becomes the bool for SetActive.
                    object res = m.Invoke(mb, m.GetParameters().Select((p, i) => args[i] == "null" && !p.ParameterType.IsValueType ? null
                        : p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i])
                        : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
                    EngineLoop.Step();
                    return "called " + mb.GetType().Name + "." + m.Name + (m.ReturnType == typeof(void) ? "" : " = " + res);
                }
                return "no method " + a[2] + " with " + args.Length + " argument(s) on " + a[1];
            case "tap" when a.Length == 3:
                GameGrid g = GameMap.Instance == null ? null : GameMap.Instance.getGrid(int.Parse(a[1]), int.Parse(a[2]));
                if (g == null) return "no board cell " + a[1] + " " + a[2];
                Block b = g.getOnSurfaceBlock();
                // The tap aims at the resting block, or at the grid itself when it is empty,
                // projected to screen pixels through PlayerCtrl's camera.
                Input.SimulateMouseDown(PlayerCtrl.Instance.m_cam.WorldToScreenPoint((b != null ? b.transform : g.transform).position));
                EngineLoop.Step();
                return "tapped " + a[1] + " " + a[2];
            case "drag" when a.Length == 3:
                // N fingers go down, move DY pixels up over three frames and lift, as LogScrollView reads touches.
                int n = int.Parse(a[1]);
                float dy = float.Parse(a[2], CultureInfo.InvariantCulture);
                // Five frames: Began at a quarter of the screen height, Moved at dy/3, 2dy/3 and
                // dy, then Ended at dy. With three fingers, they sit at 1/4, 1/2 and 3/4 of the
                // width.
                for (int step = 0; step <= 4; step++)
                {
                    Input.SimulateTouches(Enumerable.Range(0, n).Select(f => new Touch { fingerId = f, position = new Vector2(Screen.width * (f + 1) / (n + 1),
                        Screen.height / 4 + dy * Math.Min(step, 3) / 3), phase = step == 0 ? TouchPhase.Began : step == 4 ? TouchPhase.Ended : TouchPhase.Moved }).ToArray());
                    EngineLoop.Step();
                }
                return "dragged " + n + " fingers by " + a[2];
            case "key" when a.Length == 2 && a[1] == "escape":
                Input.SimulateKeyDown(KeyCode.Escape);
                EngineLoop.Step();
                return "pressed escape";
            case "focus" when a.Length == 2 && (a[1] == "on" || a[1] == "off"):
                EngineLoop.SetFocus(a[1] == "on");
                return "focus " + a[1];
            case "wait" when a.Length == 2:
                EngineLoop.Run(float.Parse(a[1], CultureInfo.InvariantCulture));
                return "waited " + a[1] + " s";
            case "show" when a.Length == 1:
                return Show();
            case "quit" when a.Length == 1:
                Application.Quit();
                return "quit";
        }
        // Unknown verbs also land here.
        return Usage;
    }

    /// <summary>
    /// Writes at most two decimals, so 1.234 prints as 1.23 and 3 prints as 3.
    /// </summary>
    static string N(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }

    // A path from a root object, '/'-separated (inactive objects too).
    static Transform Find(string path)
    {
        // The first segment names a root, and the last root with that name wins; Transform.Find
        // resolves the rest and also reaches inactive children.
        string[] p = path.Split('/', 2);
        GameObject r = GameScene.Roots.LastOrDefault(x => x != null && x.name == p[0]);
        return r == null ? null : p.Length == 1 ? r.transform : r.transform.Find(p[1]);
    }

    static string PathOf(Transform t, Transform above)
    {
        // With above as null, the path starts at the root (Canvas/...), which is the form click
        // accepts; text paths passed the Canvas leave that prefix out.
        return t.parent == null || t.parent == above ? t.name : PathOf(t.parent, above) + "/" + t.name;
    }

    // The screen: active panels with their visible texts, what can be clicked, coins, board and plates.
    static string Show()
    {
        StringBuilder sb = new StringBuilder();
        Transform ui = Find("Canvas");
        List<Transform> panels = ui.Cast<Transform>().Where(p => p.gameObject.activeSelf).ToList();
        sb.AppendLine("panels: " + string.Join(", ", panels.Select(p => p.name)));
        // GetComponentsInChildren skips inactive objects here, so only texts that are actually on
        // screen, enabled and non-empty, are listed.
        foreach (Transform p in panels)
            foreach (Text t in p.GetComponentsInChildren<Text>())
                if (t.enabled && t.text != "") sb.AppendLine("  " + PathOf(t.transform, ui) + ": " + t.text.Replace("\n", " | "));
        sb.AppendLine("clickable:");
        foreach (Selectable s in ui.GetComponentsInChildren<Selectable>())
            if (s.isActiveAndEnabled && s.interactable) sb.AppendLine("  " + PathOf(s.transform, null) + (s is Toggle t ? (t.isOn ? " [on]" : " [off]") : ""));
        sb.AppendLine("coins: " + PlayerData.getPlayerCoin());
        GameMap map = GameMap.Instance;
        if (map != null && map.att_wc > 0)
        {
            sb.AppendLine("board (row 0 at the bottom; R B Y G P W colours, I item):");
            // Rows are printed from the top down, so row 0 comes last, just above the column
            // numbers.
            for (int y = map.att_hc - 1; y >= 0; y--)
            {
                sb.Append("  " + y + " ");
                for (int x = 0; x < map.att_wc; x++)
                {
                    Block b = map.getGrid(x, y).getOnSurfaceBlock();
                    // The colour's numeric value indexes the string: 1 prints R and 6 prints W.
                    sb.Append(' ').Append(b == null ? '.' : b is ColorBlock cb ? "?RBYGPW?"[(int)cb.getBlockColor()] : 'I');
                }
                sb.AppendLine();
            }
            sb.AppendLine("     " + string.Join(" ", Enumerable.Range(0, map.att_wc)));
        }
        List<Disc> discs = (List<Disc>)GameScene.Get(BattleMng.Instance, "m_genDiscList");
        // Null entries are dropped, and Substring(2) cuts the first two characters of the colour's
        // name.
        sb.AppendLine("plates: " + (discs.Count == 0 ? "none" : string.Join(", ", discs.Where(d => d != null)
            .Select(d => d.getDiscColor().ToString().Substring(2) + " hp " + N(d.att_hp) + " at " + N(d.transform.position.x) + "," + N(d.transform.position.y)))));
        sb.Append("slipped: " + ((TextMesh)GameScene.Get(BattleMng.Instance, "m_slipDiscText")).text);
        return sb.ToString();
    }
}
