// Stand-in for Unity: the engine's inside (object lists, script messages, activation, destruction, coroutines, scene loads).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Animation> animations = new List<Animation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();

        // While above zero (a scene load or a clone being built), Awake/OnEnable wait in 'deferred'.
        internal static int defer;
        static List<MonoBehaviour> deferred = new List<MonoBehaviour>();

        internal static bool inFrame;
        internal static bool endOfFrame;

        // ---- script messages, found by name as Unity does ----

        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        // A method of any access declared on the script's class or a base below MonoBehaviour, the most derived
        // first; one taking argc parameters, else one taking none.
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            MethodInfo m;
            if (!s_Methods.TryGetValue((type, name, argc), out m))
            {
                m = Lookup(type, name, argc);
                if (m == null && argc > 0)
                    m = Lookup(type, name, 0);
                s_Methods[(type, name, argc)] = m;
            }
            return m;
        }

        static MethodInfo Lookup(Type type, string name, int argc)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc)
                        return m;
                }
            }
            return null;
        }

        // Exceptions from scripts are logged and the frame goes on, as in Unity.
        internal static object Call(object target, MethodInfo m, object arg)
        {
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        // As Unity shows it: type, message and the script's part of the stack.
        internal static void LogException(Exception e)
        {
            string text = e.GetType().Name + ": " + e.Message;
            foreach (string line in (e.StackTrace ?? "").Split('\n'))
            {
                if (line.Contains("System.Reflection.") || line.Contains("InvokeStub_") || line.Contains("UnityEngine.Engine."))
                    break;
                text += "\n" + line.TrimEnd();
            }
            Debug.LogError(text);
        }

        internal static object Send(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 0);
            return m == null ? null : Call(b, m, null);
        }

        // ---- components and activation ----

        internal static void Attach(GameObject g, Component c)
        {
            c.m_GameObject = g;
            g.m_Components.Add(c);
            if (c is Animation)
                animations.Add((Animation)c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null)
                return;
            behaviours.Add(b);
            if (defer > 0)
                deferred.Add(b);
            else if (g.activeInHierarchy)
                Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Send(b, "Awake");
            }
            if (b.m_Enabled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
                Enable(b);
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (b.m_OnEnabled)
                return;
            b.m_OnEnabled = true;
            Send(b, "OnEnable");
        }

        internal static void Disable(MonoBehaviour b)
        {
            if (!b.m_OnEnabled)
                return;
            b.m_OnEnabled = false;
            Send(b, "OnDisable");
        }

        // Delivers the deferred Awake/OnEnable in creation order once nothing defers them any more.
        internal static void Flush()
        {
            if (defer > 0 || deferred.Count == 0)
                return;
            List<MonoBehaviour> list = deferred;
            deferred = new List<MonoBehaviour>();
            foreach (MonoBehaviour b in list)
            {
                if (!b.m_Destroyed && b.m_GameObject.activeInHierarchy)
                    Wake(b);
            }
        }

        // After g's own active flag or parent changed: messages for the part that went active or inactive.
        internal static void ActiveChanged(GameObject g, bool wasActive)
        {
            bool now = g.activeInHierarchy;
            if (now && !wasActive)
                Activate(g);
            else if (wasActive && !now)
                Deactivate(g);
        }

        static void Activate(GameObject g)
        {
            foreach (Component c in g.m_Components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.m_Destroyed)
                    continue;
                if (defer > 0)
                    deferred.Add(b);
                else if (g.activeInHierarchy)
                    Wake(b);
            }
            foreach (Transform t in g.m_Transform.m_Children.ToArray())
            {
                if (t.m_GameObject.activeInHierarchy)
                    Activate(t.m_GameObject);
            }
        }

        // OnDisable for the scripts that had OnEnable; the coroutines of the whole part stop.
        static void Deactivate(GameObject g)
        {
            foreach (Component c in g.m_Components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null)
                    continue;
                StopCoroutines(b);
                Disable(b);
            }
            foreach (Transform t in g.m_Transform.m_Children.ToArray())
                Deactivate(t.m_GameObject);
        }

        // ---- destruction ----

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.m_Destroyed)
                return;
            GameObject g = o as GameObject;
            if ((object)g != null)
            {
                Deactivate(g);
                SendDestroy(g);
                Transform parent = g.m_Transform.m_Parent;
                if ((object)parent != null)
                    parent.m_Children.Remove(g.m_Transform);
                Kill(g);
                return;
            }
            Component c = o as Component;
            if ((object)c == null)
            {
                o.m_Destroyed = true;
                return;
            }
            if (c is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
                return;
            }
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                StopCoroutines(b);
                Disable(b);
                if (b.m_Awoken)
                    Send(b, "OnDestroy");
            }
            c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        static void SendDestroy(GameObject g)
        {
            foreach (Component c in g.m_Components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.m_Awoken && !b.m_Destroyed)
                    Send(b, "OnDestroy");
            }
            foreach (Transform t in g.m_Transform.m_Children.ToArray())
                SendDestroy(t.m_GameObject);
        }

        static void Kill(GameObject g)
        {
            g.m_Destroyed = true;
            foreach (Component c in g.m_Components)
            {
                c.m_Destroyed = true;
                if (c is MonoBehaviour)
                    StopCoroutines((MonoBehaviour)c);
            }
            foreach (Transform t in g.m_Transform.m_Children)
                Kill(t.m_GameObject);
        }

        // The Destroy calls that are due, including those made by OnDestroy meanwhile.
        internal static void DestroyPending()
        {
            for (int i = 0; i < pendingDestroys.Count;)
            {
                KeyValuePair<Object, float> p = pendingDestroys[i];
                if (p.Value > Time.time)
                {
                    i++;
                    continue;
                }
                pendingDestroys.RemoveAt(i);
                DestroyNow(p.Key);
                i = 0;
            }
        }

        internal static void Sweep()
        {
            objects.RemoveAll(g => g.m_Destroyed);
            behaviours.RemoveAll(b => b.m_Destroyed);
            animations.RemoveAll(a => a.m_Destroyed);
            coroutines.RemoveAll(c => c.m_Done);
            invokes.RemoveAll(v => v.owner.m_Destroyed);
        }

        // ---- coroutines and Invoke ----

        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.m_Owner == b)
                    c.m_Done = true;
            }
        }

        // Runs the routine to its next yield and notes what it waits for.
        internal static void Step(Coroutine c)
        {
            object y;
            try
            {
                if (!c.m_Routine.MoveNext())
                {
                    c.m_Done = true;
                    return;
                }
                y = c.m_Routine.Current;
            }
            catch (Exception e)
            {
                c.m_Done = true;
                LogException(e);
                return;
            }
            c.m_Wait = y;
            c.m_EndOfFrame = y is WaitForEndOfFrame;
            c.m_Frame = c.m_EndOfFrame && !(inFrame && !endOfFrame) ? Time.frameCount + 1 : Time.frameCount;
            WaitForSeconds w = y as WaitForSeconds;
            c.m_Time = w != null ? Time.time + w.m_Seconds : 0f;
        }

        static bool Ready(Coroutine c)
        {
            if (c.m_Done || c.m_EndOfFrame || Time.frameCount <= c.m_Frame || Time.time < c.m_Time)
                return false;
            // Any other yielded value only waits a frame here; Unity runs a yielded IEnumerator,
            // CustomYieldInstruction included, as a nested routine and waits until it ends.
            AsyncOperation op = c.m_Wait as AsyncOperation;
            Coroutine nested = c.m_Wait as Coroutine;
            return (op == null || op.isDone) && (nested == null || nested.m_Done);
        }

        internal static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (Ready(c))
                    Step(c);
            }
        }

        internal static void RunEndOfFrame()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.m_Done && c.m_EndOfFrame && c.m_Frame <= Time.frameCount)
                    Step(c);
            }
        }

        internal static void RunInvokes()
        {
            foreach (Invocation v in invokes.ToArray())
            {
                if (v.time > Time.time)
                    continue;
                invokes.Remove(v);
                if (v.owner.m_Destroyed)
                    continue;
                MethodInfo m = FindMethod(v.owner.GetType(), v.method, 0);
                if (m == null)
                    Debug.LogError("Trying to Invoke method: " + v.owner.GetType().Name + "." + v.method + " couldn't be called.");
                else
                    Call(v.owner, m, null);
            }
        }

        // ---- scenes ----

        internal static AsyncOperation QueueLoad(string scene, bool additive)
        {
            AsyncOperation op = new AsyncOperation(scene, additive);
            pendingLoads.Add(op);
            return op;
        }

        // The loads asked for before this frame, in order, up to one that may not activate yet.
        internal static void RunLoads()
        {
            foreach (AsyncOperation op in pendingLoads.ToArray())
            {
                if (!op.allowSceneActivation)
                    break;
                pendingLoads.Remove(op);
                Load(op.m_Scene, op.m_Additive);
                op.isDone = true;
            }
        }

        static void Load(string scene, bool additive)
        {
            if (!additive)
            {
                foreach (GameObject g in objects.ToArray())
                {
                    if (!g.m_Destroyed && g.m_Transform.m_Parent == null && !g.m_DontDestroy)
                        DestroyNow(g);
                }
            }
            defer++;
            try
            {
                if (EngineHost.sceneLoader != null)
                    EngineHost.sceneLoader(scene);
            }
            finally
            {
                defer--;
            }
            Flush();
        }
    }
}
