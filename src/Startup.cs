using UnityEngine;

/// <summary>
/// Creates what the first scene holds and hands over to the player, which reads typed commands from
/// standard input. From here the game's own code loads PreLoadResource and every other screen.
/// </summary>
public static class Startup
{
	public static void Main()
	{
		new GameObject("Main Camera").AddComponent<Camera>();
		new GameObject("GameContext").AddComponent<GameContext>();
		new GameObject("Sound").AddComponent<Sound>();
		new GameObject("AdIcon").AddComponent<BannerTest>();
		new GameObject("splash").AddComponent<GUITexture>();
		new GameObject("SplashScreen").AddComponent<SplashScreen>();
		Player.Run(System.Console.In);
	}
}
