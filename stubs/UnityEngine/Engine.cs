// Stand-in for the Unity engine's player loop: object registry, the message methods called by
// name, coroutines, Invoke, Destroy at the end of the frame, scenes and the frame loop in
// simulated time. Written from what the game's code expects of its host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> Live = new List<Component>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<(Object target, double time)> pendingDestroy = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        private static List<GameObject> built;
        private static (string name, AsyncOperation operation)? pendingLoad;

        internal static int Frame;
        internal static double Now;
        internal static string ActiveScene = "";
        internal static bool QuitRequested;
        internal static event Action<string> SceneLoadedHook;

        private sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Time;
        }

        internal static void Reset()
        {
            foreach (GameObject g in Objects.ToList())
            {
                g.isDestroyed = true;
                foreach (Component c in g.components) c.isDestroyed = true;
            }
            Objects.Clear();
            Live.Clear();
            Coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            pendingLoad = null;
            built = null;
            Frame = 0;
            Now = 0;
            ActiveScene = "";
            QuitRequested = false;
            Input.Clear();
            Physics2D.Clear();
            Screen.SetResolution(1366, 768, true);
            Screen.EndFrame();
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }

        internal static IEnumerable<Component> AllLiveComponents() => Live.Where(c => !c.isDestroyed && c.gameObjectValue.activeInHierarchy);

        internal static void Register(GameObject g)
        {
            g.sceneName = ActiveScene;
            Objects.Add(g);
            built?.Add(g);
        }

        internal static void Added(Component c)
        {
            if (c.GetType().Assembly != typeof(Engine).Assembly)
            {
                Serializer.FillDefaults(c);
            }
            if (built == null && c.gameObjectValue.activeInHierarchy)
            {
                Awaken(c);
            }
        }

        private static void Awaken(Component c)
        {
            if (c.awoken || c.isDestroyed) return;
            c.awoken = true;
            Live.Add(c);
            if (c is MonoBehaviour) Message(c, "Awake");
            if (c is Behaviour b && b.enabled && !c.isDestroyed && c.gameObjectValue.activeInHierarchy) EnableBehaviour(b);
        }

        internal static void Activated(GameObject g)
        {
            foreach (Transform t in g.transform.SelfAndDescendants())
            {
                if (!t.gameObjectValue.activeInHierarchy) continue;
                foreach (Component c in t.gameObjectValue.components.ToList())
                {
                    if (!c.awoken) Awaken(c);
                    else if (c is Behaviour b && b.enabled) EnableBehaviour(b);
                }
            }
        }

        internal static void Deactivated(GameObject g)
        {
            foreach (Transform t in g.transform.SelfAndDescendants())
            {
                foreach (Component c in t.gameObjectValue.components.ToList())
                {
                    if (c is Behaviour b) DisableBehaviour(b);
                    if (c is MonoBehaviour m) StopCoroutines(m, x => true);
                }
            }
        }

        internal static void EnableBehaviour(Behaviour b)
        {
            if (b.enabledCalled) return;
            b.enabledCalled = true;
            if (b is MonoBehaviour) Message(b, "OnEnable");
        }

        internal static void DisableBehaviour(Behaviour b)
        {
            if (!b.enabledCalled) return;
            b.enabledCalled = false;
            if (b is MonoBehaviour) Message(b, "OnDisable");
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObjectValue;
            if (g != null) g.transform.root.gameObjectValue.keptOnLoad = true;
        }

        internal static object Message(Component c, string name, params object[] args)
        {
            MethodInfo method = FindMethod(c.GetType(), name, args.Length);
            if (method == null) return null;
            try
            {
                object result = method.Invoke(c, args);
                if (result is IEnumerator routine && method.ReturnType == typeof(IEnumerator) && (name == "Start" || name.StartsWith("On")))
                {
                    return StartCoroutine((MonoBehaviour)c, routine, name);
                }
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static bool HasMethod(Component c, string name, int argc) => FindMethod(c.GetType(), name, argc) != null;

        private static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition);
                if (found != null) break;
            }
            methods[(type, name, argc)] = found;
            return found;
        }

        // Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObjectValue.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine, name);
            Coroutines.Add(c);
            Advance(c);
            return c;
        }

        private static void Advance(Coroutine c)
        {
            while (!c.Done)
            {
                IEnumerator top = c.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.Done) return;
                if (!moved)
                {
                    c.Stack.Pop();
                    if (c.Stack.Count == 0) Finish(c);
                    continue;
                }
                object yielded = top.Current;
                c.Waiting = yielded;
                switch (yielded)
                {
                    case null:
                    // A yielded WWW resumes the coroutine on the next frame whether or not its
                    // download has finished, unlike Unity, where yielding a WWW waits until the
                    // download is done.
                    case WWW _:
                        c.Waiting = null;
                        c.ResumeFrame = Frame + 1;
                        return;
                    case WaitForSeconds wait:
                        c.ResumeTime = (float)(Now + wait.Seconds);
                        return;
                    case Coroutine _:
                    case AsyncOperation _:
                        return;
                    case IEnumerator nested:
                        c.Stack.Push(nested);
                        continue;
                    default:
                        c.Waiting = null;
                        c.ResumeFrame = Frame + 1;
                        return;
                }
            }
        }

        private static void Finish(Coroutine c)
        {
            c.Done = true;
            Coroutines.Remove(c);
        }

        private static bool Ready(Coroutine c)
        {
            switch (c.Waiting)
            {
                case null: return Frame >= c.ResumeFrame;
                case WaitForSeconds _: return Now >= c.ResumeTime - 1e-4;
                case Coroutine other: return other.Done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in Coroutines.Where(c => c.Owner == (object)owner && which(c)).ToList())
            {
                Finish(c);
            }
        }

        // Invoke

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Now + time });
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method) => invokes.Exists(i => i.Owner == (object)owner && i.Method == method);

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        // Destroy

        internal static void Destroy(Object target, float delay)
        {
            if (target is null || target.isDestroyed) return;
            pendingDestroy.Add((target, Now + delay));
        }

        internal static void DestroyNow(Object target)
        {
            if (target.isDestroyed) return;
            if (target is GameObject g)
            {
                if (g.activeInHierarchy) Deactivated(g);
                foreach (Transform t in g.transform.SelfAndDescendants().ToList())
                {
                    foreach (Component c in t.gameObjectValue.components.ToList())
                    {
                        DestroyComponent(c);
                    }
                    t.gameObjectValue.isDestroyed = true;
                    Objects.Remove(t.gameObjectValue);
                }
                g.transform.parentValue?.children.Remove(g.transform);
            }
            else if (target is Component c)
            {
                if (c is Behaviour b) DisableBehaviour(b);
                DestroyComponent(c);
                c.gameObjectValue.components.Remove(c);
            }
            else
            {
                target.isDestroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c.isDestroyed) return;
            if (c is MonoBehaviour m)
            {
                StopCoroutines(m, x => true);
                CancelInvoke(m, null);
                if (c.awoken) Message(c, "OnDestroy");
            }
            c.isDestroyed = true;
            Live.Remove(c);
        }

        // Scenes

        internal static void RequestLoad(string name, AsyncOperation operation)
        {
            if (!Scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingLoad = (name, operation);
        }

        internal static void LoadNow(string name)
        {
            foreach (GameObject root in Objects.Where(g => g.transform.parentValue == null && !g.keptOnLoad && !g.isAsset && !g.isDestroyed).ToList())
            {
                DestroyNow(root);
            }
            ActiveScene = name;
            Console.WriteLine("[scene] " + name);
            built = new List<GameObject>();
            try
            {
                Scenes[name]();
            }
            finally
            {
                List<GameObject> created = built;
                built = null;
                foreach (GameObject g in created)
                {
                    if (!g.activeInHierarchy) continue;
                    foreach (Component c in g.components.ToList()) Awaken(c);
                }
            }
            SceneLoadedHook?.Invoke(name);
        }

        /// <summary>Builds objects with their Awake held back, as a scene file's objects are.</summary>
        internal static void Build(Action build)
        {
            List<GameObject> outer = built;
            built = new List<GameObject>();
            try
            {
                build();
            }
            finally
            {
                List<GameObject> created = built;
                built = outer;
                if (outer != null) outer.AddRange(created);
                else
                {
                    foreach (GameObject g in created)
                    {
                        if (!g.activeInHierarchy) continue;
                        foreach (Component c in g.components.ToList()) Awaken(c);
                    }
                }
            }
        }

        // The frame

        internal static void Step(float deltaTime)
        {
            Frame++;
            Now += deltaTime;
            Time.deltaTime = deltaTime;
            Input.BeginFrame();

            if (pendingLoad != null)
            {
                var (name, operation) = pendingLoad.Value;
                if (operation == null)
                {
                    pendingLoad = null;
                    LoadNow(name);
                }
                else if (operation.progress < 0.9f)
                {
                    operation.progress = 0.9f;
                }
                else if (operation.allowSceneActivation)
                {
                    pendingLoad = null;
                    LoadNow(name);
                    operation.progress = 1f;
                    operation.isDone = true;
                }
            }

            foreach (Component c in Live.ToList())
            {
                if (c is MonoBehaviour m && !m.started && !m.isDestroyed && m.isActiveAndEnabled)
                {
                    m.started = true;
                    Message(m, "Start");
                }
            }

            // FixedUpdate runs exactly once per Step, and Time.deltaTime still holds the frame's
            // delta here. Unity instead runs FixedUpdate at a fixed timestep, zero or several
            // times per frame, and Time.deltaTime inside FixedUpdate gives the fixed delta.
            Behaviours("FixedUpdate");
            Physics2D.Simulate();
            Input.DeliverMouse();
            Behaviours("Update");
            foreach (Component c in Live.ToList())
            {
                if (!c.isDestroyed && c.gameObjectValue.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) c.EngineUpdate();
            }

            foreach (Coroutine c in Coroutines.ToList())
            {
                if (!c.Done && Ready(c)) Advance(c);
            }

            foreach (InvokeEntry entry in invokes.Where(i => Now >= i.Time - 1e-4).ToList())
            {
                if (!invokes.Contains(entry)) continue;
                invokes.Remove(entry);
                if (!entry.Owner.isDestroyed) Message(entry.Owner, entry.Method);
            }

            Behaviours("LateUpdate");

            foreach (var item in pendingDestroy.Where(p => Now >= p.time - 1e-4).ToList())
            {
                pendingDestroy.Remove(item);
                DestroyNow(item.target);
            }
            Screen.EndFrame();
            Input.EndFrame();
        }

        private static void Behaviours(string message)
        {
            foreach (Component c in Live.ToList())
            {
                if (c is MonoBehaviour m && m.started && !m.isDestroyed && m.isActiveAndEnabled) Message(m, message);
            }
        }
    }
}
