using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The builder of the views: a prefab root with its script, and under it the children its code needs, named as the code
// finds them: its serialized UI fields (by reflection) and the names it looks up by string (the table in Views.Names).
// Children are zero-sized, so no view covers the screen for the game's UI raycasts (only the canvas roots are screen-sized,
// and they draw nothing).
static class ViewsBuild
{
	static readonly Assembly Game = typeof(twUIManager).Assembly;

	// A prefab root named after T, sized like the screen, with T (and what T requires) and its children.
	public static T Root<T>(Vector2 size) where T : Component
	{
		GameObject go = EngineHost.Prefab(typeof(T).Name);
		go.AddComponent<RectTransform>().sizeDelta = size;
		return (T)Add(go, typeof(T));
	}

	// A game script's serialized UI fields, then the table's names and custom values for its type and bases.
	static void FillScript(Component c)
	{
		FillFields(c, () => c.transform);
		for (Type t = c.GetType(); t != null && t.Assembly == Game; t = t.BaseType)
		{
			string names;
			if (Views.Names.TryGetValue(t, out names))
				foreach (string entry in names.Split(new[] { ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries))
					Entry(c.transform, entry);
			Action<Component> custom;
			if (Views.Custom.TryGetValue(t, out custom))
				custom(c);
		}
	}

	// "kinds:path": kinds B (Button with Image), T (Text), I (Image) or a type name, joined by '+'; path "a/b/c" under root
	// ("." is root itself). Without kinds the entry is a plain object.
	static void Entry(Transform root, string entry)
	{
		int colon = entry.IndexOf(':');
		string path = colon < 0 ? entry : entry.Substring(colon + 1);
		GameObject go = path == "." ? root.gameObject : Node(root, path).gameObject;
		if (colon < 0) return;
		foreach (string kind in entry.Substring(0, colon).Split('+'))
		{
			if (kind == "B") { Add(go, typeof(Image)); Add(go, typeof(Button)); }
			else if (kind == "T") Add(go, typeof(Text));
			else if (kind == "I") Add(go, typeof(Image));
			else Add(go, TypeOf(kind));
		}
	}

	public static Type TypeOf(string name)
	{
		return Game.GetType(name) ?? Game.GetType("GameDefine." + name) ?? typeof(Component).Assembly.GetType("UnityEngine." + name)
			?? typeof(Component).Assembly.GetType("UnityEngine.UI." + name) ?? throw new ArgumentException("no type " + name);
	}

	// The child at path under parent (a prefab's object), made (zero-sized, with a RectTransform) where missing.
	public static Transform Node(Transform parent, string path)
	{
		foreach (string part in path.Split('/'))
		{
			Transform next = parent.Find(part);
			if (next == null)
			{
				GameObject go = EngineHost.Prefab(part);
				go.AddComponent<RectTransform>().sizeDelta = Vector2.zero;
				go.transform.SetParent(parent, false);
				next = go.transform;
			}
			parent = next;
		}
		return parent;
	}

	// The component t of go, added (and, for a game script, filled) where missing.
	public static Component Add(GameObject go, Type t)
	{
		Component c = go.GetComponent(t);
		if (c != null) return c;
		c = go.AddComponent(t);
		if (t.Assembly == Game) FillScript(c);
		return c;
	}

	// A separate prefab asset (a template the code instantiates) with component t and its children.
	public static Component Prefab(Type t, string name)
	{
		GameObject go = EngineHost.Prefab(name);
		go.AddComponent<RectTransform>().sizeDelta = Vector2.zero;
		return t == typeof(GameObject) ? go.transform : Add(go, t);
	}

	// ---- serialized fields ----

	static bool Serialized(FieldInfo f)
	{
		if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
		bool hidden = false, serializeField = false;
		foreach (object a in f.GetCustomAttributes(true))
		{
			string n = a.GetType().Name;
			hidden |= n.StartsWith("HideInInspector");
			serializeField |= n.StartsWith("SerializeField");
		}
		return !hidden && (f.IsPublic || serializeField);
	}

	// Sets the serialized fields of target (a game script or a plain serialized class of it) that the views make:
	// objects, UI components and the UI scripts as children of the parent, templates as prefabs, sprites as placeholders.
	// The bases twUICanvasBase and twUIWidgtsBase hold no such field (their raycaster is found in Awake).
	static void FillFields(object target, Func<Transform> parent)
	{
		for (Type t = target.GetType(); t != null && t.Assembly == Game && t != typeof(twUICanvasBase) && t != typeof(twUIWidgtsBase); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!Serialized(f) || Views.Skip.Contains(f.Name)) continue;
				object old = f.GetValue(target);
				if (old is UnityEngine.Object && (UnityEngine.Object)old != null) continue;
				object v = Make(f.FieldType, f.Name, parent, old);
				if (v != null) f.SetValue(target, v);
			}
		}
	}

	static object Make(Type ft, string name, Func<Transform> parent, object old)
	{
		if (ft == typeof(Sprite)) return Resources.Load<Sprite>(name);
		Type elem = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
		if (elem != null)
		{
			int n;
			if (!Views.Counts.TryGetValue(name, out n) || !Makes(elem)) return null;
			IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elem));
			for (int i = 0; i < n; i++)
				list.Add(MakeOne(elem, Views.Held.Contains(name) ? name + "_" + i + "/" + name : name + "_" + i, parent, null));
			if (!ft.IsArray) return list;
			Array a = Array.CreateInstance(elem, n);
			list.CopyTo(a, 0);
			return a;
		}
		return Makes(ft) ? MakeOne(ft, name, parent, old) : null;
	}

	// The types the views make: objects, transforms, the UI components, animators and particles, the game's UI scripts,
	// and the game's plain serialized classes (filled in turn).
	static bool Makes(Type t)
	{
		if (t == typeof(GameObject) || t == typeof(Transform) || t == typeof(RectTransform)) return true;
		if (typeof(Graphic).IsAssignableFrom(t) || typeof(Selectable).IsAssignableFrom(t) || t == typeof(Canvas) || t == typeof(Animator) || t == typeof(ParticleSystem)) return true;
		if (t.Assembly != Game || t.IsAbstract && !typeof(Component).IsAssignableFrom(t)) return false;
		if (typeof(Component).IsAssignableFrom(t))
			return t.Name.StartsWith("twUI") || t == typeof(TutoInstruction) || t == typeof(twSlotItem) || t == typeof(twSlotSkill) || t == typeof(twToutorialIngameManager) || t == typeof(DailyTasksItem) || t == typeof(DailyTasksDefaultItem);
		return t.IsClass && t.IsSerializable && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
	}

	static object MakeOne(Type t, string name, Func<Transform> parent, object old)
	{
		if (!typeof(UnityEngine.Object).IsAssignableFrom(t))
		{
			// a plain serialized class: its UI fields go under a holder named after it, made only when one is needed
			object obj = old ?? Activator.CreateInstance(t, true);	// (Makes: it has a parameterless constructor)
			Transform holder = null;
			FillFields(obj, () => holder ?? (holder = Node(parent(), name)));
			return obj;
		}
		Type asset;
		if (Views.Prefabs.TryGetValue(name, out asset))
		{
			Component c = Prefab(asset ?? t, name);
			return t == typeof(GameObject) ? (object)c.gameObject : c;
		}
		string under;
		GameObject go = Node(parent(), Views.Parents.TryGetValue(name, out under) ? under + "/" + name : name).gameObject;
		if (t == typeof(GameObject)) return go;
		if (t == typeof(Transform) || t == typeof(RectTransform)) return go.transform;
		if (t == typeof(Button)) Add(go, typeof(Image));
		return Add(go, t);
	}
}
