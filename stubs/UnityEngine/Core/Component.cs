// Stand-in for Unity: Component, Behaviour and MonoBehaviour (enabled, coroutines, Invoke, print).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.m_Transform; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        // On a script awake and active in the hierarchy, a change sends OnEnable or OnDisable.
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                MonoBehaviour b = this as MonoBehaviour;
                if (b == null || !b.m_Awoken || !m_GameObject.activeInHierarchy)
                    return;
                if (value)
                    Engine.Enable(b);
                else
                    Engine.Disable(b);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_OnEnabled;   // OnEnable sent and no OnDisable since: enabled and active
        internal bool m_Started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        // Runs the routine up to its first yield now; it stops when the object goes inactive or is destroyed.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            IEnumerator routine = m != null ? Engine.Call(this, m, value) as IEnumerator : null;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine(routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }

        // Calls the named method after time seconds of scaled time.
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, time = Time.time + time });
        }
    }
}
