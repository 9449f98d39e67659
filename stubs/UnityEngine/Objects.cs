// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour and their attributes): only what the scripts and the start call. It is a
// plain stand-in, not the engine; Engine.cs runs the life cycle and the frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Object
    {
        internal bool destroyed;
        private string m_name;

        public virtual string name { get => m_name; set => m_name = value; }

        // As in the engine, a destroyed object compares equal to null and tests false.
        private static bool isNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !isNull(o);
        public static bool operator ==(Object a, Object b) => isNull(a) || isNull(b) ? isNull(a) && isNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && isNull(this);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Engine.destroyAtFrameEnd(obj);
        /// <summary>
        /// Here t is ignored and the object still goes at the end of this frame, whereas Unity
        /// waits t seconds.
        /// </summary>
        public static void Destroy(Object obj, float t) => Engine.destroyAtFrameEnd(obj);
        public static void DontDestroyOnLoad(Object target) { }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.instantiate(original, position, rotation);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dying;
        public Transform transform { get; }
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t) return t;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (Engine.loaded && activeInHierarchy && c is MonoBehaviour mb) Engine.enable(mb);
            return c;
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Engine.activeChanged(this, !was);
        }

        public static GameObject Find(string name) => Engine.objects.Find(o => !o.destroyed && o.activeInHierarchy && o.name == name);

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                // A component without the method is skipped silently here. Unity's default option
                // logs an error when no receiver is found.
                if (c is MonoBehaviour mb) Engine.call(mb, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_enabled = true;
        /// <summary>
        /// The setter only changes the flag here. Unity calls OnEnable or OnDisable when the value
        /// changes on an active object.
        /// </summary>
        public bool enabled { get => m_enabled; set => m_enabled = value; }
        public bool isActiveAndEnabled => m_enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.startCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            return StartCoroutine((IEnumerator)Engine.call(this, methodName, value, true));
        }

        public static void print(object message) => Engine.Out.WriteLine(message);
    }
}
