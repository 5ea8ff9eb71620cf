// Stand-in for the platform side of UnityEngine: Debug, Application (OpenURL, Quit, internetReachability),
// AndroidJavaClass/AndroidJavaObject (there is no Android device here), and UnityEngine.SceneManagement's
// SceneManager.LoadSceneAsync (the host's Engine.SceneBuilder rebuilds the scene).
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Engine.Say("log: " + message);
        public static void LogError(object message) => Engine.Say("error: " + message);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>This machine gives the game no network.</summary>
        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;

        public static void OpenURL(string url) => Engine.Say("url opened: " + url);

        /// <summary>Marks quit requested (Engine.QuitRequested); the host ends the run.</summary>
        public static void Quit()
        {
            Engine.Say("application: quit requested");
            Engine.QuitRequested = true;
        }
    }

    /// <summary>A Java object reference; without an Android device it only carries its class name.</summary>
    public class AndroidJavaObject : System.IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        /// <summary>A stand-in object for a static field of an object type; the type's default otherwise.</summary>
        public T GetStatic<T>(string fieldName) =>
            typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default;

        /// <summary>No Java code runs here: the call answers the result type's default (false: nothing is installed).</summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            T result = default;
            Engine.Say($"android: {className}.{methodName}({string.Join(", ", args.Select(a => a?.ToString()))}) -> {result} (no Android device: nothing is installed here)");
            return result;
        }

        public override string ToString() => className;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// At the start of the next frame every root object not kept by DontDestroyOnLoad is destroyed, the host's
        /// Engine.SceneBuilder(index) builds the scene, and the operation is done.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            Engine.loads.Add((sceneBuildIndex, op));
            return op;
        }
    }
}
