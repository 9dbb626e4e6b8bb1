// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass): a Java class is the Stubs type of the same full name.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal readonly object m_Target;
		internal readonly Type m_Type;

		internal AndroidJavaObject(object target, Type type)
		{
			m_Target = target;
			m_Type = type;
		}

		// A Java method call: the stand-in's public method of that name.
		public void Call(string methodName, params object[] args)
		{
			MethodInfo method = m_Type.GetMethod(methodName);
			if (method == null)
				throw new Exception("java.lang.NoSuchMethodError: " + m_Type.FullName + "." + methodName);
			method.Invoke(m_Target, args);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			FieldInfo field = m_Type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
			if (field == null)
				throw new Exception("java.lang.NoSuchFieldError: " + m_Type.FullName + "." + fieldName);
			object value = field.GetValue(null);
			if (typeof(FieldType) == typeof(AndroidJavaObject))
				return (FieldType)(object)new AndroidJavaObject(value, value.GetType());
			return (FieldType)value;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(null, FindClass(className)) { }

		static Type FindClass(string className)
		{
			Type type = typeof(AndroidJavaClass).Assembly.GetType(className);
			if (type == null)
				throw new Exception("java.lang.ClassNotFoundException: " + className);
			return type;
		}
	}
}
