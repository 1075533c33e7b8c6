/*
 * Switches between solo and challenge modes from the menu bar, whose label names the mode it would
 * switch to, then opens trophies and help.
 */
using Xunit;

public class MenuBarTest {
	[Fact]
	public void MenuBarSwitchesModeOpensHelpAndShowsTrophies() {
		using var server = new Server();
		using var game = new Game(server);
		string text = game.Do("wait 5", "click MenuBar/BoutonModeSolo", "show");
		Assert.Contains("== SCREEN: MainMenu ==", text);
		Assert.Contains("MenuBar/BoutonModeMulti [button]", text);
		// On the solo screen the label offers "mode défis".
		Assert.Contains("MenuBar/ModeText \"mode défis\"", text);
		text = game.Do("click MenuBar/BoutonModeMulti", "show", "click MenuBar/BoutonTrophee", "click MenuBar/BoutonAide");
		Assert.Contains("== SCREEN: MultiMainMenu ==", text);
		Assert.Contains("MenuBar/ModeText \"mode solo\"", text);
		Assert.Contains("achievements: ", text);
		Assert.Contains("== SCREEN: AideMenu ==", text);
	}
}
