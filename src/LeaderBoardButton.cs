/*
 * Fills one leaderboard row from an FBUser with rank, score and first name. It also holds helpers
 * for a profile picture: building a Graph API picture path, downloading a texture with WWW inside
 * a coroutine, and reading the URL from the returned JSON.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using MiniJSON;

public class LeaderBoardButton : MonoBehaviour {

    public enum LeaderBoardButtonType { First, Second, Third, Other }
    public bool isCurrentPlayer = false;
    public bool isBestPlayer = false;

    [Header("Init Holder")]
    public Text Rank;
	public Text Username;
	public Text Score;
	public Image CurrentPlayer;
    public Image BestPlayer;

    [Header("Panel Color")]
    public Color Color1;
    public Color Color2;
    public Image Panel;

    public LeaderBoardButtonType CurrentLeaderBoardButtonType = LeaderBoardButtonType.Other;
    public Image portrait;
    public FBUser user;

    public void setButton(FBUser friend, int rank)
    {
        user = friend;
        Rank.text = rank.ToString();
        Score.text = friend.score.ToString();

        // Only the text before the first space is shown, so "Ana Lopez" becomes "Ana".
        if(friend.name.Contains(" "))
        {
            Username.text = friend.name.Substring(0, friend.name.IndexOf(' '));
        }
        else
        {
            Username.text = friend.name;
        }
        GetTexture();
        
    }

    private void GetTexture() 
    {
    }

    private IEnumerator LoadPictureEnumerator(string url, LoadPictureCallback callback)
    {
        WWW www = new WWW(url);
        // Yielding the WWW object pauses the coroutine until the download finishes, so the method
        // must be started with StartCoroutine.
        yield return www;
        callback(www.texture);
    }

    private delegate void LoadPictureCallback(Texture2D texture);
    public string DeserializePictureURLString(string response) { return DeserializePictureURLObject(Json.Deserialize(response)); }

    public string DeserializePictureURLObject(object pictureObj)
    {
        // Expects the shape {"data": {"url": ...}}. A missing data key or a different shape
        // throws, while a missing url returns null.
        Dictionary<string, object> picture = (Dictionary<string, object>)(((Dictionary<string, object>)pictureObj)["data"]);

        object pictureUrl;

        if (picture.TryGetValue("url", out pictureUrl))
        {
            return (string)(pictureUrl);
        }

        return null;
    }

    private string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
    {
        string url = string.Format("/{0}/picture", facebookID);
        // Each optional argument adds its own pair. For example, id 42 with width 50 gives
        // "/42/picture?g&width=50&redirect=false".
        string query = width != null ? "&width=" + width.ToString() : "";
        query += height != null ? "&height=" + height.ToString() : "";
        query += type != null ? "&type=" + type : "";
        query += "&redirect=false";

        // Use the redirect=false query parameter to force the endpoint to return
        // a json blob
        if (query != "")
        {
            url += "?g" + query;
        }
        return url;
    }
}
