using Xunit;

public class OfflineTest {
	[Fact]
	public void QuestionsComeFromTheCacheWhenTheServerIsDown() {
		using var server = new Server();
		server.Stop();
		string device;
		using (var game = new Game(server)) {
			Assert.Contains("ConnectText \"Vous devez avoir une connexion internet", game.Do("wait 5", "show"));
			device = game.Device;
		}
		server.Start();
		using (var game = new Game(server, "10001", device: device)) game.Do("wait 5", "click MultiMainMenu/BoutonDefi", "click ConnectFBDefiMenu/boutonConnect", "wait 3");
		server.Stop();
		// the phone is linked to Facebook: the hub opens, then the failed Graph request the offline challenge screen
		using var again = new Game(server, "10001", device: device);
		string text = again.Do("wait 5", "click OfflineDefiMenu/BoutonRetour") + SoloGameTest.Start(again);
		Assert.Contains("== SCREEN: MultiMainMenu ==", text);
		Assert.Contains("== SCREEN: OfflineDefiMenu ==", text);
		Assert.Contains("JeuMenu/ThemeText", text);
	}
}
