// Stand-in for the Unity engine's value types, components and services that the game's scripts
// call. It also plays the renderer and the speaker: animations, sounds, URLs and Quit print a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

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
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance <= maxDistanceDelta || distance == 0)
                return target;
            float f = maxDistanceDelta / distance;
            return new Vector3(current.x + (target.x - current.x) * f, current.y + (target.y - current.y) * f, current.z + (target.z - current.z) * f);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Mathf
    {
        public static float Round(float f)
        {
            return (float)Math.Round(f, MidpointRounding.ToEven);
        }

        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }

        public static float PingPong(float t, float length)
        {
            float r = t % (2 * length);
            return r <= length ? r : 2 * length - r;
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // The int form excludes its upper bound.
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            Engine.Print("[error] " + message);
        }
    }

    public static class Time
    {
        // One fixed step a frame, so inside FixedUpdate and Update alike this is the fixed step.
        public static float deltaTime { get { return Engine.FixedStep; } }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        // The host switches this to NotReachable to play a lost connection.
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit()
        {
            Engine.Print("[app] quit");
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Engine.Print("[url] " + url);
        }

        public static void LoadLevel(int index)
        {
            Engine.Print("[app] load scene " + index);
            Engine.LoadScene(index);
        }
    }

    /// <summary>
    /// Kept as JSON in the folder that PLAYERPREFS_DIR names (./save/prefs when unset).
    /// </summary>
    public static class PlayerPrefs
    {
        static string FilePath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
                return Path.Combine(string.IsNullOrEmpty(dir) ? Path.Combine("save", "prefs") : dir, "playerprefs.json");
            }
        }

        static Dictionary<string, int> Load()
        {
            return File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath))
                : new Dictionary<string, int>();
        }

        public static bool HasKey(string key)
        {
            return Load().ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            int value;
            return Load().TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Load();
            prefs[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture };
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>
    /// Prints each trigger. Clip events, set by the host as an animation clip holds them, send
    /// their method to the object's scripts a delay after their trigger.
    /// </summary>
    public class Animator : Behaviour
    {
        List<(string trigger, float delay, string method)> clipEvents = new List<(string, float, string)>();

        public void AddClipEvent(string trigger, float delay, string method)
        {
            clipEvents.Add((trigger, delay, method));
        }

        public void SetTrigger(string name)
        {
            Engine.Print("[anim] " + gameObject.name + ": " + name);
            foreach (var clipEvent in clipEvents)
            {
                if (clipEvent.trigger == name)
                    gameObject.AddComponent<ClipEvent>().Play(clipEvent.method, clipEvent.delay);
            }
        }

        class ClipEvent : MonoBehaviour
        {
            string method;

            public void Play(string method, float delay)
            {
                this.method = method;
                Invoke("Fire", delay);
            }

            void Fire()
            {
                gameObject.SendMessage(method);
                Destroy(this);
            }
        }
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>Prints what it plays; a one-shot keeps it playing for its clip's length.</summary>
    public class AudioSource : Behaviour
    {
        bool playing;
        double oneShotEnd = -1;

        public bool isPlaying { get { return playing || Engine.Now < oneShotEnd; } }

        public void Play()
        {
            playing = true;
            Engine.Print("[sound] " + gameObject.name + ": play");
        }

        public void Stop()
        {
            playing = false;
            oneShotEnd = -1;
            Engine.Print("[sound] " + gameObject.name + ": stop");
        }

        public void PlayOneShot(AudioClip clip)
        {
            oneShotEnd = Math.Max(oneShotEnd, Engine.Now + clip.length);
            Engine.Print("[sound] " + gameObject.name + ": " + clip.name);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    // Nothing in the game calls it; this keeps the namespace.
    static class Namespace
    {
    }
}
