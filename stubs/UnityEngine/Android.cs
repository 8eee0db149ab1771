// Stand-in for the device (UnityEngine.AndroidJavaClass / AndroidJavaObject): every call is logged
// and kept; object answers are new bridge objects, numbers 0, strings empty; runOnUiThread runs
// the runnable at once.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Log = new List<string>();
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Record("new", args);
        }

        protected void Record(string member, object[] args)
        {
            string line = className + "." + member + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a is AndroidJavaRunnable ? "runnable" : a?.ToString() ?? "null")) + ")";
            lock (Log)
            {
                Log.Add(line);
            }
            Debug.Log("[device] " + line);
        }

        static T Answer<T>(string name)
        {
            if (typeof(T) == typeof(string))
            {
                return (T)(object)string.Empty;
            }
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
            {
                return (T)(object)new AndroidJavaObject(name);
            }
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
            // Runnables run at once on the calling thread; on a device, Java decides when and
            // where, as with runOnUiThread.
            foreach (AndroidJavaRunnable r in args.OfType<AndroidJavaRunnable>())
            {
                r();
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Answer<T>(className + "." + methodName);
        }

        public void CallStatic(string methodName, params object[] args) { Record(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Answer<T>(className + "." + methodName);
        }

        public T Get<T>(string fieldName)
        {
            Record("get " + fieldName, null);
            return Answer<T>(className + "." + fieldName);
        }

        public T GetStatic<T>(string fieldName)
        {
            Record("get " + fieldName, null);
            return Answer<T>(className + "." + fieldName);
        }

        public void Set<T>(string fieldName, T value) { Record("set " + fieldName, new object[] { value }); }

        public override string ToString() { return className; }

        /// <summary>
        /// Frees nothing here, unlike Unity, where Dispose releases the Java object reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
