// Stand-in for Unity: UnityEngine.Object (names, destroyed objects equal null, Instantiate, Destroy, DontDestroyOnLoad, FindObjectsOfType).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        DontSave = 52
    }

    public class Object
    {
        string m_Name = "";
        internal bool m_Destroyed;

        /// <summary>
        /// Reading or setting the name of a destroyed object still works in this stub, unlike
        /// Unity, which throws a MissingReferenceException.
        /// </summary>
        public string name
        {
            get
            {
                Component c = this as Component;
                return c != null ? c.gameObject.name : m_Name;
            }
            set
            {
                Component c = this as Component;
                if (c != null)
                    c.gameObject.name = value;
                else
                    m_Name = value;
            }
        }

        public HideFlags hideFlags { get; set; }

        static bool IsNull(Object o)
        {
            return (object)o == null || o.m_Destroyed;
        }

        static bool Same(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator ==(Object x, Object y)
        {
            return Same(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !Same(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && (object)o == null)
                return false;
            return Same(this, o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original);
        }

        // Takes effect at the end of the frame (after t seconds of scaled time if given).
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj))
                Engine.pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject;
            if ((object)g == null && target is Component)
                g = ((Component)target).gameObject;
            if ((object)g != null)
                g.m_DontDestroy = true;
        }

        // Components (or GameObjects) of type T on objects active in the hierarchy.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject g in Engine.objects)
            {
                if (g.m_Destroyed || !g.activeInHierarchy)
                    continue;
                if (g is T)
                    found.Add(g as T);
                foreach (Component c in g.m_Components)
                {
                    if (c is T)
                        found.Add(c as T);
                }
            }
            return found.ToArray();
        }
    }
}
