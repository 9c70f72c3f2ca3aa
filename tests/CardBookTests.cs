/*
 * Drives the card book from a save whose collection and new-card flags are written before the
 * start. In CardBookOpenCardFlags a '1' marks a card with a new mark, and opening that card writes
 * '0' back. The checks cover paging by tap and by swipe, with wrapping at both ends. They also
 * cover opening a collected card and closing it, and leaving for the title.
 */
using System.Text.RegularExpressions;
using Xunit;

public class CardBookTests
{
	/// <summary>
	/// Counts new-mark planes on the last screen only, so marks from earlier screens in the same
	/// output are not counted.
	/// </summary>
	private static int NewMarks(string output) => Regex.Matches(GameSession.Screen(output), "plane Plane Texture/0200_new at").Count;

	[Fact]
	public void PagesWrapACompletePageUnlocksOneMoreAndACollectedCardOpensAndLosesItsNewMark()
	{
		// Both flag strings hold 96 characters, one per card index.
		char[] collected = new string('0', 96).ToCharArray(), opened = new string('0', 96).ToCharArray();
		for (int i = 0; i < 12; i++)
		{
			collected[i] = '1';
		}
		// Cards 0 to 11 fill the first page, and card 20 sits on the second. Only cards 0 and 20
		// carry new marks.
		collected[20] = opened[0] = opened[20] = '1';
		using var game = new GameSession(GameSession.WithSave("testKey2FirstBootFlag=0",
			"testKey2CollectionFlags=" + new string(collected), "testKey2CollectionOpenCardFlags=" + new string(opened)));
		game.Do("wait 5");

		string book = game.Do("tap 400 110\nwait 3");
		// The page label's digits 1 and 4 join into 14. Tapping left gives 44 and tapping right
		// gives 14 again, so the book wraps both ways.
		Assert.Equal(14, GameSession.Number(book, "Texture/Number/0200_page/"));
		// The leading 13 is the count of cards collected in the save: the twelve on page one plus
		// card 20.
		Assert.Equal(13013, GameSession.Number(book, "Texture/Number/0200_comp/"));
		Assert.Equal(1, NewMarks(book));

		string card = game.Do("tap 86 565\nwait 2");
		Assert.Contains("texture viewCard Texture/Enemy/000 at", card);
		Assert.Equal(0, NewMarks(card));
		// After card 0 is opened, its flag in the save reads '0', so its new mark is gone.
		Assert.Equal('0', Regex.Match(game.Save, "testKey2CollectionOpenCardFlags=([01]+)").Groups[1].Value[0]);
		string closed = game.Do("tap 240 400\nwait 2");
		Assert.Contains("[audio] play Sound_org/cancel", closed);
		Assert.DoesNotContain("viewCard", GameSession.Screen(closed));

		Assert.Equal(44, GameSession.Number(game.Do("tap 160 150\nwait 2"), "Texture/Number/0200_page/"));
		Assert.Equal(14, GameSession.Number(game.Do("tap 320 150\nwait 2"), "Texture/Number/0200_page/"));
		Assert.True(GameSession.Shows(game.Do("tap 240 100\nwait 3"), "Texture/1000_bg"));

		game.Do("tap 400 110\nwait 3");
		// A leftward swipe moves to the second page, where card 20's mark is the only one.
		string second = game.Do("swipe 400 400 200 400\nwait 2");
		Assert.Equal(24, GameSession.Number(second, "Texture/Number/0200_page/"));
		Assert.Equal(1, NewMarks(second));
		Assert.Equal(14, GameSession.Number(game.Do("swipe 200 400 400 400\nwait 2"), "Texture/Number/0200_page/"));
		Assert.True(GameSession.Shows(game.Do("key escape\nwait 3"), "Texture/1000_bg"));
	}
}
