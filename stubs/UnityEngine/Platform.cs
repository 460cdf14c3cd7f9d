// Stand-in for the Unity engine (UnityEngine): Application, Screen, Input fed by the host, Debug to the console, PlayerPrefs in a file, SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WP8Player = 21 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None=0, Backspace=8, Tab=9, Clear=12, Return=13, Pause=19, Escape=27, Space=32, Exclaim=33, DoubleQuote=34, Hash=35, Dollar=36, Ampersand=38, Quote=39, LeftParen=40, RightParen=41, Asterisk=42, Plus=43, Comma=44, Minus=45, Period=46, Slash=47, Alpha0=48, Alpha1=49, Alpha2=50, Alpha3=51, Alpha4=52, Alpha5=53, Alpha6=54, Alpha7=55, Alpha8=56, Alpha9=57, Colon=58, Semicolon=59, Less=60, Equals=61, Greater=62, Question=63, At=64, LeftBracket=91, Backslash=92, RightBracket=93, Caret=94, Underscore=95, BackQuote=96, A=97, B=98, C=99, D=100, E=101, F=102, G=103, H=104, I=105, J=106, K=107, L=108, M=109, N=110, O=111, P=112, Q=113, R=114, S=115, T=116, U=117, V=118, W=119, X=120, Y=121, Z=122, Delete=127, Keypad0=256, Keypad1=257, Keypad2=258, Keypad3=259, Keypad4=260, Keypad5=261, Keypad6=262, Keypad7=263, Keypad8=264, Keypad9=265, KeypadPeriod=266, KeypadDivide=267, KeypadMultiply=268, KeypadMinus=269, KeypadPlus=270, KeypadEnter=271, KeypadEquals=272, UpArrow=273, DownArrow=274, RightArrow=275, LeftArrow=276, Insert=277, Home=278, End=279, PageUp=280, PageDown=281, F1=282, F2=283, F3=284, F4=285, F5=286, F6=287, F7=288, F8=289, F9=290, F10=291, F11=292, F12=293, F13=294, F14=295, F15=296, Numlock=300, CapsLock=301, ScrollLock=302, RightShift=303, LeftShift=304, RightControl=305, LeftControl=306, RightAlt=307, LeftAlt=308, RightCommand=309, LeftCommand=310, LeftWindows=311, RightWindows=312, AltGr=313, Help=315, Print=316, SysReq=317, Break=318, Menu=319, Mouse0=323, Mouse1=324, Mouse2=325, Mouse3=326, Mouse4=327, Mouse5=328, Mouse6=329 }

    public static class Application
    {
        internal static string s_persistentDataPath;
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static LogCallback s_legacy;
        public static void RegisterLogCallback(LogCallback handler) { s_legacy = handler; }
        internal static void Log(string msg, string trace, LogType type) { s_legacy?.Invoke(msg, trace, type); logMessageReceived?.Invoke(msg, trace, type); }
        public static string persistentDataPath
        {
            get
            {
                if (s_persistentDataPath == null)
                {
                    string b = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    s_persistentDataPath = Path.Combine(string.IsNullOrEmpty(b) ? Path.GetTempPath() : b, "GamePersistentData");
                }
                Directory.CreateDirectory(s_persistentDataPath);
                return s_persistentDataPath;
            }
        }
        public static string dataPath => AppContext.BaseDirectory;
        /// <summary>
        /// This is always LinuxPlayer whatever the host OS, and isEditor is always false, unlike
        /// Unity, which reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// This only records the URL in EngineLoop.openedUrls and logs it, where Unity opens it in
        /// the system browser or handler.
        /// </summary>
        public static void OpenURL(string url) { EngineLoop.openedUrls.Add(url); Debug.Log("OpenURL: " + url); }
        public static void Quit()
        {
            if (EngineLoop.quitRequested) return;
            EngineLoop.quitRequested = true;
            EngineLoop.Broadcast("OnApplicationQuit", null);
        }
    }

    public sealed class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }
    public struct Resolution { public int width, height; }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720, whereas Unity reports the current window or screen size.
        /// </summary>
        public static int width { get; } = 1280;
        public static int height { get; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static Resolution currentResolution => new Resolution { width = width, height = height };
        public static Resolution[] resolutions => new[] { currentResolution };
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Keys, mouse buttons and touches come from the host (EngineLoop.KeyDown/KeyUp/SetMousePosition/SetTouches).
    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
        internal static List<Touch> s_touches = new List<Touch>();
        internal static void Press(KeyCode k, bool down)
        {
            if (down) { if (s_held.Add(k)) s_down.Add(k); }
            else if (s_held.Remove(k)) s_up.Add(k);
        }
        internal static void EndFrame()
        {
            s_down.Clear(); s_up.Clear();
            s_touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < s_touches.Count; i++) { Touch t = s_touches[i]; t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; s_touches[i] = t; }
        }
        public static bool GetKey(KeyCode k) => s_held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => s_down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => s_up.Contains(k);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);
        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => s_touches.Count;
        public static Touch[] touches => s_touches.ToArray();
        public static Touch GetTouch(int index) => s_touches[index];
    }

    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            string s = message == null ? "Null" : message.ToString();
            if (EngineLoop.logToConsole) (type == LogType.Log ? Console.Out : Console.Error).WriteLine(type == LogType.Log ? s : type + ": " + s);
            // Listeners get an empty stack trace except for exceptions, which get the exception's
            // text again, whereas Unity passes the captured stack trace.
            Application.Log(s, type == LogType.Exception ? s : "", type);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
        public static bool isDebugBuild => false;
    }

    // Values live in a JSON file playerprefs.json under Application.persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, JToken> s_data;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Dictionary<string, JToken> Data
        {
            get
            {
                if (s_data == null)
                    s_data = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, JToken>() : new Dictionary<string, JToken>();
                return s_data;
            }
        }
        static void Set(string key, JToken v) { Data[key] = v; Save(); }
        public static void SetInt(string key, int value) => Set(key, new JValue(value));
        public static void SetFloat(string key, float value) => Set(key, new JValue(value));
        public static void SetString(string key, string value) => Set(key, new JValue(value));
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Data.TryGetValue(key, out JToken v) && v.Type == JTokenType.Integer ? (int)v : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Data.TryGetValue(key, out JToken v) && v.Type == JTokenType.Float ? (float)v : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Data.TryGetValue(key, out JToken v) && v.Type == JTokenType.String ? (string)v : defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented));
    }

    public static class SystemInfo
    {
        public static string deviceModel => "PC";
        /// <summary>
        /// This is a new random value each time the process starts, while Unity returns an
        /// identifier that stays the same for the device.
        /// </summary>
        public static string deviceUniqueIdentifier { get; } = Guid.NewGuid().ToString("N");
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    public static class Handheld
    {
        /// <summary>
        /// Vibrate does nothing, and PlayFullScreenMovie plays nothing and returns false, unlike
        /// Unity on handheld devices.
        /// </summary>
        public static void Vibrate() { }
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) => false;
    }
    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
}
