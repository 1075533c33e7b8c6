/*
 * Screen that asks the player to log in with Facebook before challenging friends. The connect
 * button starts the login once, and when the profile picture has loaded the screen records the
 * connection, fetches challenges and moves on to the friend list.
 */
using UnityEngine;

public class ConnectFBDefiMenu : Menu {

	public TextMesh headerTitle;
	public TextMesh connectBtnTitle;
	public TextMesh connectText;
    public BoutonScript boutonRetour;
	public BoutonScript boutonConnect;

	void Awake(){
		boutonRetour.onClick = OnClickRetour;
		boutonConnect.onClick = OnClickConnect;
		headerTitle.text = "mode défis";
		connectBtnTitle.text = "connexion";
		connectText.text = "Connectez-vous pour défier vos amis.";
	}
    
	public override void SetLocalisationEN(){
		headerTitle.text = "challenges";
		connectBtnTitle.text = "login";
		connectText.text = "You have to be logged with Facebook to challenge\nyour friends.";
	}

	public override void Open() {
		// nothing
	}
	
	public override void Close() {
		// nothing
	}

    static void OnClickRetour() {
		SoundManager.PlaySound(112);
        MenuManager.ChangeMenu(MenuManager.MULTI_MAIN_MENU);
    }

	static void OnClickConnect() {
		SoundManager.PlaySound(IdSons.BUTTON2);
		
		// The flag lets only the first tap start a login. The callback is stored before login
		// begins, so it is in place when the picture load reports back.
		if(!Player.LAUNCH_FB_CONNECT) {
            Player.LAUNCH_FB_CONNECT = true;
			OnlineManager.onLoadFBPictureResponse = OnFBPictureLoaded;

            FacebookAndroid.init(true);
            string[] perms = new string[] {"email", "user_birthday"};
            FacebookAndroid.loginWithReadPermissions(perms);
		}
	}

    static void OnFBPictureLoaded() {
        Player.CONNECTED_TO_FB = true;
        // The connection is kept in PlayerPrefs as 1 as well as in the in-memory flag.
        PlayerPrefs.SetInt("CONNECTED_TO_FB", 1);

		Player.GetChallenges();

		MenuManager.ChangeMenu(MenuManager.LISTE_AMIS_DEFI_MENU);
    }
}
