// Stand-in for the Unity engine: the value types, assets, sound, curves, chance, keys and log that
// the game's scripts call.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator *(float f, Vector3 v) => v * f;
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>The speaker's stand-in: it prints the clip's name.</summary>
    public class AudioSource : Component
    {
        /// <summary>
        /// Nothing plays: the clip's name is written to the console, which the tests capture to
        /// check sounds.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("(sound) " + clip.name);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Linear between its keys, clamped at the ends.</summary>
    public class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }

        public float Evaluate(float time)
        {
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    // Keys are joined by straight lines here, while Unity interpolates with each
                    // key's tangents, so values between keys can differ.
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);

        /// <summary>Both bounds are included.</summary>
        public static float Range(float min, float max) =>
            min + (max - min) * (float)(generator.Next() / (double)(int.MaxValue - 1));
    }

    public enum KeyCode { LeftArrow, RightArrow }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.key == key;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
    }
}
