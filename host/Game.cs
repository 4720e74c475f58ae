using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Opencoding.CommandHandlerSystem;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Unity's part, driven by typed lines: registers the scenes, loads the first one, applies each line as input,
    /// runs frames and describes what the screen shows. Program reads the lines from standard input; tests call it too.
    /// </summary>
    public static class Game
    {
        /// <summary>
        /// At 1/30 s per frame, the 10 frames after each line let a third of a second of game time
        /// pass.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        const int FramesPerLine = 10;
        /// <summary>
        /// This is the index of the first log entry not yet printed. Screen and the log command
        /// advance it, and Start resets it.
        /// </summary>
        static int logShown;

        public const string Help =
@"Input lines:
  key <KeyCode>               press and release a key (e.g. key Space, key Escape, key A)
  hold <KeyCode>              press a key and keep it down; release <KeyCode> lets it go
  mouse <x> <y>               move the mouse to a screen point (pixels, 0,0 bottom left)
  click <x> <y> [left|right|middle]   click the mouse at a screen point (the game's map)
  scroll <notches>            turn the mouse wheel (positive away from the user: zoom in)
  ui <name or path>           click the active UI object of that name or path ending
  hover [name or path]        rest the pointer on that active UI object (without a name: on none)
  type <name> <text>          set the text of the input field of that name or path ending
  set <name> <value>          move the slider or scrollbar of that name to a value, or choose a dropdown's option (its number or text)
  console <line>              run a debug console command (console help lists them)
  menu <object> <item>        run an object's or asset's [ContextMenu] item, or an asset's public method with no arguments
  wait <seconds>              let the game run that long (frames of 1/30 s)
  frames <n>                  run n frames
  screen                      show the screen again
  log                         show the whole log
  help                        this text
  quit                        leave (as the input's end does)
After each input line the game runs 10 frames; the screen is printed with the log lines since the last print.";

        /// <summary>The recording-only options (HellSettings.RecordOnlyOptionsOn), as a developer ticks them in the asset: off unless `--record` is given.</summary>
        public static bool RecordOptions;

        /// <summary>The developers' Steam test keys (TESTSteamAchievmentManager), as a developer drops it into the scene: off unless `--steam-test` is given.</summary>
        public static bool SteamTestKeys;

        /// <summary>Application.Quit was called.</summary>
        public static bool Quit => StandIn.QuitRequested;

        /// <summary>
        /// A fresh start: the engine is reset, the persistent data folder set (dataDir, else `--data` given to Program,
        /// else HELL_DATA_DIR, else ./PersistentData), the scenes registered and the first scene loaded (or the scene of
        /// that name, as the editor opens one).
        /// </summary>
        public static void Start(string dataDir = null, string scene = null)
        {
            StandIn.Reset();
            // The variable is read only when no folder was passed. An empty result from either
            // source falls back to PersistentData.
            dataDir ??= Environment.GetEnvironmentVariable("HELL_DATA_DIR");
            // A relative folder resolves against the current directory, and the folder is created
            // if it is missing.
            dataDir = Path.GetFullPath(string.IsNullOrEmpty(dataDir) ? "PersistentData" : dataDir);
            Directory.CreateDirectory(dataDir);
            StandIn.SetPersistentDataPath(dataDir);
            StandIn.SetVersion("1.0");
            Assets.AddResources();
            // The numbers are build indices, so LoadScene(0) below opens Intro. MapEditor has -1
            // and can only be opened by name.
            StandIn.RegisterScene("Intro", 0, IntroScene.Build);
            StandIn.RegisterScene("MainMenu", 1, MainMenuScene.Build);
            StandIn.RegisterScene("LoadMenu", 2, LoadMenuScene.Build);
            StandIn.RegisterScene("HellArchitect_Dev", 3, GameScene.Build);
            StandIn.RegisterScene("PrologueIntro", 4, PrologueIntroScene.Build);
            StandIn.RegisterScene("PrizeVideo", 5, PrizeVideoScene.Build);
            StandIn.RegisterScene("MapEditor", -1, MapEditorScene.Build);
            // This is reset so that the first screen after a new start shows the whole log.
            logShown = 0;
            if (scene != null)
                SceneManager.LoadScene(scene);
            else
                SceneManager.LoadScene(0);
            // The first scene gets the same 10 frames as an input line before anything is sent.
            Frames(FramesPerLine);
        }

        /// <summary>
        /// A count of zero or less runs no frame, as with screen or frames -5.
        /// </summary>
        public static void Frames(int count)
        {
            // A quit ends the frame it was asked in (Unity's quit sequence runs at its end); no frame runs after it.
            for (int i = 0; i < count; i++)
            {
                StandIn.RunFrame(FrameTime);
                if (Quit)
                    break;
            }
        }

        /// <summary>Applies one input line (see Help), runs frames and returns what the screen shows.</summary>
        public static string Send(string line)
        {
            // Only the first space splits the line: "click 100 200 right" gives the command click
            // and the rest "100 200 right". Null or blank input becomes the empty command, which,
            // like screen, runs no frame.
            string[] words = (line ?? "").Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0].ToLowerInvariant() : "";
            string rest = words.Length > 1 ? words[1].Trim() : "";
            string note = null;
            int frames = FramesPerLine;
            switch (command)
            {
                case "":
                case "screen":
                    frames = 0;
                    break;
                case "help":
                    return Help;
                case "log":
                    // Printing the whole log counts as showing it, so the next screen repeats none
                    // of these entries.
                    logShown = StandIn.Log.Count;
                    return string.Join("\n", StandIn.Log.Select(Describe));
                case "quit":
                    // One frame is enough, because Frames stops after the frame in which the quit
                    // took effect.
                    Application.Quit();
                    frames = 1;
                    break;
                case "key":
                case "hold":
                case "release":
                    // Key names are parsed into KeyCode without regard to case.
                    if (!Enum.TryParse(rest, true, out KeyCode key))
                        return $"No key '{rest}'. Key names are Unity's KeyCode names: A, Space, Escape, Return, Alpha1, LeftArrow ...";
                    // The key goes down for key and hold and up for release. For key it is let go
                    // again at once, before any frame runs.
                    StandInInput.SetKey(key, command != "release");
                    if (command == "key")
                        StandInInput.SetKey(key, false);
                    break;
                case "mouse":
                case "click":
                    string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (args.Length < 2 || !float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                        || !float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
                        return $"Usage: {command} <x> <y>" + (command == "click" ? " [left|right|middle]" : "");
                    StandInInput.SetMousePosition(new Vector2(x, y));
                    if (command == "click")
                    {
                        // The button name maps to its position in this array: left 0, right 1,
                        // middle 2. Without a name the button is left.
                        int button = args.Length > 2 ? Array.IndexOf(new[] { "left", "right", "middle" }, args[2].ToLowerInvariant()) : 0;
                        if (button < 0)
                            return "The button is left, right or middle.";
                        // This runs one frame with the pointer moved and one with the button down,
                        // then releases it. The move, the press and the release thus land in
                        // separate frames, before the usual 10 frames.
                        StandIn.RunFrame(FrameTime);
                        StandInInput.SetMouseButton(button, true);
                        StandIn.RunFrame(FrameTime);
                        StandInInput.SetMouseButton(button, false);
                    }
                    break;
                case "ui":
                    var target = FindActive(rest);
                    // A missing object is reported along with the screen, and the frames still
                    // run.
                    if (target == null)
                        note = $"No active UI object '{rest}'.";
                    else
                        StandInInput.Click(target);
                    break;
                case "scroll":
                    if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float notches))
                        return "Usage: scroll <notches>";
                    StandInInput.AddScroll(notches);
                    break;
                case "hover":
                    var hovered = FindActive(rest);
                    // An empty name means hovering over nothing, so only a named object that is
                    // not found is reported.
                    if (hovered == null && rest != "")
                        note = $"No active UI object '{rest}'.";
                    else
                        StandInInput.Hover(hovered);
                    break;
                case "type":
                    // The text is everything after the first space, spaces included, and giving no
                    // text clears the field.
                    string[] parts = rest.Split(' ', 2);
                    var field = FindActive(parts[0]);
                    string text = parts.Length > 1 ? parts[1] : "";
                    if (field != null && field.GetComponent<TMP_InputField>() is TMP_InputField tmpField && tmpField)
                        tmpField.text = text;
                    else
                        note = $"No active input field '{parts[0]}'.";
                    break;
                case "set":
                    string[] choice = rest.Split(' ', 2);
                    var control = FindActive(choice[0]);
                    string value = choice.Length > 1 ? choice[1].Trim() : "";
                    // Controls are tried in the order slider, scrollbar, dropdown, TMP dropdown,
                    // and only interactable ones count. A bad number returns at once without
                    // running frames.
                    if (control != null && control.GetComponent<Slider>() is Slider slider && slider && slider.interactable)
                    {
                        if (!float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
                            return "Usage: set <slider> <number>";
                        slider.value = number;
                    }
                    else if (control != null && control.GetComponent<Scrollbar>() is Scrollbar bar && bar && bar.interactable)
                    {
                        if (!float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
                            return "Usage: set <scrollbar> <number>";
                        bar.value = number;
                    }
                    else if (control != null && control.GetComponent<Dropdown>() is Dropdown dropdown && dropdown && dropdown.interactable)
                        note = Choose(dropdown.options.Select(o => o.text).ToList(), value, i => dropdown.value = i);
                    else if (control != null && control.GetComponent<TMP_Dropdown>() is TMP_Dropdown tmpDropdown && tmpDropdown && tmpDropdown.interactable)
                        note = Choose(tmpDropdown.options.Select(o => o.text).ToList(), value, i => tmpDropdown.value = i);
                    else
                        note = $"No active slider, scrollbar or dropdown '{choice[0]}'.";
                    break;
                case "console":
                    CommandHandlers.Execute(rest);
                    break;
                case "menu":
                    note = Inspector.Run(rest);
                    break;
                case "wait":
                    if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                        return "Usage: wait <seconds>";
                    // Seconds become whole frames: wait 2 gives 2 / (1/30) = 60 frames, and wait
                    // 0.01 rounds to 0.
                    frames = Mathf.RoundToInt(seconds / FrameTime);
                    break;
                case "frames":
                    // A parse failure returns before Frames runs, and a negative count runs
                    // nothing.
                    if (!int.TryParse(rest, out frames))
                        return "Usage: frames <n>";
                    break;
                default:
                    return $"Unknown input '{command}'. Type help.";
            }
            Frames(frames);
            // A note such as a failed lookup comes first, then the screen.
            return (note != null ? note + "\n" : "") + Screen();
        }

        /// <summary>Chooses the option given by its number or its text; else says which there are.</summary>
        static string Choose(System.Collections.Generic.List<string> options, string value, Action<int> choose)
        {
            // A number wins over text, so an option whose text is "2" can be chosen only by its
            // index. Text matches ignore case, and the first match is taken.
            int index = int.TryParse(value, out int number) ? number : options.FindIndex(o => o.Equals(value, StringComparison.OrdinalIgnoreCase));
            if (index < 0 || index >= options.Count)
                return $"No option '{value}'; the options are: " + string.Join(", ", options.Select((o, i) => $"{i} {o}"));
            choose(index);
            return null;
        }

        /// <summary>
        /// The active scene, every active text (path: text, indented by depth), every usable button, toggle and slider, and the
        /// log lines since the last print.
        /// </summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            // After a quit, only the heading and the log are printed, and no objects.
            sb.AppendLine(Quit ? "== quit ==" : $"== scene {SceneManager.GetActiveScene().name} ==");
            // Roots are taken in AllGameObjects order and only when they are active themselves;
            // their children are filtered inside Describe.
            foreach (var root in StandIn.AllGameObjects.Where(g => !Quit && g.transform.parent == null && g.activeSelf))
                Describe(root.transform, 0, sb);
            for (; logShown < StandIn.Log.Count; logShown++)
                sb.AppendLine(Describe(StandIn.Log[logShown]));
            return sb.ToString().TrimEnd();
        }

        static void Describe(Transform t, int depth, StringBuilder sb)
        {
            string indent = new string(' ', depth * 2);
            // Each component is checked on its own, so an object with both a text and a button
            // prints two lines. Blank or disabled texts print nothing.
            foreach (var c in t.GetComponents<Component>())
            {
                string text = c is TMP_Text tmp && tmp.enabled ? tmp.text : c is Text ui && ui.enabled ? ui.text : null;
                if (!string.IsNullOrWhiteSpace(text))
                    sb.AppendLine($"{indent}{PathOf(t)}: {text.Replace("\n", " / ")}");
                else if (c is Toggle toggle && toggle.enabled && toggle.interactable)
                    sb.AppendLine($"{indent}[toggle {(toggle.isOn ? "on" : "off")}] {PathOf(t)}");
                else if (c is Slider slider && slider.enabled && slider.interactable)
                    sb.AppendLine($"{indent}[slider {slider.value.ToString("0.###", CultureInfo.InvariantCulture)}] {PathOf(t)}");
                else if (c is Scrollbar scrollbar && scrollbar.enabled && scrollbar.interactable)
                    sb.AppendLine($"{indent}[scrollbar {scrollbar.value.ToString("0.###", CultureInfo.InvariantCulture)}] {PathOf(t)}");
                else if (c is Button button && button.enabled && button.interactable)
                    sb.AppendLine($"{indent}[button] {PathOf(t)}");
            }
            // Describe descends only into children that are active themselves, each one level
            // deeper, indented by two more spaces.
            for (int i = 0; i < t.childCount; i++)
                if (t.GetChild(i).gameObject.activeSelf)
                    Describe(t.GetChild(i), depth + 1, sb);
        }

        /// <summary>
        /// Plain logs and warnings get their own prefixes, and every other type prints its name in
        /// capitals, for example "ERROR: message".
        /// </summary>
        static string Describe(StandIn.LogEntry entry) => entry.Type switch
        {
            UnityEngine.LogType.Log => "log: " + entry.Message,
            UnityEngine.LogType.Warning => "WARNING: " + entry.Message,
            _ => $"{entry.Type.ToString().ToUpperInvariant()}: {entry.Message}",
        };

        /// <summary>
        /// This builds the full path from the root, for example Canvas/Panel/OK.
        /// </summary>
        static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        /// <summary>The first active object whose name is the given one or whose path ends with it.</summary>
        static GameObject FindActive(string nameOrPath)
        {
            // An empty name finds nothing, which hover uses to clear the pointer.
            if (string.IsNullOrEmpty(nameOrPath))
                return null;
            // "name#n": the n-th of the active objects so named (1 the first), as of several copies of one prefab.
            int hash = nameOrPath.LastIndexOf('#'), skip = 0;
            // "OK#2" asks for the second match. The "#" must not be the first character and n must
            // be positive; otherwise the whole text is used as a name.
            if (hash > 0 && int.TryParse(nameOrPath.Substring(hash + 1), out int n) && n > 0)
                (nameOrPath, skip) = (nameOrPath.Substring(0, hash), n - 1);
            // Objects count only when active in the hierarchy, so an active child of an inactive
            // parent is not found.
            var active = StandIn.AllGameObjects.Where(g => g.activeInHierarchy).ToList();
            if (skip > 0)
                return active.Where(g => g.name == nameOrPath || PathOf(g.transform).EndsWith("/" + nameOrPath.Trim('/'))).Skip(skip).FirstOrDefault();
            // Without an index, an exact name wins first. Next comes a path ending or a full path;
            // the ending is matched after a "/", so "Panel/OK" matches "Canvas/Panel/OK" but not
            // "Canvas/MyPanel/OK". Last comes a name compared without regard to case.
            return active.FirstOrDefault(g => g.name == nameOrPath)
                ?? active.FirstOrDefault(g => (PathOf(g.transform)).EndsWith("/" + nameOrPath.Trim('/')) || PathOf(g.transform) == nameOrPath)
                ?? active.FirstOrDefault(g => g.name.Equals(nameOrPath, StringComparison.OrdinalIgnoreCase));
        }
    }
}
