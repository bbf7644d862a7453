using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Does the Unity player's part: starts the loading scene, runs frames, and turns a player's
    /// touches, clicks and keys, and the ad network's rewards, into the engine's input.
    /// </summary>
    public class GameHost
    {
        Dictionary<string, string> _shown = new Dictionary<string, string>();

        public GameHost(int width = 1080, int height = 1920, int? seed = null, TextWriter output = null)
        {
            Player.Out = output ?? Console.Out;
            Player.Reset(width, height);
            Scenes.anchors.Clear();
            Scenes.Register();
            if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
            Player.LoadNow("SCENE_LOAD");
        }

        public bool Quit => Player.Quitting;

        public void Wait(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds * 60); i < n && !Quit; i++) Player.Frame();
        }

        public void Press() => Player.SetMouse(true);
        public void Release() => Player.SetMouse(false);
        public void Tap() { Press(); Player.Frame(); Release(); Player.Frame(); }
        public void Back() { Player.PressEscape(); Player.Frame(); }
        public void Scene(string name) => Player.LoadNow(name);

        /// <summary>The ad network finished a rewarded video, as the activity's UnitySendMessage would.</summary>
        public void Reward(string text)
        {
            GameObject.Find("Advertisement")?.SendMessage("UpdateReward", text);
            Player.Frame();
        }

        static Transform Canvas() => GameObject.Find("Canvas")?.transform;

        /// <summary>Clicks the Button at a path under the canvas, or with that unique name; null when
        /// it was clicked, else why it was refused.</summary>
        public string Click(string path)
        {
            var canvas = Canvas();
            var target = canvas?.Find(path);
            if (target == null && canvas != null)
            {
                var named = Under(canvas).Where(t => t.name == path && t.GetComponent<Button>() != null).ToList();
                if (named.Count > 1) return $"{path}: more than one, give its path";
                target = named.FirstOrDefault();
            }
            var button = target?.GetComponent<Button>();
            if (button == null) return $"{path}: no such button";
            if (!button.gameObject.activeInHierarchy) return $"{path}: not active";
            for (var t = target; t != canvas; t = t.parent)
                if (Hides(t) is string why) return $"{path}: {(t == target ? "" : t.name + " is ")}{why}";
            button.onClick.Invoke();
            Player.Frame();
            return null;
        }

        static IEnumerable<Transform> Under(Transform t)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                yield return t.GetChild(i);
                foreach (var c in Under(t.GetChild(i))) yield return c;
            }
        }

        /// <summary>Why a part of the UI is hidden: a scale of 0, a transparent CanvasGroup, or a place
        /// off the screen; null when it is not.</summary>
        static string Hides(Transform t)
        {
            var s = t.localScale;
            if (s.x == 0 || s.y == 0) return "scaled to 0";
            var group = t.GetComponent<CanvasGroup>();
            if (group != null && group.alpha <= 0) return "transparent";
            var (x, y) = Place(t);
            Scenes.anchors.TryGetValue(t, out int edge);
            return Math.Abs(x) > 540 || Math.Abs(edge * 960 + y) > 960 ? "off the screen" : null;
        }

        /// <summary>Where a part stands from its anchor: its anchored place plus its local one.</summary>
        static (float x, float y) Place(Transform t)
        {
            var anchored = (t as RectTransform)?.anchoredPosition ?? default;
            return (anchored.x + t.localPosition.x, anchored.y + t.localPosition.y);
        }

        /// <summary>A part's anchored place when not (0, 0), its scale when not 1, and its turn when
        /// not 0.</summary>
        static string Placed(Transform t)
        {
            var sb = new StringBuilder();
            var place = Place(t);
            string x = N(place.x), y = N(place.y);
            if (x != "0" || y != "0") sb.Append($" at ({x}, {y})");
            string sx = N(t.localScale.x), sy = N(t.localScale.y);
            if (sx != "1" || sy != "1") sb.Append(sx == sy ? $" x{sx}" : $" x({sx}, {sy})");
            float z = t.localRotation.eulerAngles.z;
            string turn = N(z > 180 ? z - 360 : z);
            if (turn != "0") sb.Append(" turn " + turn);
            return sb.ToString();
        }

        static string N(float f)
        {
            float r = MathF.Round(f, 2);
            return (r == 0 ? 0 : r).ToString("0.##", CultureInfo.InvariantCulture);
        }

        /// <summary>The scene and game time; each UI part on screen with its text, and where it stands
        /// when placed; each active object with a collider outside the canvas, with its position.</summary>
        public List<(string key, string value)> Screen(bool placed = false)
        {
            var lines = new List<(string, string)> { ("scene", $"{Player.SceneName} t={Time.realtimeSinceStartup.ToString("0.00", CultureInfo.InvariantCulture)}") };
            var canvas = Canvas();
            if (canvas != null) AddUi(canvas, "", lines, placed);
            foreach (var go in Player.ActiveObjects)
                if (go.GetComponent<Collider>() != null && go.transform.root != canvas)
                    lines.Add((go.name, go.transform.position.ToString()));
            return lines;
        }

        static void AddUi(Transform parent, string path, List<(string, string)> lines, bool placed)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                var t = parent.GetChild(i);
                if (!t.gameObject.activeSelf || Hides(t) != null) continue;
                string p = path + t.name, where = placed ? Placed(t) : "";
                var text = t.GetComponent<Text>();
                // A transparent label is not seen; a part with neither label nor button is listed bare.
                if (text == null) lines.Add((p, ((t.GetComponent<Button>() != null ? "[button]" : "") + where).TrimStart()));
                else if (text.color.a > 0) lines.Add((p, "\"" + text.text + "\"" + where));
                AddUi(t, p + "/", lines, placed);
            }
        }

        /// <summary>Runs one command and gives what it changed on screen (all of it for show).</summary>
        public string Run(string line)
        {
            var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return "";
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            bool full = false;
            var sb = new StringBuilder();
            switch (parts[0])
            {
                case "wait":
                    if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) Wait(s);
                    else return "wait takes seconds, as in: wait 1.5\n";
                    break;
                case "press": Press(); break;
                case "release": Release(); break;
                case "tap": Tap(); break;
                case "click":
                    var refused = Click(arg);
                    if (refused != null) sb.AppendLine("refused: " + refused);
                    break;
                case "back": Back(); break;
                case "reward": Reward(arg); break;
                case "scene": Scene(arg); break;
                case "show": full = true; break;
                default: return $"unknown command: {parts[0]} (wait S, press, release, tap, click PATH, back, reward TEXT, scene NAME, show)\n";
            }
            var now = new Dictionary<string, string>();
            foreach (var (key, value) in Screen()) now.TryAdd(key, value);
            foreach (var pair in full ? Screen(placed: true).DistinctBy(l => l.key).ToDictionary(l => l.key, l => l.value) : now)
                if (full || pair.Key == "scene") sb.AppendLine($"{pair.Key} {pair.Value}".TrimEnd());
                else if (!_shown.TryGetValue(pair.Key, out var old) || old != pair.Value) sb.AppendLine($"+ {pair.Key} {pair.Value}".TrimEnd());
            if (!full)
                foreach (var pair in _shown.Where(p => !now.ContainsKey(p.Key))) sb.AppendLine($"- {pair.Key}");
            _shown = now;
            return sb.ToString();
        }
    }
}
