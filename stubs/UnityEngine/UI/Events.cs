// Stand-in for the Unity engine: UnityEngine.Events, UnityAction and UnityEvent (runtime listeners).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		// Listeners added at run time are not serialized: a clone of the object starts without them.
		[NonSerialized]
		List<UnityAction> m_Calls = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			if (m_Calls == null)
				m_Calls = new List<UnityAction>();
			m_Calls.Add(call);
		}

		public void Invoke()
		{
			if (m_Calls == null)
				return;
			foreach (UnityAction call in m_Calls.ToArray())
				call();
		}
	}
}
