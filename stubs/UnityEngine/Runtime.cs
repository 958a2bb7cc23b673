// Stand-in for the Unity engine (UnityEngine): input, screen, time, application, resources, logging,
// web requests and the Android bridge, with the host's side marked. Not Unity.
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
        public static void LogError(object message) => System.Console.Error.WriteLine(message);
    }

    public enum TouchPhase { Began, Moved, Ended, Canceled }

    public enum KeyCode { Escape }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>Host-set: the touches and the keys pressed in this frame.</summary>
        public static Touch[] touches = new Touch[0];
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Screen
    {
        /// <summary>Host-set.</summary>
        public static int width, height;
        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        /// <summary>Host-set: the folder that holds Resources/.</summary>
        public static string dataPath = ".";
        /// <summary>Stand-in only: set by Quit, read by the host.</summary>
        public static bool quitRequested;
        public static void Quit() => quitRequested = true;
    }

    public static class Resources
    {
        /// <summary>Stand-in only: the prefabs the host registered, by path.</summary>
        public static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        /// <summary>A registered prefab, else the texture &lt;dataPath&gt;/Resources/&lt;path&gt;.png.</summary>
        public static Object Load(string path)
        {
            if (prefabs.TryGetValue(path, out var prefab)) return prefab;
            string file = Path.Combine(Application.dataPath, "Resources", path + ".png");
            if (!File.Exists(file)) return null;
            var texture = new Texture2D(0, 0) { name = path };
            texture.LoadImage(File.ReadAllBytes(file));
            return texture;
        }

        public static void UnloadUnusedAssets() { }
    }

    public class TextAsset : Object
    {
        public byte[] bytes;
    }

    public class WWWForm
    {
        readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        public void AddField(string fieldName, string value) => fields[fieldName] = value;
    }

    /// <summary>A plain HTTP GET; a coroutine that yields it resumes when it is done.</summary>
    public class WWW
    {
        readonly Task<string> request;
        public WWW(string url) { request = new HttpClient().GetStringAsync(url); }
        public bool isDone => request.IsCompleted;
        public string text => request.IsCompletedSuccessfully ? request.Result : null;
        public string error => request.IsFaulted ? request.Exception.InnerException.Message : null;
    }

    /// <summary>There is no Java side here: a static call is logged.</summary>
    public class AndroidJavaClass
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        public void CallStatic(string methodName, params object[] args) =>
            Debug.Log("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        public void Dispose() { }
    }
}
