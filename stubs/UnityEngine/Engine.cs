// Stand-in for the rest of UnityEngine's scripting API that the scripts call (the Unity engine is
// not rebuilt): log, application, screen, clock, input fed by the player, camera, 2D raycast,
// assets (blank placeholders), audio that prints what plays, sprite renderers and web requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        internal static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e)
        {
            string at = e.TargetSite == null ? "" : " (at " + e.TargetSite.DeclaringType.Name + "." + e.TargetSite.Name + ")";
            Console.WriteLine(e.GetType().Name + ": " + e.Message + at);
        }
    }

    public static class Application
    {
        // The StreamingAssets folder in the current directory (the player runs from the folder it
        // ships in); a player or test may point it elsewhere.
        static string path;
        public static string streamingAssetsPath
        {
            get { return path ?? Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets"); }
            set { path = value; }
        }
        public static void Quit() { PlayerLoop.quitRequested = true; }
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    // The player's clock (the scripts read none of it): each PlayerLoop.Frame moves it on by deltaTime.
    internal static class Time
    {
        const float deltaTime = 0.05f;
        public static int frameCount { get; private set; }
        static double now;
        public static float time { get { return (float)now; } }
        internal static void Advance() { frameCount++; now += deltaTime; }
    }

    // Fed by the player before a frame (Set*); the Down/Up edges and axes last one frame.
    public static class Input
    {
        static readonly HashSet<int> held = new HashSet<int>(), down = new HashSet<int>(), up = new HashSet<int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;

        public static void SetMouseButton(int button, bool pressed) { Set(-1 - button, pressed); }
        public static void SetKey(KeyCode key, bool pressed) { Set((int)key, pressed); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        static void Set(int code, bool pressed)
        {
            if (pressed && held.Add(code)) down.Add(code);
            if (!pressed && held.Remove(code)) up.Add(code);
        }
        internal static void EndFrame() { down.Clear(); up.Clear(); axes.Clear(); }

        public static bool GetMouseButton(int button) { return held.Contains(-1 - button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(-1 - button); }
        public static bool GetMouseButtonUp(int button) { return up.Contains(-1 - button); }
        public static bool GetKey(KeyCode key) { return held.Contains((int)key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains((int)key); }
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
    }

    // A world point is 100 pixels a unit from the camera's position, which shows at the centre of
    // the Screen; z is kept.
    public class Camera : Component
    {
        const float pixelsPerUnit = 100f;
        public Color backgroundColor;
        public static Camera main
        {
            get
            {
                foreach (GameObject go in PlayerLoop.ActiveObjects())
                    if (go.name == "Main Camera") return go.GetComponent<Camera>();
                return null;
            }
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) / pixelsPerUnit, c.y + (position.y - Screen.height / 2f) / pixelsPerUnit, position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(Screen.width / 2f + (position.x - c.x) * pixelsPerUnit, Screen.height / 2f + (position.y - c.y) * pixelsPerUnit, position.z);
        }
    }

    // A prefab instance's collider, made when a raycast first hits it.
    public class Collider2D : Component { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        // How near (world units) a point must be to an object's position to hit it.
        const float hitRadius = 0.35f;

        // Hits the nearest active prefab instance outside the Canvas (the world's tiles and
        // markers) whose position lies within hitRadius of the point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            GameObject best = null;
            float bestD = hitRadius * hitRadius;
            foreach (GameObject go in PlayerLoop.ActiveObjects())
            {
                if (!go.prefabRoot) continue;
                bool ui = false;
                for (Transform t = go.transform; t != null; t = t.parent) ui |= t.gameObject.name == "Canvas";
                if (ui) continue;
                Vector3 p = go.transform.position;
                float d = (p.x - origin.x) * (p.x - origin.x) + (p.y - origin.y) * (p.y - origin.y);
                if (d <= bestD) { best = go; bestD = d; }
            }
            RaycastHit2D hit = new RaycastHit2D();
            if (best != null) hit.collider = best.GetComponent<Collider2D>();
            return hit;
        }
    }

    // Assets: prefabs from the asset table (PlayerLoop), anything else a blank placeholder named
    // by its path (the same object for the same path).
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject)) return path.StartsWith("Prefabs/") ? PlayerLoop.Prefab(path.Substring(8)) : null;
            Object o;
            string key = type.Name + ":" + path;
            if (!loaded.TryGetValue(key, out o))
            {
                o = (Object)Activator.CreateInstance(type, true);
                o.name = path;
                loaded[key] = o;
            }
            return o;
        }
    }

    // Placeholder art has a fixed size of 60 x 80 pixels.
    public class Texture : Object
    {
        public int width = 60, height = 80;
    }

    public class Sprite : Object
    {
        public Texture texture = new Texture();
    }

    public struct AudioConfiguration { }
    public static class AudioSettings
    {
        public static AudioConfiguration GetConfiguration() { return new AudioConfiguration(); }
        public static bool Reset(AudioConfiguration config) { return true; }
    }

    // Prints what plays; a clip sounds for one second of the player's clock.
    public class AudioSource : Component
    {
        float until = -1f;
        public bool isPlaying { get { return Time.time < until; } }
        public void Play()
        {
            until = Time.time + 1f;
            Console.WriteLine("[sound] " + name);
        }
        public void Pause() { until = -1f; }
    }

    // A real web request (GET), made when its text is first read; a failed request reads "".
    public class WWW
    {
        readonly string url;
        string body;
        public WWW(string url) { this.url = url; }
        public string text
        {
            get
            {
                if (body == null)
                    try { body = new WebClient { Encoding = Encoding.UTF8 }.DownloadString(url); }
                    catch (WebException e) { Debug.LogError(url + ": " + e.Message); body = ""; }
                return body;
            }
        }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public override string Describe() { return "sprite=" + (sprite != null ? sprite.name : "none") + color.Tint; }
    }
}
