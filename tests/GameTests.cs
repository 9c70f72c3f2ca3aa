/*
 * Plays whole games through GameSession and reads the score, the cards won and the save flags from
 * what the program prints. Every round is cut along the card's own model line except one
 * deliberate bad cut. This gives known score steps: each perfect cut adds 200 times the current
 * combo, and a bad cut adds nothing and resets the combo. Other checks cover the result and point
 * screens, a save where only one card is missing, and settings or the pause dialog returning to
 * the same round.
 */
using System.Text.RegularExpressions;
using Xunit;

public class GameTests
{
	/// <summary>
	/// JudgmentTests rates this swipe below 75 for card 0. Round 3 expects it to draw the bad band.
	/// </summary>
	private const string Bad = "swipe 20 20 460 40";

	private static int Score(string output) => GameSession.Number(output, "Texture/Number/1100_score/");

	/// <summary>
	/// Reads the 0/1 string stored after a testKey2 key in the save, such as CollectionFlags.
	/// </summary>
	private static string Flags(GameSession game, string name) => Regex.Match(game.Save, "testKey2" + name + "=([01]+)").Groups[1].Value;

	/// <summary>
	/// Collects the card numbers on the result screen's card textures, in the order they were
	/// printed.
	/// </summary>
	private static List<int> ShownCards(string output) =>
		Regex.Matches(GameSession.Screen(output), @"texture card\d Texture/Enemy/(\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToList();

	[Fact]
	public void GamesScoreByBandAndComboKeepTheCardsWonAndEndOnTheResults()
	{
		using var game = new GameSession();
		game.ToTitle();
		string output = game.Do("tap 240 500\nwait 5");
		var cards = new List<int>();
		var scores = new List<int>();
		for (int round = 1; round <= 10; round++)
		{
			int card = GameSession.Card(output);
			cards.Add(card);
			if (round == 1)
			{
				// A short swipe of about fifty pixels must not be judged as a cut.
				Assert.DoesNotContain("slash", game.Do("swipe 200 400 250 420\nwait 5"));
			}
			string played;
			if (round == 1)
			{
				// The percent counts up, the model line fades in, then the band's animation plays.
				string counting = game.Do(GameSession.SwipeAlong(card) + "\nwait 10");
				// Read mid-count, the percent is strictly between 0 and 100.
				Assert.InRange(GameSession.Number(counting, "Texture/Number/1100percent/"), 1, 99);
				string line = game.Do("wait 9");
				Assert.Contains("plane Plane Texture/1100_flick_line_pink_center at", line);
				string animation = game.Do("wait 10");
				Assert.Contains("plane Plane Texture/1100_anime_perfect", animation);
				output = game.Do("wait 150");
				played = counting + line + animation + output;
			}
			else if (round == 3)
			{
				string animation = game.Do(Bad + "\nwait 25");
				Assert.Contains("plane Plane Texture/1100_anime_bad at", animation);
				output = game.Do("wait 150");
				played = animation + output;
			}
			else
			{
				output = played = game.Round(GameSession.SwipeAlong(card));
			}
			// Only the bad cut plays the bad sound.
			Assert.Contains(round == 3 ? "[audio] play Sound_org/bad" : "[audio] play Sound_org/perfect", played);
			// Every cut except the bad one also sends a vibration.
			Assert.Equal(round != 3, played.Contains("[device] vibrate"));
			if (round < 10)
			{
				// After round 10 the output is the result screen, so scores are read only for
				// rounds 1 to 9.
				scores.Add(Score(output));
			}
		}
		// The steps are +200, +400, then +0 for the bad cut, then +200, +400, +600, +800, +1000,
		// +1200. Round 10 adds 1400 more, which gives 6200.
		Assert.Equal(new[] { 200, 600, 600, 800, 1200, 1800, 2600, 3600, 4800 }, scores);
		Assert.Equal(10, cards.Distinct().Count());
		// A fresh save only ever draws cards 0 to 35 here.
		Assert.All(cards, card => Assert.InRange(card, 0, 35));

		// Every card cut at 100% is won; the one cut badly is not.
		var won = cards.Where((card, i) => i != 2).ToList();
		Assert.Contains("[audio] play Sound_org/get", output);
		Assert.Equal(won.OrderBy(c => c), ShownCards(output).OrderBy(c => c));
		string collection = Flags(game, "CollectionFlags"), open = Flags(game, "CollectionOpenCardFlags");
		Assert.Equal(9, collection.Count(c => c == '1'));
		Assert.All(won, card => Assert.Equal('1', collection[card]));
		// Each card newly won also gets its new-mark flag, so the two strings match.
		Assert.Equal(collection, open);

		// Tapping 240, 150 moves from the results to the point screen, which also posts the score.
		string point = game.Do("tap 240 150\nwait 3");
		Assert.Equal(6200, GameSession.Number(point, "Texture/Number/1100_score/"));
		Assert.Matches(@"postScore\([^,]+, 6200\)", point);
		Assert.Contains("6200Pを獲得！", game.Do("tap 135 270\nwait 1"));
		Assert.Contains("android.net.Uri.parse(line://msg/text/", game.Do("tap 345 270\nwait 1"));
		string title = game.Do("tap 240 150\nwait 3");
		Assert.Contains("[audio] play bgm/title", title);
		Assert.True(GameSession.Shows(title, "Texture/1000_bg"));

		// A second game reuses both result screens; a card already owned is not won again.
		output = game.Do("tap 240 500\nwait 5");
		var second = new List<int>();
		for (int round = 1; round <= 10; round++)
		{
			second.Add(GameSession.Card(output));
			output = game.Round(GameSession.SwipeAlong(second.Last()));
		}
		// All ten cuts are perfect: 200 × (1 + 2 + … + 10) = 11000. Only cards not owned after the
		// first game appear on the results.
		Assert.Equal(second.Except(won).OrderBy(c => c), ShownCards(output).OrderBy(c => c));
		// Escape leaves the results for the point screen, and a second Escape returns to the
		// title.
		point = game.Do("key escape\nwait 3");
		Assert.Equal(11000, GameSession.Number(point, "Texture/Number/1100_score/"));
		Assert.Matches(@"postScore\([^,]+, 11000\)", point);
		Assert.True(GameSession.Shows(game.Do("key escape\nwait 3"), "Texture/1000_bg"));
	}

	[Fact]
	public void WithEveryCardButOneOwnedOnlyThatOneIsWon()
	{
		// Every card is owned except index 50.
		string flags = new string('1', 50) + "0" + new string('1', 45);
		using var game = new GameSession(GameSession.WithSave("testKey2FirstBootFlag=0", "testKey2CollectionFlags=" + flags));
		string output = game.Do("wait 5\ntap 240 500\nwait 5");
		var cards = new List<int>();
		for (int round = 1; round <= 10; round++)
		{
			cards.Add(GameSession.Card(output));
			output = game.Round(GameSession.SwipeAlong(cards.Last()));
		}
		// The one unowned card must be dealt somewhere in the ten rounds.
		Assert.Contains(50, cards);
		Assert.Equal(new[] { 50 }, ShownCards(output));
		// Winning that card completes all 96 flags.
		Assert.Equal(new string('1', 96), Flags(game, "CollectionFlags"));
	}

	[Fact]
	public void SettingsAndThePauseDialogReturnToTheSameRound()
	{
		using var game = new GameSession();
		game.ToTitle();
		int card = GameSession.Card(game.Do("tap 240 500\nwait 5"));

		// Settings opened mid-game hide the round's character.
		string settings = game.Do("tap 80 110\nwait 3");
		Assert.True(GameSession.Shows(settings, "Texture/0500_bg"));
		Assert.DoesNotContain("Texture/Enemy/", GameSession.Screen(settings));
		// The back button returns to the same card, so the round was kept and not redrawn.
		Assert.Equal(card, GameSession.Card(game.Do("tap 240 120\nwait 3")));

		// During a game the button at 400, 110 opens the pause dialog, and a second tap closes it.
		Assert.True(GameSession.Shows(game.Do("tap 400 110\nwait 3"), "Texture/1100_dialog_bg"));
		Assert.Equal(card, GameSession.Card(game.Do("tap 400 110\nwait 3")));
		Assert.True(GameSession.Shows(game.Do("key escape\nwait 3"), "Texture/1100_dialog_bg"));
		Assert.Equal(card, GameSession.Card(game.Do("key escape\nwait 3")));
		// The kept round still judges a cut along its line as perfect.
		Assert.Contains("[audio] play Sound_org/perfect", game.Round(GameSession.SwipeAlong(card)));

		game.Do("tap 400 110\nwait 3");
		// The pause dialog's button at 80, 110 ends the game, returning to the title with its
		// music.
		string title = game.Do("tap 80 110\nwait 3");
		Assert.Contains("[audio] play bgm/title", title);
		Assert.True(GameSession.Shows(title, "Texture/1000_bg"));
	}
}
