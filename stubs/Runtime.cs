// Engine stand-in: plain replacements for the engine's runtime services (Time, Debug,
// Application, PlayerPrefs, QualitySettings, RenderSettings, Screen, LayerMask, SceneManager).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Replaces the engine's runtime services with fixed values, host-backed files and log lines.
    /// Time.deltaTime here is a fixed 0.02 field, not Unity's read-only per-frame value.
    /// </summary>
    public static class Time
    {
        public static float deltaTime = 0.02f;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get { return (float)Engine.time; } }
        public static float fixedTime { get { return (float)Engine.fixed_time; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Log(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Logs as a plain message and ignores the context.
        /// </summary>
        public static void LogWarning(object message, Object context) { Log(message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public enum SystemLanguage { English, German }

    public static class Application
    {
        public static string persistentDataPath { get { return Host.DataPath.Replace('\\', '/'); } }
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                // Gives only German or English, read from the LANG variable, where Unity reports
                // the OS language.
                return lang.StartsWith("de") ? SystemLanguage.German : SystemLanguage.English;
            }
        }
        public static void Quit() { Host.Quit = true; Debug.Log("Application.Quit"); }
        /// <summary>
        /// Opens nothing, unlike Unity; it only logs.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void LoadLevel(int index) { Engine.pending_load = index; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath { get { return Path.Combine(Host.DataPath, "playerprefs.txt"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (var line in File.ReadAllLines(FilePath))
                        {
                            int i = line.IndexOf('=');
                            if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
                        }
                }
                return values;
            }
        }
        internal static void Reset() { values = null; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int v) { Values[key] = v.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float v) { Values[key] = v.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
        public static int GetInt(string key, int d = 0) { return Values.TryGetValue(key, out var s) && int.TryParse(s, out var v) ? v : d; }
        public static float GetFloat(string key, float d = 0)
        {
            return Values.TryGetValue(key, out var s) && float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : d;
        }
        /// <summary>
        /// Only Save writes the file, where Unity also saves on quit.
        /// </summary>
        public static void Save() { File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value)); }
    }

    public static class QualitySettings
    {
        static int level = 3;
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
        public static int currentLevel { get { return level; } set { level = value; } }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public struct LayerMask
    {
        int mask;
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int v) { return new LayerMask { mask = v }; }
        public static int NameToLayer(string name) { return Array.IndexOf(Host.LayerNames, name); }
        public static int GetMask(params string[] names)
        {
            int m = 0;
            foreach (var n in names) { int i = NameToLayer(n); if (i >= 0) m |= 1 << i; }
            return m;
        }
    }

    public class Material : Object { }
    public class Sprite : Object { }
    public class RenderTexture : Object
    {
        public int width, height, depth;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.active_scene }; }
    }
}
