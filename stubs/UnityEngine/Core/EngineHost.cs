// Stand-in for Unity: the one class outside Unity's names; the host drives the engine with it.
using System;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Builds the named scene's objects; while it runs, their Awake/OnEnable wait and come after it in creation order.
        public static Action<string> sceneLoader;

        // Build index to scene name.
        public static string[] buildScenes = new string[0];

        // One frame: pending scene loads, Start, Update, coroutines and Invoke, Animation, LateUpdate,
        // OnPostRender, end-of-frame coroutines, then the due Destroys. Keys pressed are down for this frame only.
        public static void RunFrame(float seconds)
        {
            Time.Advance(seconds);
            Engine.inFrame = true;
            try
            {
                Engine.RunLoads();
                for (bool again = true; again;)
                {
                    again = false;
                    foreach (MonoBehaviour b in Engine.behaviours.ToArray())
                    {
                        if (b.m_Started || !b.m_OnEnabled || b.m_Destroyed)
                            continue;
                        b.m_Started = again = true;
                        System.Collections.IEnumerator routine = Engine.Send(b, "Start") as System.Collections.IEnumerator;
                        if (routine != null)
                            b.StartCoroutine(routine);
                    }
                }
                Send("Update");
                Engine.RunCoroutines();
                Engine.RunInvokes();
                foreach (Animation a in Engine.animations.ToArray())
                {
                    if (!a.m_Destroyed && a.m_Enabled && a.m_GameObject.activeInHierarchy)
                        a.Advance(Time.deltaTime);
                }
                Send("LateUpdate");
                foreach (MonoBehaviour b in Engine.behaviours.ToArray())
                {
                    if (b.m_OnEnabled && Engine.FindMethod(b.GetType(), "OnPostRender", 0) != null)
                    {
                        Camera camera = b.GetComponent<Camera>();
                        if (camera != null && camera.enabled)
                            Engine.Send(b, "OnPostRender");
                    }
                }
                Engine.endOfFrame = true;
                Engine.RunEndOfFrame();
                // Destroys come after the end-of-frame coroutines in this stub. Unity does them
                // after the Update loop, before rendering.
                Engine.DestroyPending();
                Engine.Sweep();
            }
            finally
            {
                Engine.inFrame = Engine.endOfFrame = false;
                Input.keysDown.Clear();
            }
        }

        // To the scripts enabled when the pass begins: one enabled during it waits for the next frame.
        static void Send(string message)
        {
            foreach (MonoBehaviour b in Engine.behaviours.FindAll(x => x.m_Started && x.m_OnEnabled))
            {
                if (b.m_OnEnabled)
                    Engine.Send(b, message);
            }
        }

        // Sends OnApplicationPause(paused) to every script that is enabled and active.
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in Engine.behaviours.ToArray())
            {
                if (b.m_OnEnabled && !b.m_Destroyed)
                {
                    System.Reflection.MethodInfo m = Engine.FindMethod(b.GetType(), "OnApplicationPause", 1);
                    if (m != null)
                        Engine.Call(b, m, paused);
                }
            }
        }

        // Input.GetKeyDown(key) is true during the next frame.
        public static void PressKey(KeyCode key)
        {
            Input.keysDown.Add(key);
        }
    }
}
