// Plain stand-in for the rest of UnityEngine that the game calls (not the Unity engine): time, input,
// camera, physics, effects, animation, sound and resources. Host is this stand-in's own API: the host's
// part of the engine, which loads a scene, steps frames, sets the finger and prints the scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour target, string method, int frame)> invokes = new List<(MonoBehaviour, string, int)>();
        internal static List<Func<bool>> tweens = new List<Func<bool>>();
        internal static int frame;
        static bool loading;

        internal static int Frames(float seconds) => (int)Math.Ceiling(seconds / Time.deltaTime - 1e-3);

        // Starts a new scene: Awake and OnEnable wait until EndLoad, as while Unity loads a scene.
        public static void Reset()
        {
            objects.Clear(); invokes.Clear(); tweens.Clear();
            frame = 0;
            Input.mousePosition = Vector3.zero;
            Input.down = Input.up = Input.held = false;
            loading = true;
        }

        public static void EndLoad()
        {
            loading = false;
            Enable(ActiveBehaviours());
        }

        static List<MonoBehaviour> ActiveBehaviours() =>
            objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(mb => mb.gameObject.activeInHierarchy).ToList();

        internal static void Enable(IEnumerable<MonoBehaviour> behaviours)
        {
            if (loading) return;
            foreach (MonoBehaviour mb in behaviours.ToList()) mb.Enable();
        }

        // One frame of 0.02 s: Start where due, FixedUpdate, Update, coroutines, invokes, tweens.
        public static void Step()
        {
            frame++;
            List<MonoBehaviour> behaviours = ActiveBehaviours();
            foreach (MonoBehaviour mb in behaviours.Where(mb => !mb.started && mb.gameObject.activeInHierarchy)) { mb.started = true; mb.Call("Start"); }
            foreach (string message in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour mb in behaviours.Where(mb => mb.gameObject.activeInHierarchy)) mb.Call(message);
            foreach (MonoBehaviour mb in behaviours) mb.StepRoutines();
            foreach (var i in invokes.Where(i => i.frame <= frame).ToList())
            {
                invokes.Remove(i);
                if (objects.Contains(i.target.gameObject)) i.target.Call(i.method);
            }
            tweens.RemoveAll(t => !t());
            Input.down = Input.up = false;
        }

        // Runs the frames of that many seconds.
        public static void Wait(double seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Step();
        }

        public static void Down(float x, float y) { Input.mousePosition = new Vector3(x, y); Input.down = Input.held = true; }
        public static void Move(float x, float y) => Input.mousePosition = new Vector3(x, y);
        public static void Up() { Input.up = true; Input.held = false; }

        // Each active object under its parent, with its position, animator trigger, effect state and sound.
        public static string Show()
        {
            var text = new StringBuilder();
            void Print(GameObject g, string indent)
            {
                if (!g.activeInHierarchy) return;
                text.Append(indent + g.name + " " + g.transform.position);
                foreach (Component c in g.components)
                    text.Append(c switch
                    {
                        Animator a => (a.lastTrigger == null ? "" : " anim:" + a.lastTrigger) + (a.speed == 0 ? " anim:stopped" : ""),
                        ParticleSystem p => " particles:" + p.state,
                        AudioSource s when s.lastPlayed != null => " sound:" + s.lastPlayed.name,
                        _ => ""
                    });
                text.AppendLine();
                foreach (Transform child in g.transform.children) Print(child.gameObject, indent + "  ");
            }
            foreach (GameObject g in objects.Where(g => g.transform.parent == null)) Print(g, "");
            return text.ToString();
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s per frame here, unlike Unity, where deltaTime is each frame's measured
        /// length.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
    }

    // The finger is the mouse here: no touch screen.
    public static class Input
    {
        internal static bool down, up, held;
        public static Vector3 mousePosition;
        /// <summary>
        /// No touch is ever reported here and the mouse stands in for the finger, unlike Unity on a
        /// touch device.
        /// </summary>
        public static int touchCount => 0;
        public static bool touchSupported => false;
        public static Touch GetTouch(int index) => new Touch { phase = TouchPhase.Moved };
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;
        public static bool GetMouseButton(int button) => held;
    }

    // A perspective camera of 60 degrees looking along its forward.
    public class Camera : Component
    {
        public float fieldOfView = 60;
        public static Camera main => Host.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float halfHeight = p.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float halfWidth = halfHeight * Screen.width / Screen.height;
            Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * halfWidth, (p.y / Screen.height * 2 - 1) * halfHeight, p.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class SphereCollider : Component
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        // The capsule from point1 to point2, swept along direction, against spheres on the mask's layers.
        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            // Only SphereColliders are tested here, and a hit carries only the transform, unlike
            // Unity, which tests every collider type and fills in point, normal and distance.
            Vector3 axis = point2 - point1, sweep = direction.normalized * maxDistance;
            float Along(Vector3 q, Vector3 v) => Vector3.Dot(v, v) > 0 ? Mathf.Clamp01(Vector3.Dot(q, v) / Vector3.Dot(v, v)) : 0;
            var hits = new List<RaycastHit>();
            foreach (GameObject g in Host.objects.ToList())
            {
                SphereCollider c = g.GetComponent<SphereCollider>();
                if (c == null || !g.activeInHierarchy || (layerMask & 1 << g.layer) == 0) continue;
                Vector3 q = g.transform.position - point1;
                if ((q - axis * Along(q, axis) - sweep * Along(q, sweep)).magnitude <= radius + c.radius)
                    hits.Add(new RaycastHit { transform = g.transform });
            }
            return hits.ToArray();
        }
    }

    public class ParticleSystem : Component
    {
        internal string state = "playing"; // plays on awake, as Unity's default
        public float duration = 1;
        public bool isPlaying => state == "playing";
        public void Play() => state = "playing";
        public void Play(bool withChildren) => Play();
        public void Pause(bool withChildren) => state = "paused";
        public void Stop() => state = "stopped";
    }

    public struct AnimatorStateInfo { }

    public class Animator : Component
    {
        internal string lastTrigger;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1;
        /// <summary>
        /// Only the last trigger name is kept, and parameters are stored but never read; unlike
        /// Unity's Animator, no state machine runs, and speed changes nothing.
        /// </summary>
        public void SetTrigger(string name) => lastTrigger = name;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
    }

    public class Material : Object
    {
        public Vector2 mainTextureScale = new Vector2(1, 1);
        public Vector2 mainTextureOffset;
    }

    public class MeshRenderer : Component
    {
        public Material[] sharedMaterials;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        internal AudioClip lastPlayed;
        /// <summary>
        /// Only remembers the clip for Show; unlike Unity, no sound plays.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => lastPlayed = clip;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    // Reads Resources/<path>.txt beside the program.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            // Any type but TextAsset comes back null here, and the file is read from disk on each
            // call, unlike Unity, which loads any asset type from the build's Resources.
            return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } as T : null;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard error instead of the Unity console.
        /// </summary>
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }
}
