// Stand-in for the Unity engine's core services (Time, Input, Screen, Application, PlayerPrefs,
// Random, Debug, Social, yield instructions, WWW, attributes): not the real engine. Only the
// members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped in this stub, unlike Unity, whose RangeAttribute keeps them in
        /// its public min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    public static class Time
    {
        public static float time { get { return (float)exactTime; } }
        // Unity keeps its clock in double: a float would stop counting at a tiny time scale.
        internal static double exactTime;
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float seconds)
        {
            deltaTime = seconds * timeScale;
            exactTime += (double)seconds * timeScale;
        }

        internal static void Reset()
        {
            exactTime = deltaTime = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        internal static Touch[] Touches = new Touch[0];

        public static bool GetKeyDown(KeyCode key) { return KeysDown.Contains(key); }

        public static float GetAxis(string axisName)
        {
            float v;
            return Axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static int touchCount { get { return Touches.Length; } }
        public static Touch GetTouch(int index) { return Touches[index]; }
        public static Touch[] touches { get { return Touches.ToArray(); } }

        internal static void EndFrame() { KeysDown.Clear(); }

        internal static void Reset()
        {
            KeysDown.Clear();
            Axes.Clear();
            Touches = new Touch[0];
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Screen size defaults to a fixed 1920 by 1080 and dpi to 0, unlike Unity, which reports
        /// the actual display.
        /// </summary>
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static float dpi { get; internal set; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        public static int loadedLevel { get { return Engine.LoadedLevel; } }

        public static string loadedLevelName
        {
            get { return Engine.LoadedLevel < Engine.Scenes.Count ? Engine.Scenes[Engine.LoadedLevel].Key : ""; }
        }

        public static void LoadLevel(int index) { Engine.RequestLoad(null, index, false); }
        public static void LoadLevel(string name) { Engine.RequestLoad(name, -1, false); }
        public static void LoadLevelAdditive(int index) { Engine.RequestLoad(null, index, true); }
        public static void LoadLevelAdditive(string name) { Engine.RequestLoad(name, -1, true); }
        public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoad(null, index, false); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(name, -1, false); }

        /// <summary>
        /// Logs the call and sends OnApplicationQuit to every live script, but the program keeps
        /// running, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit()
        {
            Host.Write("Application.Quit");
            Engine.SendToAll("OnApplicationQuit");
        }

        /// <summary>
        /// Only logs the address, unlike Unity, which opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Host.Write("Application.OpenURL " + url); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the run and are never written to disk, unlike
        /// Unity, which keeps them between sessions.
        /// </summary>
        internal static readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is T t ? t : defaultValue;
        }

        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void DeleteAll() { Values.Clear(); }
    }

    public static class Random
    {
        /// <summary>
        /// Built on System.Random, so a given seed yields a different sequence here than it does in
        /// Unity.
        /// </summary>
        static System.Random generator = new System.Random();

        public static int seed
        {
            set { generator = new System.Random(value); }
        }

        public static float value { get { return (float)(generator.Next(0, 16777217) / 16777216.0); } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }

        internal static void Reset() { generator = new System.Random(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Write(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Host.Write("Error: " + message); }
        public static void LogException(Exception exception) { Host.Write("Exception: " + exception); }
    }

    // Plain: each call logs one line and answers false.
    public static class Social
    {
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Host.Write("Social.ReportProgress " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture));
            callback?.Invoke(false);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Host.Write("Social.ReportScore " + score + " " + board);
            callback?.Invoke(false);
        }

        public static void ShowLeaderboardUI() { Host.Write("Social.ShowLeaderboardUI"); }
        public static void ShowAchievementsUI() { Host.Write("Social.ShowAchievementsUI"); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // A real HTTP GET; the standard proxy environment variables apply.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;

        public WWW(string url)
        {
            task = Fetch(url);
        }

        async Task Fetch(string address)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(address).ConfigureAwait(false))
                {
                    text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public bool isDone { get { return task.IsCompleted; } }
        public string error { get; private set; }
        public string text { get; private set; }
    }
}
