// Stand-in for the Unity engine: the namespaces UnityEngine.Sprites and UnityEngine.Rendering, which game files import
// without using a type from them; one inert Unity type keeps each namespace in existence.
namespace UnityEngine.Sprites
{
	public static class DataUtility
	{
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off,
		On,
		TwoSided,
		ShadowsOnly
	}
}
