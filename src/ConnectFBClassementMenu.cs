/*
 * Asks the player to log in with Facebook before rankings can be shown. The connect button starts
 * an Android Facebook login, and once the player's picture has loaded, the player is marked as
 * connected and the ranking hub opens.
 */
using UnityEngine;

public class ConnectFBClassementMenu : Menu
{
    public TextMesh headerTitle;
    public TextMesh connectBtnTitle;
    public TextMesh connectText;

    public BoutonScript boutonRetour;
    public BoutonScript boutonConnect;

    void Awake()
    {
        this.boutonRetour.onClick = this.OnClickRetour;
        this.boutonConnect.onClick = this.OnClickConnect;

        this.headerTitle.text = "classements";
        this.connectBtnTitle.text = "connexion";
        this.connectText.text = "Connectez-vous pour connaitre le classement\ngénéral et de vos amis.";
    }

    public override void SetLocalisationEN()
    {
        this.headerTitle.text = "ranking";
        this.connectBtnTitle.text = "login";
        this.connectText.text = "You have to be logged with Facebook to know your\ngeneral and friends ranking.";
    }

    public override void Open()
    {

    }

    public override void Close()
    {

    }

    void OnClickRetour()
    {
        SoundManager.PlaySound(112);
        MenuManager.ChangeMenu("MAIN_MENU");
    }

    void OnClickConnect()
    {
        SoundManager.PlaySound(IdSons.BUTTON2);

        // The LAUNCH_FB_CONNECT flag keeps repeated taps from starting a second login.
        if (!Player.LAUNCH_FB_CONNECT)
        {
            Player.LAUNCH_FB_CONNECT = true;
            OnlineManager.onLoadFBPictureResponse = OnFBPictureLoaded;
            FacebookAndroid.init(true);
            string[] perms = new string[2] { "email", "user_birthday" };
            FacebookAndroid.loginWithReadPermissions(perms);
        }
    }

    static void OnFBPictureLoaded()
    {
        Player.CONNECTED_TO_FB = true;
        // Saving the state to PlayerPrefs keeps it from one session to the next.
        PlayerPrefs.SetInt("CONNECTED_TO_FB", 1);
        MenuManager.ChangeMenu("CLASSEMENT_MENU");
    }
}
