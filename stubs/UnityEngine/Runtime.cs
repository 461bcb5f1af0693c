// Stand-in for the engine's runtime services: time, input, logging, saved preferences, resources,
// audio, cameras, coroutine waits and inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode
    {
        None,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Space, Return, Escape
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>
        /// Always gives 0 in this stub, unlike Unity, which reads the named input axis.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return 0;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("[log] " + message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("[warning] " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[error] " + message);
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Console.WriteLine("[url] " + url);
        }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string file;

        internal static void UseFile(string path)
        {
            values.Clear();
            file = path;
            if (path == null || !File.Exists(path))
                return;
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t');
                if (parts[0] == "int")
                    values[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                else if (parts[0] == "float")
                    values[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                else
                    values[parts[1]] = string.Join("\t", parts.Skip(2));
            }
        }

        /// <summary>
        /// Every set rewrites the whole file at once, whereas Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        private static void Set(string key, object value)
        {
            values[key] = value;
            Save();
        }

        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        private static void Save()
        {
            if (file == null)
                return;
            File.WriteAllLines(file, values.Select(pair => string.Join("\t",
                pair.Value is int ? "int" : pair.Value is float ? "float" : "string", pair.Key,
                string.Format(CultureInfo.InvariantCulture, "{0}", pair.Value))));
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Only AudioClip is loaded, as one empty clip per file name, and any other type gives an
        /// empty array, unlike Unity, which loads assets of the requested type.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) != typeof(AudioClip) || !Directory.Exists(folder))
                return new T[0];
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => (T)(Object)new AudioClip { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool mute { get; set; }
        public float spatialBlend { get; set; } = 1;
        public bool playOnAwake { get; set; } = true;

        public void Play()
        {
            if (!mute)
                Console.WriteLine("[sound] " + (clip ? clip.name : ""));
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first active object tagged MainCamera with a Camera is taken even if that camera is
        /// disabled; Unity takes only an enabled one.
        /// </summary>
        public static Camera main
        {
            get
            {
                var go = EngineHost.AllActive().FirstOrDefault(o => o.tag == "MainCamera" && o.GetComponent<Camera>());
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class Coroutine : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }
}
