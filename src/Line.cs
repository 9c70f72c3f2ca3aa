/*
 * The PostMessage overloads join a score string with the public templates. Post wraps the text in
 * a URI and starts a VIEW intent from the current Unity activity; if any step of that throws, it
 * starts a second VIEW intent for a store page instead. Once startActivity returns on either path,
 * each Java wrapper made on that path is disposed.
 */
using UnityEngine;
using System;

/// <summary>
/// Builds share text and opens the chat app through an Android VIEW intent. Off Android nothing
/// happens.
/// </summary>
public static class Line
{
	/// <summary>
	/// These templates are public and mutable, and the PostMessage overloads read them at call
	/// time, so assigning new values changes later posts.
	/// </summary>
	public static string MessageTemplate = "パイを探してスラッシュしまくれ！パイスラで"; 
	public static string Template1 = "Pを獲得！";
	public static string Template2 = "おすすめアプリ 「パイスラッシュ」 http://promo.example/app";

    /// <summary>
    /// Class lookup, URI parsing and startActivity all run inside the try block, so a failure in
    /// any of them leads to the store-page branch.
    /// </summary>
    private static void Post(string message)
    {
        // Only Android attempts the Android calls; they fail on every other platform.
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                // The message is percent-encoded, so its newline, spaces and URL stay in the text.
                AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "line://msg/text/" + Uri.EscapeDataString(message));

                AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", "android.intent.action.VIEW");
                // setData returns the same intent through an extra Java wrapper; only that extra
                // wrapper is disposed here, and intentObject stays valid for startActivity.
                intentObject.Call<AndroidJavaObject>("setData", uriObject).Dispose();

                // Disposal waits until after startActivity, because the intent and URI wrappers
                // are still in use until this call.
                currentActivity.Call("startActivity", intentObject);
                if (intentObject != null)
                {
                    intentObject.Dispose();
                }
                if (uriObject != null)
                {
                    uriObject.Dispose();
                }
                if (uriClass != null)
                {
                    uriClass.Dispose();
                }
                if (currentActivity != null)
                {
                    currentActivity.Dispose();
                }
                if (unityPlayer != null)
                {
                    unityPlayer.Dispose();
                }
            }
            catch (Exception)
            {
                // LINEがアンインストールされていたらMarketへ誘導する
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "market://details?id=jp.naver.line.android");

                // This Intent constructor takes the action and the data URI together, so no
                // separate setData call is needed.
                AndroidJavaObject myIntent = new AndroidJavaObject("android.content.Intent",
                                "android.intent.action.VIEW", 
                                uriObject);

                currentActivity.Call("startActivity", myIntent);
                if (myIntent != null)
                {
                    myIntent.Dispose();
                }
                if (uriObject != null)
                {
                    uriObject.Dispose();
                }
                if (uriClass != null)
                {
                    uriClass.Dispose();
                }
                if (currentActivity != null)
                {
                    currentActivity.Dispose();
                }
                if (unityPlayer != null)
                {
                    unityPlayer.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Posts only the recommendation template, with no score line.
    /// </summary>
    public static void PostMessage()
    {
        Post(Template2);
    }

	public static void PostMessage(string message)
    {
        // Example: a message of "120" posts MessageTemplate, "120", Template1, a newline, then
        // Template2.
        Post(MessageTemplate + message + Template1 + "\n" + Template2);
    }

    public static void PostMessage(string message, string prefixMessage)
    {
        // Same layout as the one-argument overload, with prefixMessage in place of
        // MessageTemplate.
        Post(prefixMessage + message + Template1 + "\n" + Template2);
    }
}
