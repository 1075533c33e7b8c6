/*
 * Seeds best scores into the server state and checks the general and friends rankings Julie sees
 * after linking Facebook. It also checks that a linked device goes straight to the rankings on
 * restart, and that a refused login leads to the offline rankings screen.
 */
using System.IO;
using System.Linq;
using Xunit;

public class RankingsTest {
	// Best scores on the server: Julie's friends Thomas, Emma, Chloe; Lucas is no friend of hers; eight nameless players fill the general ranking.
	static void Seed(Server server) {
		// Ids 20000 to 20007 score 10 to 17. Sorted, the 13 scores run 120, 80, 60, 50, 30, 17,
		// 16, 15…, so Julie's 50 is fourth and position 8 holds 15.
		var scores = new[] { ("10001", 50), ("10002", 120), ("10003", 80), ("10004", 60), ("10005", 30) }.Concat(Enumerable.Range(0, 8).Select(k => ("2000" + k, 10 + k)));
		server.Stop();
		// The server is stopped first so that it reloads this file when it starts; scores are
		// written as strings.
		File.WriteAllText(server.State, "{\"games\":[" + string.Join(",", scores.Select(s => "{\"udid\":\"u\",\"id_fb\":\"" + s.Item1 + "\",\"score\":\"" + s.Item2 + "\"}")) + "]}");
		server.Start();
	}

	[Fact]
	public void ConnectThenGeneralAndFriendsRankingsAndDirectlyOnNextStart() {
		using var server = new Server();
		Seed(server);
		string device;
		using (var game = new Game(server, "10001")) {
			device = game.Device;
			Assert.Contains("== SCREEN: ConnectFBClassementMenu ==", game.Do("wait 5", "click MenuBar/BoutonModeSolo", "click MainMenu/BoutonClassement"));
			Assert.Contains("== SCREEN: ClassementMenu ==", game.Do("click ConnectFBClassementMenu/boutonConnect", "wait 3"));
			string general = game.Do("click ClassementMenu/generalBtn", "wait 3", "show");
			// Julie is fourth in the general ranking: only Thomas's 120, 10003's 80 and 10004's 60
			// are above her.
			Assert.Contains("ClassementJoueur/PositionJoueur \"4\"", general);
			Assert.Contains("(Clone)#1/PrenomJoueur \"Thomas\"", general);
			Assert.Contains("(Clone)#8/PositionJoueur \"8\"", general);
			string scrolled = game.Do("drag ClassementGeneralMenu/ScrollBarCursor -350", "show");
			// Dragging reuses the row objects, so clone #1 now holds position 9.
			Assert.Contains("(Clone)#1/PositionJoueur \"9\"", scrolled);
			Assert.Contains("(Clone)#3/PositionJoueur \"11\"", scrolled);
			Assert.DoesNotContain("\"Thomas\"", scrolled);
			string friends = game.Do("click ClassementGeneralMenu/BoutonRetour", "click ClassementMenu/friendsBtn", "wait 3", "show");
			Assert.Contains("(Clone)#2/PrenomJoueur \"Emma\"", friends);
			// Among friends only Thomas (120) and Emma (80) are above Julie's 50; Lucas's 60 is
			// left out, so she is third.
			Assert.Contains("ClassementJoueur/PositionJoueur \"3\"", friends);
			Assert.DoesNotContain("Lucas", friends);
			Assert.Contains("facebook: dialog apprequests", game.Do("click ClassementAmisMenu/BoutonInviterAmis"));
		}
		using (var again = new Game(server, "10001", device: device)) {
			string text = again.Do("wait 5", "click MenuBar/BoutonModeSolo", "click MainMenu/BoutonClassement");
			Assert.Contains("== SCREEN: ClassementMenu ==", text);
			// The link saved on the device skips the connect screen.
			Assert.DoesNotContain("ConnectFBClassementMenu", text);
		}
	}

	[Fact]
	public void RefusedLoginLeadsToOfflineRankings() {
		using var server = new Server();
		// Without a Facebook user, connecting fails.
		using var game = new Game(server, null);
		string text = game.Do("wait 5", "click MenuBar/BoutonModeSolo", "click MainMenu/BoutonClassement", "click ConnectFBClassementMenu/boutonConnect", "show");
		Assert.Contains("facebook: login failed", text);
		Assert.Contains("OfflineClassementMenu/ConnectText \"Vous devez avoir une connexion internet", text);
		Assert.Contains("== SCREEN: MainMenu ==", game.Do("click OfflineClassementMenu/BoutonRetour"));
	}
}
