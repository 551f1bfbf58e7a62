/*
 * Runs a built scene as a text game. Host builds one of three scenes through Engine and steps one
 * frame. It then turns each command line into Engine input followed by one or more Step calls.
 * Step is the only place frames advance; after each frame it prints any change in the curtain
 * demo's text and ends the session when the application asks to quit. Look, Buttons and Click
 * share one view of what is shown: top objects that Screens finds near the origin, walked through
 * their active children by Visible and Describe. End saves PlayerPrefs once, however many times it
 * is called.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Does the engine's part: builds a scene, runs its frames, and takes a player's commands:
    /// look, click NAME, key NAME, type TEXT, gui LABEL, wait SECONDS, quit.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Receives look output, changed demo text and every error line.
        /// </summary>
        private readonly TextWriter output;
        private UnityEngine.UI.Text demoText;
        /// <summary>
        /// Starts empty, so an empty demo text is never printed; Step updates it each time it
        /// prints a new text.
        /// </summary>
        private string lastDemoText = string.Empty;

        /// <summary>
        /// Engine is reset before building, so each Host starts from a fresh scene; any scene name
        /// other than the two demos builds the game.
        /// </summary>
        public Host(string scene, TextWriter output)
        {
            this.output = output;
            Engine.Reset();
            switch (scene)
            {
                case "demo-curtain":
                    Engine.BuildScene(() => demoText = Scenes.DemoCurtain());
                    break;
                case "demo-net":
                    Engine.BuildScene(Scenes.DemoNet);
                    break;
                default:
                    Engine.BuildScene(Scenes.Game);
                    break;
            }
            // Runs the first frame before any command, so a look right after start sees the scene
            // as that frame left it.
            Step();
        }

        public bool Ended { get; private set; }

        public void Command(string line)
        {
            // Splits at the first space only: "type a b" types "a b", and a verb alone leaves rest
            // empty.
            line = line.Trim();
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? string.Empty : line.Substring(space + 1);
            switch (verb)
            {
                case "look":
                    output.Write(Look());
                    break;
                case "click":
                    Click(rest);
                    break;
                case "key":
                    KeyCode key;
                    // Parsing ignores case, so "key escape" finds KeyCode.Escape; no frame runs
                    // when the name is unknown.
                    if (Enum.TryParse(rest, true, out key))
                    {
                        Engine.PressKey(key);
                        Step();
                    }
                    else
                    {
                        output.WriteLine("no key " + rest);
                    }
                    break;
                case "type":
                    Engine.Type(rest);
                    Step();
                    break;
                case "gui":
                    Engine.PressGui(rest);
                    Step();
                    break;
                case "wait":
                    // Seconds are written with a dot whatever the machine's culture; text that is
                    // not a number throws from float.Parse.
                    Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                    break;
                case "quit":
                    End();
                    break;
                // A blank line does nothing and prints no help text.
                case "":
                    break;
                default:
                    output.WriteLine("commands: look, click NAME, key NAME, type TEXT, gui LABEL, wait SECONDS, quit");
                    break;
            }
        }

        /// <summary>
        /// Saves PlayerPrefs as Unity does when the program ends.
        /// </summary>
        public void End()
        {
            // Program calls End after its loop as well as on quit, so this flag keeps PlayerPrefs
            // from being saved twice.
            if (!Ended)
            {
                Ended = true;
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Runs that much game time, giving the servers' replies 1 ms of real time for each 0.1 s.
        /// </summary>
        public void Wait(float seconds)
        {
            int steps = 0;
            // Each pass is one frame of Engine.Delta. The small tolerance keeps float rounding
            // from adding a frame, and the loop stops as soon as a frame ends the session.
            for (float time = 0f; time < seconds - 0.0001f && !Ended; time += Engine.Delta)
            {
                Step();
                // Sleeps 1 ms every round(0.1 / Delta) frames: with a 0.02 s frame that is every 5
                // frames, so "wait 1" sleeps 10 ms in all.
                if (++steps % (int)Math.Round(0.1f / Engine.Delta) == 0)
                {
                    Thread.Sleep(1);
                }
            }
        }

        /// <summary>
        /// Presses and releases the button of that name on a shown screen.
        /// </summary>
        public bool Click(string name)
        {
            // When two shown buttons share a name, the last one in the order Screens and Visible
            // walk them is pressed.
            var button = Buttons().LastOrDefault(b => b.name == name);
            if (button == null)
            {
                output.WriteLine("no button " + name);
                return false;
            }
            // Down and up go in separate frames, so the button sees the press and the release one
            // after the other.
            Engine.MouseDown(button.gameObject);
            Step();
            Engine.MouseUp();
            Step();
            return true;
        }

        /// <summary>
        /// The buttons of the shown screens.
        /// </summary>
        public IEnumerable<tk2dSimpleButton> Buttons()
        {
            // Only active objects under a shown screen count, at any depth; the screen object
            // itself is never returned.
            return Screens().SelectMany(s => Visible(s.transform)).Select(t => t.GetComponent<tk2dSimpleButton>()).Where(b => b != null);
        }

        /// <summary>
        /// What a player sees: each shown screen with its texts, buttons and cards.
        /// </summary>
        public string Look()
        {
            var text = new StringWriter();
            foreach (var screen in Screens())
            {
                var lines = new List<string>();
                Describe(screen.transform, lines);
                // A screen with nothing to describe prints no header.
                if (lines.Count > 0)
                {
                    text.WriteLine("[" + screen.name + "]");
                    lines.ForEach(l => text.WriteLine("  " + l));
                }
            }
            if (Engine.GuiLabels.Count > 0)
            {
                text.WriteLine("gui: " + string.Join(" | ", Engine.GuiLabels));
            }
            return text.ToString();
        }

        private void Step()
        {
            Engine.Step();
            // Only the curtain demo sets demoText, so other scenes skip this check.
            if (demoText != null && demoText.text != lastDemoText)
            {
                output.WriteLine(lastDemoText = demoText.text);
            }
            if (Application.QuitRequested)
            {
                End();
            }
        }

        /// <summary>
        /// A screen is a top object that is shown where a player can see it: near the origin.
        /// </summary>
        private static IEnumerable<GameObject> Screens()
        {
            // Hidden screens sit at x = Scenes.Offscreen, which is 1000. A screen counts as shown
            // once |x| is under 500, for example halfway through a move from 1000 to 0.
            return Engine.Objects.Where(o => o.transform.parent == null && o.activeSelf
                && Math.Abs(o.transform.position.x) < Scenes.Offscreen / 2);
        }

        /// <summary>
        /// Walks depth-first, parent before children; an inactive child hides its whole subtree.
        /// </summary>
        private static IEnumerable<Transform> Visible(Transform parent)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                var child = parent.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    yield return child;
                    foreach (var grandchild in Visible(child))
                    {
                        yield return grandchild;
                    }
                }
            }
        }

        private static void Describe(Transform parent, List<string> lines)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                var child = parent.GetChild(i);
                // World x is checked here too. A child set at the hide position inside a shown
                // screen, like the records statistic at local x 1000, is left out together with
                // everything under it.
                if (!child.gameObject.activeSelf || Math.Abs(child.position.x) >= Scenes.Offscreen / 2)
                {
                    continue;
                }
                // Cards are the direct children that carry CardUnity.
                var cards = Enumerable.Range(0, child.childCount).Select(c => child.GetChild(c).GetComponent<CardUnity>())
                    .Where(c => c != null).ToList();
                var mesh = child.GetComponent<TextMesh>();
                var button = child.GetComponent<tk2dSimpleButton>();
                // A button that is not itself a card prints as <name> or <name off>, followed by
                // its label when it has one, and its children are still described.
                if (button != null && child.GetComponent<CardUnity>() == null)
                {
                    lines.Add("<" + child.name + (button.Enabled ? ">" : " off>") + (mesh != null && mesh.text.Length > 0 ? " " + mesh.text : string.Empty));
                }
                else if (cards.Count > 0)
                {
                    // A holder of cards prints one line, with the cards ordered by local x from
                    // left to right; continue keeps them from being described again as separate
                    // lines.
                    lines.Add(child.name + ": " + (mesh != null ? mesh.text + " " : string.Empty)
                        + string.Join(" ", cards.OrderBy(c => c.transform.localPosition.x).Select(c => c.GetComponent<TextMesh>().text)));
                    continue;
                }
                else if (mesh != null && mesh.renderer.enabled && mesh.text.Length > 0)
                {
                    // Other text is shown only when it is rendered and non-empty. Extra lines are
                    // indented under the entry, and a colour other than white is marked with *.
                    lines.Add(child.name + ": " + mesh.text.TrimEnd().Replace("\n", "\n    ") + (mesh.color == Color.white ? string.Empty : " *"));
                }
                Describe(child, lines);
            }
        }
    }
}
