// Stand-in for Unity: what Instantiate does. New components are constructed (field initializers run), then
// their serialized fields are copied: deep for arrays, lists and [Serializable] values, and references to
// objects inside the cloned hierarchy point at the clone's parts. The engine's own components copy all fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // Unity's [Serializable] and [NonSerialized] marks are read, not formatters

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 10;
        static readonly Assembly s_Engine = typeof(Object).Assembly;

        internal static Object Clone(Object original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject go = original as GameObject;
            if ((object)go == null && original is Component)
                go = ((Component)original).gameObject;
            if ((object)go == null)
            {
                Object copy = (Object)New(original.GetType());
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject root;
            Engine.defer++;
            try
            {
                root = CloneTree(go, null, map);
                root.name = go.name + "(Clone)";
                foreach (KeyValuePair<object, object> p in map)
                {
                    if (p.Key is Behaviour)
                        ((Behaviour)p.Value).m_Enabled = ((Behaviour)p.Key).m_Enabled;
                    if (p.Key is Component && !(p.Key is Transform))
                        CopyFields(p.Key, p.Value, map, 0);
                }
            }
            finally
            {
                Engine.defer--;
            }
            Engine.Flush();
            return original is Component ? (Object)map[original] : root;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(source.name);
            g.m_ActiveSelf = source.m_ActiveSelf;
            g.tag = source.tag;
            map[source] = g;
            if (source.m_Transform is RectTransform)
                g.m_Transform.ReplaceWith(new RectTransform());
            g.m_Transform.CopyLocal(source.m_Transform);
            map[source.m_Transform] = g.m_Transform;
            if (parent != null)
            {
                g.m_Transform.m_Parent = parent;
                parent.m_Children.Add(g.m_Transform);
            }
            for (int i = 1; i < source.m_Components.Count; i++)
            {
                Component c = (Component)New(source.m_Components[i].GetType());
                map[source.m_Components[i]] = c;
                Engine.Attach(g, c);
            }
            foreach (Transform child in source.m_Transform.m_Children)
                CloneTree(child.m_GameObject, g.m_Transform, map);
            return g;
        }

        static object New(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        // Copies the fields declared below the engine's base classes.
        static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            for (Type t = source.GetType(); !IsBase(t); t = t.BaseType)
            {
                bool all = t.Assembly == s_Engine;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsNotSerialized || !all && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType)))
                        continue;
                    f.SetValue(target, Copy(f.GetValue(source), map, depth));
                }
            }
        }

        static bool IsBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ValueType);
        }

        // The field types Unity serializes.
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            // Unity does not serialize an array or list whose elements are themselves arrays or
            // lists, so its clone keeps the field's initial value; this check accepts them, so the
            // stub copies such a field.
            if (t.IsArray)
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return Serializable(t.GetGenericArguments()[0]);
            // Only engine value types count here; Unity also serializes some engine classes that
            // are not Objects, such as AnimationCurve, which a clone made here leaves at the new
            // instance's initial value.
            if (t.Assembly == s_Engine)
                return t.IsValueType;
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t)
                && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static bool Flat(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType && t.Assembly == s_Engine;
        }

        static object Copy(object value, Dictionary<object, object> map, int depth)
        {
            // A null stays null in the clone; Unity's serializer has no null for a [Serializable]
            // class field and gives the clone a new instance instead.
            if (value == null)
                return null;
            object mapped;
            if (value is Object)
                return map.TryGetValue(value, out mapped) ? mapped : value;
            Type t = value.GetType();
            if (Flat(t))
                return value;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                if (!Flat(t.GetElementType()))
                {
                    for (int i = 0; i < copy.Length; i++)
                        copy.SetValue(Copy(array.GetValue(i), map, depth), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)value)
                    list.Add(Copy(e, map, depth));
                return list;
            }
            // Plain values: [Serializable] ones, and the engine's own classes (e.g. AnimationState).
            if (!(t.Assembly == s_Engine || Serializable(t)))
                return value;
            if (depth >= MaxDepth)
                return t.IsValueType ? value : null;
            object target = t.IsValueType ? value : New(t);
            CopyFields(value, target, map, depth + 1);
            return target;
        }
    }
}
