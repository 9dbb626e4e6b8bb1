// Stand-in for the Unity engine: ParticleSystem (nothing is emitted; it remembers whether it plays).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		[System.NonSerialized] bool m_Playing;

		public float duration { get; internal set; } = 5f;
		public bool isPlaying => m_Playing;

		public void Play(bool withChildren = true) { ForEach(withChildren, ps => ps.m_Playing = true); }
		public void Stop(bool withChildren = true) { ForEach(withChildren, ps => ps.m_Playing = false); }
		public void Clear(bool withChildren = true) { }

		void ForEach(bool withChildren, System.Action<ParticleSystem> action)
		{
			if (!withChildren) { action(this); return; }
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) action(ps);
		}
	}
}
