// Engine stand-in, not Unity: time, input set by the host, log, data path, JSON, scene loading and
// the engine attributes that the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => 0.02f;
        public static float smoothDeltaTime => deltaTime;
        public static float realtimeSinceStartup => time;
    }

    public enum KeyCode
    {
        Space,
        I,
        L,
        S
    }

    /// <summary>
    /// Named inputs and keys as the host set them; Down and Up are the changes since the last frame.
    /// </summary>
    public static class Input
    {
        internal static readonly Dictionary<string, float> s_Set = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        private static Dictionary<string, float> s_Now = new Dictionary<string, float>();
        private static Dictionary<string, float> s_Before = new Dictionary<string, float>();
        private static HashSet<KeyCode> s_KeysNow = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_KeysBefore = new HashSet<KeyCode>();

        internal static void NextFrame()
        {
            s_Before = s_Now;
            s_Now = new Dictionary<string, float>(s_Set);
            s_KeysBefore = s_KeysNow;
            s_KeysNow = new HashSet<KeyCode>(s_Keys);
        }

        private static float Value(Dictionary<string, float> a_Values, string a_Name) => a_Values.TryGetValue(a_Name, out float value) ? value : 0;

        public static float GetAxis(string a_Name) => Value(s_Now, a_Name);
        public static bool GetButton(string a_Name) => Value(s_Now, a_Name) != 0;
        public static bool GetButtonDown(string a_Name) => GetButton(a_Name) && Value(s_Before, a_Name) == 0;
        public static bool GetButtonUp(string a_Name) => !GetButton(a_Name) && Value(s_Before, a_Name) != 0;
        public static bool GetKeyDown(KeyCode a_Key) => s_KeysNow.Contains(a_Key) && !s_KeysBefore.Contains(a_Key);
    }

    public static class Debug
    {
        public static void Log(object a_Message) => Console.WriteLine(a_Message);
        public static void LogError(object a_Message) => Console.WriteLine("error: " + a_Message);
    }

    public static class Application
    {
        /// <summary>
        /// The folder that holds Resources/, set by the host.
        /// </summary>
        public static string dataPath { get; set; }
    }

    /// <summary>
    /// Handed on to Newtonsoft.Json; as in Unity, public fields only and enums as numbers.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

        public static string ToJson(object a_Object) => JsonConvert.SerializeObject(a_Object, s_Settings);

        public static T FromJson<T>(string a_Json) => JsonConvert.DeserializeObject<T>(a_Json, s_Settings);

        private class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type a_Type) => base.GetSerializableMembers(a_Type).Where(m => m is FieldInfo).ToList();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type;

        public RequireComponent(Type a_Type)
        {
            m_Type = a_Type;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string a_Tooltip)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads at the end of the frame.
        /// </summary>
        public static void LoadScene(string a_SceneName) => Host.RequestScene(a_SceneName);
    }
}
