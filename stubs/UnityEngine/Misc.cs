// Stand-in for the Unity engine: Debug, PlayerPrefs, Screen, settings, GUI buttons the host clicks (nothing drawn), meshes, renderers, camera, assets and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }

    // kept in a text file, one "type key value" line each, written at every change
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath { get { string p = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"); return string.IsNullOrEmpty(p) ? "PlayerPrefs.prefs" : p; } }
        static Dictionary<string, object> All { get { if (values == null) Load(); return values; } }

        internal static void Load()
        {
            values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] p = line.Split(' ');
                if (p.Length != 3) continue;
                string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
                values[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
            }
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, All.Select(kv => (kv.Value is int ? "i " : kv.Value is float ? "f " : "s ") + Uri.EscapeDataString(kv.Key) + " "
                + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }

        static void Set(string key, object value) { All[key] = value; Save(); }
        static T Get<T>(string key, T fallback) => All.TryGetValue(key, out object v) && v is T t ? t : fallback;
        public static bool HasKey(string key) => All.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static void DeleteKey(string key) { All.Remove(key); Save(); }
        public static void DeleteAll() { All.Clear(); Save(); }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool lockCursor { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets() { }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect area) { }
        public static void EndArea() { }

        // the text the host clicked; the first Button of that text in the next frame's OnGUI takes it and answers true
        internal static string clicked;

        public static bool Button(string text)
        {
            if (text != clicked) return false;
            clicked = null;
            return true;
        }
    }

    public class Mesh : Object
    {
        Color32[] colors = new Color32[0];
        public Vector3[] vertices = new Vector3[0];
        // as in Unity, reading the colours gives a copy
        public Color32[] colors32 { get { return (Color32[])colors.Clone(); } set { colors = value; } }
        internal Mesh Copy() => new Mesh { name = name, vertices = (Vector3[])vertices.Clone(), colors = (Color32[])colors.Clone() };
    }

    public class MeshFilter : Component
    {
        [SerializeField] internal Mesh shared;
        bool owned;
        // as in Unity, the first read gives this filter its own copy of a shared mesh
        public Mesh mesh
        {
            get
            {
                if (!owned) { shared = shared is null ? new Mesh() : shared.Copy(); owned = true; }
                return shared;
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Bounds bounds => BoundsOf(transform);

        // the mesh's vertices in world space, else the object's own scale about its position
        internal static Bounds BoundsOf(Transform t)
        {
            Mesh m = t.GetComponent<MeshFilter>()?.shared;
            Vector3 s = t.lossyScale;
            if (m is null || m.vertices.Length == 0) return new Bounds(t.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            Bounds b = new Bounds(t.TransformPoint(m.vertices[0]), Vector3.zero);
            foreach (Vector3 v in m.vertices) b.Encapsulate(t.TransformPoint(v));
            return b;
        }
    }

    public class MeshRenderer : Renderer { }

    public class Font : Object { }
    public class AudioClip : Object { }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
        public Color backgroundColor = Color.black;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { public MultilineAttribute(int lines = 3) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class SelectionBaseAttribute : Attribute { }
}
