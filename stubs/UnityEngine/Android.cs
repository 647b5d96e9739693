// Stands in for the Unity engine: the Android Java bridge. There is no Java runtime: a Java class
// is served by a C# stand-in class of the same simple name in the namespace "AndroidJava" (from
// any loaded assembly); its public static/instance methods, fields and properties answer the calls.
// A class with no stand-in fails as on Android, with java.lang.ClassNotFoundException.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal readonly Type m_class;
		internal readonly object m_target;

		internal AndroidJavaObject(object target) { m_target = target; m_class = target.GetType(); }
		protected AndroidJavaObject(string className, bool isClass) { m_class = FindClass(className); }
		public AndroidJavaObject(string className, params object[] args)
		{
			m_class = FindClass(className);
			m_target = Activator.CreateInstance(m_class, Unwrap(args));
		}

		public void Call(string methodName, params object[] args) { Invoke(m_target, methodName, args); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Wrap<ReturnType>(Invoke(m_target, methodName, args)); }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Wrap<ReturnType>(Invoke(null, methodName, args)); }
		public void CallStatic(string methodName, params object[] args) { Invoke(null, methodName, args); }
		public FieldType GetStatic<FieldType>(string fieldName)
		{
			var f = m_class.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
			if (f == null) throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
			return Wrap<FieldType>(f.GetValue(null));
		}

		static Type FindClass(string className)
		{
			var simple = className.Substring(className.LastIndexOf('.') + 1);
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				var t = asm.GetType("AndroidJava." + simple, false);
				if (t != null) return t;
			}
			throw new Exception("java.lang.ClassNotFoundException: " + className);
		}

		object Invoke(object target, string name, object[] args)
		{
			var flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
			foreach (var m in m_class.GetMethods(flags))
				if (m.Name == name && m.GetParameters().Length == args.Length)
					return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, Unwrap(args), null);
			throw new Exception("java.lang.NoSuchMethodError: " + name);
		}

		static object[] Unwrap(object[] args)
		{
			var r = new object[args.Length];
			for (int i = 0; i < args.Length; i++) r[i] = args[i] is AndroidJavaObject o ? o.m_target : args[i];
			return r;
		}

		static T Wrap<T>(object value)
		{
			if (value != null && typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) && !(value is AndroidJavaObject)) return (T)(object)new AndroidJavaObject(value);
			return value == null ? default(T) : (T)value;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}

namespace AndroidJava
{
	// Stands in for the Unity engine's Java player class: the activity the game runs in.
	public static class UnityPlayer
	{
		public static readonly object currentActivity = new object();
	}
}
