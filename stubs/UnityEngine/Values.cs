// Stand-in for the Unity engine: values, the screen, the application, logging and the canvas, only as
// far as the project's code calls them. It is not the engine and draws nothing.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0f, 0f); }
        }

        public static Vector2 one
        {
            get { return new Vector2(1f, 1f); }
        }

        public static Vector2 operator *(Vector2 a, float d)
        {
            return new Vector2(a.x * d, a.y * d);
        }

        /// <summary>
        /// Host's part: the two components, for printing.
        /// </summary>
        public override string ToString()
        {
            return "(" + x + ", " + y + ")";
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Random
    {
        private static readonly System.Random s_random = new System.Random();

        /// <summary>
        /// A whole number from min up to, not including, max.
        /// </summary>
        public static int Range(int min, int max)
        {
            return s_random.Next(min, max);
        }
    }

    /// <summary>
    /// Writes one line to the console per message.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }

    /// <summary>
    /// The engine's built-in art is not here: each resource is a blank placeholder.
    /// </summary>
    public static class Resources
    {
        public static T GetBuiltinResource<T>(string path) where T : Object, new()
        {
            return new T();
        }
    }

    public class Font : Object
    {
    }

    public enum TextAnchor
    {
        MiddleCenter = 4
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0
    }

    public class Canvas : Component
    {
        public int sortingOrder;
        public RenderMode renderMode;
        public bool pixelPerfect;
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4
    }

    /// <summary>
    /// Plain values that the host sets.
    /// </summary>
    public static class Screen
    {
        public static int width { get; set; } = 1080;

        public static int height { get; set; } = 1920;

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public static class Application
    {
        public static string productName { get; set; } = "Game";
    }
}
