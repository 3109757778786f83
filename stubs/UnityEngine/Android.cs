// Stand-in for the engine's Android Java bridge. It is reached only with the platform set to Android
// and answers as a device that grants nothing would: calls do nothing, answers are empty (false, 0,
// null), and a returned Java object is an empty object, so call chains go on. Every call is recorded
// for the tests (EngineHost.AndroidCalls, and with its arguments in EngineHost.AndroidCallDetails).
// The one path a device gives without asking, Environment.getExternalStorageDirectory().getPath(),
// is a folder "external" under the persistent data path. The expansion-file download's licence check
// always refuses.
using System;
using System.Collections.Generic;
using System.IO;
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
            Record(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            if (typeof(T) == typeof(string) && ClassName == "getExternalStorageDirectory" && methodName == "getPath")
            {
                return (T)(object)Directory.CreateDirectory(Path.Combine(EngineHost.PersistentDataPath, "external")).FullName;
            }

            return Answer<T>(methodName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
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

        private void Record(string member, params object[] args)
        {
            EngineHost.AndroidCallList.Add(ClassName + "." + member);
            var shown = (args ?? new object[] { null }).Select(a => a is AndroidJavaObject ? ((AndroidJavaObject)a).ClassName : a == null ? "null" : Convert.ToString(a));
            EngineHost.AndroidCallDetailList.Add(ClassName + "." + member + "(" + string.Join(", ", shown) + ")");
        }

        private static T Answer<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(member);
            }

            // The expansion-file downloader answers that its licence check must run (1); the
            // licence server always refuses, so the download never starts nor finishes.
            if (member == "StartOBBDownloaderService" && typeof(T) == typeof(int))
            {
                return (T)(object)1;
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
        internal static readonly List<string> AndroidCallDetailList = new List<string>();

        /// <summary>The Java classes made and members reached, as "Class.member".</summary>
        public static IList<string> AndroidCalls
        {
            get { return AndroidCallList.ToList(); }
        }

        /// <summary>The same calls with their arguments, as "Class.member(arg, arg)"; a Java object shows as its class.</summary>
        public static IList<string> AndroidCallDetails
        {
            get { return AndroidCallDetailList.ToList(); }
        }
    }
}
