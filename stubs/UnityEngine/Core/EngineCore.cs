// Stand-in for the Unity engine: the player loop inside (object registry, script messages, activation, destroy, coroutines, Invoke, scene loading, frames).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class EngineCore
	{
		sealed class SceneEntry
		{
			public string Name;
			public Action Build;
		}

		sealed class LoadRequest
		{
			public int Index;
			public AsyncOperation Operation;
		}

		sealed class InvokeCall
		{
			public MonoBehaviour Target;
			public string Method;
			public double Time;
		}

		sealed class DelayedDestroy
		{
			public Object Target;
			public double Time;
		}

		const double Epsilon = 1e-5;

		static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
		static readonly List<DelayedDestroy> s_Destroys = new List<DelayedDestroy>();
		static readonly List<LoadRequest> s_Loads = new List<LoadRequest>();
		static readonly List<SceneEntry> s_Scenes = new List<SceneEntry>();
		static readonly List<Action> s_Messages = new List<Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static int s_LoadedScene = -1;
		static int s_Defer;
		static bool s_InFrame;
		static bool s_Loading;
		static bool s_QuitSent;

		// ---- registry ----

		internal static void Register(GameObject go) { s_GameObjects.Add(go); }
		internal static void Register(MonoBehaviour mb) { s_Behaviours.Add(mb); }

		internal static List<GameObject> AllGameObjects() { return s_GameObjects; }

		// Live GameObjects of the loaded scenes (prefab assets left out), in creation order.
		internal static IEnumerable<GameObject> LiveGameObjects()
		{
			for (int i = 0; i < s_GameObjects.Count; i++)
			{
				GameObject go = s_GameObjects[i];
				if (!go.m_Destroyed && go.RootMembership != GameObject.Membership.Asset)
					yield return go;
			}
		}

		// ---- messages ----

		// The method Unity would call for a message: any access level, most derived first, with argCount parameters.
		static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			(Type, string, int) key = (type, name, argCount);
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount)
					{
						found = m;
						break;
					}
				}
			}
			s_Methods[key] = found;
			return found;
		}

		static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		internal static object Send(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			return m == null ? null : Call(mb, m, null);
		}

		internal static void Send(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 1);
			if (m != null)
				Call(mb, m, new object[] { arg });
		}

		// SendMessage: a one-parameter method that takes the value, else a parameterless one. False when there is none.
		internal static bool SendWithArgument(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 1);
			if (m != null)
			{
				Type p = m.GetParameters()[0].ParameterType;
				if (value == null ? !p.IsValueType : p.IsInstanceOfType(value))
				{
					Call(mb, m, new object[] { value });
					return true;
				}
			}
			m = FindMethod(mb.GetType(), name, 0);
			if (m == null) return false;
			Call(mb, m, null);
			return true;
		}

		static void SendToAll(string name, object arg, bool withArg)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) continue;
				if (withArg) Send(mb, name, arg);
				else Send(mb, name);
			}
		}

		// ---- activation: messages follow the flags (Awake once when first active, OnEnable/OnDisable as enabled && active changes) ----

		internal static void Reconcile(Component c)
		{
			if (s_Defer > 0) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb == null) return;
			GameObject go = mb.m_GameObject;
			bool active = !mb.m_Destroyed && !go.m_Dying && go.activeInHierarchy;
			if (active && !mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Send(mb, "Awake");
				active = !mb.m_Destroyed && !go.m_Dying && go.activeInHierarchy;
			}
			bool enable = active && mb.m_Enabled;
			if (enable && !mb.m_EnableSent)
			{
				mb.m_EnableSent = true;
				Send(mb, "OnEnable");
			}
			else if (!enable && mb.m_EnableSent)
			{
				mb.m_EnableSent = false;
				Send(mb, "OnDisable");
			}
			if (!active)
				StopCoroutines(mb, null, null);
		}

		internal static void ReconcileTree(GameObject go)
		{
			if (s_Defer > 0 || go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray())
				Reconcile(c);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				ReconcileTree(child.m_GameObject);
		}

		static void ReconcileScene()
		{
			for (int i = 0; i < s_GameObjects.Count; i++)
			{
				GameObject go = s_GameObjects[i];
				if (!go.m_Destroyed && (object)go.m_Transform.m_Parent == null && go.m_Membership != GameObject.Membership.Asset)
					ReconcileTree(go);
			}
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			DelayedDestroy d = new DelayedDestroy();
			d.Target = obj;
			d.Time = Time.s_Time + Math.Max(0f, t);
			s_Destroys.Add(d);
		}

		static void RunDestroys()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (DelayedDestroy d in s_Destroys.ToArray())
				{
					if (d.Time > Time.s_Time + Epsilon) continue;
					s_Destroys.Remove(d);
					DestroyNow(d.Target);
					any = true;
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			if (obj is GameObject)
				DestroyGameObject((GameObject)obj);
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component)
				DestroyComponent((Component)obj);
			else
				obj.m_Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				if (mb.m_EnableSent)
				{
					mb.m_EnableSent = false;
					Send(mb, "OnDisable");
				}
				StopCoroutines(mb, null, null);
				if (mb.m_Awoken)
					Send(mb, "OnDestroy");
			}
			c.m_Destroyed = true;
			c.m_GameObject.m_Components.Remove(c);
		}

		static void CollectTree(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.m_Transform.m_Children)
				CollectTree(child.m_GameObject, tree);
		}

		// OnDisable to all that were enabled, then OnDestroy to all that woke, then the whole tree is gone.
		static void DestroyGameObject(GameObject go)
		{
			if (go.m_Dying) return;
			List<GameObject> tree = new List<GameObject>();
			CollectTree(go, tree);
			foreach (GameObject g in tree) g.m_Dying = true;
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb != null && mb.m_EnableSent)
					{
						mb.m_EnableSent = false;
						Send(mb, "OnDisable");
					}
				}
			}
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb == null) continue;
					StopCoroutines(mb, null, null);
					if (mb.m_Awoken)
						Send(mb, "OnDestroy");
				}
			}
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.m_Components)
					c.m_Destroyed = true;
				g.m_Destroyed = true;
			}
			Transform parent = go.m_Transform.m_Parent;
			if ((object)parent != null)
				parent.m_Children.Remove(go.m_Transform);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		// Runs the coroutine to its next wait; a yielded IEnumerator runs nested, and a finished one hands back to its parent at once.
		static void Advance(Coroutine co)
		{
			while (!co.m_Done)
			{
				if (co.m_Stack.Count == 0)
				{
					co.m_Done = true;
					ResumeWaitersOf(co);
					return;
				}
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.m_Done = true;
					co.m_Stack.Clear();
					return;
				}
				if (co.m_Done) return;
				if (!more)
				{
					co.m_Stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					co.m_Stack.Push((IEnumerator)current);
					continue;
				}
				Coroutine inner = current as Coroutine;
				if (inner != null && inner.m_Done) continue;
				co.m_Wait = current;
				co.m_YieldFrame = Time.s_FrameCount;
				WaitForSeconds wait = current as WaitForSeconds;
				if (wait != null)
					co.m_ResumeTime = Time.time + wait.m_Seconds;
				return;
			}
		}

		static void ResumeWaitersOf(Coroutine finished)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (!co.m_Done && ReferenceEquals(co.m_Wait, finished))
				{
					co.m_Wait = null;
					Advance(co);
				}
			}
		}

		static bool IsReady(Coroutine co)
		{
			object w = co.m_Wait;
			if (w is WaitForEndOfFrame) return false;
			if (w is Coroutine) return ((Coroutine)w).m_Done;
			if (w is AsyncOperation) return ((AsyncOperation)w).m_IsDone;
			if (Time.s_FrameCount <= co.m_YieldFrame) return false;
			if (w is WaitForSeconds) return Time.s_Time + Epsilon >= co.m_ResumeTime;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				bool ready = endOfFrame ? co.m_Wait is WaitForEndOfFrame : IsReady(co);
				if (!ready) continue;
				co.m_Wait = null;
				Advance(co);
			}
		}

		// All of the owner's, or those started by that method name, or the one handle.
		internal static void StopCoroutines(MonoBehaviour owner, string name, Coroutine handle)
		{
			foreach (Coroutine co in s_Coroutines)
			{
				if (co.m_Done || !ReferenceEquals(co.m_Owner, owner)) continue;
				if (name != null && co.m_Name != name) continue;
				if (handle != null && !ReferenceEquals(co, handle)) continue;
				co.m_Done = true;
				co.m_Stack.Clear();
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour target, string method, float delay)
		{
			if (FindMethod(target.GetType(), method, 0) == null)
			{
				Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
				return;
			}
			InvokeCall call = new InvokeCall();
			call.Target = target;
			call.Method = method;
			call.Time = Time.time + Math.Max(0f, delay);
			s_Invokes.Add(call);
		}

		static void RunInvokes()
		{
			foreach (InvokeCall call in s_Invokes.ToArray())
			{
				if (call.Target.m_Destroyed)
				{
					s_Invokes.Remove(call);
					continue;
				}
				if (call.Time > Time.s_Time + Epsilon) continue;
				s_Invokes.Remove(call);
				Send(call.Target, call.Method);
			}
		}

		// ---- scenes ----

		internal static void AddScene(string name, Action build)
		{
			SceneEntry e = new SceneEntry();
			e.Name = name;
			e.Build = build;
			s_Scenes.Add(e);
		}

		internal static string SceneName(int index)
		{
			return index >= 0 && index < s_Scenes.Count ? s_Scenes[index].Name : "";
		}

		internal static void RequestLoad(string name, AsyncOperation op)
		{
			int index = s_Scenes.FindIndex(e => e.Name == name);
			if (index < 0)
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				if (op != null)
				{
					op.m_IsDone = true;
					op.m_Progress = 1f;
				}
				return;
			}
			RequestLoad(index, op);
		}

		// Loads at the end of the current frame, or at once outside a frame.
		internal static void RequestLoad(int index, AsyncOperation op)
		{
			if (index < 0 || index >= s_Scenes.Count)
			{
				Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!s_InFrame && !s_Loading && op == null && s_Loads.Count == 0)
			{
				LoadNow(index, true);
				return;
			}
			LoadRequest r = new LoadRequest();
			r.Index = index;
			r.Operation = op;
			if (op != null)
			{
				op.m_SceneIndex = index;
				// Progress jumps straight to 0.9, and the load ends at the end of this frame once
				// activation is allowed, unlike Unity, where progress climbs over the frames the
				// load takes.
				op.m_Progress = 0.9f;
			}
			s_Loads.Add(r);
		}

		static void RunLoads()
		{
			while (s_Loads.Count > 0)
			{
				LoadRequest r = s_Loads[0];
				if (r.Operation != null && !r.Operation.allowSceneActivation) return;
				s_Loads.RemoveAt(0);
				LoadNow(r.Index, true);
				if (r.Operation != null)
				{
					r.Operation.m_Progress = 1f;
					r.Operation.m_IsDone = true;
				}
			}
		}

		// Unloads the scene's objects (those kept by DontDestroyOnLoad stay), builds the new one, wakes it, then OnLevelWasLoaded.
		static void LoadNow(int index, bool sendLevelWasLoaded)
		{
			bool wasLoading = s_Loading;
			s_Loading = true;
			try
			{
				Load(index, sendLevelWasLoaded);
			}
			finally
			{
				s_Loading = wasLoading;
			}
		}

		static void Load(int index, bool sendLevelWasLoaded)
		{
			foreach (GameObject go in s_GameObjects.ToArray())
			{
				if (!go.m_Destroyed && (object)go.m_Transform.m_Parent == null && go.m_Membership == GameObject.Membership.Scene)
					DestroyNow(go);
			}
			s_LoadedScene = index;
			s_Defer++;
			try
			{
				s_Scenes[index].Build?.Invoke();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				s_Defer--;
			}
			ReconcileScene();
			if (sendLevelWasLoaded)
				SendToAll("OnLevelWasLoaded", index, true);
		}

		// ---- messages from the native side, delivered at the start of the next frame ----

		internal static void Post(Action message) { s_Messages.Add(message); }

		static void RunMessages()
		{
			Action[] messages = s_Messages.ToArray();
			s_Messages.Clear();
			foreach (Action message in messages)
				message();
		}

		// ---- frames ----

		static void RunStarts()
		{
			for (int i = 0; i < s_Behaviours.Count; i++)
			{
				MonoBehaviour mb = s_Behaviours[i];
				if (mb.m_Destroyed || mb.m_Started || !mb.m_EnableSent) continue;
				mb.m_Started = true;
				IEnumerator routine = Send(mb, "Start") as IEnumerator;
				if (routine != null)
					mb.StartCoroutine(routine);
			}
		}

		static void CallAll(string name)
		{
			int count = s_Behaviours.Count;
			for (int i = 0; i < count; i++)
			{
				MonoBehaviour mb = s_Behaviours[i];
				if (!mb.m_Destroyed && mb.m_Started && mb.m_EnableSent)
					Send(mb, name);
			}
		}

		internal static void Step()
		{
			if (s_InFrame)
			{
				Debug.LogError("EngineHost.Step called inside a frame");
				return;
			}
			s_InFrame = true;
			try
			{
				if (s_LoadedScene < 0 && s_Scenes.Count > 0 && s_Loads.Count == 0)
					LoadNow(0, false);
				Time.s_FrameCount++;
				// Each frame moves the clock by the host's fixed EngineHost.FrameTime, so
				// deltaTime never varies in this stub, unlike Unity, where it follows the real
				// time between frames.
				Time.s_DeltaTime = EngineHost.FrameTime;
				Time.s_Time += EngineHost.FrameTime;
				RunMessages();
				RunStarts();
				while (Time.s_FixedTime + Time.s_FixedDeltaTime <= Time.s_Time + Epsilon)
				{
					Time.s_FixedTime += Time.s_FixedDeltaTime;
					Time.s_InFixedStep = true;
					try
					{
						RunStarts();
						CallAll("FixedUpdate");
						try
						{
							Physics2D.FixedStep();
						}
						catch (Exception e)
						{
							Debug.LogException(e);
						}
					}
					finally
					{
						Time.s_InFixedStep = false;
					}
				}
				RunStarts();
				CallAll("Update");
				RunInvokes();
				RunCoroutines(false);
				CallAll("LateUpdate");
				RunDestroys();
				RunCoroutines(true);
				RunDestroys();
				RunLoads();
				Cleanup();
			}
			finally
			{
				s_InFrame = false;
			}
		}

		static void Cleanup()
		{
			s_GameObjects.RemoveAll(go => go.m_Destroyed);
			s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
			s_Coroutines.RemoveAll(co => co.m_Done);
		}

		internal static void Quit()
		{
			EngineHost.QuitRequested = true;
			if (s_QuitSent) return;
			s_QuitSent = true;
			SendToAll("OnApplicationQuit", null, false);
		}

		// ---- AddComponent helpers ----

		// Types named by [RequireComponent] on the class (read by reflection: any Type-valued field or property of the attribute).
		internal static List<Type> RequiredComponents(Type type)
		{
			List<Type> result = new List<Type>();
			foreach (object a in type.GetCustomAttributes(true))
			{
				Type at = a.GetType();
				if (at.Name != "RequireComponent" && at.Name != "RequireComponentAttribute") continue;
				foreach (FieldInfo f in at.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (f.FieldType == typeof(Type) && f.GetValue(a) is Type && !result.Contains((Type)f.GetValue(a)))
						result.Add((Type)f.GetValue(a));
				foreach (PropertyInfo p in at.GetProperties(BindingFlags.Instance | BindingFlags.Public))
					if (p.PropertyType == typeof(Type) && p.GetIndexParameters().Length == 0 && p.GetValue(a) is Type && !result.Contains((Type)p.GetValue(a)))
						result.Add((Type)p.GetValue(a));
			}
			result.Remove(type);
			return result;
		}

		// UI components and canvases live on a RectTransform in Unity.
		internal static bool WantsRectTransform(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
				if (t.FullName == "UnityEngine.EventSystems.UIBehaviour" || t.FullName == "UnityEngine.Canvas")
					return true;
			return false;
		}
	}
}
