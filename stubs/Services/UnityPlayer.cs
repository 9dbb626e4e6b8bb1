// Stand-in for the Android player class com.unity3d.player.UnityPlayer: the device's current activity, and UnitySendMessage,
// by which the native side answers a GameObject's method with a string, on the next frame as on a device.
namespace com.unity3d.player
{
	public static class UnityPlayer
	{
		public static readonly Services.DeviceActivity currentActivity = new Services.DeviceActivity();

		public static void UnitySendMessage(string gameObjectName, string methodName, string message)
		{
			UnityEngine.EngineCore.Post(() =>
			{
				UnityEngine.GameObject go = UnityEngine.GameObject.Find(gameObjectName);
				if (go == null)
				{
					UnityEngine.Debug.LogError("UnitySendMessage: object " + gameObjectName + " not found");
					return;
				}
				go.SendMessage(methodName, message);
			});
		}
	}
}
