// Stand-in for namespaces of the SimpleJSON and DOTween plug-ins that the game imports and uses nothing from: inert.
namespace SimpleJSON
{
	internal static class Namespace
	{
	}
}

namespace DG.Tweening.Core
{
	internal static class Namespace
	{
	}
}

namespace DG.Tweening.Plugins.Options
{
	internal static class Namespace
	{
	}
}
