// Stand-in for the rest of Unity that the scripts call: animator, renderer colours, saved
// prefs, resources, scene loading, sound and the log. The host reads what they record.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // Records the state playing and when it began; the host delivers that clip's events.
    public class Animator : MonoBehaviour
    {
        public string state;
        public float stateTime;

        void OnEnable()
        {
            stateTime = Time.time;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            stateTime = Time.time;
        }
    }

    public class MaterialPropertyBlock
    {
        internal Dictionary<int, Color> colors = new Dictionary<int, Color>();
        public void SetColor(int nameID, Color value) => colors[nameID] = value;
        public Color GetColor(int nameID) => colors.TryGetValue(nameID, out var c) ? c : default;
    }

    public class Renderer : Component
    {
        MaterialPropertyBlock block = new MaterialPropertyBlock();
        public void SetPropertyBlock(MaterialPropertyBlock properties) => block.colors = new Dictionary<int, Color>(properties.colors);
        public void GetPropertyBlock(MaterialPropertyBlock dest) => dest.colors = new Dictionary<int, Color>(block.colors);
    }

    public static class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int PropertyToID(string name) => ids.TryGetValue(name, out int id) ? id : ids[name] = ids.Count + 1;
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? (int)v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) ? (float)v : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        // The text file Resources/<path>.txt beside the program, else null.
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public static class Application
    {
        // The scene last asked for; the host builds it.
        public static string requestedLevel;
        public static void LoadLevel(string name) => requestedLevel = name;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    // The stand-in device prints what it plays.
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        float fill = 1;
        public Sprite sprite;

        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp(value, 0, 1);
        }
    }

    public class Text : MonoBehaviour
    {
        public string text;
        public Color color = Color.white;
    }
}
