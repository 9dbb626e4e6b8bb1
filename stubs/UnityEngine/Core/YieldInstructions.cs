// Stand-in for the Unity engine: the coroutine types (YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine, AsyncOperation).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what the top one waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal string m_Name;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal double m_ResumeTime;
		internal int m_YieldFrame;
		internal bool m_Done;

		internal Coroutine() { }
	}

	// A scene load started by Application.LoadLevelAsync: waits at 0.9 while allowSceneActivation is false.
	public class AsyncOperation : YieldInstruction
	{
		internal int m_SceneIndex;
		internal bool m_IsDone;
		internal float m_Progress;
		bool m_AllowSceneActivation = true;

		internal AsyncOperation() { }

		public float progress { get { return m_Progress; } }

		public bool allowSceneActivation
		{
			get { return m_AllowSceneActivation; }
			set { m_AllowSceneActivation = value; }
		}
	}
}
