// Stand-in for the engine's Android Java bridge. It is reached only with the platform set to Android
// and answers as a device that grants nothing would: calls do nothing, answers are empty (false, 0,
// null), and a returned Java object is an empty object, so call chains go on. Every call is recorded
// for the tests (EngineHost.AndroidCalls).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
            EngineHost.AndroidCallList.Add("new " + className);
        }

        internal string ClassName { get; private set; }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName);
            return Answer<T>(methodName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Record(methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Record(methodName);
            return Answer<T>(methodName);
        }

        public T Get<T>(string fieldName)
        {
            Record(fieldName);
            return Answer<T>(fieldName);
        }

        public T GetStatic<T>(string fieldName)
        {
            Record(fieldName);
            return Answer<T>(fieldName);
        }

        public void Set<T>(string fieldName, T value)
        {
            Record(fieldName);
        }

        public void SetStatic<T>(string fieldName, T value)
        {
            Record(fieldName);
        }

        public void Dispose()
        {
        }

        private void Record(string member)
        {
            EngineHost.AndroidCallList.Add(ClassName + "." + member);
        }

        private static T Answer<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(member);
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

    public static partial class EngineHost
    {
        internal static readonly List<string> AndroidCallList = new List<string>();

        /// <summary>The Java classes made and members reached, as "Class.member".</summary>
        public static IList<string> AndroidCalls
        {
            get { return AndroidCallList.ToList(); }
        }
    }
}
