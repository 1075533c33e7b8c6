/*
 * Starts a game with "10001" as its extra argument and checks that the splash screen leads to the
 * multiplayer main menu with a solo button.
 */
using Xunit;

public class StartTest {
	[Fact]
	public void StartReachesTheChallengeHub() {
		using var server = new Server();
		using var game = new Game(server, "10001");
		string screen = game.Do("wait 5", "show");
		Assert.Contains("== SCREEN: SplashMenu ==", screen);
		Assert.Contains("== SCREEN: MultiMainMenu ==", screen);
		Assert.Contains("MenuBar/BoutonModeSolo [button]", screen);
	}
}
