// Stand-in for the Particle Playground plug-in: inert, a particle system component that only keeps whether it emits.
namespace ParticlePlayground
{
	public class PlaygroundParticlesC : UnityEngine.MonoBehaviour
	{
		public bool emit = true;

		public void Emit(bool setEmission)
		{
			emit = setEmission;
		}
	}
}
