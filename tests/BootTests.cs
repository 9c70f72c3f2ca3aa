using Xunit;

public class BootTests
{
	[Fact]
	public void FirstStartShowsTheGuideWithTheOtherScreensHiddenAndTheNextStartTheTitle()
	{
		string dir;
		using (var game = new GameSession())
		{
			dir = game.Dir;
			string output = game.Do("wait 10");
			Assert.True(GameSession.Shows(output, "Texture/1200_bg"));
			Assert.False(GameSession.Shows(output, "Texture/0500_bg"));
			Assert.False(GameSession.Screen(output).Contains("Texture/0200_bg"));
			Assert.False(GameSession.Shows(output, "Texture/1000_bg"));
		}
		using (var game = new GameSession(dir))
		{
			string output = game.Do("wait 10");
			Assert.True(GameSession.Shows(output, "Texture/1000_bg"));
			Assert.False(GameSession.Shows(output, "Texture/1200_bg"));
		}
	}
}
