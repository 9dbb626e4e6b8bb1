// Stand-in for the Unity engine: Object.Instantiate's copy of a GameObject tree, its components' fields copied as Unity serializes them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		// Unity's serialization depth limit for nested plain classes.
		const int MaxDepth = 7;

		static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original)
		{
			if ((object)original == null || original.m_Destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");

			GameObject source = original as GameObject;
			if ((object)source == null && original is Component)
				source = ((Component)original).m_GameObject;
			if ((object)source == null)
			{
				Object copy = original.CloneShallow();
				copy.m_Name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject clone = CloneTree(source, null, map, sources);
			foreach (Component c in sources)
				CopyFields(c, (Component)map[c], map);

			clone.m_Name = source.m_Name + "(Clone)";
			Transform st = source.m_Transform;
			Transform ct = clone.m_Transform;
			// The clone is a root object that keeps the original's place in the world.
			ct.m_LocalPosition = st.position;
			ct.m_LocalRotation = st.rotation;

			EngineCore.ReconcileTree(clone);
			return (Object)map[original];
		}

		// New objects and component instances for the whole tree (no messages yet), with the same names, flags, transforms and order.
		static GameObject CloneTree(GameObject src, Transform parentClone, Dictionary<object, object> map, List<Component> sources)
		{
			GameObject dst = new GameObject(src.m_Name);
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.tag = src.tag;
			map[src] = dst;

			Transform st = src.m_Transform;
			Transform dt = dst.m_Transform;
			RectTransform srt = st as RectTransform;
			if ((object)srt != null)
			{
				RectTransform drt = dst.PromoteToRectTransform();
				drt.m_AnchorMin = srt.m_AnchorMin;
				drt.m_AnchorMax = srt.m_AnchorMax;
				drt.m_Pivot = srt.m_Pivot;
				drt.m_SizeDelta = srt.m_SizeDelta;
				dt = drt;
			}
			dt.m_LocalPosition = st.m_LocalPosition;
			dt.m_LocalRotation = st.m_LocalRotation;
			dt.m_LocalScale = st.m_LocalScale;
			map[st] = dt;
			if ((object)parentClone != null)
			{
				dt.m_Parent = parentClone;
				parentClone.m_Children.Add(dt);
			}

			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component copy;
				try
				{
					copy = (Component)Activator.CreateInstance(c.GetType(), true);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException ?? e);
					continue;
				}
				if (c is Behaviour)
					((Behaviour)copy).m_Enabled = ((Behaviour)c).m_Enabled;
				dst.AttachComponent(copy);
				map[c] = copy;
				sources.Add(c);
			}

			foreach (Transform child in st.m_Children)
				if (!child.m_Destroyed)
					CloneTree(child.m_GameObject, dt, map, sources);
			return dst;
		}

		// Fields declared below MonoBehaviour/Behaviour/Component: the game's as Unity serializes them, the engine stand-ins' all.
		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in FieldsOf(src.GetType()))
			{
				bool ok;
				object value = CloneValue(f.GetValue(src), f.FieldType, map, 0, f.DeclaringType.Assembly != s_EngineAssembly, out ok);
				if (ok) f.SetValue(dst, value);
			}
		}

		// The fields that are copied, of a component or a plain class or struct: the engine's all, the game's serialized ones.
		static FieldInfo[] FieldsOf(Type type)
		{
			FieldInfo[] fields;
			if (s_Fields.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == s_EngineAssembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (engine || IsSerialized(f))
						list.Add(f);
				}
			}
			fields = list.ToArray();
			s_Fields[type] = fields;
			return fields;
		}

		// Unity's rule: public or [SerializeField], not static, readonly or [NonSerialized], of a type it serializes.
		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
			if (!f.IsPublic && !HasAttribute(f, "SerializeField")) return false;
			return IsSerializableType(f.FieldType, true);
		}

		static bool HasAttribute(FieldInfo f, string name)
		{
			foreach (object a in f.GetCustomAttributes(true))
			{
				string n = a.GetType().Name;
				if (n == name || n == name + "Attribute") return true;
			}
			return false;
		}

		static bool IsSerializableType(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract && !typeof(Object).IsAssignableFrom(t) || t.IsInterface) return false;
			if (t.IsArray)
				return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
			if (typeof(Object).IsAssignableFrom(t) || t.Assembly == s_EngineAssembly) return true;
			if (t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System")))
				return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		// A copy of a field's value: objects of the cloned tree point at their clones, others stay; plain data is copied deep.
		// ok is false for what is not copied (the clone keeps its own initial value). fillNull: a game field, null filled as Unity does.
		static object CloneValue(object value, Type declared, Dictionary<object, object> map, int depth, bool fillNull, out bool ok)
		{
			ok = true;
			if (value == null)
				return fillNull && depth <= MaxDepth ? DefaultFor(declared, depth) : null;
			Object o = value as Object;
			if ((object)o != null)
			{
				object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			// The copy keeps the value's runtime type, unlike Unity, whose serializer rebuilds a
			// plain class field without SerializeReference as the field's declared type, so in
			// Unity a subclass instance held in a base-class field comes back as the base class
			// with only the base class's fields.
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string) return value;
			if (t.IsValueType && t.Assembly == s_EngineAssembly) return value;
			if (depth > MaxDepth || value is Delegate)
			{
				ok = false;
				return null;
			}
			if (t.IsArray)
			{
				Type element = t.GetElementType();
				if (t.GetArrayRank() != 1 || !IsCopyable(element))
				{
					ok = false;
					return null;
				}
				Array src = (Array)value;
				Array dst = Array.CreateInstance(element, src.Length);
				for (int i = 0; i < src.Length; i++)
				{
					bool itemOk;
					dst.SetValue(CloneValue(src.GetValue(i), element, map, depth + 1, fillNull, out itemOk), i);
				}
				return dst;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = t.GetGenericArguments()[0];
				if (!IsCopyable(element))
				{
					ok = false;
					return null;
				}
				IList src = (IList)value;
				IList dst = (IList)Activator.CreateInstance(t);
				foreach (object item in src)
				{
					bool itemOk;
					dst.Add(CloneValue(item, element, map, depth + 1, fillNull, out itemOk));
				}
				return dst;
			}
			if (t.Assembly != s_EngineAssembly && !IsSerializableType(t, false))
			{
				ok = false;
				return null;
			}
			object copy = NewInstance(t);
			CopyFieldsOf(value, copy, map, depth + 1);
			return copy;
		}

		// Unity's deserialization gives a serialized string, array, list or plain class a value even when it was null.
		static object DefaultFor(Type declared, int depth)
		{
			if (declared == typeof(string)) return "";
			if (typeof(Object).IsAssignableFrom(declared)) return null;
			if (declared.IsArray) return Array.CreateInstance(declared.GetElementType(), 0);
			if (declared.IsGenericType && declared.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(declared);
			if (declared.Assembly == s_EngineAssembly)
				return declared.IsClass && !declared.IsAbstract ? NewInstance(declared) : null;
			if (declared.IsClass && IsSerializableType(declared, false) && depth < MaxDepth)
			{
				object copy = NewInstance(declared);
				foreach (FieldInfo f in FieldsOf(declared))
				{
					if (f.GetValue(copy) != null) continue;
					object v = f.DeclaringType.Assembly == s_EngineAssembly ? null : DefaultFor(f.FieldType, depth + 1);
					if (v != null) f.SetValue(copy, v);
				}
				return copy;
			}
			return null;
		}

		static bool IsCopyable(Type element)
		{
			return !typeof(Delegate).IsAssignableFrom(element) && (element.Assembly == s_EngineAssembly || IsSerializableType(element, false));
		}

		static object NewInstance(Type t)
		{
			if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		static void CopyFieldsOf(object src, object dst, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in FieldsOf(src.GetType()))
			{
				bool ok;
				object value = CloneValue(f.GetValue(src), f.FieldType, map, depth, f.DeclaringType.Assembly != s_EngineAssembly, out ok);
				if (ok) f.SetValue(dst, value);
			}
		}
	}
}
