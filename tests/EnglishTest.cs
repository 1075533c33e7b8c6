/*
 * Starts the player with LC_ALL set to en_US.UTF-8, walks the main screens, rankings, help and
 * social buttons, and checks the English labels and shared texts.
 */
using Xunit;

public class EnglishTest {
	[Fact]
	public void EnglishDeviceShowsEnglishScreens() {
		using var server = new Server();
		// The language comes only from LC_ALL, which Game passes to the player.
		using var game = new Game(server, "10002", "en_US.UTF-8");
		string text = game.Do("wait 5", "show", "click MenuBar/BoutonModeSolo", "show", "click MainMenu/BoutonClassement", "show",
			"click ConnectFBClassementMenu/boutonConnect", "wait 3", "show", "click ClassementMenu/friendsBtn", "wait 3", "show", "click ClassementAmisMenu/BoutonInviterAmis",
			"click ClassementAmisMenu/BoutonRetour", "click ClassementMenu/backBtn", "click MenuBar/BoutonAide", "show", "click AideMenu/BoutonRegles", "show",
			"click ReglesMenu/BoutonRetour", "click AideMenu/BoutonReseauxSociaux", "show", "click ReseauxMenu/BoutonPartageTwitter", "click ReseauxMenu/BoutonSuivreTwitter");
		foreach (string line in new[] { "MultiMainMenu/headerTitle \"challenges\"", "MenuBar/ModeText \"solo\"", "MainMenu/startBtnTitle \"start\"",
			"MenuBar/ModeText \"challenges\"", "connectText \"You have to be logged with Facebook", "ClassementMenu/generalBtnTitle \"general\\nranking\"",
			"ClassementAmisMenu/headerTitle \"friends ranking\"", "join me on the 78 Laps game", "AideMenu/headerTitle \"help\"",
			"AideBar0/AideText \"no answer or wrong answer:\"", "ReseauxMenu/suivreText \"follow\"", "tweet: Unbeatable in F1?", "open url: https://twitter.com/ExampleRacingEn" })
			Assert.Contains(line, text);
		// No "é" appears anywhere in the output, so no French label was printed on these screens.
		Assert.DoesNotContain("é", text);
		// The French mode labels begin with "mode "; the English ones are just "solo" or
		// "challenges".
		Assert.DoesNotContain("mode ", text);
	}
}
