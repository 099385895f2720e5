// Stands in for Unity's engine services: Time, Screen, SleepTimeout, Input, KeyCode, Debug, Application, NetworkReachability, Resources, AudioSource, Camera.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)UnityHost.now; } }
    }

    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        /// <summary>True during the frame after the host pressed the key.</summary>
        public static bool GetKeyDown(KeyCode key) { return UnityHost.keys.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>The data folder: setting GAME_DATA_DIR, else save/ under the working folder; ends with '/'.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "save");
                dir = Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir.EndsWith("/") ? dir : dir + "/";
            }
        }

        /// <summary>Reachable when the setting GAME_SERVER names the game's server.</summary>
        public static NetworkReachability internetReachability
        {
            get
            {
                return string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER"))
                    ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
            }
        }

        /// <summary>The scene is replaced at the end of the frame.</summary>
        public static void LoadLevel(int index) { UnityHost.pendingLevel = index; }
        public static void LoadLevel(string name) { UnityHost.pendingLevel = name; }

        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        /// <summary>Sends OnApplicationQuit to every live behaviour and tells the host to stop.</summary>
        public static void Quit()
        {
            if (UnityHost.HasQuit) return;
            UnityHost.HasQuit = true;
            foreach (Component c in UnityHost.LiveComponents())
                if (c is Behaviour && c.awoken && !c.destroyed) UnityHost.Call(c, "OnApplicationQuit");
        }
    }

    public static class Resources
    {
        /// <summary>The prefab of that name from the scenes file (built once), null if none.</summary>
        public static Object Load(string path) { return UnityHost.Prefab(path); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            GameObject go = UnityHost.Prefab(path);
            if (go is null || systemTypeInstance.IsInstanceOfType(go)) return go;
            return go.GetComponent(systemTypeInstance);
        }
    }

    /// <summary>No sound here: Play and Stop switch isPlaying.</summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>Nothing is drawn: a camera is only a component to find.</summary>
    public class Camera : Behaviour { }
}
