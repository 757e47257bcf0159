// Stand-in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass): nothing reaches
// Java; each constructor and call is logged and returns default(T), or, for an AndroidJavaObject
// result, a new AndroidJavaObject naming what produced it.
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // The Java class, or the call that produced this object; shown in the log.
        protected string javaName;

        public AndroidJavaObject(string className, params object[] args)
        {
            javaName = className;
            Debug.Log("AndroidJavaObject: new " + className + "(" + Describe(args) + ")");
        }

        protected AndroidJavaObject()
        {
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaObject " + javaName + ": Call " + methodName + "(" + Describe(args) + ")");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            string call = methodName + "(" + Describe(args) + ")";
            Debug.Log("AndroidJavaObject " + javaName + ": Call<" + typeof(T).Name + "> " + call);
            return Result<T>(call);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            string call = methodName + "(" + Describe(args) + ")";
            Debug.Log("AndroidJavaObject " + javaName + ": CallStatic<" + typeof(T).Name + "> " + call);
            return Result<T>(call);
        }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("AndroidJavaObject " + javaName + ": GetStatic<" + typeof(T).Name + "> " + fieldName);
            return Result<T>(fieldName);
        }

        public override string ToString()
        {
            return javaName;
        }

        private T Result<T>(string member)
        {
            if (typeof(T) != typeof(AndroidJavaObject))
                return default(T);
            var result = new AndroidJavaObject();
            result.javaName = javaName + "." + member;
            return (T)(object)result;
        }

        private static string Describe(object[] args)
        {
            if (args == null)
                return string.Empty;
            return string.Join(", ", args.Select(arg => arg == null ? "null" : arg.ToString()));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            javaName = className;
            Debug.Log("AndroidJavaClass: " + className);
        }
    }
}
