// The ad switches' network request; AdsManager keeps a field of it, and the answer comes in through
// AdsManager.HandleShowNewtWorkResult or its own WWW request.
public interface BaseNewtWork
{
}
