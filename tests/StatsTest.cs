/*
 * Plays one scored solo game on a device, then starts a new Game on the same server and device and
 * checks the statistics bars built from that game. It also checks the share menu's Facebook, SMS
 * and Twitter actions and that the menu closes again.
 */
using System.Text.RegularExpressions;
using Xunit;

public class StatsTest {
	[Fact]
	public void StatisticsShowTheGameAndShareIt() {
		using var server = new Server();
		string device;
		int p;
		// The first game is disposed before the second starts, so the stats can only come from
		// what the device kept.
		using (var first = new Game(server)) {
			SoloGameTest.Start(first);
			p = SoloGameTest.Answer(first, 1);
			first.Do("wait 82");
			device = first.Device;
		}
		// kept on the device: read again at the next start
		using var game = new Game(server, device: device);
		string text = game.Do("wait 5", "click MenuBar/BoutonModeSolo", "click MainMenu/BoutonMesStats", "show");
		const string bar = "MesStatsMenu/ScrollPane/prefabStatBar(Clone)#";
		Assert.Contains(bar + "1/ScoreText \"" + p + ",0\"", text);
		Assert.Contains(bar + "2/ScoreText \"" + p + "\"", text);
		Assert.Contains(bar + "3/ScoreText \"1\"", text);
		Assert.Contains(bar + "4/ScoreText \"1\"", text);
		// Parentheses are escaped so the bar path matches literally, and bar 5 is checked only as
		// a digit, comma and digit.
		Assert.Matches(bar.Replace("(", "\\(").Replace(")", "\\)") + "5/ScoreText \"[1-9],\\d\"", text);
		Assert.Contains(bar + "6/ScoreText \"" + p + "\"", text);
		text = game.Do("click " + bar + "2/BoutonPartager", "wait 1", "click PartageMenu/BoutonFB", "click PartageMenu/BoutonSMS", "click PartageMenu/BoutonTwitter");
		Assert.Contains("facebook: dialog feed", text);
		// The SMS body is percent-encoded: %20 is a space, %28 and %29 the parentheses.
		Assert.Contains("open url: sms:?body=Mon%20meilleur%20score%20sur%2078%20Laps%20est%20de%20" + p + "%20point%28s%29", text);
		Assert.Contains("tweet: Mon meilleur score", text);
		text = game.Do("show");
		Assert.Contains("PartageMenu/TweetText", text);
		// After tweeting, the tweet text is shown in place of the Twitter button.
		Assert.DoesNotContain("PartageMenu/BoutonTwitter", text);
		game.Do("click PartageMenu/Background", "wait 1");
		// Clicking the background closes the share menu.
		Assert.DoesNotContain("PartageMenu", game.Do("show"));
	}
}
