// Stand-in for the game engine's player loop (not an engine API): it sends the engine's messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), runs coroutines, defers
// Destroy to the end of the frame, clones objects for Instantiate and loads scenes through the
// host's scene builder. A plain replacement that lets the scripts run outside the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The scenes that can be loaded, each by the builder of its objects; set by the host.</summary>
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>When set, each frame lasts at least Time.deltaTime of real time.</summary>
        public static bool RealTime;
        public static bool QuitRequested { get; internal set; }

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static int building;

        /// <summary>Every live object, in hierarchy order.</summary>
        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject root in roots.ToList())
                foreach (GameObject g in Subtree(root)) yield return g;
        }

        static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform child in g.transform.children.ToList())
                foreach (GameObject c in Subtree(child.gameObject)) yield return c;
        }

        internal static void AddRoot(GameObject g) => roots.Add(g);
        internal static int RootIndex(GameObject g) => roots.IndexOf(g);

        // ---------------------------------------------------------------- messages

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        /// <summary>
        /// Send calls the method and discards its return value, so a Start or other message written
        /// as an IEnumerator method never runs its body here, unlike Unity, which runs a Start that
        /// returns IEnumerator as a coroutine.
        /// </summary>
        static void Send(MonoBehaviour mb, string message) => Invoke(() => FindMethod(mb.GetType(), message)?.Invoke(mb, null));

        /// <summary>Runs an action as the engine runs a message or an event: an exception is logged and the engine goes on.</summary>
        public static void Invoke(Action action)
        {
            try { action(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Awake the first time a behaviour is active, then OnEnable if it is enabled.</summary>
        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && !mb.onEnableSent && mb.gameObject.activeInHierarchy) { mb.onEnableSent = true; Send(mb, "OnEnable"); }
        }

        static void Activate(GameObject g)
        {
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
            foreach (Transform child in g.transform.children.ToList())
                if (g.activeInHierarchy && child.gameObject.activeFlag) Activate(child.gameObject);
        }

        static void Deactivate(GameObject g)
        {
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) { StopAll(mb); Disable(mb); }
            foreach (Transform child in g.transform.children.ToList()) Deactivate(child.gameObject);
        }

        static void StopAll(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == mb).ToList()) Finish(co);
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnableSent) return;
            mb.onEnableSent = false;
            Send(mb, "OnDisable");
        }

        internal static void SetActive(GameObject g, bool value)
        {
            if (g.activeFlag == value) return;
            bool was = g.activeInHierarchy;
            g.activeFlag = value;
            HierarchyChanged(g, was);
        }

        static void HierarchyChanged(GameObject g, bool wasActive)
        {
            if (building > 0 || g.destroyed) return;
            if (!wasActive && g.activeInHierarchy) Activate(g);
            else if (wasActive && !g.activeInHierarchy) Deactivate(g);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || building > 0 || !mb.awoken) return;
            if (mb.enabled) Wake(mb); else Disable(mb);
        }

        internal static void SetParent(Transform t, Transform parent, bool worldPositionStays)
        {
            Vector3 pos = t.position;
            Quaternion rot = t.rotation;
            bool was = t.gameObject.activeInHierarchy;
            if (t.parentTransform != null) t.parentTransform.children.Remove(t); else roots.Remove(t.gameObject);
            t.parentTransform = parent;
            if (parent != null) parent.children.Add(t); else roots.Add(t.gameObject);
            if (worldPositionStays) { t.position = pos; t.rotation = rot; }
            HierarchyChanged(t.gameObject, was);
        }

        internal static Component AddComponent(GameObject g, Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!g.components.Any(c => r.m_Type0.IsInstanceOfType(c))) AddComponent(g, r.m_Type0);
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = g;
            g.components.Add(component);
            // The engine's serializer leaves serialized lists and arrays empty, never null.
            foreach (FieldInfo f in SerializedFields(type))
                if (f.GetValue(component) == null && (f.FieldType.IsArray || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))))
                    f.SetValue(component, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
            if (component is MonoBehaviour mb && building == 0) Wake(mb);
            return component;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            bool engineType = type.Assembly == typeof(Engine).Assembly;
            for (Type t = type; t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && t != typeof(MonoBehaviour)) yield return f;
        }

        // ---------------------------------------------------------------- instantiate and destroy

        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion rotation)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            building++;
            GameObject clone = Clone(source, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Value is Component c && !(c is Transform))
                {
                    // Fields are copied as SerializedFields picks them, and it takes a public
                    // field of any type, so a public Dictionary is shared with the clone; Unity
                    // does not serialize dictionaries and leaves the clone's field at its initial
                    // value.
                    foreach (FieldInfo f in SerializedFields(c.GetType())) f.SetValue(c, Remap(f.GetValue(pair.Key), map));
                    c.OnCloned();
                }
            if (parent != null) SetParent(clone.transform, parent, false);
            if (position.HasValue) { clone.transform.position = position.Value; clone.transform.rotation = rotation; }
            building--;
            if (building == 0 && clone.activeInHierarchy) Activate(clone);
            return original is Component ? map[original] : clone;
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name) { activeFlag = source.activeFlag };
            map[source] = g;
            map[source.transform] = g.transform;
            RectTransform from = (RectTransform)source.transform, to = (RectTransform)g.transform;
            to.localPosition = from.localPosition; to.localRotation = from.localRotation; to.localScale = from.localScale;
            to.anchoredPosition = from.anchoredPosition; to.anchorMin = from.anchorMin; to.anchorMax = from.anchorMax; to.sizeDelta = from.sizeDelta;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childClone = Clone(child.gameObject, map);
                roots.Remove(childClone);
                childClone.transform.parentTransform = g.transform;
                g.transform.children.Add(childClone.transform);
            }
            return g;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other value, such as an instance of a Serializable class, is returned as it is,
            // so the clone and the original share one object, unlike Unity, which gives the clone
            // its own copy of a serializable class field.
            return value;
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                List<GameObject> all = Subtree(g).ToList();
                foreach (MonoBehaviour mb in all.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
                    if (mb.awoken) Send(mb, "OnDestroy");
                if (g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform); else roots.Remove(g);
                foreach (GameObject o in all)
                {
                    o.destroyed = true;
                    foreach (Component c in o.components) c.destroyed = true;
                }
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) { StopAll(mb); Disable(mb); if (mb.awoken) Send(mb, "OnDestroy"); }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            Transform t = target is Component c ? c.transform : ((GameObject)target).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.persistent = true;
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner && c.root == routine).ToList()) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        static void Step(Coroutine co)
        {
            co.frame = Time.frameCount;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) Finish(co);
                    continue;
                }
                co.wait = top.Current;
                if (co.wait is IEnumerator nested) { co.stack.Push(nested); continue; }
                // WaitForSecondsRealtime is timed on the same Time.timeAsDouble clock as
                // WaitForSeconds here, unlike Unity, which times it in unscaled real time.
                co.resumeAt = Time.timeAsDouble + (co.wait is WaitForSeconds w ? w.seconds : co.wait is WaitForSecondsRealtime r ? r.seconds : 0);
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || (co.wait is WaitForEndOfFrame) != endOfFrame) continue;
                bool ready;
                try
                {
                    // A yield not matched here, null included, resumes on a later frame after
                    // Update; Unity gives some other yields, such as WaitForFixedUpdate, a wait of
                    // their own.
                    ready = co.wait switch
                    {
                        WaitForEndOfFrame _ => true,
                        WaitForSeconds or WaitForSecondsRealtime => Time.timeAsDouble >= co.resumeAt - 1e-9,
                        WaitUntil u => u.predicate(),
                        Coroutine nested => nested.done,
                        _ => co.frame < Time.frameCount
                    };
                }
                catch (Exception e) { Debug.LogException(e); Finish(co); continue; }
                if (ready) Step(co);
            }
        }

        // ---------------------------------------------------------------- frames and scenes

        static IEnumerable<MonoBehaviour> Running() =>
            AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>One frame: Start for new behaviours, Update, coroutines, LateUpdate, end of frame.</summary>
        public static void Frame()
        {
            Stopwatch watch = Stopwatch.StartNew();
            Time.Advance();
            Input.BeginFrame();
            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour mb in Running())
                    if (!mb.started && mb.onEnableSent && !mb.destroyed) { mb.started = any = true; Send(mb, "Start"); }
            }
            // No FixedUpdate is sent in a frame here, unlike Unity, which calls it on each fixed
            // physics step.
            foreach (MonoBehaviour mb in Running()) if (mb.started && mb.onEnableSent && !mb.destroyed) Send(mb, "Update");
            RunCoroutines(false);
            foreach (MonoBehaviour mb in Running()) if (mb.started && mb.onEnableSent && !mb.destroyed) Send(mb, "LateUpdate");
            RunCoroutines(true);
            EndFrame();
            Input.EndFrame();
            if (RealTime && watch.Elapsed.TotalSeconds < Time.deltaTime)
                Thread.Sleep(TimeSpan.FromSeconds(Time.deltaTime) - watch.Elapsed);
        }

        /// <summary>The end of a frame: deferred destroys, a requested scene, a requested quit.</summary>
        static void EndFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
            if (QuitRequested)
                foreach (MonoBehaviour mb in Running()) Send(mb, "OnApplicationQuit");
        }

        internal static void RequestScene(string name) => pendingScene = name;
        internal static void RequestQuit() => QuitRequested = true;

        /// <summary>Unloads every object not kept across scenes, builds the named scene inactive, then activates it.</summary>
        public static void LoadScene(string name)
        {
            if (!Scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject root in roots.Where(r => !r.persistent).ToList()) DestroyNow(root);
            List<GameObject> before = roots.ToList();
            building++;
            try { build(); }
            finally { building--; }
            foreach (GameObject root in roots.Except(before).ToList())
                if (root.activeFlag) Activate(root);
            SceneManagement.SceneManager.RaiseLoaded(name);
        }

        /// <summary>Destroys everything and starts time again, as a fresh start of the program.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToList()) DestroyNow(root);
            roots.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            pendingScene = null;
            QuitRequested = false;
            SceneManagement.SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            AudioListener.volume = 1f;
        }
    }
}
