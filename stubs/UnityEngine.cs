// Plain stand-in for the Unity engine: only the members that src/ calls, so that the scripts build and run on .NET.
// AndroidJavaClass and AndroidJavaObject reach the C# stand-ins of the Java classes (stubs/Android.cs) by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Does nothing here, while Unity keeps the target alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T behaviour = new T { gameObject = this };
            behaviours.Add(behaviour);
            // Only Awake is sent here; Unity also calls OnEnable, and Start before the object's
            // first frame.
            behaviour.Send("Awake");
            return behaviour;
        }

        public static GameObject Find(string name) => all.Find(obj => obj.name == name);

        /// <summary>
        /// A method that no behaviour has is skipped silently, whereas Unity's default SendMessage
        /// logs an error when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
                behaviour.Send(methodName, value);
        }
    }

    public class MonoBehaviour : Object
    {
        private readonly List<KeyValuePair<string, IEnumerator>> coroutines = new List<KeyValuePair<string, IEnumerator>>();

        public GameObject gameObject { get; internal set; }

        internal object Send(string methodName, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method?.Invoke(this, args);
        }

        // As in Unity, a coroutine runs at once to its first yield, then one step a frame.
        private void Run(string methodName, IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add(new KeyValuePair<string, IEnumerator>(methodName, routine));
        }

        public void StartCoroutine(IEnumerator routine) => Run(null, routine);

        public void StartCoroutine(string methodName, object value) => Run(methodName, (IEnumerator)Send(methodName, value));

        public void StopCoroutine(string methodName) => coroutines.RemoveAll(c => c.Key == methodName);

        internal void Step()
        {
            foreach (var coroutine in coroutines.ToArray())
                if (coroutines.Contains(coroutine) && !coroutine.Value.MoveNext())
                    coroutines.Remove(coroutine);
        }
    }

    // The host's part: what Unity does when a game starts, and one frame.
    public static class Player
    {
        public static void Start()
        {
            foreach (MethodInfo method in typeof(Player).Assembly.GetTypes()
                .SelectMany(type => type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(method => method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))))
                method.Invoke(null, null);
        }

        /// <summary>
        /// Only coroutine steps and LateUpdate run here; Unity's frame also calls Update on each
        /// behaviour first.
        /// </summary>
        public static void Frame()
        {
            MonoBehaviour[] behaviours = GameObject.all.ToArray().SelectMany(obj => obj.behaviours).ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
                behaviour.Step();
            foreach (MonoBehaviour behaviour in behaviours)
                behaviour.Send("LateUpdate");
        }
    }

    public class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        private static readonly DateTime startup = Process.GetCurrentProcess().StartTime;

        public static float realtimeSinceStartup => (float)(DateTime.Now - startup).TotalSeconds;
    }

    public static class Application
    {
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    public class WWW : IDisposable
    {
        /// <summary>
        /// Reads a local file at once and in full, while Unity's WWW fetches a URL in the
        /// background.
        /// </summary>
        public WWW(string url) => text = File.ReadAllText(url);

        public string text { get; private set; }

        public void Dispose() { }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and are lost on exit, while Unity's PlayerPrefs saves them to
        /// disk.
        /// </summary>
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Input
    {
        // Set by the host: the touches of this frame.
        public static Touch[] touches = new Touch[0];

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        private readonly Type type;
        private readonly object target;

        internal AndroidJavaObject(Type type, object target)
        {
            this.type = type;
            this.target = target;
        }

        public AndroidJavaObject(string className, params object[] args) : this(Type.GetType(className, true), null)
        {
            target = Activator.CreateInstance(type, Unwrap(args));
        }

        private static object[] Unwrap(object[] args) => args.Select(arg => arg is AndroidJavaObject obj ? obj.target : arg).ToArray();

        private static T Wrap<T>(object result) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(result.GetType(), result) : (T)result;

        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);

        public T Call<T>(string methodName, params object[] args) => Wrap<T>(type.GetMethod(methodName).Invoke(target, Unwrap(args)));

        public void CallStatic(string methodName, params object[] args) => Call(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);

        public T GetStatic<T>(string fieldName) => Wrap<T>(type.GetField(fieldName).GetValue(null));

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Type.GetType(className, true), null) { }
    }
}
