// Plain stand-in for Unity's player loop and its small services: EngineLoop.Step runs one frame in
// Unity's order (Start calls, coroutines, layout, end of frame); Resources, PlayerPrefs, Debug and
// Application are kept as simple as the game's calls allow.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public float ResumeAfter;
        }

        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> Starts = new List<MonoBehaviour>();
        private static readonly List<Routine> Waiting = new List<Routine>();
        private static readonly List<Routine> EndOfFrame = new List<Routine>();
        private static int _frame;

        public static float Time { get; private set; }

        /// <summary>Runs one frame and tells whether anything is still pending.</summary>
        public static bool Step()
        {
            _frame++;
            // In this stub, Time is the frame count divided by targetFrameRate (60 when unset),
            // not wall-clock time as in Unity, so WaitForSeconds(1) resumes about 60 frames later.
            Time = _frame / (float)(Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            // Only Start and coroutines run here; unlike Unity, no Update or LateUpdate is ever
            // called.
            foreach (var behaviour in Take(Starts))
            {
                if (!behaviour.gameObject.Destroyed) Call(behaviour, "Start");
            }
            foreach (var routine in Take(Waiting))
            {
                if (Time > routine.ResumeAfter) Resume(routine);
                else Waiting.Add(routine);
            }
            Behaviours.RemoveAll(b => b.gameObject.Destroyed);
            foreach (var layout in Behaviours.OfType<GridLayoutGroup>().ToList())
            {
                if (layout.enabled) layout.Place();
            }
            foreach (var routine in Take(EndOfFrame)) Resume(routine);
            return Starts.Count + Waiting.Count + EndOfFrame.Count > 0;
        }

        internal static void Wake(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy) return;
            foreach (var behaviour in gameObject.Components.OfType<MonoBehaviour>().Where(b => !b.Awoken).ToList())
            {
                behaviour.Awoken = true;
                Behaviours.Add(behaviour);
                Starts.Add(behaviour);
                Call(behaviour, "Awake");
            }
            foreach (var child in gameObject.transform.Children.ToList()) Wake(child.gameObject);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body) => Resume(new Routine { Owner = owner, Body = body });

        private static void Resume(Routine routine)
        {
            // In this stub a coroutine stops only when its object is destroyed, whereas Unity also
            // stops it when the object is deactivated.
            if (routine.Owner.gameObject.Destroyed || !routine.Body.MoveNext()) return;
            if (routine.Body.Current is WaitForEndOfFrame)
            {
                EndOfFrame.Add(routine);
                return;
            }
            routine.ResumeAfter = Time + ((routine.Body.Current as WaitForSeconds)?.Seconds ?? 0);
            Waiting.Add(routine);
        }

        private static void Call(MonoBehaviour behaviour, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = behaviour.GetType(); type != null; type = type.BaseType)
            {
                var method = type.GetMethod(name, flags, Type.EmptyTypes);
                if (method == null) continue;
                method.Invoke(behaviour, null);
                return;
            }
        }

        private static List<T> Take<T>(List<T> list)
        {
            var items = list.ToList();
            list.Clear();
            return items;
        }
    }

    public class WaitForSeconds
    {
        public readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public class WaitForEndOfFrame
    {
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Sprite : Object
    {
    }

    /// <summary>Prefabs that the scene registers, then text files under Resources beside the program.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

        public static void Register(string path, GameObject prefab) => Prefabs[path] = prefab;

        public static Object Load(string path) => Load<Object>(path);

        public static T Load<T>(string path) where T : Object
        {
            if (Prefabs.TryGetValue(path, out var prefab)) return prefab as T ?? prefab.GetComponent<T>();
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            var file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset(File.ReadAllText(file)) as T;
        }
    }

    /// <summary>Values kept in PlayerPrefs.json under $PERSISTENT_DATA_PATH, else the local application data folder.</summary>
    public static class PlayerPrefs
    {
        private static readonly string FilePath = Path.Combine(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameSave"), "PlayerPrefs.json");
        private static readonly Dictionary<string, string> Values = File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key) => Values.TryGetValue(key, out var value) ? value : string.Empty;

        /// <summary>
        /// This stub writes the file on every set, while Unity keeps the value in memory until Save
        /// or application quit.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}
