// Stand-in for Unity's object model: Object, GameObject, Component, MonoBehaviour with its
// coroutines, Transform, RectTransform, the value types and the plain components the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        private string m_Name;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                // The object is destroyed at once, so it compares equal to null on the next line;
                // Unity destroys at the end of the frame.
                go.DestroyTree();
            }
            else if (!ReferenceEquals(obj, null))
            {
                obj.m_Destroyed = true;
            }
        }

        /// <summary>The game instantiates prefabs only: a fresh object built from the prefab.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a prefab GameObject can be cloned here; anything else fails. Unity also clones
            // components and scene objects.
            return Prefab.Build(original as GameObject) as T;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_Destroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_Destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Prefab m_Prefab;
        private bool m_Active = true;

        public GameObject(string name) : this(name, null)
        {
        }

        /// <summary>A prefab (an asset, not in the scene) when prefab is given.</summary>
        internal GameObject(string name, Prefab prefab)
        {
            this.name = name;
            m_Prefab = prefab;
            AddComponent(typeof(RectTransform), false);
            if (prefab == null)
            {
                Host.s_Objects.Add(this);
            }
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get { return m_Active && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only a flag is set: no OnEnable or OnDisable is sent, unlike Unity.
            m_Active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T), true);
        }

        internal Component AddComponent(Type type, bool awake)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            m_Components.Add(component);
            if (awake)
            {
                Host.Send(component, "Awake");
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return m_Components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
        }

        /// <summary>The active object of that name, or null.</summary>
        public static GameObject Find(string name)
        {
            // Matches the whole name only, unlike Unity, which also takes a path with '/'.
            return Host.s_Objects.Find(o => o.name == name && o.activeInHierarchy);
        }

        internal void DestroyTree()
        {
            m_Destroyed = true;
            Host.s_Objects.Remove(this);
            foreach (Component component in m_Components)
            {
                component.m_Destroyed = true;
            }
            foreach (Transform child in transform.m_Children.ToArray())
            {
                child.gameObject.DestroyTree();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Runs the routine at once up to its first yield, then once a frame as Unity does.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            coroutine.Run();
            if (!coroutine.m_Done)
            {
                Host.s_Coroutines.Add(coroutine);
            }
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.m_Done = true;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>Done on a later frame than the one that asked for it.</summary>
    public class AsyncOperation : YieldInstruction
    {
        private readonly int m_DoneFrame = Host.s_Frame + 1;

        public bool isDone { get { return Host.s_Frame >= m_DoneFrame; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour m_Owner;
        private readonly Stack<IEnumerator> m_Routines = new Stack<IEnumerator>();
        private object m_Wait;
        private float m_SecondsLeft;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routines.Push(routine);
        }

        /// <summary>Resumes once what it waits for is over: a frame, game seconds, an operation, a coroutine.</summary>
        internal void Tick()
        {
            // Only destruction of the owner stops the routine. Deactivating its object does not,
            // unlike Unity.
            if (m_Done || m_Owner == null)
            {
                m_Done = true;
                return;
            }
            if (m_Wait is WaitForSeconds)
            {
                m_SecondsLeft -= Time.deltaTime;
                if (m_SecondsLeft > 0.0001f)
                {
                    return;
                }
            }
            else if ((m_Wait is AsyncOperation && !((AsyncOperation)m_Wait).isDone) || (m_Wait is Coroutine && !((Coroutine)m_Wait).m_Done))
            {
                return;
            }
            Run();
        }

        internal void Run()
        {
            while (m_Routines.Count > 0 && !m_Done)
            {
                IEnumerator routine = m_Routines.Peek();
                if (!routine.MoveNext())
                {
                    m_Routines.Pop();
                    continue;
                }
                m_Wait = routine.Current;
                if (m_Wait is IEnumerator)
                {
                    m_Routines.Push((IEnumerator)m_Wait);
                    continue;
                }
                if (m_Wait is WaitForSeconds)
                {
                    m_SecondsLeft = ((WaitForSeconds)m_Wait).m_Seconds;
                }
                return;
            }
            m_Done = true;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles { get; set; }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (parent != null)
            {
                parent.m_Children.Remove(this);
            }
            parent = newParent;
            if (newParent != null)
            {
                newParent.m_Children.Add(this);
            }
        }
    }

    /// <summary>Every object here is a UI object, so each carries a RectTransform.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchoredPosition { get; set; }
    }

    public sealed class Canvas : Component
    {
        public float scaleFactor { get; set; } = 1f;
    }

    public sealed class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;

        /// <summary>Clips here are silent placeholders: playing one makes no sound.</summary>
        public void Play()
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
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

        public static Vector2 operator /(Vector2 v, float d)
        {
            return new Vector2(v.x / d, v.y / d);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }
}
