// Stand-in for Unity's input, screen, PlayerPrefs, Resources, Application and scene management.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Tab, Return, Escape, Space, E, F, I, L, O, Q }

    // The host presses a key or mouse button for one frame; it is released the next.
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), read = new HashSet<KeyCode>();
        static readonly HashSet<int> buttons = new HashSet<int>(), buttonsRead = new HashSet<int>();

        /// <summary>
        /// True only in the frame the key is pressed here; Unity keeps it true for every frame the
        /// key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => GetKeyDown(key);
        public static bool GetKeyUp(KeyCode key) { read.Add(key); return up.Contains(key); }

        public static bool GetKeyDown(KeyCode key)
        {
            read.Add(key);
            return down.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            buttonsRead.Add(button);
            return buttons.Contains(button);
        }

        public static void PressKey(KeyCode key)
        {
            read.Remove(key);
            down.Add(key);
        }

        public static void PressMouseButton(int button)
        {
            buttonsRead.Remove(button);
            buttons.Add(button);
        }

        // Whether a script asked for the key or button since it was pressed.
        public static bool WasRead(KeyCode key) => read.Contains(key);
        public static bool WasRead(int button) => buttonsRead.Contains(button);

        internal static void EndFrame()
        {
            up.Clear();
            up.UnionWith(down);
            down.Clear();
            buttons.Clear();
        }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    public static class Screen
    {
        // The display modes of the monitor that this stand-in pretends to have.
        static readonly (int w, int h)[] modes =
        {
            (800, 600), (1024, 768), (1280, 720), (1280, 768), (1280, 800), (1280, 960), (1280, 1024),
            (1366, 768), (1600, 900), (1680, 1050), (1920, 1080), (1920, 1200), (2560, 1440),
        };

        /// <summary>
        /// A fixed list at 60 Hz here, while Unity reports the monitor's real modes.
        /// </summary>
        public static Resolution[] resolutions => modes.Select(m => new Resolution { width = m.w, height = m.h, refreshRate = 60 }).ToArray();
        public static int width { get; private set; }
        public static int height { get; private set; }
        static (int w, int h)? pending;

        // As in Unity, the new size shows from the next frame on.
        public static void SetResolution(int w, int h, bool fullscreen) => pending = (w, h);

        internal static void EndFrame()
        {
            if (pending is (int w, int h)) (width, height) = (w, h);
            pending = null;
        }

        internal static void Reset() => (width, height, pending) = (1024, 768, null);
    }

    // Kept in a file, so that the values last to the next run.
    public static class PlayerPrefs
    {
        static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, string> values;

        public static void UseFile(string path)
        {
            file = path;
            values = null;
        }

        static Dictionary<string, string> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        internal static TextAsset Read(string path) => new TextAsset { name = Path.GetFileNameWithoutExtension(path), text = File.ReadAllText(path) };
    }

    // Resources are copied beside the program by the build, into Resources/.
    public static class Resources
    {
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string found = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            // Every file found is read as a TextAsset here; Unity loads other asset types as their
            // own objects.
            return found == null ? null : TextAsset.Read(found);
        }
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// Only the quitting event is raised here; Unity also ends the application.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    // Only here for the scripts' `using Random = UnityEngine.Random;`: nothing calls it.
    public static class Random { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
