/*
 * Posts a message to Twitter through an Android plugin object built with the current activity, and
 * reports the result in a short toast. Tweet wraps the caller's text in fixed templates before
 * posting.
 */
using UnityEngine;

public static class Twitter
{
	public static string MessageTemplate = "パイを探してスラッシュしまくれ！パイスラで";

	public static string Template1 = "Pを獲得！";

	public static string Template2 = " http://goo.gl/dWSZBK #パイスラ";

	private static void tweet(string message)
	{
		if (Application.platform != RuntimePlatform.WindowsEditor)
		{
			AndroidJavaObject activity = GameObject.Find("AdIcon").GetComponent<BannerTest>().GetActivity();
			AndroidJavaObject plugin = new AndroidJavaObject("com.example.unitytweeterplugin.MainActivity", activity);
			// When authorization is needed, the OAuth flow starts and this message is not posted.
			if (plugin.Call<bool>("isNeedOAuth"))
			{
				plugin.Call("OAuth");
			}
			else
			{
				bool result = plugin.Call<bool>("tweetMessage", message);
				// Toasts must be created on Android's UI thread, so they are shown through
				// runOnUiThread; the final 0 is Toast.LENGTH_SHORT.
				activity.Call("runOnUiThread",
					new AndroidJavaRunnable(delegate
					{
						if (result)
						{
							AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
							AndroidJavaObject toast = toastClass.CallStatic<AndroidJavaObject>("makeText", activity, "Twitterに投稿しました", 0);
							toast.Call("show");
							toast.Dispose();
							toastClass.Dispose();
						}
						else
						{
							AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
							AndroidJavaObject toast = toastClass.CallStatic<AndroidJavaObject>("makeText", activity, "投稿に失敗しました", 0);
							toast.Call("show");
							toast.Dispose();
							toastClass.Dispose();
						}
					}));
			}
			plugin.Dispose();
		}
	}

	public static void Tweet(string message)
	{
		// Example: "120" yields MessageTemplate, "120", Template1, a newline, then Template2.
		Twitter.tweet(Twitter.MessageTemplate + message + Twitter.Template1 + "\n" + Twitter.Template2);
	}
}
