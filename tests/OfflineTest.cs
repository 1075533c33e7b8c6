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
		using (var game = new Game(server, device: device)) game.Do("wait 5");
		server.Stop();
		using var again = new Game(server, device: device);
		string text = SoloGameTest.Start(again);
		Assert.Contains("== SCREEN: MultiMainMenu ==", text);
		Assert.Contains("JeuMenu/ThemeText", text);
	}
}
