// Stand-in for the Unity engine's plain types (colours, vectors, time, logging, the application),
// with only what the scripts in src/ call.
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
        public static Color white => new Color(1f, 1f, 1f);
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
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

    public class Sprite : Object
    {
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public class HideInInspector : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>The StreamingAssets folder beside the running program; the host may point it elsewhere.</summary>
        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static string version => Assembly.GetEntryAssembly()?.GetName().Version?.ToString(3);

        /// <summary>What OpenURL and Quit were asked, as the host would see it.</summary>
        public static string openedURL;
        public static bool quitRequested;

        public static void OpenURL(string url)
        {
            // Unity hands the URL to the system; this stub only keeps it in openedURL and prints
            // it.
            openedURL = url;
            Console.WriteLine("OpenURL " + url);
        }

        public static void Quit()
        {
            // Unity ends the player; this stub only sets quitRequested and prints, so code after
            // Quit keeps running.
            quitRequested = true;
            Console.WriteLine("Quit");
        }
    }
}
