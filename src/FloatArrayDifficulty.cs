// One universe's chances (in percent, summing to 100) to pick a pattern of each difficulty; index = difficulty.
[System.Serializable]
public class FloatArrayDifficulty
{
	public float[] Difficulty = new float[0];

	public float this[int index] {
		get { return Difficulty[index]; }
	}
}
