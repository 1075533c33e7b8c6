/*
 * Checks the rules screen, the sound settings and the social buttons, then restarts on the same
 * device folder to check that the sound settings were kept.
 */
using Xunit;

public class HelpTest {
	[Fact]
	public void RulesSoundsKeptAcrossRestartAndSocialNetworks() {
		using var server = new Server();
		string device;
		using (var game = new Game(server, "10001")) {
			device = game.Device;
			// On a fresh device, sound is on and the menu music loops from launch.
			Assert.Contains("sound: play Sons/211 (loop)", game.Do("wait 5"));
			string rules = game.Do("click MenuBar/BoutonAide", "click AideMenu/BoutonRegles", "show");
			Assert.Contains("ReglesMenu/aideText \"Vous avez 78 secondes", rules);
			Assert.Contains("ReglesMenu/BoutonRetour [button]", rules);
			Assert.Contains("== SCREEN: AideMenu ==", game.Do("click ReglesMenu/BoutonRetour"));
			// Turning the music off stops that loop.
			Assert.Contains("sound: stop Sons/211", game.Do("click AideMenu/BoutonSons", "click SonsMenu/BoutonSonOff", "click SonsMenu/BoutonMusicOff"));
			string social = game.Do("click SonsMenu/BoutonRetour", "click AideMenu/BoutonReseauxSociaux", "click ReseauxMenu/BoutonPartageFB",
				"click ReseauxMenu/BoutonPartageTwitter", "click ReseauxMenu/BoutonSuivreTwitter", "click ReseauxMenu/BoutonLikeFB");
			// With sounds off, the social clicks play nothing.
			Assert.DoesNotContain("sound:", social);
			Assert.Contains("facebook: dialog feed", social);
			Assert.Contains("tweet: Es-tu incollable en #F1", social);
			Assert.Contains("open url: https://twitter.com/ExampleRacingFr", social);
			Assert.Contains("open url: https://www.facebook.com/ExampleRacingPage", social);
		}
		// The same device brings back the saved settings, so navigating plays no sound.
		using (var again = new Game(server, "10001", device: device)) {
			Assert.DoesNotContain("sound:", again.Do("wait 5", "click MenuBar/BoutonAide", "click AideMenu/BoutonSons"));
			// Turning music back on restarts the loop.
			Assert.Contains("sound: play Sons/211 (loop)", again.Do("click SonsMenu/BoutonMusicOn"));
			// With effects back on, one of these two clicks plays Sons/113.
			Assert.Contains("sound: play Sons/113", again.Do("click SonsMenu/BoutonSonOn", "click SonsMenu/BoutonSonOff"));
		}
	}
}
