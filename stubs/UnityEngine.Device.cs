// Stand-in for what Unity gets from the phone and its own systems (UnityEngine): Input (a touch and
// the back key that the start feeds for one frame), Screen, Application (Android; OpenURL and Quit
// print), Debug, PlayerPrefs (kept in a file), 2D physics against circle colliders, the camera,
// sound that prints its clip, and sprites. Not Unity: only the members the game calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began }
    public enum KeyCode { Escape }
    public enum RuntimePlatform { Android }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static Touch? touch;
        static KeyCode? keyUp;

        public static int touchCount => touch == null ? 0 : 1;
        public static Touch GetTouch(int index) => touch.Value;
        public static bool GetKeyUp(KeyCode key) => keyUp == key;

        /// <summary>A finger put down at this point, for the next frame.</summary>
        public static void Tap(Vector2 position) => touch = new Touch { position = position, phase = TouchPhase.Began };
        /// <summary>A key let go, for the next frame.</summary>
        public static void KeyUp(KeyCode key) => keyUp = key;

        internal static void Clear()
        {
            touch = null;
            keyUp = null;
        }
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static void OpenURL(string url) => Console.WriteLine("[open] " + url);
        public static void Quit()
        {
            PlayerPrefs.Save();
            Console.WriteLine("[quit] the game closes");
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("[log] " + message);
    }

    /// <summary>Kept as key=value lines in the file that path names (setting: PLAYERPREFS_FILE).</summary>
    public static class PlayerPrefs
    {
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
        static Dictionary<string, int> values;
        static string loadedFrom;

        static Dictionary<string, int> Values
        {
            get
            {
                if (loadedFrom != path)
                {
                    loadedFrom = path;
                    values = File.Exists(path)
                        ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        /// <summary>A new launch reads the file again.</summary>
        internal static void Reload() => loadedFrom = null;

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
    }

    public static class LayerMask
    {
        static readonly string[] layers = { "Enemy", "EnemyLeft", "EnemyRight" };
        public static int NameToLayer(string layerName)
        {
            int i = Array.IndexOf(layers, layerName);
            return i < 0 ? -1 : 8 + i;
        }
    }

    public class CircleCollider2D : Component
    {
        public float radius = 0.5f;
    }

    public static class Physics2D
    {
        /// <summary>Whether the segment meets a circle collider of an active object on a layer of the mask.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) =>
            Engine.objects.Where(o => o.activeInHierarchy && (layerMask & 1 << o.layer) != 0)
                .Select(o => o.GetComponent<CircleCollider2D>()).Any(c => c != null && Meets(start, end, c));

        static bool Meets(Vector3 start, Vector3 end, CircleCollider2D c)
        {
            Vector3 d = end - start, center = c.transform.position;
            center.z = start.z = 0;
            d.z = 0;
            float along = Math.Clamp(Vector3.Dot(center - start, d) / Vector3.Dot(d, d), 0, 1);
            return (start + d * along - center).magnitude <= c.radius;
        }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;
    }

    public class Sprite
    {
        public string name;
        public Sprite(string name) { this.name = name; }
    }

    /// <summary>A blank placeholder: a clip is only its name.</summary>
    public class AudioClip
    {
        public string name;
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;

        public void Play() => Print("[music] " + clip.name + (loop ? " (loop)" : ""));
        public void PlayOneShot(AudioClip sound) => Print("[sound] " + sound.name);

        void Print(string line)
        {
            if (gameObject.activeInHierarchy) Console.WriteLine(line);
        }
    }
}
