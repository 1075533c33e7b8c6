/*
 * Plays a full solo game with right, empty and wrong answers and checks the clock, the end timing,
 * the bonus and the answer count. It then checks that a pointless second game is not a record, and
 * calls the answer comparison in Utils directly.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

public class SoloRulesTest {
	static int Left(string screen) {
		// Seconds left are shown as two digits split by a space, so "4 7" reads as 47.
		Match m = Regex.Match(screen, "TexteDecompteSecondes \"(\\d) (\\d)\"");
		return int.Parse(m.Groups[1].Value + m.Groups[2].Value);
	}

	[Fact]
	public void ScoresSeriesPassesEmptyAnswersEndAndRecord() {
		using var server = new Server();
		using var game = new Game(server);
		SoloGameTest.Start(game);
		int score = 0;
		// Four right answers at difficulties 0, 1, 0, 1.
		for (int i = 0; i < 4; i++) score += SoloGameTest.Answer(game, i % 2);
		string before = game.Do("show");
		// An empty answer leaves the same theme on screen.
		Assert.Equal(SoloGameTest.Theme(before), SoloGameTest.Theme(game.Do("type", "enter", "show")));
		game.Do("type Zorro", "enter");
		string after = game.Do("click JeuMenu/Background", "show");
		// After the empty answer, the wrong one and the click, the clock shows exactly 2 seconds
		// less than before.
		Assert.Equal(Left(before) - 2, Left(after));
		for (int i = 0; i < 3; i++) score += SoloGameTest.Answer(game, i % 2);
		int left = Left(game.Do("show"));
		// With 30 seconds shown, the game is still on after 28.8 s and over after 1.4 s more;
		// invariant culture keeps "." as the decimal mark.
		Assert.DoesNotContain("TransitionMenu", game.Do("wait " + (left - 1.2).ToString(CultureInfo.InvariantCulture)));
		Assert.Contains("== SCREEN: TransitionMenu ==", game.Do("wait 1.4"));
		// level 0: 1 or 2 points, level 1: 4 or 6; bonus: 5 for the 4 in a row ended by the wrong answer, 5 for the 3 at the end
		string text = game.Do("wait 2", "show", "click RecordMenu/boutonSuivant", "show", "click ScoreMenu/BoutonTerminer");
		Assert.Contains("RecordMenu/scoreRecord \"" + (score + 10) + "\"", text);
		Assert.Contains("ScoreMenu/BonusText \"10\"", text);
		// Seven right answers out of eight entered: the wrong one counts, the empty one does not.
		Assert.Contains("ScoreMenu/ReponsesText \"7/8\"", text);
		// A second game with no answers scores 0 and gets no record screen.
		text = game.Do("click MainMenu/BoutonJouer", "wait 84", "show");
		Assert.DoesNotContain("RecordMenu", text);
		Assert.Contains("ScoreMenu/ScoreText \"0\"", text);
	}

	[Fact]
	public void AnswersCompareWithoutAccentsCaseSpacesOrPunctuation() {
		Assert.Equal("Montreal Bahrein Ecuries", Utils.RemoveDiacritics("Montréal Bahreïn Écuries"));
		Assert.True(Utils.CompareAnswers("magny cours", "Magny-Cours"));
		Assert.True(Utils.CompareAnswers("MONTREAL", "Montréal"));
		Assert.False(Utils.CompareAnswers("Monza", "Monaco"));
		// A prefix of the expected answer is not accepted.
		Assert.False(Utils.CompareAnswers("Senn", "Senna"));
	}
}
