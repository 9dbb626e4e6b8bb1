/*
 * Forwards purchase requests to the current Android activity through Unity's Java bridge, and only
 * when running on Android. ShowPay calls a BuyProduct method on the activity with the product ID.
 * Init does nothing.
 */
using UnityEngine;

public class UnityAndroidIAP:BaseIAP
{
	private static AndroidJavaObject jo;

	public UnityAndroidIAP ()
	{
	}

	static AndroidJavaClass jc=null;


	public void Init ()
	{
	}
	public void ShowPay (string prodouctId)
	{

		if (Application.platform == RuntimePlatform.Android) {
			SendToAndroid ("BuyProduct",prodouctId);
		}

	}

	static void SendToAndroid (string methodName,string param)
	{

		if (Application.platform == RuntimePlatform.Android) {

			// The UnityPlayer class and current activity are fetched again on every call,
			// overwriting the static fields each time.
			jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			jo.Call (methodName,param); 
		}


	}

	static void SendToAndroid (string methodName)
	{

		if (Application.platform == RuntimePlatform.Android) {

			jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			jo.Call (methodName); 
		}


	}
}
