/*
 * Solo main menu: Awake sets French labels and binds the play, statistics and rankings buttons to
 * static handlers, and SetLocalisationEN overwrites the labels in English. Play opens the rules on
 * the first run and the countdown afterwards, and statistics opens MES_STATS_MENU. Rankings goes
 * straight to CLASSEMENT_MENU in the editor or with a live Facebook connection; otherwise the
 * stored CONNECTED_TO_FB value decides between starting a login and opening the Facebook connect
 * screen.
 */
using UnityEngine;

public class MainMenu : Menu {
	public TextMesh headerTitle;
	public TextMesh startBtnTitle;
	public TextMesh rankBtnTitle;
	public TextMesh statsBtnTitle;
	
	static Transform boutonJouer;
	static Transform boutonClassement;
	static Transform boutonMesStats;
	static Transform boutonAide;
    
	/// <summary>
	/// Awake this instance.
	/// </summary>
    void Awake()
	{	
		headerTitle.text	= "mode solo";
		startBtnTitle.text	= "départ";
		rankBtnTitle.text	= "classements";
		statsBtnTitle.text	= "statistiques";
		
		boutonJouer = transform.Find("BoutonJouer");
		boutonJouer.GetComponent<BoutonScript>().onClick = new BoutonScript.OnClickFunction( OnClickJouer );
		
		boutonMesStats = transform.Find("BoutonMesStats");
		boutonMesStats.GetComponent<BoutonScript>().onClick = new BoutonScript.OnClickFunction( OnClickMesStats );
		
		boutonClassement = transform.Find("BoutonClassement");
		boutonClassement.GetComponent<BoutonScript>().onClick = new BoutonScript.OnClickFunction( OnClickClassement );
	}
	
	/// <summary>
	/// Sets the localisation EN.
	/// </summary>
	public override void SetLocalisationEN ()
	{
		headerTitle.text	= "solo";
		startBtnTitle.text	= "start";
		rankBtnTitle.text	= "rankings";
		statsBtnTitle.text	= "statistics";
	}

	/// <summary>
	/// Open this instance.
	/// </summary>
	public override void Open()
	{
	}
	
	/// <summary>
	/// Close this instance.
	/// </summary>
	public override void Close()
	{
	}
	
	///<summary>
	///Clic bouton jouer
	///</summary>
	static void OnClickJouer()
	{
		SoundManager.PlaySound(IdSons.BUTTON2);
		SoundManager.PlaySound(IdSons.FADE_MENU2);
		
		// Each new solo game starts with an empty list of opponent answers.
		Player.reponsesAdversaire = new System.Collections.ArrayList();
		
		// The first run shows the rules instead of the countdown, then clears the flag and
		// persists the change by storing 1 under "firstTime".
		if (Player.firstTime)
		{
			MenuManager.ChangeMenu("REGLES_MENU");
			ReglesMenu.SetCalledFromGame();
			
			Player.firstTime = false;
			PlayerPrefs.SetInt("firstTime", 1);
		}
		else
		{
			MenuManager.ChangeMenu("DECOMPTE_MENU");
		}
	}
	
	///<summary>
	///Clic bouton stats
	///</summary>
	static void OnClickMesStats()
	{
		SoundManager.PlaySound(IdSons.BUTTON2);
		SoundManager.PlaySound(IdSons.FADE_MENU2);
		
		MenuManager.ChangeMenu("MES_STATS_MENU");
	}
	
	///<summary>
	///Clic bouton classement
	///</summary>
	static void OnClickClassement()
	{
		SoundManager.PlaySound(IdSons.BUTTON2);
		SoundManager.PlaySound(IdSons.FADE_MENU2);
		
		if(!Application.isEditor)
		{
			if(FacebookAndroid.isSessionValid() && Player.CONNECTED_TO_FB) //Deja loggé
			{
				MenuManager.ChangeMenu("CLASSEMENT_MENU");
			}
			else //On s'authentifie
			{
				// A missing key, or any value other than 1, sends the player to the Facebook
				// connect screen for rankings.
				if(PlayerPrefs.HasKey("CONNECTED_TO_FB"))
				{
					if(PlayerPrefs.GetInt("CONNECTED_TO_FB") == 1)
					{
						
						// If a login was already launched, the click does nothing;
						// OnFBPictureLoaded opens rankings once the picture response arrives.
						if(!Player.LAUNCH_FB_CONNECT)
						{
							Player.LAUNCH_FB_CONNECT = true;
							Debug.Log("LAUNCH_FB_CONNECT MainMenu OnClickClassement");
							OnlineManager.onLoadFBPictureResponse = new OnlineManager.CallbackResponseFunction(OnFBPictureLoaded);
							FacebookAndroid.init(true);
							string[] perms = new string[] {"email", "user_birthday"};
							FacebookAndroid.loginWithReadPermissions(perms);
						}
					}
					else
					{
						MenuManager.ChangeMenu("CONNECT_FB_CLASSEMENT_MENU");
					}
				}
				else
				{
					MenuManager.ChangeMenu("CONNECT_FB_CLASSEMENT_MENU");
				} 
			}
		}
		else
		{
			MenuManager.ChangeMenu("CLASSEMENT_MENU");
		}
		
	}
	
	private static void OnFBPictureLoaded()
	{
		// Marks the player connected in memory and in PlayerPrefs, then fetches challenges before
		// showing rankings.
		Player.CONNECTED_TO_FB = true;
		PlayerPrefs.SetInt("CONNECTED_TO_FB", 1);
		Player.GetChallenges();
		
		MenuManager.ChangeMenu("CLASSEMENT_MENU");
	}
}
