/*
 * Keeps one banner manager alive across scene loads and tracks whether the banner is loaded and
 * shown, plus its height. The first instance to start registers itself as Instance and survives
 * scene changes. Later instances remove only this component and leave their GameObject in place.
 */
using UnityEngine;

/// <summary>
/// Keeps a single persistent instance for managing the advertising banner.
/// The banner operations are currently placeholders; the IsLoaded and IsShowing
/// state and the BannerHeight are kept so that callers can query them.
/// </summary>
public class AdBannerManager : MonoBehaviour
{
	public static AdBannerManager Instance = null;
	private bool loading = false;							// Whether the banner is loading

	private bool adLoaded = false;							// Whether the banner is loaded
	public bool isLoaded { get { return adLoaded; } }		// Whether the banner is loaded

	private bool adShown = false;							// whether the banner is showing
	public bool isShown { get { return adShown; } }			// Whether the banner is showing

	public float BannerHeight = 0.0f;						// The height of the banner

	private void Start()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(this);
		}

		InitBanner();
	}

	public void InitBanner ()
	{
	}

	public void Update ()
	{
	}

	/// <summary>
	/// Banner has loaded
	/// </summary>
	private void bannerLoaded ()
	{
	}

	/// <summary>
	/// Banner failed to load
	/// </summary>
	private void bannerError ()
	{
	}

	/// <summary>
	/// Banner click
	/// </summary>
	private void bannerClick ()
	{
	}

	/// <summary>
	/// Show the banner
	/// </summary>
	public void ShowBanner ()
	{
	}

	/// <summary>
	/// Hide the banner
	/// </summary>
	public void HideBanner ()
	{
	}

	/// <summary>
	/// Resets the banner state and initializes it again.
	/// </summary>
	public void ResetBanner ()
	{
		// Clears the loaded flag, shown flag and height before InitBanner, so the manager starts
		// from the same state as a fresh instance.
		adLoaded = false;
		adShown = false;
		BannerHeight = 0.0f;
		InitBanner();
	}
}
