// The scarves, by their ID in the scarf data (the values are cast to and from the scarf IDs).
public enum ScarfEffectTag
{
	Scarf10001 = 10001,
	Scarf10002 = 10002,
	Scarf10003 = 10003,
	Scarf10004 = 10004,
	Scarf10005 = 10005,
	Scarf10006 = 10006
}
