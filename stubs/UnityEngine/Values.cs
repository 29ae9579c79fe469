// A stand-in for the Unity engine, which can't run here: the plain 2D values and the engine's
// static services (time, input, randomness, preferences) that the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public Vector2 normalized { get { return Vector3.Normalize(this); } }

        public static float Distance(Vector2 a, Vector2 b)
        {
            return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y) : this(x, y, 0)
        {
        }

        // A zero vector stays zero.
        public static Vector3 Normalize(Vector3 v)
        {
            float length = MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
            return length > 0 ? v * (1 / length) : new Vector3();
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    // An angle in degrees about z.
    public struct Quaternion
    {
        internal float angle;

        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float a;
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;

        public static float Cos(float f) { return MathF.Cos(f); }
        public static float Sin(float f) { return MathF.Sin(f); }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>
        /// This never reaches 1, whereas Unity's Random.value can return 1.0.
        /// </summary>
        public static float value { get { return (float)generator.NextDouble(); } }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return generator.Next(minInclusive, maxExclusive);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
    }

    // The state of the keys, axes and mouse, which the host sets.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static HashSet<string> buttons = new HashSet<string>();
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static float GetAxisRaw(string axisName)
        {
            // An axis that was never set reads 0 here; Unity throws an ArgumentException for an
            // axis not set up in its input settings.
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }

        public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
    }

    public enum KeyCode
    {
        Mouse0
    }

    public static class Debug
    {
        // The engine's log, which no screen shows.
        public static void Log(object message)
        {
            System.Diagnostics.Trace.WriteLine(message);
        }
    }

    // Kept in memory, across scene loads.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();

        /// <summary>
        /// The values live only in this process and are gone when it ends, unlike Unity, which
        /// keeps them between runs.
        /// </summary>
        public static int GetInt(string key) { return values.TryGetValue(key, out int value) ? value : 0; }
        public static void SetInt(string key, int value) { values[key] = value; }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.running = false;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
