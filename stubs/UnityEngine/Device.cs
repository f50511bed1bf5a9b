// Stand-in for the Unity engine's device side: Time (simulated), Input (set by the host for one
// frame), Application, PlayerPrefs (kept in a file), Resources and Debug. What a device would show
// or do, such as opening a URL, is written as one log line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static float time { get; set; }

        /// <summary>The fixed step of the simulated player loop.</summary>
        public static float deltaTime
        {
            get { return 1f / 30f; }
        }
    }

    public enum KeyCode
    {
        Escape,
        Mouse0
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>The pointer; the host moves it.</summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>The host presses a key or the mouse button (Mouse0) for the next frame.</summary>
        public static void PressForOneFrame(KeyCode key)
        {
            pressed.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && pressed.Contains(KeyCode.Mouse0);
        }

        internal static void EndFrame()
        {
            pressed.Clear();
        }
    }

    public static class Application
    {
        /// <summary>Raised when the game asks to quit; the host ends the run.</summary>
        public static event Action quitting;

        public static void OpenURL(string url)
        {
            Debug.Log("[url] " + url);
        }

        public static void Quit()
        {
            Debug.Log("[app] quit");
            quitting?.Invoke();
        }
    }

    /// <summary>
    /// Saved settings, kept as "key=value" lines in the file that PLAYERPREFS_FILE names
    /// (playerprefs.txt in the working folder by default). Every change is written at once.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string loadedPath;
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
                if (path != loadedPath)
                {
                    loadedPath = path;
                    values = File.Exists(path)
                        ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(loadedPath, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Resources
    {
        /// <summary>Nothing is loaded that could be released.</summary>
        public static void UnloadUnusedAssets()
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
