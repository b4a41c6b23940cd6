/*
 * Runs one typed command line: it splits the line into a verb, a target name and the rest, hands
 * these to the User input calls or to scene loading, then advances one frame with Player.Step. The
 * command `quit` returns false so the caller's loop stops. `wait`, `show` and unknown verbs return
 * before that step. Parse and lookup errors are printed with the verb, and the frame still runs.
 */
using System;
using System.Globalization;
using StandIn;
using UnityEngine;

namespace Host
{
    /// <summary>The typed commands of the host, one a line; each is followed by one frame, `wait S` by S seconds of frames.</summary>
    public static class Commands
    {
        public static bool Run(string line)
        {
            // Splits into at most three parts, so "drag Slider 10 20 right" gives verb "drag",
            // name "Slider" and rest "10 20 right". The line must not be blank, which Program
            // ensures.
            var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string verb = parts[0], name = parts.Length > 1 ? parts[1] : null, rest = parts.Length > 2 ? parts[2] : null;
            // Only drag and swipe read these words; words[0] and words[1] are their two numbers.
            var words = (rest ?? "").Split(' ');
            try
            {
                switch (verb)
                {
                    case "quit": return false;
                    case "wait": Player.Run(Number(name), Program.Frame); return true;
                    case "scene": UnityEngine.SceneManagement.SceneManager.LoadScene(name); break;
                    case "show": foreach (var (go, text) in User.VisibleTexts()) Console.WriteLine(PathOf(go) + ": " + text); return true;
                    // Takes everything after the verb, so a target whose name has spaces still
                    // works.
                    case "click": User.Click(line.Substring(verb.Length).Trim()); break;
                    case "type": User.Type(name, rest ?? ""); break;
                    case "slide": User.Slide(name, Number(rest)); break;
                    case "toggle": User.Toggle(name); break;
                    case "pick": User.Pick(name, int.Parse(rest, CultureInfo.InvariantCulture)); break;
                    // "left", "right" and "middle" map to 0, 1 and 2; any other word gives -1.
                    case "drag": User.Drag(name, Number(words[0]), Number(words[1]), words.Length > 2 ? Array.IndexOf(Buttons, words[2]) : 0); break;
                    case "wheel": User.Scroll(name, 0, Number(rest)); break;
                    case "swipe": User.Swipe(name, Number(words[0]), Number(words[1]), words.Length > 2 ? int.Parse(words[2], CultureInfo.InvariantCulture) : 1); break;
                    case "pinch": User.Pinch(name, Number(rest)); break;
                    case "key": User.Key(Enum.Parse<KeyCode>(name, true)); break;
                    default: Console.WriteLine("Unknown command: " + line); return true;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidOperationException || e is IndexOutOfRangeException)
            {
                // Reports the error and falls through to the frame step below.
                Console.WriteLine(verb + ": " + e.Message);
            }
            Player.Step(Program.Frame);
            return true;
        }

        static readonly string[] Buttons = { "left", "right", "middle" };

        /// <summary>
        /// Invariant culture, so "0.5" parses the same whatever the machine's locale.
        /// </summary>
        internal static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        public static string PathOf(GameObject go)
        {
            var path = go.name;
            // Prepends each ancestor's name, giving paths like "Canvas/LoginPanel/loginButton".
            for (var t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }
    }
}
