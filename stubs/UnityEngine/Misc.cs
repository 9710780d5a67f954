// Stand-in for the rest of the Unity engine that the scripts call: Time, Screen, Application, Debug,
// PlayerPrefs and JsonUtility (kept in a file under persistentDataPath), WaitForSeconds, the recording
// Animator, AudioSource and ParticleSystem, renderers and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// smoothDeltaTime is plain deltaTime, and unscaledDeltaTime is always the fixed engine step
    /// rather than measured time.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float unscaledDeltaTime { get { return Engine.Step; } }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public static class Application
    {
        public static string productName = "Lane Defence";
        public static string persistentDataPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), productName);
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> prefs;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, int> Prefs
        {
            get
            {
                return prefs ?? (prefs = File.Exists(FilePath)
                    ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>());
            }
        }
        public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        /// <summary>
        /// Only Save writes the file; Unity also writes PlayerPrefs when the application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// System.Text.Json also writes public properties, which Unity's JsonUtility skips.
        /// </summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), Options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, Options); }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public string state;
        public List<string> triggers = new List<string>();
        public void Play(string stateName) { state = stateName; }
        public void SetTrigger(string triggerName) { triggers.Add(triggerName); }
    }

    public class AudioSource : Behaviour
    {
        public int plays;
        public void Play() { plays++; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public float time;
        public void Play() { isPlaying = true; }
        public void Simulate(float t, bool withChildren, bool restart) { time = restart ? t : time + t; }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class Canvas : Behaviour
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
}
