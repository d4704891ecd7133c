// Stand-in for the Unity engine: the player loop that the host drives. It loads a scene built in
// code, sends the lifecycle messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) by
// name as the engine does, runs coroutines, destroys at the end of the frame and copies objects
// for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// Holds the scene in a static object list and tracks each script's awoken, enabled, started
    /// and destroyed flags, so Refresh, Step and DestroyNow send each message once per change of
    /// state. While s_Loading is set, during LoadScene's build and inside Clone, Refresh sends
    /// nothing, and the caller refreshes the whole set afterwards. Step works on a snapshot of
    /// components taken when the frame begins, so anything added during the frame first starts on
    /// the next Step. Message lookups are cached by type and name, and a miss is cached as null.
    /// </summary>
    public static class Engine
    {
        private static List<GameObject> s_Objects = new List<GameObject>();
        private static List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static List<Object> s_DestroyQueue = new List<Object>();
        private static Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        private static bool s_Loading;
        internal static int s_Frame;
        internal static double s_Time;

        #region Host

        /// <summary>
        /// Unloads the scene that is running, as a restart does (unsaved PlayerPrefs are dropped),
        /// builds the new one with no messages sent, then wakes it: Awake and OnEnable on every
        /// active object. Start follows on the first Step.
        /// </summary>
        public static void LoadScene(Action build)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                DestroyNow(go);
            }
            s_Objects.Clear();
            s_Coroutines.Clear();
            s_DestroyQueue.Clear();
            s_Frame = 0;
            s_Time = 0;
            Time.deltaTime = 0;
            PlayerPrefs.Reload();
            s_Loading = true;
            try
            {
                build();
            }
            finally
            {
                s_Loading = false;
            }
            foreach (GameObject go in s_Objects.ToArray())
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    Refresh(c);
                }
            }
        }

        /// <summary>
        /// Marks an object built by the scene as an asset (a prefab): it leaves the scene and never
        /// runs by itself; Instantiate copies it.
        /// </summary>
        public static void MakeAsset(GameObject root)
        {
            root.m_IsAsset = true;
            s_Objects.Remove(root);
            foreach (Transform child in root.transform)
            {
                MakeAsset(child.gameObject);
            }
        }

        /// <summary>
        /// One frame of the given length: Start where due, Update, the engine's components,
        /// coroutines, then the destroys of the frame.
        /// </summary>
        public static void Step(float deltaTime)
        {
            s_Frame++;
            s_Time += deltaTime;
            Time.deltaTime = deltaTime;
            List<Component> components = new List<Component>();
            foreach (GameObject go in s_Objects.ToArray())
            {
                components.AddRange(go.m_Components);
            }
            foreach (Component c in components)
            {
                if (c is MonoBehaviour b && b.m_EnabledCalled && !b.m_Started && !b.m_Destroyed)
                {
                    b.m_Started = true;
                    if (Invoke(b, "Start", null) is IEnumerator routine)
                    {
                        b.StartCoroutine(routine);
                    }
                }
            }
            foreach (Component c in components)
            {
                if (c is MonoBehaviour b && b.m_EnabledCalled && b.m_Started && !b.m_Destroyed)
                {
                    // Update is the only per-frame script message here; this stub never sends
                    // FixedUpdate or LateUpdate, which Unity sends each frame.
                    Invoke(b, "Update", null);
                }
            }
            foreach (Component c in components)
            {
                if (c is Behaviour b && !(c is MonoBehaviour) && b.isActiveAndEnabled)
                {
                    b.EngineUpdate();
                }
            }
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (!co.m_Done && co.m_YieldFrame < s_Frame && co.m_ResumeTime <= s_Time + 1e-9)
                {
                    Advance(co);
                }
            }
            s_Coroutines.RemoveAll(co => co.m_Done);
            foreach (Object obj in s_DestroyQueue.ToArray())
            {
                DestroyNow(obj);
            }
            s_DestroyQueue.Clear();
        }

        /// <summary>
        /// Quits the game: PlayerPrefs are written, as the engine does on quitting.
        /// </summary>
        public static void Quit()
        {
            // In this stub, quitting only writes PlayerPrefs. No OnApplicationQuit or other
            // message reaches scripts, unlike Unity, which sends OnApplicationQuit to them on
            // quitting.
            PlayerPrefs.Save();
        }

        #endregion

        #region Scene

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return s_Objects.ToArray();
        }

        /// <summary>
        /// Brings a component's messages in line with its state: Awake once its object is active,
        /// OnEnable and OnDisable as it becomes active and enabled or stops being so; an inactive
        /// object's coroutines stop.
        /// </summary>
        internal static void Refresh(Component c)
        {
            if (s_Loading || c.m_GameObject.m_IsAsset || !(c is MonoBehaviour b) || b.m_Destroyed)
            {
                return;
            }
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.m_Awoken)
            {
                b.m_Awoken = true;
                Invoke(b, "Awake", null);
            }
            bool enabled = active && b.enabled;
            if (enabled && !b.m_EnabledCalled)
            {
                b.m_EnabledCalled = true;
                Invoke(b, "OnEnable", null);
            }
            else if (!enabled && b.m_EnabledCalled)
            {
                b.m_EnabledCalled = false;
                Invoke(b, "OnDisable", null);
            }
            if (!active)
            {
                StopCoroutines(b);
            }
        }

        internal static void RefreshHierarchy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                Refresh(c);
            }
            foreach (Transform child in go.transform)
            {
                RefreshHierarchy(child.gameObject);
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!s_DestroyQueue.Contains(obj))
            {
                s_DestroyQueue.Add(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform)
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    DestroyNow(c);
                }
                if (go.transform.parent != null)
                {
                    go.transform.parent.m_Children.Remove(go.transform);
                }
                s_Objects.Remove(go);
                go.m_Destroyed = true;
                return;
            }
            Component component = (Component)obj;
            if (component is MonoBehaviour b)
            {
                if (b.m_EnabledCalled)
                {
                    b.m_EnabledCalled = false;
                    Invoke(b, "OnDisable", null);
                }
                StopCoroutines(b);
                if (b.m_Awoken)
                {
                    Invoke(b, "OnDestroy", null);
                }
            }
            component.m_Destroyed = true;
            component.m_GameObject.m_Components.Remove(component);
        }

        /// <summary>
        /// Calls a script's message method by name, private ones too; with one parameter the value
        /// is passed. Returns what the method returns, or null when the script has none.
        /// </summary>
        internal static object Invoke(MonoBehaviour b, string methodName, object value)
        {
            (Type, string) key = (b.GetType(), methodName);
            if (!s_Methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == methodName && m.GetParameters().Length <= 1)
                        {
                            method = m;
                        }
                    }
                }
                s_Methods[key] = method;
            }
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(b, method.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown by a script message leaves Step or LoadScene with its
                // original stack trace, and the rest of that frame is skipped. Unity, by contrast,
                // logs such an exception and carries on with the frame.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (co.m_Owner == (object)owner)
                {
                    co.m_Done = true;
                }
            }
        }

        private static void Advance(Coroutine co)
        {
            if (!co.m_Routine.MoveNext())
            {
                co.m_Done = true;
                return;
            }
            co.m_YieldFrame = s_Frame;
            // Any yielded value other than the two waits, including a Coroutine, makes the routine
            // resume on the next frame. This differs from Unity, which waits for a yielded
            // Coroutine to finish before resuming.
            co.m_ResumeTime = 0;
            if (co.m_Routine.Current is WaitForSeconds wait)
            {
                co.m_ResumeTime = s_Time + wait.m_Seconds;
            }
            else if (co.m_Routine.Current is WaitForSecondsRealtime realtime)
            {
                // Here WaitForSecondsRealtime counts the same game time as WaitForSeconds. In
                // Unity it counts real, unscaled time.
                co.m_ResumeTime = s_Time + realtime.m_Seconds;
            }
        }

        #endregion

        #region Instantiate

        /// <summary>
        /// Copies the hierarchy of the original as the engine does: every object and component,
        /// serialized fields copied (arrays, lists and [Serializable] values as new copies),
        /// references into the copied hierarchy pointed at the copies, others kept.
        /// </summary>
        internal static T Clone<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool loading = s_Loading;
            s_Loading = true;
            GameObject copy = CopyObject(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            s_Loading = loading;
            RefreshHierarchy(copy);
            return (T)map[original];
        }

        private static GameObject CopyObject(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, (Transform)Activator.CreateInstance(source.transform.GetType()));
            copy.tag = source.tag;
            copy.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.m_Components)
            {
                if (c != source.transform)
                {
                    Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.m_GameObject = copy;
                    copy.m_Components.Add(cc);
                    map[c] = cc;
                }
            }
            foreach (Transform child in source.transform)
            {
                CopyObject(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        /// <summary>
        /// Engine types keep all their state but what is marked [NonSerialized]; scripts and their
        /// [Serializable] values keep their public and [SerializeField] fields.
        /// </summary>
        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engineField = t.Assembly == typeof(Engine).Assembly;
                    bool serialized = engineField || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if (serialized && !f.IsNotSerialized && !f.IsInitOnly)
                    {
                        f.SetValue(target, CopyValue(f.GetValue(source), map));
                    }
                }
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType || value is Delegate)
            {
                return value;
            }
            if (value is Object)
            {
                return map.TryGetValue(value, out object copy) ? copy : value;
            }
            if (value is Array array)
            {
                Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return arrayCopy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    listCopy.Add(CopyValue(item, map));
                }
                return listCopy;
            }
            if (value.GetType().IsSerializable)
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        #endregion
    }
}
