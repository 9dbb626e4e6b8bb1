// Stand-in for the Unity engine: the namespaces UnityEngine.Sprites and UnityEngine.Rendering, which game files import
// and use nothing from: inert.
namespace UnityEngine.Sprites
{
	internal static class Namespace
	{
	}
}

namespace UnityEngine.Rendering
{
	internal static class Namespace
	{
	}
}
