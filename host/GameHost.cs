using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// Plays Unity's part: registers the two scenes, boots scene 0 and runs the player loop on the
    /// player's commands: press, touch, key, wait, show.
    /// </summary>
    public class GameHost
    {
        readonly int seed;

        public GameHost(int seed = 0)
        {
            this.seed = seed;
        }

        public void Start()
        {
            Engine.Reset();
            GUI.LastText = null;
            PlayerPrefs.DeleteAll();
            UnityEngine.Random.InitState(seed);
            SceneManager.Register(0, BootScene.Build);
            SceneManager.Register(1, GameScene.Build);
            SceneManager.LoadScene(0);
            Engine.Frame();
        }

        /// <summary>Runs one command line and returns what it prints (empty when nothing).</summary>
        public string Execute(string line)
        {
            string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return "";
            try
            {
                switch (parts[0])
                {
                    case "press":
                        if (parts.Length == 2) return Press(parts[1]);
                        break;
                    case "touch":
                        if (parts.Length == 5 || parts.Length == 6)
                        {
                            Touch(Num(parts[1]), Num(parts[2]), Num(parts[3]), Num(parts[4]),
                                parts.Length == 6 ? int.Parse(parts[5], CultureInfo.InvariantCulture) : 10);
                            return "";
                        }
                        break;
                    case "key":
                        if (parts.Length == 2)
                        {
                            Key(parts[1]);
                            return "";
                        }
                        break;
                    case "wait":
                        if (parts.Length == 2)
                        {
                            Wait(Num(parts[1]));
                            return "";
                        }
                        break;
                    case "show":
                        if (parts.Length == 1) return Show();
                        break;
                }
            }
            catch (FormatException)
            {
            }
            catch (ArgumentException)
            {
            }
            return "unknown command: " + line.Trim();
        }

        /// <summary>
        /// Taps the button bound to "Component.Method", then runs one frame. Returns "" or the refusal.
        /// </summary>
        public string Press(string handler)
        {
            HostButton usable = null;
            string reason = "no button";
            foreach (GameObject go in Engine.AllGameObjects)
            {
                foreach (HostButton button in go.GetComponents<HostButton>())
                {
                    if (button.Key != handler) continue;
                    string refusal = button.Refusal();
                    if (refusal == null)
                    {
                        usable = button;
                        break;
                    }
                    // "collider off" tells more than "not active" when both kinds are there.
                    if (reason != "collider off") reason = refusal;
                }
                if (usable != null) break;
            }
            if (usable == null) return "refused: " + handler + " (" + reason + ")";
            try
            {
                usable.Invoke();
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException ?? e;
                Console.WriteLine("Exception: " + inner.GetType().Name + ": " + inner.Message + " (in " + handler + ")");
            }
            Engine.Frame();
            return "";
        }

        /// <summary>
        /// A finger goes down at screen (x0, y0), moves to (x1, y1) over frames - 1 frames, and lifts
        /// there on the next frame.
        /// </summary>
        public void Touch(float x0, float y0, float x1, float y1, int frames = 10)
        {
            if (frames < 1) frames = 1;
            SetTouch(TouchPhase.Began, x0, y0);
            Engine.Frame();
            for (int i = 1; i < frames; i++)
            {
                float t = (float)i / (frames - 1);
                SetTouch(TouchPhase.Moved, x0 + (x1 - x0) * t, y0 + (y1 - y0) * t);
                Engine.Frame();
            }
            SetTouch(TouchPhase.Ended, x1, y1);
            Engine.Frame();
            Input.SetTouches();
        }

        public void Key(string k)
        {
            KeyCode code = (KeyCode)Enum.Parse(typeof(KeyCode), k, true);
            Input.PressKey(code);
            Engine.Frame();
        }

        public void Wait(float seconds)
        {
            Engine.Run(seconds);
        }

        /// <summary>
        /// The screen: "panel: Name" for every active object named *Panel, then "label: text" for every
        /// visible label and "arrow: (x, y, z)" for every flying arrow's world position, both in creation order.
        /// </summary>
        public string Show()
        {
            List<string> panels = new List<string>();
            List<string> labels = new List<string>();
            foreach (GameObject go in Engine.AllGameObjects)
            {
                if (!go.activeInHierarchy) continue;
                // Buttons are named after their handlers, some of which end in "Panel": they are not panels.
                if (go.name.EndsWith("Panel", StringComparison.Ordinal) && go.GetComponent<HostButton>() == null)
                {
                    panels.Add("panel: " + go.name);
                }
                foreach (UILabel label in go.GetComponents<UILabel>())
                {
                    if (label.enabled && !string.IsNullOrEmpty(label.text) && label.alpha > 0f)
                    {
                        labels.Add(go.name + ": " + label.text);
                    }
                }
                ArrowController arrow = go.GetComponent<ArrowController>();
                if (arrow != null && arrow.isFly)
                {
                    labels.Add("arrow: " + go.transform.position);
                }
            }
            panels.AddRange(labels);
            // The immediate-mode label drawn last (OnGUI), such as the FPS counter.
            if (!string.IsNullOrEmpty(GUI.LastText))
            {
                panels.Add("GUI: " + GUI.LastText);
            }
            return string.Join("\n", panels);
        }

        static void SetTouch(TouchPhase phase, float x, float y)
        {
            UnityEngine.Touch touch = new UnityEngine.Touch();
            touch.fingerId = 0;
            touch.phase = phase;
            touch.position = new Vector2(x, y);
            Input.SetTouches(touch);
        }

        static float Num(string s)
        {
            return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
