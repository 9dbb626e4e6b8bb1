// An ad network's answer, parsed by name in AdsManager: Success = watched to the end; UnityAds passes on
// Unity's "Failed" and "Skipped".
public enum ShowAdResult
{
	Success,
	Failed,
	Skipped,
}
