// Stand-in for Unity: the Java side of an Android device; a class without a registered handler does nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // Handlers by Java class name: (object or class called, method or field name, arguments) -> result.
        // A static call or field read passes the AndroidJavaClass; the result is cast to the asked type.
        internal static readonly Dictionary<string, Func<AndroidJavaObject, string, object[], object>> handlers =
            new Dictionary<string, Func<AndroidJavaObject, string, object[], object>>();

        internal readonly string className;

        /// <summary>
        /// The arguments are ignored in this stub. Unity passes them to the Java constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        object Send(string name, object[] args)
        {
            Func<AndroidJavaObject, string, object[], object> h;
            return handlers.TryGetValue(className, out h) ? h(this, name, args) : null;
        }

        static T As<T>(object o)
        {
            return o is T ? (T)o : default(T);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return As<T>(Send(methodName, args));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Send(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return As<T>(Send(methodName, args));
        }

        public T GetStatic<T>(string fieldName)
        {
            return As<T>(Send(fieldName, new object[0]));
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
