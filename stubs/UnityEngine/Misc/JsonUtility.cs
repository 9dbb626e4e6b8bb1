// Stand-in for the Unity engine: JsonUtility, Unity's field rules (public or [SerializeField] fields of [Serializable] types, lists and arrays) over System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static string ToJson(object obj)
		{
			if (obj == null) return "";
			using (var stream = new MemoryStream())
			{
				using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
					WriteObject(writer, obj);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		public static T FromJson<T>(string json)
		{
			if (string.IsNullOrEmpty(json)) return default(T);
			using (JsonDocument doc = JsonDocument.Parse(json))
				return (T)ReadObject(doc.RootElement, typeof(T));
		}

		// The fields Unity serializes, base class fields first.
		static List<FieldInfo> Fields(Type type)
		{
			var chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
			var fields = new List<FieldInfo>();
			foreach (Type t in chain)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (!IsSerializable(f.FieldType)) continue;
					fields.Add(f);
				}
			}
			return fields;
		}

		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t == typeof(string) || t.IsEnum) return true;
			if ((t.IsArray && t.GetArrayRank() == 1) || IsList(t))
			{
				Type e = ElementType(t);
				return !e.IsArray && !IsList(e) && IsSerializable(e);
			}
			if (typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsArray) return false;
			if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
			return t.IsSerializable || (t.IsValueType && t.Namespace == "UnityEngine");
		}

		static void WriteObject(Utf8JsonWriter writer, object obj)
		{
			if (obj is ISerializationCallbackReceiver receiver) receiver.OnBeforeSerialize();
			writer.WriteStartObject();
			foreach (FieldInfo f in Fields(obj.GetType()))
			{
				writer.WritePropertyName(f.Name);
				WriteValue(writer, f.FieldType, f.GetValue(obj));
			}
			writer.WriteEndObject();
		}

		/// <summary>
		/// A null class-typed field is written as a freshly constructed default instance, as Unity
		/// does. Unity stops such nesting of serializable classes at depth 10, but this stub has no
		/// depth limit, so a class holding a null field of its own type keeps constructing and
		/// writing new instances.
		/// </summary>
		static void WriteValue(Utf8JsonWriter writer, Type type, object value)
		{
			if (type == typeof(string)) writer.WriteStringValue((string)value ?? "");
			else if (type == typeof(bool)) writer.WriteBooleanValue((bool)value);
			else if (type == typeof(char)) writer.WriteNumberValue((char)value);
			else if (type.IsEnum) writer.WriteNumberValue(Convert.ToInt64(value));
			else if (type == typeof(float)) writer.WriteRawValue(((float)value).ToString("R", CultureInfo.InvariantCulture));
			else if (type == typeof(double)) writer.WriteRawValue(((double)value).ToString("R", CultureInfo.InvariantCulture));
			else if (type == typeof(ulong)) writer.WriteNumberValue((ulong)value);
			else if (type.IsPrimitive) writer.WriteNumberValue(Convert.ToInt64(value));
			else if (type.IsArray || IsList(type))
			{
				Type e = ElementType(type);
				writer.WriteStartArray();
				if (value != null)
					foreach (object item in (IEnumerable)value) WriteValue(writer, e, item);
				writer.WriteEndArray();
			}
			else WriteObject(writer, value ?? Construct(type));
		}

		static object Construct(Type type)
		{
			if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(type, true);
			return RuntimeHelpers.GetUninitializedObject(type);
		}

		static object ReadObject(JsonElement element, Type type)
		{
			object obj = Construct(type);
			if (element.ValueKind == JsonValueKind.Object)
			{
				foreach (FieldInfo f in Fields(type))
					if (element.TryGetProperty(f.Name, out JsonElement v) && v.ValueKind != JsonValueKind.Null)
						f.SetValue(obj, ReadValue(v, f.FieldType));
			}
			if (obj is ISerializationCallbackReceiver receiver) receiver.OnAfterDeserialize();
			return obj;
		}

		static object ReadValue(JsonElement v, Type type)
		{
			if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (type == typeof(bool)) return v.ValueKind == JsonValueKind.True;
			if (type.IsEnum) return Enum.ToObject(type, v.GetInt64());
			if (type == typeof(float)) return (float)v.GetDouble();
			if (type == typeof(double)) return v.GetDouble();
			if (type == typeof(ulong)) return v.GetUInt64();
			if (type.IsPrimitive) return Convert.ChangeType(v.GetInt64(), type, CultureInfo.InvariantCulture);
			if (type.IsArray || IsList(type))
			{
				Type e = ElementType(type);
				var items = new List<object>();
				if (v.ValueKind == JsonValueKind.Array)
					foreach (JsonElement item in v.EnumerateArray()) items.Add(ReadValue(item, e));
				if (type.IsArray)
				{
					Array array = Array.CreateInstance(e, items.Count);
					for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
					return array;
				}
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in items) list.Add(item);
				return list;
			}
			return ReadObject(v, type);
		}
	}
}
