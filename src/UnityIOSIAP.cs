/*
 * Bridges purchases to native functions linked into the iOS player, and calls them only when
 * running on iPhone. Init calls _InitIAP, and ShowPay passes the product ID to _ShowPay.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class UnityIOSIAP : BaseIAP
{
	[DllImport("__Internal")]
	private static extern void _InitIAP();

	[DllImport("__Internal")]
	private static extern void _ShowPay(string prodouctId);

	public UnityIOSIAP ()
	{
	}

	public void Init ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			
			Debug.LogError ("Unity  UnityIOSIAP Init");
			_InitIAP ();
		}

	}

	public void ShowPay (string prodouctId)
	{
		// This log runs before the platform check, so it is written on every platform.
		Debug.LogError ("UnityIOSIAP----->ShowPay====>prodouctId=" + prodouctId);
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			
			Debug.LogError ("Unity  UnityIOSIAP ShowPay");
			_ShowPay (prodouctId);
		}

	}
}
