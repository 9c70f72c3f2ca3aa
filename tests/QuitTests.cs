/*
 * Opens the quit dialog by messaging GameContext, then checks both of its buttons. Cancel closes
 * it and leaves the title as it was. OK removes the screens, the timer and the dialog, and
 * destroys the named objects. The task is sent back only some frames after that.
 */
using Xunit;

public class QuitTests
{
	[Fact]
	public void TheQuitDialogsCancelClosesItAndItsOkTearsEverythingDownAndSendsTheTaskBack()
	{
		using var game = new GameSession();
		game.ToTitle();
		Assert.True(GameSession.Shows(game.Do("message GameContext CreateDialog\nwait 1"), "Texture/quitDialog-2"));
		// Cancel sits at 345, 330. Closing the dialog must not start the play music.
		string cancel = game.Do("tap 345 330\nwait 3");
		Assert.False(GameSession.Shows(cancel, "Texture/quitDialog-2"));
		Assert.DoesNotContain("bgm/play", cancel);
		Assert.True(GameSession.Shows(cancel, "Texture/1000_bg"));

		game.Do("message GameContext CreateDialog\nwait 1");
		string quit = game.Do("tap 135 330\nwait 10");
		// Ten frames after OK the task has not yet been sent back.
		Assert.DoesNotContain("moveTaskToBack", quit);
		Assert.DoesNotContain("Texture/Number/time/", GameSession.Screen(quit));
		Assert.DoesNotContain("quitDialog", GameSession.Screen(quit));
		Assert.False(GameSession.Shows(quit, "Texture/1000_bg"));
		foreach (string name in new[] { "GameContext", "Sound", "AdIcon", "GameStartScreen", "SettingScreen", "CardBookScreen" })
		{
			// Each of these objects is gone, so a message to it finds no object.
			Assert.Contains("[player] no object " + name, game.Do("message " + name + " Load"));
		}
		// Thirty more frames later, the task is sent back to Android.
		Assert.Contains("currentActivity.moveTaskToBack(True)", game.Do("wait 30"));
	}
}
