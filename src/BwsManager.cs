/*
 * The switches the game's switch server (AdConfiguration.serverUrl, the server the ads settings come
 * from) sends for the gift packs and the fast purchase. They are all off until the server answers:
 * Awake asks it once, as AdsManager does, and reads each switch from the answer's body ("1" = on,
 * under the switch's own name). Once it has answered, isNetworkLoad is set and the main menu, if it
 * is up, offers its gift pack (twUICanvasMainHud.updataNetWork).
 */
using UnityEngine;
using System.Collections;

public class BwsManager : MonoBehaviour
{
	static BwsManager _instance;
	public static BwsManager Instance
	{
		get { return _instance; }
	}

	// The server has answered.
	public bool isNetworkLoad;
	// Short of currency, the paid pack is offered at once instead of the fast purchase screen.
	public bool iscurrencyon;
	// Gift packs are offered at all.
	public bool islibaoallon;
	// Gift packs show their HB buttons and texts, and more of them are offered.
	public bool islibaohbon;
	// Two gift packs are offered one after the other.
	public bool isWirteMianOn;

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			if (transform.parent == null)
			{
				DontDestroyOnLoad(gameObject);
			}
		}
		else
		{
			Destroy(this);
			return;
		}

		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			string type = "pc";
			if (Application.platform == RuntimePlatform.Android)
			{
				type = "android";
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				type = "ios";
			}
			StartCoroutine(LoadSwitches(AdConfiguration.serverUrl + "?package=" + Application.bundleIdentifier + "&type=" + type + "&v=" + Application.version));
		}
	}

	IEnumerator LoadSwitches(string url)
	{
		WWW getData = new WWW(url);
		yield return getData;
		if (getData.error != null)
		{
			Debug.LogError("BwsManager.LoadSwitches - " + getData.error);
			yield break;
		}

		// Same answer as the ads settings: {"flag":"001","body":{...}}.
		Hashtable json = twMiniJSON.MiniJSON.jsonDecode(getData.text) as Hashtable;
		Hashtable body = json != null && json["flag"] as string == "001" ? json["body"] as Hashtable : null;
		if (body == null)
		{
			Debug.LogError("BwsManager.LoadSwitches - no switches in " + getData.text);
			yield break;
		}

		iscurrencyon = IsOn(body, "iscurrencyon");
		islibaoallon = IsOn(body, "islibaoallon");
		islibaohbon = IsOn(body, "islibaohbon");
		isWirteMianOn = IsOn(body, "isWirteMianOn");
		isNetworkLoad = true;

		twUICanvasMainHud mainHud = twUICanvasBase.GetCanvasByTag(twUICanvasTag.MainMenuHud) as twUICanvasMainHud;
		if (mainHud != null)
		{
			mainHud.updataNetWork();
		}
	}

	static bool IsOn(Hashtable body, string key)
	{
		return body[key] as string == "1";
	}
}
