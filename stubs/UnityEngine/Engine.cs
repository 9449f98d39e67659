// Stand-in for the game engine's player loop: the life cycle (Awake, OnEnable, Start, Update,
// LateUpdate, FixedUpdate, OnDisable, found by name), frames of 1/60 s of game time, coroutines and
// their yield instructions, Time, Input, Screen, Instantiate and Destroy. It is a plain stand-in
// written for the scripts in src/, not the engine; the start drives it with Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Spine.Unity;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 720;
        public static int height { get; internal set; } = 1280;
    }

    public static class Input
    {
        internal static bool down, held, up;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 is simulated. Any other button always gives false here, whereas Unity
        /// reports the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitFor;
        internal int yieldFrame;
        internal float resumeTime;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitWhile : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public static class Engine
    {
        public const float FrameTime = 1 / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool loaded;
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<GameObject> toDestroy = new List<GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static int frameCount;

        /// <summary>
        /// Where the sound device's stand-in and the scripts' print write.
        /// </summary>
        public static TextWriter Out = Console.Out;
        public static bool exitRequested;
        public static int exceptions;

        /// <summary>
        /// Throws away every object and starts a new empty scene with a new random seed; the saves
        /// file is read again.
        /// </summary>
        public static void Reset(int seed)
        {
            coroutines.Clear();
            foreach (GameObject o in objects) markDestroyed(o);
            objects.Clear();
            toDestroy.Clear();
            Physics2D.contacts.Clear();
            loaded = false;
            frameCount = 0;
            exitRequested = false;
            exceptions = 0;
            Time.time = 0;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            Random.generator = new System.Random(seed);
            PlayerPrefs.values = null;
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        /// <summary>
        /// The pointer for the next frame: its pixel position, and whether the press starts, is held
        /// or ends on that frame.
        /// </summary>
        public static void SetPointer(Vector3 position, bool down, bool held, bool up)
        {
            Input.mousePosition = position;
            Input.down = down;
            Input.held = held;
            Input.up = up;
        }

        public static void Frame()
        {
            if (!loaded)
            {
                loaded = true;
                foreach (GameObject o in objects.ToArray())
                {
                    foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().ToArray()) enable(mb);
                }
            }
            frameCount++;
            // Unlike Unity, where deltaTime follows the real time between frames, this stub gives
            // every frame a fixed 1/60 s scaled by timeScale, so Time.time advances the same way
            // on each run.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;

            List<MonoBehaviour> all = behaviours();
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per frame here, before Start and Update. Unity
                // runs it on its own fixed time step, zero or more times a frame.
                foreach (MonoBehaviour mb in all) if (mb.started && mb.isActiveAndEnabled) call(mb, "FixedUpdate", null);
                Physics2D.step();
            }
            foreach (MonoBehaviour mb in all)
            {
                if (mb.awoken && !mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    call(mb, "Start", null);
                }
            }
            foreach (MonoBehaviour mb in all) if (mb.started && mb.isActiveAndEnabled) call(mb, "Update", null);
            foreach (Coroutine c in coroutines.ToArray()) if (!c.done && ready(c)) step(c);
            coroutines.RemoveAll(c => c.done);
            foreach (MonoBehaviour mb in all) if (mb is SkeletonAnimation sa && sa.isActiveAndEnabled) sa.state.update(Time.deltaTime);
            foreach (MonoBehaviour mb in all) if (mb.started && mb.isActiveAndEnabled) call(mb, "LateUpdate", null);

            foreach (GameObject o in toDestroy.ToArray())
            {
                if (o.destroyed) continue;
                if (o.activeInHierarchy) activeChanged(o, false);
                o.transform.m_parent?.children.Remove(o.transform);
                markDestroyed(o);
            }
            toDestroy.Clear();
            objects.RemoveAll(o => o.destroyed);
        }

        private static List<MonoBehaviour> behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject o in objects) if (!o.destroyed && !o.dying) list.AddRange(o.components.OfType<MonoBehaviour>());
            return list;
        }

        private static void markDestroyed(GameObject o)
        {
            o.destroyed = true;
            foreach (Component c in o.components) c.destroyed = true;
            coroutines.RemoveAll(c => ReferenceEquals(c.owner.gameObject, o));
            foreach (Transform child in o.transform.children) markDestroyed(child.gameObject);
        }

        internal static void destroyAtFrameEnd(Object obj)
        {
            // A Component passed to Destroy takes its whole GameObject with it in this stub,
            // unlike Unity, which removes only that component.
            GameObject o = obj as GameObject ?? (obj as Component).gameObject;
            // Marked now, so it gets no Start or Update before it goes at the end of the frame.
            o.dying = true;
            toDestroy.Add(o);
        }

        /// <summary>
        /// The object's activeInHierarchy has changed: OnEnable (Awake first, the first time) or
        /// OnDisable for its behaviours and for those of its active children.
        /// </summary>
        internal static void activeChanged(GameObject o, bool active)
        {
            if (!loaded) return;
            foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().ToArray())
            {
                if (active) enable(mb);
                else disable(mb);
            }
            foreach (Transform child in o.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) activeChanged(child.gameObject, active);
            }
        }

        internal static void enable(MonoBehaviour mb)
        {
            if (!mb.isActiveAndEnabled) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                call(mb, "Awake", null);
            }
            if (!mb.onEnableCalled && mb.isActiveAndEnabled)
            {
                mb.onEnableCalled = true;
                call(mb, "OnEnable", null);
            }
        }

        private static void disable(MonoBehaviour mb)
        {
            coroutines.RemoveAll(c => c.owner == mb);
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            call(mb, "OnDisable", null);
        }

        /// <summary>
        /// Calls a method found by name, private ones and those of base classes too; the value is
        /// passed when the method takes one parameter. A script's exception is printed and the
        /// frame goes on, as in the engine.
        /// </summary>
        internal static object call(MonoBehaviour mb, string name, object value, bool required = false)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
                }
                methods[(type, name)] = m;
            }
            if (m == null)
            {
                if (required) throw new MissingMethodException(type.Name, name);
                return null;
            }
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                report(e.InnerException);
                return null;
            }
        }

        private static void report(Exception e)
        {
            exceptions++;
            Out.WriteLine("Exception: " + e);
        }

        internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            step(c);
            return c;
        }

        private static void step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                report(e);
                return;
            }
            c.waitFor = c.routine.Current;
            c.yieldFrame = frameCount;
            if (c.waitFor is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
        }

        private static bool ready(Coroutine c)
        {
            if (c.yieldFrame >= frameCount) return false;
            switch (c.waitFor)
            {
                case WaitForSeconds _: return Time.time >= c.resumeTime;
                case WaitWhile w: return !w.predicate();
                case WaitUntil w: return w.predicate();
                case Coroutine other: return other.done;
                case WaitForSpineAnimationComplete w: return w.isDone;
                default: return true;
            }
        }

        /// <summary>
        /// Copies the object with its children and components: a fresh component of each type, its
        /// public and [SerializeField] fields copied, references into the copied tree pointed at the
        /// copy. The clone has no parent and wakes at once when active.
        /// </summary>
        internal static T instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = copyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) copyFields(pair.Key, pair.Value, map);
            }
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            if (copy.activeSelf) activeChanged(copy, true);
            return (T)map[original];
        }

        private static GameObject copyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            go.transform.m_parent = parent;
            parent?.children.Add(go.transform);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component clone = (Component)Activator.CreateInstance(c.GetType());
                clone.gameObject = go;
                go.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children) copyTree(child.gameObject, go.transform, map);
            return go;
        }

        private static void copyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    f.SetValue(target, mapValue(f.GetValue(source), map));
                }
            }
        }

        private static object mapValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object m) ? m : o;
                case Array a:
                    Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(mapValue(a.GetValue(i), map), i);
                    return copy;
                case IList list when value.GetType().IsGenericType:
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(mapValue(item, map));
                    return newList;
                default:
                    // Any other reference value, such as an instance of a plain serializable
                    // class, is shared with the original here. Unity's serializer gives the clone
                    // its own copy of such fields.
                    return value;
            }
        }
    }
}
