// Stand-in for the game's engine (UnityEngine) and its sprite library's label (FLabel): only the
// members that the plug-in calls. It is not the engine: logging goes to the console and the maths
// are plain.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public static class Mathf
    {
        public static float Min(float a, float b)
        {
            return Math.Min(a, b);
        }

        public static float Max(float a, float b)
        {
            return Math.Max(a, b);
        }
    }
}

/// <summary>
/// A text on screen; here only its text.
/// </summary>
public class FLabel
{
    public string text = "";
}
