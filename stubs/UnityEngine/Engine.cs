// Stand-in for the Unity engine (which cannot run here): the frame loop, messages, timers and scene loads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame lasts a fixed 0.02 s times Time.timeScale, whereas Unity's deltaTime follows
        /// the real time each frame took.
        /// </summary>
        public const float frameTime = 0.02f;
        public static List<GameObject> objects = new List<GameObject>();
        public static bool quit;
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<(Object obj, float at)> destroys = new List<(Object, float)>();
        internal static bool makingAssets;
        internal static bool loading;
        internal static string pendingScene;
        internal static string sceneName = "";
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Invocation
        {
            public MonoBehaviour behaviour;
            public string method;
            public float next;
            public float rate;
        }

        // Every GameObject made inside make is an asset (a prefab): it never ticks and Find does not see it.
        public static void Assets(Action make)
        {
            makingAssets = true;
            try {
                make();
            }
            finally {
                makingAssets = false;
            }
        }

        public static void Step()
        {
            if (pendingScene != null) {
                LoadPending();
            }
            Input.BeginFrame();
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (MonoBehaviour b in Live()) {
                if (!b.started && b.enabled && !b.destroyed) {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            Tick("Update");
            foreach (Invocation i in invokes.ToArray()) {
                if (i.behaviour.destroyed) {
                    invokes.Remove(i);
                }
                else if (i.next <= Time.time && i.behaviour.gameObject.activeInHierarchy) {
                    i.next += i.rate;
                    Send(i.behaviour, i.method);
                }
            }
            Tick("LateUpdate");
            foreach (var d in destroys.ToArray()) {
                if (d.at <= Time.time) {
                    destroys.Remove(d);
                    Kill(d.obj);
                }
            }
            Input.scroll = 0f;
        }

        static void Tick(string message)
        {
            foreach (MonoBehaviour b in Live()) {
                if (b.started && b.enabled && !b.destroyed) {
                    Send(b, message);
                }
            }
        }

        static List<MonoBehaviour> Live() => behaviours.Where(b => b.awoken && !b.destroyed && b.gameObject.activeInHierarchy).ToList();

        static void LoadPending()
        {
            string name = SceneManager.scenes.Keys.First(k => string.Equals(k, pendingScene, StringComparison.OrdinalIgnoreCase));
            pendingScene = null;
            foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToList()) {
                Kill(root);
            }
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            destroys.Clear();
            sceneName = name;
            loading = true;
            try {
                SceneManager.scenes[name]();
            }
            finally {
                loading = false;
            }
            foreach (MonoBehaviour b in behaviours.ToList()) {
                // OnValidate is sent here on every scene load, before Awake, whereas Unity calls
                // it only in the editor.
                Send(b, "OnValidate");
            }
            foreach (GameObject o in objects.ToList()) {
                Awaken(o);
            }
        }

        // Calls a message by name, public or private; an exception is logged, as the engine does.
        internal static void Send(MonoBehaviour b, string message)
        {
            if (!methods.TryGetValue((b.GetType(), message), out MethodInfo m)) {
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(b.GetType(), message)] = m;
            }
            try {
                // A message written to return IEnumerator is only invoked and its iterator
                // dropped, whereas Unity runs a Start of that kind as a coroutine.
                m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e) {
                Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + b.GetType().Name + "." + message + ")");
            }
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (!loading && !b.awoken) {
                b.awoken = true;
                // Only Awake is sent: OnEnable, which Unity calls after Awake and on each
                // re-enable, is never sent by this stub.
                Send(b, "Awake");
            }
        }

        internal static void Awaken(GameObject o)
        {
            foreach (MonoBehaviour b in Running(o)) {
                Awake(b);
            }
        }

        internal static List<MonoBehaviour> Running(GameObject o)
        {
            return o.asset ? new List<MonoBehaviour>() : o.Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        // OnDisable for the behaviours that were awake and enabled.
        internal static void Disable(List<MonoBehaviour> running)
        {
            foreach (MonoBehaviour b in running.Where(b => b.awoken && b.enabled)) {
                Send(b, "OnDisable");
            }
        }

        internal static void Kill(Object obj)
        {
            if (obj == null) {
                return;
            }
            GameObject[] tree = obj is GameObject g ? g.Tree().ToArray() : new GameObject[0];
            IEnumerable<MonoBehaviour> running = obj is GameObject r ? Running(r) : obj is MonoBehaviour m && m.gameObject.activeInHierarchy ? new[] { m } : new MonoBehaviour[0];
            // Destroying sends OnDisable but never OnDestroy, which Unity also sends to a
            // destroyed behaviour that was active.
            Disable(running.ToList());
            foreach (GameObject o in tree) {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
                objects.Remove(o);
            }
            if (obj is GameObject root) {
                root.transform.parentTransform?.children.Remove(root.transform);
            }
            else if (obj is Component c) {
                c.destroyed = true;
                // A Transform is removed here like any other component, whereas Unity refuses to
                // destroy a Transform and logs an error.
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
            behaviours.RemoveAll(b => b.destroyed);
        }

        // Copies a hierarchy; fields that pointed inside the original point inside the copy.
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            copy.transform.parentTransform = parent;
            parent?.children.Add(copy.transform);
            foreach (Component c in map.Values.OfType<Component>()) {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        object v = f.GetValue(c);
                        if (v is Object o && map.TryGetValue(o, out Object mapped)) {
                            f.SetValue(c, mapped);
                        }
                        else if (v is Object[] array && array.Any(e => e != null && map.ContainsKey(e))) {
                            Array a = (Array)array.Clone();
                            for (int i = 0; i < a.Length; i++) {
                                if (array[i] != null && map.TryGetValue(array[i], out Object m)) {
                                    a.SetValue(m, i);
                                }
                            }
                            f.SetValue(c, a);
                        }
                    }
                }
            }
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Where(c => !(c is Transform))) {
                Component k = c.Copy();
                if (k is MonoBehaviour b) {
                    b.awoken = false;
                    b.started = false;
                }
                copy.Attach(k);
                map[c] = k;
            }
            foreach (Transform child in original.transform.children) {
                GameObject c = Copy(child.gameObject, map);
                c.transform.parentTransform = copy.transform;
                copy.transform.children.Add(c.transform);
            }
            return copy;
        }
    }
}
