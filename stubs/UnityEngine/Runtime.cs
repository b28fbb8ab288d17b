// Stand-in for the Unity engine (which cannot run here): time, input, logging, settings, camera and rendering parts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { Escape, X, P, G, O, R, S }

    // The start program and tests set what is held; Engine.Step turns that into presses and releases.
    public static class Input
    {
        public static HashSet<string> keys = new HashSet<string>();
        public static bool mouseButton0;
        public static float scroll;
        public static Vector3 mousePosition = new Vector3(400f, 300f);
        static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

        internal static void BeginFrame()
        {
            down = keys.Except(held).ToHashSet();
            up = held.Except(keys).ToHashSet();
            held = keys.ToHashSet();
        }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString().ToLower());
        public static bool GetKeyUp(KeyCode key) => up.Contains(key.ToString().ToLower());
        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetMouseButton(int button) => button == 0 && mouseButton0;
        /// <summary>
        /// Any other axis gives 0 here, whereas Unity reads it from the input settings and throws
        /// for a name not set up there.
        /// </summary>
        public static float GetAxis(string axis) => axis == "Mouse ScrollWheel" ? scroll : 0f;
    }

    public static class Screen
    {
        public static int width = 800;
        public static int height = 600;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    // Kept in a file, so a setting outlives the run.
    public static class PlayerPrefs
    {
        public static string path = Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? Path.Combine(Path.GetTempPath(), "towerdefense-playerprefs.txt");

        static Dictionary<string, float> Read()
        {
            return File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture)) : new Dictionary<string, float>();
        }

        /// <summary>
        /// Each SetFloat rereads and rewrites the whole file at once, whereas Unity keeps prefs in
        /// memory and writes them on Save or on quit.
        /// </summary>
        public static void SetFloat(string key, float value)
        {
            Dictionary<string, float> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
        }

        public static float GetFloat(string key, float defaultValue = 0f) => Read().TryGetValue(key, out float v) ? v : defaultValue;
        public static bool HasKey(string key) => Read().ContainsKey(key);
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    // A plain camera: a screen point maps through its orthographic view along its forward axis.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// Any camera on an active object will do here, tag or not, whereas Unity's main is the
        /// first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float scale = 2f * orthographicSize / Screen.height;
            Vector3 offset = new Vector3((pos.x - Screen.width / 2f) * scale, (pos.y - Screen.height / 2f) * scale, 0f);
            return new Ray(transform.position + transform.rotation * offset, transform.rotation * Vector3.forward);
        }
    }

    // A flat collider at its object's height.
    public class MeshCollider : Component
    {
        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            float distance = (transform.position.y - ray.origin.y) / ray.direction.y;
            if (ray.direction.y == 0f || distance < 0f || distance > maxDistance) {
                return false;
            }
            hit.point = ray.origin + ray.direction * distance;
            return true;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        Material shared;
        bool ownCopy;

        // Reading it gives the renderer its own copy of the material.
        public Material material
        {
            get {
                if (!ownCopy) {
                    // The copy keeps the shared material's name unchanged, whereas Unity's copy
                    // has " (Instance)" added to its name.
                    shared = new Material { name = shared?.name, color = shared?.color ?? Color.white };
                    ownCopy = true;
                }
                return shared;
            }
            set {
                shared = value;
                ownCopy = false;
            }
        }
    }

    public class LineRenderer : Component
    {
        public bool useWorldSpace = true;
        public bool loop;
        public float startWidth, endWidth;
        public Color startColor;
        public int positionCount;
        public Vector3[] positions = new Vector3[0];

        public void SetPositions(Vector3[] values) => positions = values.ToArray();
    }

    public static class Gizmos
    {
        public static Color color;

        /// <summary>
        /// Draws nothing, whereas Unity draws the sphere in the Scene view when gizmos are shown.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public class Canvas : Behaviour { }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }
}
