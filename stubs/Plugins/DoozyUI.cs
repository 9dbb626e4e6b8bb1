// Stand-in for the DoozyUI plug-in: inert, only its namespace (the game imports it and uses nothing from it).
namespace DoozyUI
{
	internal static class Namespace
	{
	}
}
