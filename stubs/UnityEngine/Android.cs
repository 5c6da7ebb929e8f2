// Stand-in for Unity's JNI bridge (AndroidJavaClass, AndroidJavaObject, AndroidJavaRunnable): a Java
// object is a .NET object of the host's, and Call invokes its method of the same name by reflection.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        internal object mObject;

        /// <summary>Only java.lang.String(String) is constructed, so the new object is its argument.</summary>
        public AndroidJavaObject(string className, params object[] args) { mObject = args[0]; }
        internal AndroidJavaObject(object wrapped) { mObject = wrapped; }

        public void Call(string methodName, params object[] args)
        {
            object[] plain = args.Select(a => a is AndroidJavaObject ? ((AndroidJavaObject)a).mObject : a).ToArray();
            mObject.GetType().GetMethod(methodName).Invoke(mObject, plain);
        }
    }

    public class AndroidJavaClass
    {
        static readonly Dictionary<string, object> sStatics = new Dictionary<string, object>();
        readonly string mClassName;

        public AndroidJavaClass(string className) { mClassName = className; }

        public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(sStatics[mClassName + "." + fieldName]); }

        /// <summary>The host sets UnityPlayer.currentActivity to its activity object.</summary>
        public void SetStatic(string fieldName, object value) { sStatics[mClassName + "." + fieldName] = value; }
    }
}
