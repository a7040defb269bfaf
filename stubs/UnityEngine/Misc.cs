// Stand-in for the Unity engine's services: Time, Debug (to the console), PlayerPrefs (in memory for the run),
// Application, QualitySettings and Input (fed by the host).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        internal static int frameCount { get; set; }
        public static float timeScale = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue) { return s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static float GetFloat(string key, float defaultValue) { return s_Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static void SetFloat(string key, float value) { s_Values[key] = value; }
        public static string GetString(string key, string defaultValue) { return s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { s_Values[key] = value; }
        public static void DeleteAll() { s_Values.Clear(); }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer in this stub, whatever the host; Unity reports the platform the game
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static void LoadLevel(string name) { Engine.RequestScene(name); }
        /// <summary>
        /// Only logs here; in a Unity player build Quit closes the application.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Always 0 here; Unity returns the index of the current quality level.
        /// </summary>
        public static int GetQualityLevel() { return 0; }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly List<Touch> s_Touches = new List<Touch>();

        /// <summary>Host side: a drag of (dx, dy) pixels, seen by the next frame only.</summary>
        public static void FeedDrag(float dx, float dy) { s_Touches.Add(new Touch { deltaPosition = new Vector2(dx, dy), phase = TouchPhase.Moved }); }
        internal static void EndFrame() { s_Touches.Clear(); }

        public static int touchCount { get { return s_Touches.Count; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
        /// <summary>The host feeds no keys.</summary>
        public static bool GetKeyDown(KeyCode key) { return false; }
    }
}
