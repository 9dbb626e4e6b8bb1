// Stand-in for the Unity engine: UnityEngine.MonoBehaviour (coroutines, Invoke).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			if (m_Destroyed || (object)m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return EngineCore.StartCoroutine(this, routine);
		}

		// By name: the named method's routine, which StopCoroutine(name) can stop.
		public Coroutine StartCoroutine(string methodName)
		{
			Coroutine co = StartCoroutine(EngineCore.Send(this, methodName) as IEnumerator);
			if (co != null)
				co.m_Name = methodName;
			return co;
		}

		public void StopCoroutine(Coroutine routine)
		{
			EngineCore.StopCoroutines(this, null, routine);
		}

		public void StopCoroutine(string methodName)
		{
			EngineCore.StopCoroutines(this, methodName, null);
		}

		public void Invoke(string methodName, float time)
		{
			EngineCore.AddInvoke(this, methodName, time);
		}

		public static void print(object message)
		{
			Debug.Log(message == null ? "Null" : message.ToString());
		}
	}
}
