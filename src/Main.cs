/*
 * Starts the game: keeps the screen awake, plays the start sound, signs in, initialises Twitter,
 * notifications and the managers, opens the splash menu, then sizes the orthographic camera to the
 * screen's aspect.
 */
using UnityEngine;

public class Main : MonoBehaviour {

	private Camera mainCamera;

	// Use this for initialization
	void Start () {

		// désactiver standby, ne jamais laisser "dormir" l'écran
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		SoundManager.PlaySound (211);

		GameCenter.Authenticate ();

		// Twitter Init
		TwitterAndroid.init (Config.TWITTER_CONSUMER_KEY, Config.TWITTER_CONSUMER_SECRET);

		// Check for notifications
		GoogleCloudMessaging.checkForNotifications ();

		// creer les managers
		OnlineManager.Initialize ();
		Player.Initialize();
		
		GCMRegister.RegisterToken ();
		
		MenuManager.Initialize ();
		MenuManager.ChangeMenu ("SPLASH_MENU");

		mainCamera = gameObject.GetComponent<Camera>();
		// Example: a 1136x640 screen gives 1.775 / 1.5 ≈ 1.183, so orthographicSize ≈ 568; a
		// screen with a 1.5 aspect keeps exactly 480.
		float screenRatio = ((float)Screen.height) / ((float)Screen.width);
		float ratio = screenRatio/(1.5f);
		gameObject.camera.orthographicSize = 480 * ratio;
	}
	

}
