// The kinds of level patterns; twScrollingLevel picks a kind by weight, then a pattern of that kind.
public enum PatternType
{
	STANDARD,
	ALTERNATIVE,
	DASHING,
	COIN,
	DECORATION,
	SHOP
}
