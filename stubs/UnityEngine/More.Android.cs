// Stand-in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaRunnable): no Java VM runs
// here, so a call does nothing and answers the type's default, or a further Java object that does the same, unless a
// Java plugin stand-in (JavaPlugins) takes it.
using System;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		public string ClassName { get; private set; }

		public AndroidJavaObject(string class_name, params object[] args)
		{
			ClassName = class_name;
		}

		public void Call(string method_name, params object[] args) { JavaPlugins.call(ClassName, method_name, args); }

		public T Call<T>(string method_name, params object[] args)
		{
			object plugin_answer = JavaPlugins.call(ClassName, method_name, args);
			return plugin_answer is T ? (T)plugin_answer : answer<T>(method_name);
		}

		public void CallStatic(string method_name, params object[] args) { }

		public T CallStatic<T>(string method_name, params object[] args) { return answer<T>(method_name); }

		public T GetStatic<T>(string field_name) { return answer<T>(field_name); }

		public void Dispose() { }

		private T answer<T>(string member_name)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject(ClassName + "." + member_name);
			}
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string class_name) : base(class_name) { }
	}
}
