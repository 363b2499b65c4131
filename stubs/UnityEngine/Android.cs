// Stand-in for UnityEngine's Android bridge (AndroidJavaObject, AndroidJavaClass): a plain phone
// with no app installed; each call is printed, object results are new stand-in objects and
// other results are their type's empty value. Nothing throws.
using System;

namespace UnityEngine
{
    /// <summary>
    /// This class has no Dispose, though Unity's AndroidJavaObject implements IDisposable.
    /// </summary>
    public class AndroidJavaObject
    {
        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            // The constructor arguments are dropped, whereas Unity passes them to the Java
            // constructor.
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Print(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Print(methodName, args);
            return Result<T>(className + "." + methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Print(methodName, args);
            return Result<T>(className + "." + methodName);
        }

        public T Get<T>(string fieldName)
        {
            return Result<T>(className + "." + fieldName);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Result<T>(className + "." + fieldName);
        }

        public override string ToString()
        {
            return className;
        }

        private void Print(string methodName, object[] args)
        {
            Console.WriteLine("[Android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        private static T Result<T>(string name)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(name);
            }
            if (typeof(T) == typeof(string))
            {
                return (T)(object)name;
            }
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
