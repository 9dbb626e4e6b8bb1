/*
 * The player's friends from the social network, for the tombstones the level shows where a friend's
 * best score was. checkSpawnTomb gives the friend whose score the run has just passed; the level
 * then records the friend in spawnedTombs so each friend's tomb is shown once.
 */
using System.Collections.Generic;

public class SocialManager
{
	public static SocialManager instance = new SocialManager();

	// Filled when the player logs in to the social network; empty without it.
	public List<FBUser> friends = new List<FBUser>();

	// userIDs of the friends whose tomb is already in the level.
	public List<string> spawnedTombs = new List<string>();

	/// <summary>
	/// The friend with the best score at or under the height whose tomb is not spawned yet, or null.
	/// For example, with friends at 300 and 800 and height 850, the one at 800.
	/// </summary>
	public FBUser checkSpawnTomb(float height)
	{
		FBUser found = null;
		foreach (FBUser friend in friends)
		{
			if (friend.score <= height && !spawnedTombs.Contains(friend.userID) && (found == null || friend.score > found.score))
			{
				found = friend;
			}
		}
		return found;
	}
}
