using System.Collections;

using UnityEngine;

public class RedeemCodeService : MonoBehaviour
{
    private const string AppIdName = "appId=";

    private const string UseridName = "userId=";

    private const string redeemcodeName = "activityCode=";

    public string ServiceUrl = "http://payment.syterel.com.cn/PayMobilePbs/servlet/JoinActivity";

    public string AppID = "7";

    private string UserID = string.Empty;

    private string RedeemCode;

    private string urlGet;

    private void Start()
    {
        UserID = SystemInfo.deviceUniqueIdentifier;
        // The device identifier is overwritten at once by a fresh GUID, so each Start sends a new
        // random userId.
        UserID = System.Guid.NewGuid().ToString();
        urlGet = ServiceUrl + "?" + RedeemCodeService.AppIdName + this.AppID + "&" +
                 RedeemCodeService.UseridName + this.UserID + "&" + RedeemCodeService.redeemcodeName + "000010010001";
        StartCoroutine(this.URLGetProc(this.urlGet));
    }

    private IEnumerator URLGetProc(string urlget)
    {
        WWW getData = new WWW(urlget);
        // Yielding the WWW object resumes the coroutine only after the request finishes, so error
        // and text are ready below.
        yield return getData;
        if (getData.error != null)
        {
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log(getData.text);
            Hashtable table = twMiniJSON.MiniJSON.jsonDecode(getData.text) as Hashtable;


        }
    }
}
