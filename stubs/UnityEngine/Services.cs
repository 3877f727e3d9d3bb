// Stand-in for UnityEngine's services (Time, Input, Screen, PlayerPrefs, Application, Debug,
// Resources, yield instructions). Engine sets what the host gives them.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        /// <summary>Each frame is 1/60 s of real time.</summary>
        public static float unscaledDeltaTime => 1 / 60f;
        public static float deltaTime => unscaledDeltaTime * timeScale;
        /// <summary>
        /// This counts frames instead of wall-clock time as Unity does, so it never changes within
        /// a frame.
        /// </summary>
        public static float realtimeSinceStartup => frameCount / 60f;
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        None,
        H
    }

    public static class Input
    {
        internal static bool held, down, up;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        public static bool simulateMouseWithTouches { get; set; }

        /// <summary>
        /// Only button 0 ever reads true here, while Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButton(int _button) => _button == 0 && held;
        public static bool GetMouseButtonDown(int _button) => _button == 0 && down;
        public static bool GetMouseButtonUp(int _button) => _button == 0 && up;
        public static bool GetKeyDown(KeyCode _key) => keys.Contains(_key);
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
    }

    /// <summary>Kept in PlayerPrefs.txt in the working directory: read at first use, written on
    /// each change.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        internal static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FileName))
                        foreach (string line in File.ReadAllLines(FileName))
                            values[line.Substring(0, line.LastIndexOf('\t'))] = int.Parse(line.Substring(line.LastIndexOf('\t') + 1));
                }
                return values;
            }
        }

        public static int GetInt(string _key, int _defaultValue = 0) => Values.TryGetValue(_key, out int v) ? v : _defaultValue;

        public static void SetInt(string _key, int _value)
        {
            Values[_key] = _value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(FileName, values.Select(p => p.Key + "\t" + p.Value));
    }

    public enum SystemLanguage
    {
        English,
        Russian
    }

    public static class Application
    {
        /// <summary>From the system's language: LANG=ru_RU.UTF-8 gives Russian, anything else English.</summary>
        public static SystemLanguage systemLanguage =>
            (System.Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ru") ? SystemLanguage.Russian : SystemLanguage.English;
    }

    public static class Debug
    {
        public static void Log(object _message) => System.Console.WriteLine(_message);
        public static void LogError(object _message) => System.Console.WriteLine("Error: " + _message);
    }

    public static class Resources
    {
        /// <summary>What the host registered under that name, else null.</summary>
        public static T Load<T>(string _path) where T : Object =>
            Engine.resources.TryGetValue(_path, out Object asset) ? asset as T : null;
    }

    public class WaitForEndOfFrame
    {
    }

    public class WaitForSecondsRealtime
    {
        internal float seconds;

        public WaitForSecondsRealtime(float _time) { seconds = _time; }
    }
}
