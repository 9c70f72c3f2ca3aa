/*
 * Checks what a start shows, going by the save kept in the session's folder. A first start shows
 * the guide and not the settings, card book or title backgrounds, and Escape there leads to the
 * title. A second process in the same folder goes straight to the title. A separate check makes
 * sure a spent play and the sound setting still hold after a restart.
 */
using Xunit;

public class BootTests
{
	[Fact]
	public void FirstStartShowsTheGuideWhoseEscapeLeadsToTheTitleAndTheNextStartTheTitle()
	{
		string dir;
		using (var game = new GameSession())
		{
			dir = game.Dir;
			string output = game.Do("wait 10");
			Assert.True(GameSession.Shows(output, "Texture/1200_bg"));
			Assert.False(GameSession.Shows(output, "Texture/0500_bg"));
			Assert.DoesNotContain("Texture/0200_bg", GameSession.Screen(output));
			Assert.False(GameSession.Shows(output, "Texture/1000_bg"));
			Assert.True(GameSession.Shows(game.Do("key escape\nwait 3"), "Texture/1000_bg"));
		}
		// Passing the first session's folder makes this process read the save the first one left,
		// so the guide is not shown again.
		using (var game = new GameSession(dir))
		{
			string output = game.Do("wait 10");
			Assert.True(GameSession.Shows(output, "Texture/1000_bg"));
			Assert.False(GameSession.Shows(output, "Texture/1200_bg"));
		}
	}
}

public class SaveTests
{
	[Fact]
	public void PlaysTheirDueTimeAndSettingsSurviveARestart()
	{
		using var game = new GameSession();
		game.ToTitle();
		// Opens settings, turns the sound off with the button at 135, 405, goes back with Escape,
		// then spends a play by starting a game at 240, 500.
		game.Do("tap 80 110\nwait 2\ntap 135 405\nwait 1\nkey escape\nwait 3\ntap 240 500\nwait 5");
		using var restart = new GameSession(game.Dir);
		string title = restart.Do("wait 5");
		// Two life icons left after the one play spent before the restart.
		Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(GameSession.Screen(title), "Texture/1000_life1_ at").Count);
		// Number joins the timer's digits, so dividing by 100 keeps all but the last two. For
		// example, digits 4, 5 and 9 give 459, and 459 / 100 is 4.
		Assert.Equal(4, GameSession.Number(title, "Texture/Number/time/") / 100);
		// The sound turned off before the restart stays off, so no music starts on the title.
		Assert.DoesNotContain("[audio] play", title);
	}
}
