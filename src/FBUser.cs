/*
 * A friend from the social network: id, name and best score (the height reached). The level puts a
 * tombstone where a friend's score was.
 */
[System.Serializable]
public class FBUser
{
	public string userID;
	public string name;
	public int score;
}
