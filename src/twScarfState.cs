// What just happened to a scarf in the scarf list, for the sound it plays.
public enum twScarfState
{
	Puton,
	BuySuccessful
}
