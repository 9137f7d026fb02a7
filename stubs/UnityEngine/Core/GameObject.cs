// Stand-in for Unity: GameObject (active state, components, tag, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroy;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            m_Transform = new Transform();
            Engine.Attach(this, m_Transform);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// This stub accepts any string, while Unity throws when the tag is not defined in the tag
        /// manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            Engine.ActiveChanged(this, was);
        }

        // Adds the required components first, as Unity does; a RectTransform replaces the Transform.
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null)
                    AddComponent(r.m_Type0);
            }
            if (componentType == typeof(RectTransform))
            {
                if (!(m_Transform is RectTransform))
                    m_Transform.ReplaceWith(new RectTransform());
                return m_Transform;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Engine.Attach(this, c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T)
                    return (T)(object)c;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T)
                    found.Add((T)(object)c);
            }
            return found.ToArray();
        }

        // The first object with this name that is active in the hierarchy.
        public static GameObject Find(string name)
        {
            // Only whole names match here, while Unity also treats a name containing a slash as a
            // path through the hierarchy.
            foreach (GameObject g in Engine.objects)
            {
                if (!g.m_Destroyed && g.name == name && g.activeInHierarchy)
                    return g;
            }
            return null;
        }

        // Calls the named method on every script of this object (with the value if the method takes one).
        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null)
                    continue;
                MethodInfo m = Engine.FindMethod(b.GetType(), methodName, 1);
                if (m == null)
                    continue;
                found = true;
                Engine.Call(b, m, value);
            }
            if (!found)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
