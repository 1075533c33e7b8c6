/*
 * Drives a solo game through a Game bound to a Server and checks the screens, sounds, achievement
 * and saved state it produces. The game reaches the question screen through Start. Answer then
 * reads the theme off the dumped screen, looks it up in the server's stub questions.json and types
 * the stored answer for the chosen difficulty. Start, Theme and Answer are static and shared with
 * the rules and stats tests, so Answer is only meaningful once Start has reached the game screen.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

public class SoloGameTest {
	/// <summary>
	/// Questions under key "1" of the stub data are read once, when the class loads; Answer finds
	/// its question here by theme, so a shown theme missing from this array makes First throw.
	/// </summary>
	static readonly JsonArray Questions = JsonNode.Parse(File.ReadAllText(Path.Combine(Server.Root, "stubs/Server/data/questions.json")))["1"].AsArray();

	// A first solo game on a fresh device: solo mode, the rules with their play button, the countdown, the game.
	public static string Start(Game game) {
		return game.Do("wait 5", "click MenuBar/BoutonModeSolo", "click MainMenu/BoutonJouer", "show", "click ReglesMenu/BoutonPlay", "wait 4", "show");
	}

	public static string Theme(string screen) {
		// Takes the quoted text after "/ThemeText" and turns escaped line breaks into spaces so it
		// can equal nom_theme, e.g. ThemeText "Grand\nPrix" gives "Grand Prix".
		return Regex.Match(screen, "/ThemeText \"(.*)\"").Groups[1].Value.Replace("\\n", " ");
	}

	// Types the answer of that difficulty to the question shown; returns what it is worth (1/2 at level 0, 4/6 at level 1).
	public static int Answer(Game game, int difficulte) {
		string theme = Theme(game.Do("show"));
		JsonNode q = Questions.First(q => (string)q["nom_theme"] == theme);
		// Difficulty is matched as a string, so 1 selects the answer whose difficulte is "1".
		game.Do("type " + q["reponses"].AsArray().First(r => (string)r["difficulte"] == difficulte.ToString())["reponse"], "enter");
		// Only level "0" uses the first formula: difficulty 1 is worth 2 there, and 6 at any other
		// level.
		return (string)q["level_theme"] == "0" ? 1 + difficulte : 4 + 2 * difficulte;
	}

	[Fact]
	public void FirstGameGoesFromTheRulesToRecordScoreAndMainMenu() {
		using var server = new Server();
		using var game = new Game(server);
		string text = Start(game);
		Assert.Contains("ReglesMenu/BoutonPlay [button]", text);
		Assert.Contains("== SCREEN: DecompteMenu ==", text);
		Assert.Contains("achievement: ACHIEVEMENT_ID_AMATEUR progress 1", text);
		Assert.Contains("JeuMenu/LettreThemeText", text);
		int points = Answer(game, 0);
		// With a single answer typed, the record score, final score and stored score must all
		// equal its worth.
		text = game.Do("wait 80", "show");
		Assert.Contains("== SCREEN: TransitionMenu ==", text);
		Assert.Contains("sound: play Sons/211 (loop)", text);
		Assert.Contains("RecordMenu/scoreRecord \"" + points + "\"", text);
		text = game.Do("click RecordMenu/boutonSuivant", "show", "click ScoreMenu/BoutonTerminer");
		Assert.Contains("ScoreMenu/ScoreText \"" + points + "\"", text);
		Assert.Contains("== SCREEN: MainMenu ==", text);
		// The server state file keeps the finished game's score as a string in the first entry of
		// "games".
		Assert.Equal(points.ToString(), (string)JsonNode.Parse(File.ReadAllText(server.State))["games"][0]["score"]);
	}

	[Fact]
	public void BackButtonLeavesTheGame() {
		using var server = new Server();
		using var game = new Game(server);
		Start(game);
		// The extra wait checks that no transition screen appears later once the game was left.
		string text = game.Do("click JeuMenu/BoutonRetour", "wait 80");
		Assert.Contains("== SCREEN: MainMenu ==", text);
		Assert.DoesNotContain("TransitionMenu", text);
	}
}
