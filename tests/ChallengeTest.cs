/*
 * Drives the player through the challenge screens against a local server. One test seeds the
 * server's state file directly; most let a helper play Julie's challenge to Thomas, then reuse
 * Thomas's device folder so his restarted game finds it. Results are checked on the printed screen
 * dumps and on the server state read back as JSON. One test checks the query-string parser on its
 * own.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class ChallengeTest {
	/// <summary>
	/// These are object paths of the rows cloned into the friends list, the challenge hub and the
	/// answer list. A row is addressed by appending "#n" and a child path, as in Amis +
	/// "#2/Ami/BoutonDefi".
	/// </summary>
	const string Amis = "ListeAmisDefiMenu/ScrollPane/prefabAmiBar(Clone)", Hub = "MultiMainMenu/ScrollPane/prefabChallengeAttente(Clone)",
		Bar = "MultiScoreMenu/ScrollPane/prefabAnswerBar(Clone)";

	static JsonNode State(Server server) { return JsonNode.Parse(File.ReadAllText(server.State)); }

	// The path of the last shown object whose line holds text.
	static string PathOf(string screen, string text) { return screen.Split('\n').Last(l => l.Contains(text)).Split(' ')[0]; }

	// Thomas links his phone to Facebook once (so he plays); then Julie challenges him from her friends list and
	// plays Prost, Todt, Renault (4 points each, a series of 3: 5 bonus). Julie's game is left on her results screen.
	static Game JulieChallengesThomas(Server server, out string walk, out string thomasDevice) {
		// Thomas's game is disposed as soon as he is linked; only his device folder is kept, so a
		// later Game can start as the same phone.
		using (var thomas = new Game(server, "10002")) {
			thomas.Do("wait 5", "click MultiMainMenu/BoutonDefi", "click ConnectFBDefiMenu/boutonConnect", "wait 3");
			thomasDevice = thomas.Device;
		}
		var julie = new Game(server, "10001");
		walk = julie.Do("wait 5", "click MultiMainMenu/BoutonDefi", "click ConnectFBDefiMenu/boutonConnect", "wait 3", "show",
			"click " + Amis + "#2/Ami/BoutonDefi", "wait 1", "show", "click VersusDefiMenu/BoutonDepart", "click ReglesMenu/BoutonPlay", "wait 5",
			"type Prost", "enter", "type Todt", "enter", "type Renault", "enter", "wait 79", "show");
		return julie;
	}

	[Fact]
	public void ChallengeHubListsPendingSentAndFinishedAndJudgesThem() {
		using var server = new Server();
		// The server is stopped before the state file is written, so when it starts again below it
		// loads the seeded challenges.
		server.Stop();
		string G(int score) => "{\"score\": \"" + score + "\", \"series\": \"0\", \"reponses\": []}";
		// C("10002", "10001", 9, -1) gives request "10002100019-1", with Thomas as challenger
		// scoring 9 and game2 null. That is how a challenge still waiting for its second player is
		// seeded.
		string C(string p1, string p2, int s1, int s2) => "{\"request\": \"" + p1 + p2 + s1 + s2 + "\", \"player1\": \"" + p1 + "\", \"player2\": \"" + p2
			+ "\", \"game1\": " + G(s1) + ", \"game2\": " + (s2 < 0 ? "null" : G(s2)) + ", \"handed\": []}";
		// pending from Thomas; sent to Emma and Chloe; finished: won as challenger and as challenged, lost both ways, a draw, one more won
		File.WriteAllText(server.State, "{\"challenges\": [" + string.Join(",", C("10002", "10001", 9, -1), C("10001", "10003", 4, -1), C("10001", "10005", 6, -1),
			C("10001", "10002", 17, 10), C("10002", "10001", 9, 12), C("10001", "10002", 5, 8), C("10002", "10001", 14, 3), C("10001", "10002", 7, 7),
			C("10001", "10002", 20, 1)) + "]}");
		server.Start();
		string hub, device;
		using (var julie = new Game(server, "10001")) {
			device = julie.Device;
			hub = julie.Do("wait 5", "click MultiMainMenu/BoutonDefi", "click ConnectFBDefiMenu/boutonConnect", "wait 3", "click ListeAmisDefiMenu/BoutonRetour", "wait 2", "show");
			// Thomas's pending challenge is the hub's second row, and it offers Julie her turn.
			Assert.Contains(Hub + "#2/Defi/PrenomText \"À toi de jouer\"", hub);
			Assert.Contains(Hub + "#2/Defi/PhotoJoueur", hub);
			// Two challenges, to Emma and Chloe, are waiting, yet only one waiting row shows until
			// that section is expanded below.
			Assert.Single(hub.Split('\n'), l => l.Contains("\"En attente de réponse...\""));
			Assert.Contains("\"Victoire !     17/10\"", hub);
			// The score pair keeps the player1/player2 order while the verdict is Julie's. As
			// player2 she won 12 to 9, shown as "9/12", and lost 3 to 14, shown as "14/3".
			Assert.Contains("\"Victoire !     9/12\"", hub);
			Assert.Contains("\"Défaite !     5/8\"", hub);
			Assert.Contains("\"Défaite !     14/3\"", hub);
			Assert.Contains("MultiMainMenu/ScrollBarCursor", hub);
			// PathOf finds the section header reading "en attente...", and the click goes to the
			// BoutonPlus beside its DefiText.
			hub = julie.Do("click " + PathOf(hub, "\"en attente...\"").Replace("DefiText", "BoutonPlus"), "show");
			Assert.Equal(2, hub.Split('\n').Count(l => l.Contains("\"En attente de réponse...\"")));
			// The draw and the last win show only once the finished section is expanded and its
			// scroll bar is dragged.
			hub = julie.Do("click " + PathOf(hub, "\"derniers défis\"").Replace("DefiText", "BoutonPlus"), "drag MultiMainMenu/ScrollBarCursor -2000", "show");
			Assert.Contains("\"Égalité !     7/7\"", hub);
			Assert.Contains("\"Victoire !     20/1\"", hub);
		}
		// the linked phone starts again: the finished challenges keep their verdicts, also after the friends list,
		// whose challenge button is off for Thomas (his challenge runs)
		using var again = new Game(server, "10001", device: device);
		Assert.Contains("\"Victoire !     17/10\"", again.Do("wait 5", "show"));
		string amis = again.Do("click MultiMainMenu/BoutonDefi", "wait 3", "show");
		Assert.Contains(Amis + "#3/Ami/NomJoueur \"Thomas Bernard\"", amis);
		// Thomas's row still shows a challenge button, but without the [button] mark it cannot be
		// clicked.
		Assert.DoesNotContain(Amis + "#3/Ami/BoutonDefi [button]", amis);
		Assert.Contains("\"Victoire !     17/10\"", again.Do("click ListeAmisDefiMenu/BoutonRetour", "wait 2", "show"));
	}

	[Fact]
	public void JulieChallengesThomasAndPlays() {
		using var server = new Server();
		using var julie = JulieChallengesThomas(server, out string walk, out _);
		// Julie's second row is Thomas, who has played and can be challenged; her fourth row is a
		// friend who can only be invited.
		Assert.Contains(Amis + "#2/Ami/VictoireText \"0 victoire(s) / 0 défaite(s)\"", walk);
		Assert.Contains(Amis + "#2/Ami/DefiText \"défier\"", walk);
		Assert.Contains(Amis + "#4/Ami/DefiText \"inviter\"", walk);
		Assert.Contains("facebook: dialog apprequests", walk);
		// The request dialog is addressed to Thomas's id.
		Assert.Contains("[to, 10002]", walk);
		Assert.Contains("VersusDefiMenu/PrenomAdversaireText \"Thomas\"", walk);
		Assert.Contains("== SCREEN: DecompteMenu ==", walk);
		Assert.Contains("== SCREEN: JeuMenu ==", walk);
		Assert.Contains("MultiScoreMenu/Background [button]", walk);
		string results = julie.Do("click MultiScoreMenu/Background", "show");
		// 17 = 3 answers × 4 points, plus 5 bonus for a series of 3.
		Assert.Contains("PointsJoueurValueText \"17\"", results);
		Assert.Contains("BonusJoueurValueText \"5\"", results);
		Assert.Contains("MultiScoreMenu/ScrollPane/prefabSerieBar(Clone)#4 \"3\"", results);
		// The score is kept as a string, in game1, since Julie is the challenger.
		Assert.Equal("17", (string)State(server)["challenges"][0]["game1"]["score"]);
		string rest = julie.Do("click MultiScoreMenu/BoutonPartager", "click PartageMenu/BoutonFB", "click MultiScoreMenu/BoutonTerminer", "wait 1",
			"click MultiMainMenu/BoutonDefi", "wait 2", "show");
		Assert.Contains("facebook: dialog feed", rest);
		// The shared feed text names the opponent surname first.
		Assert.Contains("J'ai lancé un défi à Bernard Thomas", rest);
		Assert.Contains(Amis + "#2/Ami/BoutonDefi", rest);
		// While her challenge to Thomas waits, his row shows the button but not as clickable.
		Assert.DoesNotContain(Amis + "#2/Ami/BoutonDefi [button]", rest);
	}

	[Fact]
	public void ChallengeWithoutFacebookShowsTheOfflineScreen() {
		using var server = new Server();
		using var game = new Game(server);
		// No FB_USER is set here, so the connect button leads to the offline challenge screen.
		Assert.Contains("== SCREEN: OfflineDefiMenu ==", game.Do("wait 5", "click MultiMainMenu/BoutonDefi", "click ConnectFBDefiMenu/boutonConnect", "wait 1"));
	}

	[Fact]
	public void ThomasTakesUpThePendingChallenge() {
		using var server = new Server();
		string thomasDevice;
		// Julie's game is closed at once; the challenge stays on the server.
		using (JulieChallengesThomas(server, out _, out thomasDevice)) { }
		// The same device folder keeps Thomas's phone linked, so it opens on the hub with Julie's
		// challenge.
		using var thomas = new Game(server, "10002", device: thomasDevice);
		Assert.Contains(Hub + "#2/Defi/PrenomText \"À toi de jouer\"", thomas.Do("wait 5", "show"));
		string results = thomas.Do("click " + Hub + "#2/Defi/BoutonDefi", "click ReglesMenu/BoutonPlay", "wait 5", "type Piquet", "enter", "wait 80", "show");
		// Thomas's one answer scores 0, against Julie's 17 and her 5 bonus.
		Assert.Contains("PointsJoueurValueText \"0\"", results);
		Assert.Contains("PointsAdversaireValueText \"17\"", results);
		Assert.Contains("BonusAdversaireValueText \"5\"", results);
		Assert.Contains(Bar + "#1/AnswerText \"Piquet\"", results);
		// Clicking the first answer row changes its text from Piquet to Prost.
		Assert.Contains(Bar + "#1/AnswerText \"Prost\"", thomas.Do("click " + Bar + "#1", "show"));
		// The opponent's score block switches the list to Julie's answers and her series.
		string opponent = thomas.Do("click MultiScoreMenu/ScoreAdversaire/FondScoreAdversaire", "show");
		Assert.Contains(Bar + "#2/AnswerText \"Todt\"", opponent);
		Assert.Contains(Bar + "#3/AnswerText \"Renault\"", opponent);
		Assert.Contains("MultiScoreMenu/ScrollPane/prefabSerieBar(Clone)#4 \"3\"", opponent);
	}

	[Fact]
	public void FinishedChallengeOpensAndChallengesAgain() {
		using var server = new Server();
		string thomasDevice;
		using (JulieChallengesThomas(server, out _, out thomasDevice)) { }
		using var thomas = new Game(server, "10002", device: thomasDevice);
		string hub = thomas.Do("wait 5", "click " + Hub + "#2/Defi/BoutonDefi", "click ReglesMenu/BoutonPlay", "wait 5", "type Piquet", "enter", "wait 82",
			"click MultiScoreMenu/BoutonTerminer", "wait 2", "show");
		// Once played, the challenge moves to the sixth row with Thomas's verdict; the scores read
		// game1/game2, Julie's 17 over his 0.
		Assert.Contains(Hub + "#6/Defi/PrenomText \"Défaite !     17/0\"", hub);
		string seen = thomas.Do("click " + Hub + "#6/Defi/BackDefi", "show");
		Assert.Contains("PointsAdversaireValueText \"17\"", seen);
		Assert.Contains(Bar + "#1/AnswerText \"Piquet\"", seen);
		// after looking at a finished challenge, a new one still sends its results
		string again = thomas.Do("click MultiScoreMenu/BoutonTerminer", "wait 1", "click " + Hub + "#6/Defi/BoutonDefi", "wait 1",
			"click VersusDefiMenu/BoutonDepart", "wait 85");
		// Challenging again sends a request to Julie's id, and after the game it reaches the
		// results screen.
		Assert.Contains("[to, 10001]", again);
		Assert.Contains("== SCREEN: MultiScoreMenu ==", again);
		// The new challenge is the state's second entry and already holds Thomas's game as game1.
		Assert.NotNull(State(server)["challenges"][1]["game1"]);
	}

	[Fact]
	public void JulieCancelsHerSentChallenge() {
		using var server = new Server();
		using var julie = JulieChallengesThomas(server, out _, out _);
		string hub = julie.Do("click MultiScoreMenu/BoutonTerminer", "wait 2", "show");
		// Julie's sent challenge is the hub's fourth row.
		Assert.Contains(Hub + "#4/Defi/PrenomText \"En attente de réponse...\"", hub);
		string after = julie.Do("click " + Hub + "#4/Defi/BoutonSupprimer", "wait 2", "show", "click " + Hub + "#4/Empty/BoutonInviter", "wait 1");
		Assert.Contains(Hub + "#4/Empty/EmptyText \"Aucun défi envoyé.\\nInvitez vos amis.\"", after);
		Assert.Contains("facebook: dialog apprequests", after);
		// The invite from the empty row opens the request dialog with no recipient.
		Assert.DoesNotContain("[to,", after);
		// Deleting the sent challenge removes it from the server's state.
		Assert.Empty(State(server)["challenges"].AsArray());
	}

	[Fact]
	public void RequestDialogQueryString() {
		// The key "to[0]" arrives percent-encoded and comes back decoded.
		var query = Utils.ParseQueryString("fbconnect://success?request=123&to%5B0%5D=10002");
		Assert.Equal("123", query["request"]);
		Assert.Equal("10002", query["to[0]"]);
		// A URL with no query part gives an empty result.
		Assert.Empty(Utils.ParseQueryString("fbconnect://success"));
	}
}
