// Stand-in for the Unity engine: values and static services that the scripts in src/ call.
// Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1f;
        }
    }

    public static class Mathf
    {
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float timeScale = 1f;
    }

    public static class Input
    {
        /// <summary>Set by the host while it holds the mouse down.</summary>
        public static bool mouseHeld;

        /// <summary>
        /// Only button 0 can read as held, and only while the host sets mouseHeld; Unity reports
        /// every button from the real input.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>PERSISTENT_DATA_PATH, else a folder under the user's home.</summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".cat_game");

        public static event Action quitting;

        /// <summary>
        /// This only raises quitting and leaves the process running; Unity's Quit also closes the
        /// player.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    /// <summary>Hands on to Newtonsoft.Json, with public fields only, as Unity's serializer stores them.</summary>
    public static class JsonUtility
    {
        class PublicFields : DefaultContractResolver
        {
            /// <summary>
            /// Private fields marked SerializeField are left out here, though Unity's JsonUtility
            /// stores them.
            /// </summary>
            protected override List<MemberInfo> GetSerializableMembers(Type type) =>
                type.GetFields(BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo>().ToList();
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new PublicFields(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);

        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            JsonConvert.PopulateObject(json, objectToOverwrite, settings);
    }

    /// <summary>Waits in game time, which stands still while Time.timeScale is 0.</summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float until;
        internal int frame;
    }
}
