
/// <summary>
/// The UI particle effects twParticleManager sets and frees.
/// </summary>
public enum twParticleType
{
	starflash,
	fireburning,
	upgradestar,
	highscorestar,
}
