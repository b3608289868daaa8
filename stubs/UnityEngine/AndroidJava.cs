// Stand-in for UnityEngine.AndroidJavaClass/AndroidJavaObject: a Java class name reaches the C# stand-in of that class in stubs/Android.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly object _instance;

        internal AndroidJavaObject(object instance) { _instance = instance; }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        private readonly Type _class;

        /// <summary>The Java class "com.x.Y" is the stand-in type com.x.Y of this library.</summary>
        public AndroidJavaClass(string className) : base(null)
        {
            // Unlike Unity's JNI lookup, the C# type with this exact full name in this assembly
            // stands for the Java class; if none is found, a plain Exception with the Java error
            // text is thrown.
            _class = typeof(AndroidJavaClass).Assembly.GetType(className);
            if (_class == null)
                throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args) { return (T)Call(methodName, args); }

        public T GetStatic<T>(string fieldName)
        {
            object value = _class.GetField(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(value) : (T)value;
        }

        private object Call(string methodName, object[] args)
        {
            args = args.Select(a => a is AndroidJavaObject o ? o._instance : a).ToArray();
            MethodInfo m = _class.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(mi => mi.Name == methodName && mi.GetParameters().Length == args.Length);
            if (m == null)
                throw new Exception("java.lang.NoSuchMethodError: " + _class.FullName + "." + methodName);
            try
            {
                return m.Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>The phone forgets what the game told it (Host.Reset).</summary>
        internal static void Reset()
        {
            com.lannelia.localpush.LocalNotification.Reset();
            com.lannelia.remotepush.RemoteNotification.Reset();
            global::Store.Reset();
        }
    }
}
