// How an achievement's progress moves: DISTANCE adds each value to the total, EVENEMENT keeps the best value reached.
public enum achievementType
{
	DISTANCE,
	EVENEMENT,
}
