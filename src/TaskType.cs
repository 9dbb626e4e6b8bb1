// How a daily task's progress moves: EVENEMENT sets it to the value, INCREMENTATION adds the value to it.
public enum TaskType
{
	EVENEMENT,
	INCREMENTATION,
}
