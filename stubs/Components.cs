// Engine stand-in, not Unity: plain components with no device and no renderer; they keep their values.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public void SetFloat(string a_Name, float a_Value) => m_Values[a_Name] = a_Value;
        public void SetBool(string a_Name, bool a_Value) => m_Values[a_Name] = a_Value;
        public void SetTrigger(string a_Name) => m_Values[a_Name] = true;
        public float GetFloat(string a_Name) => m_Values.TryGetValue(a_Name, out object value) ? (float)value : 0;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Nothing is drawn here.
        /// </summary>
        public void Play()
        {
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();
    }

    /// <summary>
    /// A blank picture, known by its name.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
}
