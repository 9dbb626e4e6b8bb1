// Stand-in for the Unity engine: ParticleSystem (nothing is emitted).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration { get; internal set; } = 5f;

		public void Play(bool withChildren = true) { }
		public void Stop(bool withChildren = true) { }
	}
}
