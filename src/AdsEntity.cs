// An ad network (Name: its key in AdsManager's list) and its weight in the random order.
public class AdsEntity
{
	public int Name { get; set; }
	public int Weight { get; set; }
}
