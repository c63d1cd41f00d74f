// Stand-in for the rest of UnityEngine that the scripts call: values, assets, settings and the
// engine's static services. Not the engine: assets are read from the Resources folder beside the
// program, PlayerPrefs are kept in a file, and sound is silent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator *(Vector2 v, float k) { return new Vector2(v.x * k, v.y * k); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 v, float k) { return new Vector3(v.x * k, v.y * k, v.z * k); }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object
    {
    }

    public class ScriptableObject : Object
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    /// <summary>
    /// Placeholder clips are silent and have no length, so only a looping source stays playing.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        bool playing;

        public bool isPlaying { get { return playing && loop; } }
        public void Play() { playing = true; }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads Resources/path.* beside the program; null when there is no such file.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null)
                return null;
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = Path.GetFileName(path);
            if (asset is TextAsset text)
                text.text = File.ReadAllText(file);
            return asset;
        }
    }

    /// <summary>
    /// Kept in a file, one "key TAB value" a line, written at each change. The PLAYERPREFS variable,
    /// or this path, points it elsewhere.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS")
            ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
        static Dictionary<string, string> values;
        static string loaded;

        static Dictionary<string, string> Values
        {
            get
            {
                if (loaded != path)
                {
                    loaded = path;
                    values = File.Exists(path)
                        ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(path, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(values[key]) : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return HasKey(key) ? float.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return HasKey(key) ? values[key] : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        internal static float time;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
        public static void LogError(object message) { Console.WriteLine("error: " + message); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max) { return random.Next(min, max); }
        /// <summary>
        /// Never returns max, since NextDouble stays below 1. Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    /// <summary>
    /// Only Escape exists here, so Program's key command answers "no key" for every other name.
    /// Unity's KeyCode has a member for each key.
    /// </summary>
    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool multiTouchEnabled;

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, writable fields here. In Unity these are read-only and report the actual window
        /// size.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Application
    {
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            // Unlike Unity's Quit, this also sets Engine.quit, which ends Program.Main's loop
            // before it reads another line.
            Engine.quit = true;
        }
    }
}
