using UnityEngine;




public class sharetext : MonoBehaviour {

	/// <summary>
	/// Starts a plain-text ACTION_SEND intent with the game's store link from Unity's current
	/// activity; the Java bridge works only on Android.
	/// </summary>
	public void shareText () {
		var clazz = new AndroidJavaClass("android.content.Intent");
		var intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", clazz.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", clazz.GetStatic<string>("EXTRA_TEXT"), "https://play.google.com/store/apps/details?id=" + allAds.PACKAGE_NAME);
		var unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);
	}
}
