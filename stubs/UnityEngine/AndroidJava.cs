/*
 * Stand-in of the Unity engine's bridge to Java: AndroidJavaClass reaches the class of the same
 * full name in stubs/Android by reflection, and an unknown class throws, as on a device.
 */
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		internal Type m_Type;
		internal object m_Instance;

		internal AndroidJavaObject(object instance)
		{
			m_Instance = instance;
			m_Type = instance.GetType();
		}

		protected AndroidJavaObject() { }

		public void Call(string methodName, params object[] args) { Invoke(m_Instance, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Result<T>(Invoke(m_Instance, methodName, args)); }
		public void CallStatic(string methodName, params object[] args) { Invoke(null, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(Invoke(null, methodName, args)); }

		/// <summary>
		/// Does nothing in this stub, unlike Unity, which frees the object's Java reference.
		/// </summary>
		public void Dispose() { }

		static T Result<T>(object value)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)(value == null ? null : new AndroidJavaObject(value));
			return (T)value;
		}

		object Invoke(object target, string methodName, object[] args)
		{
			object[] values = args.Select(a => a is AndroidJavaObject ? ((AndroidJavaObject)a).m_Instance : a).ToArray();
			BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
			MethodInfo method = m_Type.GetMethods(flags).FirstOrDefault(m => m.Name == methodName && Fits(m.GetParameters(), values));
			if (method == null)
			{
				throw new AndroidJavaException(string.Format("java.lang.NoSuchMethodError: {0}.{1}", m_Type.FullName, methodName));
			}
			try
			{
				return method.Invoke(target, values);
			}
			catch (TargetInvocationException e)
			{
				throw new AndroidJavaException(e.InnerException.ToString());
			}
		}

		static bool Fits(ParameterInfo[] parameters, object[] values)
		{
			if (parameters.Length != values.Length) return false;
			for (int i = 0; i < values.Length; ++i)
			{
				if (values[i] == null ? parameters[i].ParameterType.IsValueType : !parameters[i].ParameterType.IsInstanceOfType(values[i])) return false;
			}
			return true;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			// Resolves a C# type in this stub's own assembly by full name, where Unity looks up
			// the Java class through JNI.
			m_Type = typeof(AndroidJavaClass).Assembly.GetType(className);
			if (m_Type == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		}
	}
}
