// The currency of a video reward, parsed by name from the ad switches (lbjl_type_1..3).
public enum AdCurrencyType
{
	Crystal,
	Diamond,
	SoulStone,
	Gold,
}
