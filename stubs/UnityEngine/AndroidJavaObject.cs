// Stand-in for the Unity engine (UnityEngine.AndroidJavaObject): a Java object of the device. A
// call goes by reflection to the public method of the C# class standing in for the Java class
// (stubs/Android), found by the Java method name and the arguments; CallStatic and GetStatic reach
// its static members. Java objects returned as AndroidJavaObject are wrapped, and unwrapped when
// passed back.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		private readonly Type m_class;

		// Null for a class.
		private readonly object m_object;

		internal AndroidJavaObject(Type javaClass, object javaObject)
		{
			m_class = javaClass;
			m_object = javaObject;
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, false, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Return<T>(Invoke(methodName, false, args));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Invoke(methodName, true, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Return<T>(Invoke(methodName, true, args));
		}

		// A static field or property of the class.
		public T GetStatic<T>(string fieldName)
		{
			FieldInfo field = m_class.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
			if (field != null)
			{
				return Return<T>(field.GetValue(null));
			}
			PropertyInfo property = m_class.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static);
			if (property == null)
			{
				throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
			}
			return Return<T>(property.GetValue(null));
		}

		private object Invoke(string methodName, bool isStatic, object[] args)
		{
			if (!isStatic && m_object == null)
			{
				throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName + " is not static");
			}
			for (int i = 0; i < args.Length; i++)
			{
				AndroidJavaObject javaObject = args[i] as AndroidJavaObject;
				if (javaObject != null)
				{
					args[i] = javaObject.m_object;
				}
			}
			BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			MethodInfo method = Array.Find(m_class.GetMethods(flags), m => m.Name == methodName && Fits(m.GetParameters(), args));
			if (method == null)
			{
				throw new AndroidJavaException("java.lang.NoSuchMethodError: " + m_class.Name + "." + methodName + " with " + args.Length + " arguments");
			}
			try
			{
				return method.Invoke(isStatic ? null : m_object, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		// Same count, and each argument of the parameter's type (null for a reference).
		private static bool Fits(ParameterInfo[] parameters, object[] args)
		{
			if (parameters.Length != args.Length)
			{
				return false;
			}
			for (int i = 0; i < args.Length; i++)
			{
				Type type = parameters[i].ParameterType;
				if (args[i] == null ? type.IsValueType : !type.IsInstanceOfType(args[i]))
				{
					return false;
				}
			}
			return true;
		}

		private static T Return<T>(object value)
		{
			if (value == null)
			{
				return default(T);
			}
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject(value.GetType(), value);
			}
			return (T)value;
		}
	}
}
