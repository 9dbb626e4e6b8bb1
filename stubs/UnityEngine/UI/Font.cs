// Stand-in for the Unity engine: Font (an asset known by its name) and TextAnchor (text module).
namespace UnityEngine
{
	public sealed class Font : Object
	{
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}
}
