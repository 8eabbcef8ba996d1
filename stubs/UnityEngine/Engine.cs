// Stand-in for the Unity engine (UnityEngine): the player loop. Life-cycle messages found by name
// as Unity does, coroutines, Invoke, deferred Destroy, Instantiate and the frame clock, all driven
// frame by frame by the host (player/).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1) ?? Engine.FindMethod(GetType(), methodName, 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Engine.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(c => c.owner == this && c.methodName == methodName); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(c => c.owner == this && c.root == routine); }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(c => c == routine); }

        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Engine.time + time, repeat = -1 }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Engine.time + time, repeat = repeatRate }); }
        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
        public bool IsInvoking(string methodName) { return Engine.invokes.Any(i => i.owner == this && i.method == methodName); }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly List<IEnumerator> stack = new List<IEnumerator>();
        internal double resumeAt;
        internal int resumeFrame;
        internal bool endOfFrame, done;
        internal AsyncOperation op;
        internal Coroutine waitFor;
    }

    // The stand-in's player loop. The host builds scenes and prefabs, then calls Frame().
    public static class Engine
    {
        internal struct Invocation { public MonoBehaviour owner; public string method; public double at; public float repeat; }

        /// <summary>
        /// The clock advances by exactly 1/60 s every frame, whereas in Unity the frame time varies
        /// with the device and the load.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        internal static double time;
        internal static int frameCount;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, double at)> pendingDestroy = new List<(Object, double)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>While set, new GameObjects are assets (prefabs or a scene being built): no life cycle runs.</summary>
        public static bool BuildingAssets;
        /// <summary>Called for every script exception and Debug.LogError, as Unity's console shows them.</summary>
        public static Action<string> OnError = s => Console.WriteLine("error: " + s);
        public static Action<string> OnLog = s => { };
        /// <summary>Tweens of DOTween and iTween, moved once a frame.</summary>
        public static Action OnTweenUpdate = () => { };

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(o => !o.isAsset && !o.destroyed).ToList(); }

        public static IEnumerable<GameObject> Roots() { return SceneObjects().Where(o => o.transform.parent == null); }

        /// <summary>Puts an asset tree into the scene (a built scene, or an instantiated copy) and wakes it.</summary>
        public static void Load(params GameObject[] roots)
        {
            var before = roots.Select(r => r.activeInHierarchy).ToList();
            foreach (var root in roots) SetAsset(root, false);
            for (int i = 0; i < roots.Length; i++) ActivationChanged(roots[i], before[i]);
        }

        internal static void SetAsset(GameObject go, bool asset)
        {
            go.isAsset = asset;
            foreach (Transform c in go.transform) SetAsset(c.gameObject, asset);
        }

        // Awake and OnEnable for what became active, OnDisable for what stopped being active.
        internal static void ActivationChanged(GameObject go, bool before)
        {
            bool now = go.activeInHierarchy;
            if (before == now) return;
            if (now) Activate(go); else Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToList()) Awaken(c);
            foreach (Transform child in go.transform) Activate(child.gameObject);
        }

        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.enabledState && c.gameObject.activeInHierarchy && !c.destroyed) { b.enabledState = true; Send(b, "OnEnable"); }
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToList())
                if (c is Behaviour b && b.enabledState) { b.enabledState = false; Send(b, "OnDisable"); }
            StopCoroutines(co => co.owner != null && co.owner.gameObject == go);
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.enabled && !b.enabledState) { b.enabledState = true; Send(b, "OnEnable"); }
            else if (!b.enabled && b.enabledState) { b.enabledState = false; Send(b, "OnDisable"); }
        }

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return methodCache[key] = m;
        }

        // Calls a message by name; a method returning IEnumerator is started as a coroutine.
        internal static bool Send(Component target, string method, object[] args = null)
        {
            var m = FindMethod(target.GetType(), method, args == null ? 0 : args.Length);
            if (m == null) return false;
            try
            {
                var result = m.Invoke(target, args);
                if (result is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, null);
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException); }
            return true;
        }

        public static void Report(Exception ex)
        {
            var st = ex.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            OnError(ex.GetType().Name + ": " + ex.Message + (st != null ? " " + st : ""));
        }

        internal static void SendMessage(GameObject go, string method, object value, bool hasValue)
        {
            bool received = false;
            foreach (var c in go.components.ToList())
            {
                if (!(c is MonoBehaviour)) continue;
                if (hasValue && Send(c, method, new[] { value })) received = true;
                else if (Send(c, method)) received = true;
            }
            if (!received) Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        /// <summary>Sends a life-cycle message (OnApplicationPause, OnApplicationQuit) to every active script.</summary>
        public static void Broadcast(string method, params object[] args)
        {
            foreach (var go in SceneObjects())
                foreach (var c in go.components.ToList())
                    if (c is Behaviour b && b.enabledState)
                    {
                        if (args.Length > 0 && FindMethod(c.GetType(), method, args.Length) != null) Send(c, method, args);
                        else Send(c, method);
                    }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, methodName = name, root = routine };
            co.stack.Add(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (var c in coroutines.Where(c => which(c)).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        static void Step(Coroutine co)
        {
            co.endOfFrame = false; co.op = null; co.waitFor = null; co.resumeAt = 0; co.resumeFrame = 0;
            while (!co.done)
            {
                var top = co.stack[co.stack.Count - 1];
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Report(ex); co.done = true; break; }
                if (co.done) break;
                if (!more)
                {
                    co.stack.RemoveAt(co.stack.Count - 1);
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w: co.resumeAt = time + w.seconds; return;
                    case WaitForEndOfFrame _: co.endOfFrame = true; return;
                    case AsyncOperation op: co.op = op; return;
                    case Coroutine other: co.waitFor = other; return;
                    case IEnumerator nested: co.stack.Add(nested); continue;
                    default: co.resumeFrame = frameCount + 1; return;
                }
            }
            coroutines.Remove(co);
        }

        static bool Ready(Coroutine c)
        {
            if (c.done || c.endOfFrame) return false;
            if (c.op != null) return c.op.isDone;
            if (c.waitFor != null) return c.waitFor.done;
            if (c.resumeFrame > 0) return frameCount >= c.resumeFrame;
            return time >= c.resumeAt - 1e-6;
        }

        /// <summary>One frame: Start, Update, Invoke, coroutines, tweens, end of frame, destroys.</summary>
        public static void Frame()
        {
            time += FrameTime;
            frameCount++;
            var behaviours = SceneObjects().SelectMany(o => o.components).OfType<Behaviour>().ToList();
            foreach (var b in behaviours)
                if (b.enabledState && !b.started && !b.destroyed) { b.started = true; Send(b, "Start"); }
            foreach (var b in behaviours)
                if (b.enabledState && b.started && !b.destroyed) Send(b, "Update");

            foreach (var inv in invokes.Where(i => i.at <= time + 1e-6).OrderBy(i => i.at).ToList())
            {
                if (!invokes.Remove(inv)) continue;
                if (inv.owner.destroyed) continue;
                if (inv.repeat >= 0) invokes.Add(new Invocation { owner = inv.owner, method = inv.method, at = inv.at + Math.Max(inv.repeat, FrameTime), repeat = inv.repeat });
                if (!Send(inv.owner, inv.method)) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
            foreach (var c in coroutines.ToList()) if (Ready(c)) Step(c);
            OnTweenUpdate();
            foreach (var c in coroutines.ToList()) if (c.endOfFrame && !c.done) Step(c);
            FlushDestroys();
            Input.EndFrame();
            SceneManagement.SceneManager.EndFrame();
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            pendingDestroy.Add((obj, time + t));
        }

        static void FlushDestroys()
        {
            var due = pendingDestroy.Where(p => p.at <= time + 1e-6).ToList();
            foreach (var p in due) pendingDestroy.Remove(p);
            foreach (var p in due) DestroyNow(p.obj);
        }

        public static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.enabledState) { b.enabledState = false; Send(b, "OnDisable"); }
                if (c is Behaviour bb && bb.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                StopCoroutines(co => co.owner == c);
                invokes.RemoveAll(i => i.owner == c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform) DestroyTree(child.gameObject);
            foreach (var c in go.components.ToList())
            {
                if (c is Behaviour b && b.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                invokes.RemoveAll(i => i.owner == c);
            }
            StopCoroutines(co => co.owner != null && co.owner.gameObject == go);
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (var go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type == typeof(GameObject)) return go;
                var c = go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        // Copies a GameObject tree with its components' serialized fields; references inside the
        // copied tree point into the copy.
        internal static Object Instantiate(Object original)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            // An Object that is neither a GameObject nor a Component comes back unchanged, unlike
            // Unity, whose Instantiate also copies a ScriptableObject or another asset into a new
            // instance.
            if (srcGo == null) return original;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = BuildingAssets;
            BuildingAssets = true;
            var copy = CloneTree(srcGo, null, map);
            BuildingAssets = wasBuilding;
            copy.name = srcGo.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
            if (!wasBuilding) Load(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            map[src] = go;
            go.activeSelfField = src.activeSelfField;
            var st = src.transform; var dt = (RectTransform)go.transform;
            map[st] = dt;
            dt.localPosition = st.localPosition; dt.localScale = st.localScale; dt.localRotation = st.localRotation;
            dt.sizeDelta = ((RectTransform)st).sizeDelta;
            if (parent != null) { parent.children.Add(dt); SetParentField(dt, parent); }
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType());
                nc.gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in st) CloneTree(child.gameObject, dt, map);
            return go;
        }

        static readonly FieldInfo parentField = typeof(Transform).GetField("m_Parent", BindingFlags.Instance | BindingFlags.NonPublic);
        static void SetParentField(Transform t, Transform p) { parentField.SetValue(t, p); }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
        }

        internal static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Events.UnityEventBase e: return e.CopyFor(map);
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(CopyValue(x, map));
                    return nl;
                // A plain [Serializable] class instance falls through here and is shared between
                // the original and the copy, while Unity serializes such a field by value, so that
                // each instantiated copy gets its own instance.
                default: return v;
            }
        }

        /// <summary>Ends the current scene: every object not kept by DontDestroyOnLoad goes.</summary>
        public static void UnloadScene()
        {
            foreach (var go in Roots().Where(r => !r.keepOnLoad).ToList()) DestroyNow(go);
        }
    }
}
