/*
 * Drives the title screen: spending plays, plays that come back over time, and the buttons and
 * back key. It also covers the ad dialog shown when no plays are left, and the icon ads delivered
 * by plugin messages. Plays and the time of the next return are seeded through the save's
 * GameCount and CountUpTime keys. The ad dialog check points the process's HTTP_PROXY at a local
 * listener that answers both the ad request and the image request.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

public class TitleTests
{
	/// <summary>
	/// The due time is written with DateTime's default ToString, in the same local form that
	/// DateTime.Parse reads back below.
	/// </summary>
	private static string Due(TimeSpan fromNow) => "testKey2CountUpTime=" + (DateTime.Now + fromNow);

	[Fact]
	public void ATapSpendsAPlayAndStartsAGameWithThePlayMusic()
	{
		using var game = new GameSession();
		string title = game.ToTitle();
		// A fresh save starts with three plays and a timer showing 0.
		Assert.Equal(3, Regex.Matches(GameSession.Screen(title), "Texture/1000_life1_ at").Count);
		Assert.True(GameSession.Shows(title, "Texture/Number/time/0"));

		string play = game.Do("tap 240 500\nwait 5");
		Assert.Contains("[audio] play bgm/play", play);
		Assert.True(GameSession.Shows(play, "Texture/1100_btn2"));
		Assert.Equal(2, Regex.Matches(GameSession.Screen(play), "Texture/1000_life1_ at").Count);
		// One play spent from three leaves 2, and the next return falls due more than four minutes
		// later.
		Assert.Contains("testKey2GameCount=2", game.Save);
		Assert.True(DateTime.Parse(Regex.Match(game.Save, "testKey2CountUpTime=(.*)").Groups[1].Value) > DateTime.Now.AddMinutes(4));
	}

	[Fact]
	public void TheButtonsOpenSettingsTheRankingAndTheCardBookAndTheBackKeyAnAd()
	{
		using var game = new GameSession();
		game.ToTitle();
		// A tap between the buttons starts no game.
		Assert.DoesNotContain("bgm/play", game.Do("tap 150 110\nwait 2"));
		// A swipe that begins on the settings button opens settings, even though it ends at 150,
		// 110.
		Assert.True(GameSession.Shows(game.Do("swipe 80 110 150 110\nwait 2"), "Texture/0500_bg"));
		// Leaving settings for the title opens an ad.
		Assert.Contains("openImobileAd(", game.Do("tap 240 120\nwait 2"));
		Assert.Contains("ScoreCenter.getInstance.show(", game.Do("tap 240 110\nwait 2"));
		Assert.Contains("plane Plane Texture/0200_bg at 240,360", game.Do("tap 400 110\nwait 2"));
		game.Do("tap 240 100\nwait 2");
		// Escape on the title opens the back-key ad.
		Assert.Contains("openImobileAdBackKey(", game.Do("key escape\nwait 2"));
	}

	[Fact]
	public void OutOfPlaysATapOpensTheAdDialogWhoseImageOpensItsLink()
	{
		using var server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		Task.Run(() => Serve(server));
		// No plays are left and none returns for an hour, so a start tap opens the ad dialog
		// instead of a game.
		string dir = GameSession.WithSave("testKey2FirstBootFlag=0", "testKey2GameCount=0", Due(TimeSpan.FromHours(1)));
		using var game = new GameSession(dir, "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
		game.Do("wait 10");

		string dialog = game.Do("tap 240 500\nwait 3");
		Assert.DoesNotContain("bgm/play", dialog);
		Assert.True(GameSession.Shows(dialog, "Texture/adDialog"));
		// The dialog's image is placed at 240, 390 at 400 × 291.
		Assert.Contains("texture texture1 image 10x10 at 240,390 size 400x291", dialog);

		// Settings hide the dialog with the title; coming back builds it once, in place of the old one.
		string settings = GameSession.Screen(game.Do("tap 80 110\nwait 3"));
		Assert.DoesNotContain("Texture/adDialog", settings);
		Assert.DoesNotContain("image 10x10", settings);
		string back = game.Do("tap 240 120\nwait 3");
		// Exactly one dialog and one image after returning, not a second copy stacked on the
		// first.
		Assert.Single(Regex.Matches(GameSession.Screen(back), "Texture/adDialog at"));
		Assert.Single(Regex.Matches(GameSession.Screen(back), "image 10x10 at"));

		string link = game.Do("tap 240 390\nwait 2");
		// Tapping the image opens the link URL from the served XML.
		Assert.Contains("android.net.Uri.parse(https://shop.example/item)", link);
		Assert.Contains("startActivity(android.content.Intent)", link);

		// Tapping 240, 150 closes the dialog along with its image.
		string closed = game.Do("tap 240 150\nwait 2");
		Assert.False(GameSession.Shows(closed, "Texture/adDialog"));
		Assert.DoesNotContain("image 10x10", GameSession.Screen(closed));
	}

	/// <summary>The ad server and its image host, reached through HTTP_PROXY.</summary>
	private static async Task Serve(TcpListener server)
	{
		byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 10, 0, 0, 0, 10, 8, 6, 0, 0, 0 };
		// The ad answer names the image URL to fetch and the link URL to open.
		byte[] xml = Encoding.UTF8.GetBytes("<ad><imgurl>http://img.example/ad.png</imgurl><lnkurl>https://shop.example/item</lnkurl></ad>");
		// Serves each connection in turn until the process ends. Only the request line is read,
		// and any request without getadsinfo in it gets the image.
		while (true)
		{
			using TcpClient client = await server.AcceptTcpClientAsync();
			var stream = client.GetStream();
			string request = new StreamReader(stream).ReadLine();
			byte[] body = request.Contains("getadsinfo") ? xml : png;
			// Content-Length with Connection: close tells the client where the body ends.
			byte[] head = Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n");
			await stream.WriteAsync(head);
			await stream.WriteAsync(body);
		}
	}

	[Fact]
	public void OverduePlaysComeBackOneForEachAddTimeAndNoMoreThanThree()
	{
		using (var game = new GameSession(GameSession.WithSave("testKey2FirstBootFlag=0", "testKey2GameCount=0", Due(TimeSpan.FromMinutes(-7)))))
		{
			string title = game.Do("wait 5");
			Assert.Equal(2, Regex.Matches(GameSession.Screen(title), "Texture/1000_life1_ at").Count);
			// If plays return one per five minutes, as 770 implies, then seven minutes overdue
			// gives one play at the due time and one five minutes later. That leaves 2 plays and a
			// timer whose leading digit is 2.
			Assert.Equal(2, GameSession.Number(title, "Texture/Number/time/") / 100);
			Assert.Contains("testKey2GameCount=2", game.Save);
		}
		using (var game = new GameSession(GameSession.WithSave("testKey2FirstBootFlag=0", "testKey2GameCount=1", Due(TimeSpan.FromMinutes(-60)))))
		{
			// An hour overdue would return many plays, but the count stops at 3.
			Assert.Equal(3, Regex.Matches(GameSession.Screen(game.Do("wait 5")), "Texture/1000_life1_ at").Count);
			Assert.Contains("testKey2GameCount=3", game.Save);
		}
	}

	[Fact]
	public void APlayDueDuringAGameComesBackInTheGame()
	{
		using var game = new GameSession(GameSession.WithSave("testKey2FirstBootFlag=0", "testKey2GameCount=1", Due(TimeSpan.FromSeconds(2))));
		game.Do("wait 5");
		// The start spends the only play, leaving no life icons.
		Assert.Empty(Regex.Matches(GameSession.Screen(game.Do("tap 240 500\nwait 5")), "Texture/1000_life1_ at"));
		Thread.Sleep(2500);
		// Waiting past the two-second due time returns a play while the game is still running. The
		// saved count goes back to 1.
		Assert.Single(Regex.Matches(GameSession.Screen(game.Do("wait 2")), "Texture/1000_life1_ at"));
		Assert.Contains("testKey2GameCount=1", game.Save);
	}

	[Fact]
	public void IconAdsDeliveredByThePluginShowAndATapReachesIt()
	{
		using var game = new GameSession();
		string boot = game.ToTitle();
		Assert.Contains("jp.co.lanvivia.Imobile.initImobileAd(", boot);
		Assert.Contains("new android.widget.RelativeLayout$LayoutParams(480, 69)", boot);
		Assert.Contains("com.google.ads.AdView.loadAd(", boot);
		Assert.Contains("ScoreCenter.getInstance.initialize(", boot);

		// These messages imitate the plugin delivering icon 0's bitmap and its title.
		string icons = game.Do("message AdIcon GetBitmap 0\nmessage AdIcon GetTitle Shop,0\nwait 1");
		Assert.Contains("texture icon0 image 0x0 at 60,215 size 82x82", icons);
		Assert.Contains("text \"Shop\" icon0", icons);
		// A tap on the icon is passed to the plugin as a touch on sublayer 0.
		Assert.Contains("com.example.adiconast.MyController.sublayerTouched(0)", game.Do("tap 60 215\nwait 1"));
		// The icon stays on screen after settings open.
		Assert.Contains("texture icon0 image 0x0 at 60,215", game.Do("tap 80 110\nwait 2"));
	}
}
