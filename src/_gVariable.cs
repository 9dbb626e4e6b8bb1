
/// <summary>
/// The game's global settings.
/// </summary>
public static class _gVariable
{
	// the platform the game is built for: 0 = Android (gift packs, diamond payments), 1 = iOS (video rewards, leaderboard)
	public static int PLATFORM_TYPE = 0;
}
