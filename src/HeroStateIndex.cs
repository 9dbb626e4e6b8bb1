// The heroes, by their ID in the hero data (herodescription, herolevel_<ID>); NULL when none.
public enum HeroStateIndex
{
	NULL = -1,
	AntPrince = 10001,
	Hero10002 = 10002,
	Hero10003 = 10003,
	Hero10004 = 10004,
	Hero10005 = 10005,
	Hero10006 = 10006,
	Hero10007 = 10007,
	Hero10008 = 10008
}
