// Stand-in for the Unity engine's Android bridge: no Java runs here. Each Java object made and each
// call on it is written to the console and kept; the host plays Java calling back through
// AndroidJavaProxy.Invoke. The Java side answers nothing by itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>
        /// Host's part: every Java object made, in order.
        /// </summary>
        public static readonly List<AndroidJavaObject> Created = new List<AndroidJavaObject>();

        public AndroidJavaObject(string className)
        {
            ClassName = className;
            Created.Add(this);
            Console.WriteLine("[Java] new " + className);
        }

        /// <summary>
        /// Host's part: the Java class name.
        /// </summary>
        public string ClassName { get; }

        /// <summary>
        /// Host's part: each call this object received, in order.
        /// </summary>
        public List<(string Method, object[] Args)> Calls { get; } = new List<(string Method, object[] Args)>();

        public void Call(string methodName, params object[] args)
        {
            Calls.Add((methodName, args));
            Console.WriteLine("[Java] " + ClassName + "." + methodName + "(" + string.Join(", ", args.Select(Format)) + ")");
        }

        private static string Format(object arg)
        {
            switch (arg)
            {
                case string text:
                    return "\"" + text + "\"";
                case float number:
                    return number.ToString(CultureInfo.InvariantCulture) + "f";
                case bool flag:
                    return flag ? "true" : "false";
                default:
                    return arg == null ? "null" : arg.ToString();
            }
        }
    }

    /// <summary>
    /// A C# object that stands in for a Java interface.
    /// </summary>
    public class AndroidJavaProxy
    {
        private readonly string _javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            _javaInterface = javaInterface;
        }

        /// <summary>
        /// Host's part: plays Java calling the interface, on the caller's thread. Calls this proxy's
        /// method of that name and number of arguments, private ones included, as the engine does.
        /// </summary>
        public void Invoke(string methodName, params object[] args)
        {
            var method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
                throw new MissingMethodException(_javaInterface, methodName);
            method.Invoke(this, args);
        }

        public override string ToString()
        {
            return GetType().Name + " as " + _javaInterface;
        }
    }
}
