// Engine stand-in, not Unity: objects, components and Instantiate's copy, as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextId;
        internal readonly int m_Id = ++s_NextId;
        internal bool m_Destroyed;
        private string m_Name;

        public virtual string name { get => m_Name; set => m_Name = value; }

        // As in Unity, a destroyed object reads as null.
        private static bool IsNull(Object a_Object) => ReferenceEquals(a_Object, null) || a_Object.m_Destroyed;
        public static bool operator ==(Object a_Lhs, Object a_Rhs) => IsNull(a_Lhs) ? IsNull(a_Rhs) : ReferenceEquals(a_Lhs, a_Rhs);
        public static bool operator !=(Object a_Lhs, Object a_Rhs) => !(a_Lhs == a_Rhs);
        public static implicit operator bool(Object a_Object) => !IsNull(a_Object);
        public override bool Equals(object a_Other) => ReferenceEquals(this, a_Other);
        public override int GetHashCode() => m_Id;

        public static void Destroy(Object a_Object) => Host.Destroy(a_Object);

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.SceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToArray();

        public static T Instantiate<T>(T a_Original) where T : Object => Instantiate(a_Original, null);

        /// <summary>
        /// Only a GameObject can be copied: a component passed as a_Original is null after the cast
        /// and Copy fails, unlike Unity, which copies the component's whole GameObject and returns
        /// the copy of that component.
        /// </summary>
        public static T Instantiate<T>(T a_Original, Vector3 a_Position, Quaternion a_Rotation) where T : Object
        {
            GameObject copy = Copy(a_Original as GameObject, null);
            copy.transform.position = a_Position;
            copy.transform.rotation = a_Rotation;
            Host.Wake(copy);
            return copy as T;
        }

        public static T Instantiate<T>(T a_Original, Transform a_Parent) where T : Object
        {
            GameObject copy = Copy(a_Original as GameObject, a_Parent);
            Host.Wake(copy);
            return copy as T;
        }

        /// <summary>
        /// Copies the hierarchy of a GameObject: new components, then their serialized fields, with
        /// references into the original pointed at the copy. Awake is left to the caller.
        /// </summary>
        private static GameObject Copy(GameObject a_Original, Transform a_Parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(a_Original, map);
            copy.name = a_Original.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToList())
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            copy.transform.SetParent(a_Parent, false);
            return copy;
        }

        private static GameObject CopyTree(GameObject a_Original, Dictionary<object, object> a_Map)
        {
            var copy = new GameObject(a_Original.name) { layer = a_Original.layer, m_ActiveSelf = a_Original.m_ActiveSelf };
            a_Map[a_Original] = copy;
            foreach (Component component in a_Original.m_Components)
            {
                a_Map[component] = component is Transform ? copy.AddComponent(component.GetType()) : copy.Attach((Component)Activator.CreateInstance(component.GetType(), true));
            }
            foreach (Transform child in a_Original.transform.m_Children)
            {
                CopyTree(child.gameObject, a_Map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static void CopyFields(object a_From, object a_To, Dictionary<object, object> a_Map)
        {
            for (Type type = a_From.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = field.IsPublic ? !field.IsDefined(typeof(NonSerializedAttribute)) : field.IsDefined(typeof(SerializeField));
                    object value = serialized && !field.IsInitOnly ? CopyValue(field.GetValue(a_From), field.FieldType, a_Map) : s_NotSerialized;
                    if (value != s_NotSerialized)
                    {
                        field.SetValue(a_To, value);
                    }
                }
            }
        }

        private static object CopyValue(object a_Value, Type a_Type, Dictionary<object, object> a_Map)
        {
            // Every value-type field is copied as it stands, a struct without Serializable too,
            // unlike Unity, which leaves such a struct out of the copy so it keeps its default.
            if (a_Value == null || a_Type.IsValueType || a_Value is string)
            {
                return a_Value;
            }
            if (a_Value is Object)
            {
                return a_Map.TryGetValue(a_Value, out object inCopy) ? inCopy : a_Value;
            }
            if (a_Value is Array array)
            {
                Type elementType = a_Type.GetElementType();
                Array copy = Array.CreateInstance(elementType, array.Length);
                for (int i = 0; i < array.Length; ++i)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), elementType, a_Map), i);
                }
                return copy;
            }
            if (a_Value is IList list && a_Type.IsGenericType)
            {
                Type elementType = a_Type.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(a_Type);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, elementType, a_Map));
                }
                return copy;
            }
            if (a_Type.IsDefined(typeof(SerializableAttribute)))
            {
                object copy = Activator.CreateInstance(a_Type, true);
                CopyFields(a_Value, copy, a_Map);
                return copy;
            }
            // Unity does not serialize other types, so the copy keeps its own initial value.
            return s_NotSerialized;
        }

        private static readonly object s_NotSerialized = new object();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;

        public int layer;

        public Transform transform { get; private set; }

        public GameObject gameObject => this;

        public GameObject(string a_Name)
        {
            name = a_Name;
            transform = Attach(new Transform());
            Host.s_Roots.Add(this);
        }

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy => m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool a_Value)
        {
            m_ActiveSelf = a_Value;
            Host.Wake(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type a_Type)
        {
            foreach (RequireComponent require in a_Type.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(require.m_Type) == null)
                {
                    AddComponent(require.m_Type);
                }
            }
            var component = (Component)Activator.CreateInstance(a_Type, true);
            if (component is Transform newTransform)
            {
                // A RectTransform takes the place of the plain Transform, keeping its place and children.
                Transform old = transform;
                newTransform.localPosition = old.localPosition;
                newTransform.localRotation = old.localRotation;
                old.Swap(newTransform);
                m_Components[0] = newTransform;
                newTransform.gameObject = this;
                transform = newTransform;
                return newTransform;
            }
            Attach(component);
            Host.Wake(this);
            return component;
        }

        internal T Attach<T>(T a_Component) where T : Component
        {
            a_Component.gameObject = this;
            m_Components.Add(a_Component);
            return a_Component;
        }

        private Component GetComponent(Type a_Type) => m_Components.FirstOrDefault(a_Type.IsInstanceOfType);

        public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: setting it runs nothing, unlike Unity, where switching a MonoBehaviour's
        /// enabled calls its OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
    }
}
