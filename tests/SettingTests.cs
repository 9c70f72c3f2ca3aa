/*
 * Walks the settings screen through its buttons and reads the plugin calls, button textures and
 * audio lines that each tap prints. The vibration and sound toggles are each checked both ways,
 * including whether the vibration taps themselves play any sound. A restart confirms what the
 * button at 345, 490 leaves in the save. A separate check covers reaching the credits and leaving
 * them by button or by Escape.
 */
using Xunit;

public class SettingTests
{
	[Fact]
	public void SettingsButtonsReachThePluginsAndTheirTogglesTakeEffect()
	{
		using var game = new GameSession();
		game.ToTitle();
		Assert.True(GameSession.Shows(game.Do("tap 80 110\nwait 2"), "Texture/0500_btn2_1"));
		Assert.Contains("android.net.Uri.parse(line://msg/text/", game.Do("tap 240 600\nwait 1"));

		// Switching vibration off does not vibrate, and the button shows its second texture.
		// Switching it back on vibrates at once.
		string vibrationOff = game.Do("tap 135 490\nwait 1");
		Assert.DoesNotContain("[device] vibrate", vibrationOff);
		Assert.True(GameSession.Shows(vibrationOff, "Texture/0500_btn2_2"));
		Assert.Contains("[device] vibrate", game.Do("tap 135 490\nwait 1"));

		Assert.Contains("android.net.Uri.parse(http://catalog.example)", game.Do("tap 240 285\nwait 1"));
		Assert.Contains("com.hoge.callactivity.Plugin.launchActivity(", game.Do("tap 240 205\nwait 1"));

		string soundOff = game.Do("tap 135 405\nwait 1");
		// Turning sound off stops the title music.
		Assert.Contains("[audio] stop bgm/title", soundOff);
		Assert.True(GameSession.Shows(soundOff, "Texture/0500_btn4_2"));
		// With sound off, tapping the vibration toggle twice prints no audio line at all.
		Assert.DoesNotContain("[audio]", game.Do("tap 135 490\nwait 1\ntap 135 490\nwait 1"));
		Assert.Contains("[audio] play bgm/title", game.Do("tap 135 405\nwait 1"));

		Assert.True(GameSession.Shows(game.Do("tap 345 490\nwait 1"), "Texture/0500_btn3"));
		Assert.True(GameSession.Shows(game.Do("key escape\nwait 3"), "Texture/1000_bg"));
		using var restart = new GameSession(game.Dir);
		// After the button at 345, 490, a restart in the same folder shows the first-boot guide
		// again.
		Assert.True(GameSession.Shows(restart.Do("wait 10"), "Texture/1200_bg"));
	}

	[Fact]
	public void CreditsGoBackToSettingsByButtonOrEscape()
	{
		using var game = new GameSession();
		game.ToTitle();
		game.Do("tap 80 110\nwait 2");
		// Credits at 345, 405 show their own background. Their back button at 240, 120 returns to
		// settings.
		Assert.True(GameSession.Shows(game.Do("tap 345 405\nwait 3"), "Texture/0510_bg"));
		Assert.True(GameSession.Shows(game.Do("tap 240 120\nwait 3"), "Texture/0500_bg"));
		game.Do("tap 345 405\nwait 3");
		string back = game.Do("key escape\nwait 3");
		Assert.True(GameSession.Shows(back, "Texture/0500_bg"));
		Assert.False(GameSession.Shows(back, "Texture/0510_bg"));
		// From settings, the same position goes back to the title.
		Assert.True(GameSession.Shows(game.Do("tap 240 120\nwait 3"), "Texture/1000_bg"));
	}
}
