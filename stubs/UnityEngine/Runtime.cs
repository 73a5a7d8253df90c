// Stand-in for the Unity engine: time, input, application, screen, log, random, scenes. Not Unity's code.
// Time moves in the player's fixed frame steps; input is what the player's commands set.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        internal static float levelLoadTime;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }
        public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            unscaledTime += step;
            deltaTime = step * scale;
            time += deltaTime;
        }
    }

    public enum KeyCode
    {
        None, Backspace, Escape, Space, Return, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<string> buttonsDown = new HashSet<string>();
        static readonly bool[] mouseDown = new bool[3], mouseHeld = new bool[3];
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
        public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }
        /// <summary>
        /// Unity's GetButton stays true for as long as the button is held and throws an
        /// ArgumentException for a name that is not set up in the input settings. In this stub it
        /// reads the same one-frame set as GetButtonDown, and an unknown name gives false.
        /// </summary>
        public static bool GetButton(string name) { return buttonsDown.Contains(name); }
        public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
        public static bool GetMouseButton(int b) { return mouseHeld[b]; }

        /// <summary>The player's hands: a key pressed and released within one frame.</summary>
        public static void Press(KeyCode k) { down.Add(k); held.Add(k); }
        public static void PressButton(string name) { buttonsDown.Add(name); }
        public static void PressMouse(int b) { mouseDown[b] = mouseHeld[b] = true; }
        internal static void EndFrame()
        {
            up.Clear();
            up.UnionWith(held);
            down.Clear(); held.Clear(); buttonsDown.Clear();
            mouseDown[0] = mouseDown[1] = mouseDown[2] = mouseHeld[0] = mouseHeld[1] = mouseHeld[2] = false;
        }
    }

    public static class Application
    {
        public static string dataPath { get { return Path.Combine(Directory.GetCurrentDirectory(), "Game_Data").Replace('\\', '/'); } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        /// <summary>
        /// Unity puts persistentDataPath in a per-user folder of the platform. This stub builds it
        /// under dataPath, which itself comes from the working directory rather than from where the
        /// player runs.
        /// </summary>
        public static string persistentDataPath { get { return dataPath + "/../SaveGame"; } }
        public static void Quit() { Engine.Quit(); }
    }

    public static class Screen
    {
        /// <summary>
        /// These are plain fields that anyone may assign, fixed at 1920 by 1080 until changed.
        /// Unity's Screen.width and Screen.height are read-only and report the real window.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public static class Debug
    {
        static readonly object gate = new object();
        public static void Log(object message) { Write(message); }
        /// <summary>
        /// The context object is ignored.
        /// </summary>
        public static void Log(object message, Object context) { Write(message); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void LogException(Exception e) { Write("Exception: " + e); }
        static void Write(object m) { lock (gate) Console.Out.WriteLine(m == null ? "Null" : m.ToString()); }
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        public static int Range(int min, int max) { lock (rng) return max <= min ? min : rng.Next(min, max); }
        /// <summary>
        /// Unity's float Range includes max. NextDouble never reaches 1, so this stub never returns
        /// max.
        /// </summary>
        public static float Range(float min, float max) { lock (rng) return min + (float)rng.NextDouble() * (max - min); }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
        public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
        public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static string processorType
        {
            get
            {
                try { foreach (var l in File.ReadLines("/proc/cpuinfo")) if (l.StartsWith("model name")) return l.Substring(l.IndexOf(':') + 1).Trim(); }
                catch (IOException) { }
                return Environment.ProcessorCount + " processors";
            }
        }
        public static string graphicsDeviceName { get { return "None (no renderer)"; } }
        public static Rendering.GraphicsDeviceType graphicsDeviceType { get { return Rendering.GraphicsDeviceType.Null; } }
        public static int systemMemorySize
        {
            get
            {
                try { foreach (var l in File.ReadLines("/proc/meminfo")) if (l.StartsWith("MemTotal")) return (int)(long.Parse(l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]) / 1024); }
                catch (IOException) { }
                return 0;
            }
        }
    }

    public enum CursorMode { Auto, ForceSoftware }
    public static class Cursor
    {
        public static bool visible = true;
        /// <summary>
        /// This stub has an empty body, so the cursor texture is never applied.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { }
    }

    public static class ScreenCapture
    {
        /// <summary>There is no renderer: writes a blank PNG of the screen's size.</summary>
        public static void CaptureScreenshot(string filename)
        {
            var tex = new Texture2D(Screen.width, Screen.height);
            File.WriteAllBytes(filename, tex.EncodeToPNG());
            Debug.Log("ScreenCapture: " + filename);
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType { Null }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        internal static Scene activeScene = new Scene { name = "Main", buildIndex = 0 };
        public static Scene GetActiveScene() { return activeScene; }
        public static void LoadScene(string name) { Engine.LoadScene(name); }
        /// <summary>
        /// The index is ignored: this stub always loads "Main", where Unity loads the scene with
        /// that build index.
        /// </summary>
        public static void LoadScene(int index) { Engine.LoadScene("Main"); }
    }
}

// Imported by two scripts, which use nothing from them.
namespace UnityEngine.Networking { internal static class Imported { } }
namespace UnityEngine.UIElements { internal static class Imported { } }
