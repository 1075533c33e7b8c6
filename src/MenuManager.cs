/*
 * Holds every menu screen of the scene as a static reference and makes one of them visible at a
 * time. Initialize must run first: it looks each screen up by name, hands several of them to
 * OnlineManager, switches all of them to English unless the player's language is French, and then
 * hides them all. ChangeMenu then closes and hides the current screen, picks the new one from its
 * name constant, shows or hides the shared menu bar, and activates and opens the new screen. The
 * two main menus also set Player.modeMulti, and every other screen leaves it as it was.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MenuManager {

	// menus names
	public const string MAIN_MENU = "MAIN_MENU";
	public const string MULTI_MAIN_MENU = "MULTI_MAIN_MENU";
	public const string DECOMPTE_MENU = "DECOMPTE_MENU";
	public const string JEU_MENU = "JEU_MENU";
	public const string SCORE_MENU = "SCORE_MENU";
	public const string CLASSEMENT_MENU = "CLASSEMENT_MENU";
	public const string CONNECT_FB_CLASSEMENT_MENU = "CONNECT_FB_CLASSEMENT_MENU";
	public const string CLASSEMENT_AMIS_MENU = "CLASSEMENT_AMIS_MENU";
	public const string CLASSEMENT_GENERAL_MENU = "CLASSEMENT_GENERAL_MENU";
	public const string RECORD_MENU = "RECORD_MENU";
	public const string MES_STATS_MENU = "MES_STATS_MENU";
	public const string REGLES_MENU = "REGLES_MENU";
	public const string SONS_MENU = "SONS_MENU";
    public const string RESEAUX_MENU = "RESEAUX_MENU";
	public const string TROPHEE_MENU = "TROPHEE_MENU";
	public const string AIDE_MENU = "AIDE_MENU";
	public const string OFFLINE_CLASSEMENT_MENU = "OFFLINE_CLASSEMENT_MENU";
	public const string SPLASH_MENU = "SPLASH_MENU";
	public const string LOAD_QUESTIONS_MENU = "LOAD_QUESTIONS_MENU";
	public const string TRANSITION_MENU = "TRANSITION_MENU";
	public const string LISTE_AMIS_DEFI_MENU = "LISTE_AMIS_DEFI_MENU";
	public const string VERSUS_DEFI_MENU = "VERSUS_DEFI_MENU";
	public const string MULTI_SCORE_MENU = "MULTI_SCORE_MENU";
	public const string CONNECT_FB_DEFI_MENU = "CONNECT_FB_DEFI_MENU";
	public const string OFFLINE_DEFI_MENU = "OFFLINE_DEFI_MENU";

	// menus object
	static GameObject mainMenu;
	static GameObject decompteMenu;
	static GameObject jeuMenu;
	static GameObject scoreMenu;
	static GameObject classementMenu;
	static GameObject connectFBClassementMenu;
	static GameObject classementAmisMenu;
	static GameObject classementGeneralMenu;
	static GameObject recordMenu;
	static GameObject mesStatsMenu;
	static GameObject reglesMenu;
	static GameObject reseauxMenu;
	static GameObject sonsMenu;
	static GameObject offlineClassementMenu;
	static GameObject splashMenu;
	static GameObject loadQuestionsMenu;
	static GameObject transitionMenu;
	static GameObject aideMenu;
	static GameObject listeAmisDefiMenu;
	static GameObject multiMainMenu;
	static GameObject versusDefiMenu;
	static GameObject multiScoreMenu;
	static GameObject connectFBDefiMenu;
	static GameObject offlineDefiMenu;

	/// <summary>
	/// The screen shown now. It is null until the first ChangeMenu, which is why closing it is
	/// guarded.
	/// </summary>
	static GameObject currentMenu;
	/// <summary>
	/// Shared bar, shown only with the single-player and multiplayer main menus.
	/// </summary>
	static GameObject menuBar;

	// tableau associatif
	static Dictionary<string, int> menus;

	// initialisation des menus
	public static void Initialize() {
		// GameObject.Find returns only active objects, so every screen must be active in the scene
		// when Initialize runs. A screen that is missing or inactive leaves its field null, and
		// the localisation and SetActive calls below then throw.
		mainMenu = GameObject.Find("MainMenu");
		// OnlineManager receives the same objects found here, so its copies are set only once
		// Initialize has run.
		OnlineManager.mainMenu = mainMenu;
		decompteMenu = GameObject.Find("DecompteMenu");
		jeuMenu = GameObject.Find("JeuMenu");
		scoreMenu = GameObject.Find("ScoreMenu");
		classementMenu = GameObject.Find("ClassementMenu");

		classementAmisMenu = GameObject.Find("ClassementAmisMenu");
		OnlineManager.classementAmisMenu = classementAmisMenu;
		classementGeneralMenu = GameObject.Find("ClassementGeneralMenu");
		OnlineManager.classementGeneralMenu = classementGeneralMenu;
		connectFBClassementMenu = GameObject.Find("ConnectFBClassementMenu");
		OnlineManager.connectFBMenu = connectFBClassementMenu;

		recordMenu = GameObject.Find("RecordMenu");
		mesStatsMenu = GameObject.Find("MesStatsMenu");
		reglesMenu = GameObject.Find("ReglesMenu");
		reseauxMenu = GameObject.Find("ReseauxMenu");
        sonsMenu = GameObject.Find("SonsMenu");
		offlineClassementMenu = GameObject.Find("OfflineClassementMenu");
		splashMenu = GameObject.Find("SplashMenu");
		OnlineManager.splashMenu = splashMenu;
		loadQuestionsMenu = GameObject.Find("LoadQuestionsMenu");
		transitionMenu = GameObject.Find("TransitionMenu");
		aideMenu = GameObject.Find("AideMenu");

		multiMainMenu = GameObject.Find("MultiMainMenu");
		OnlineManager.multiMainMenu = multiMainMenu;

		listeAmisDefiMenu = GameObject.Find("ListeAmisDefiMenu");
		OnlineManager.listeAmisDefiMenu = listeAmisDefiMenu;
		versusDefiMenu = GameObject.Find("VersusDefiMenu");
		multiScoreMenu = GameObject.Find("MultiScoreMenu");
		connectFBDefiMenu = GameObject.Find("ConnectFBDefiMenu");
		OnlineManager.connectFBDefiMenu = connectFBDefiMenu;
		offlineDefiMenu = GameObject.Find("OfflineDefiMenu");

		menuBar = GameObject.Find("MenuBar");

		// apply localisation
		if(Player.langue != "fr") {
			mainMenu.GetComponent<Menu>().SetLocalisationEN();
			decompteMenu.GetComponent<Menu>().SetLocalisationEN();
			jeuMenu.GetComponent<Menu>().SetLocalisationEN();
			scoreMenu.GetComponent<Menu>().SetLocalisationEN();
			classementMenu.GetComponent<Menu>().SetLocalisationEN();
			connectFBClassementMenu.GetComponent<Menu>().SetLocalisationEN();
			classementAmisMenu.GetComponent<Menu>().SetLocalisationEN();
			classementGeneralMenu.GetComponent<Menu>().SetLocalisationEN();
			recordMenu.GetComponent<Menu>().SetLocalisationEN();
			mesStatsMenu.GetComponent<Menu>().SetLocalisationEN();
			reglesMenu.GetComponent<Menu>().SetLocalisationEN();
			reseauxMenu.GetComponent<Menu>().SetLocalisationEN();
			sonsMenu.GetComponent<Menu>().SetLocalisationEN();
			offlineClassementMenu.GetComponent<Menu>().SetLocalisationEN();
			splashMenu.GetComponent<Menu>().SetLocalisationEN();
			loadQuestionsMenu.GetComponent<Menu>().SetLocalisationEN();
			transitionMenu.GetComponent<Menu>().SetLocalisationEN();
			aideMenu.GetComponent<Menu>().SetLocalisationEN();
			listeAmisDefiMenu.GetComponent<Menu>().SetLocalisationEN();
			multiMainMenu.GetComponent<Menu>().SetLocalisationEN();
			versusDefiMenu.GetComponent<Menu>().SetLocalisationEN();
			multiScoreMenu.GetComponent<Menu>().SetLocalisationEN();
			connectFBDefiMenu.GetComponent<Menu>().SetLocalisationEN();
			offlineDefiMenu.GetComponent<Menu>().SetLocalisationEN();
		}
		
		// Every screen starts hidden, the splash screen included, and nothing is visible until the
		// first ChangeMenu activates one.
		mainMenu.SetActive(false);
		decompteMenu.SetActive(false);
		jeuMenu.SetActive(false);
		scoreMenu.SetActive(false);
		classementMenu.SetActive(false);
		connectFBClassementMenu.SetActive(false);
		classementAmisMenu.SetActive(false);
		classementGeneralMenu.SetActive(false);
		recordMenu.SetActive(false);
		mesStatsMenu.SetActive(false);
		reglesMenu.SetActive(false);
		reseauxMenu.SetActive(false);
        sonsMenu.SetActive(false);
		offlineClassementMenu.SetActive(false);
		splashMenu.SetActive(false);
		loadQuestionsMenu.SetActive(false);
		transitionMenu.SetActive(false);
		aideMenu.SetActive(false);
		listeAmisDefiMenu.SetActive(false);
		multiMainMenu.SetActive(false);
		versusDefiMenu.SetActive(false);
		multiScoreMenu.SetActive(false);
		connectFBDefiMenu.SetActive(false);
		offlineDefiMenu.SetActive(false);
    }
	
	// change le menu courant
	public static void ChangeMenu(string nameMenu) {
		// close précédent menu
		if(currentMenu != null) {
            currentMenu.GetComponent<Menu>().Close();
            currentMenu.SetActive(false);
        }

        // set le nouveau menu courant
		bool displayMenubar = false;
		// An unknown name matches no case, so currentMenu still points to the screen just closed
		// and the steps below show and open that same screen again. On the very first call it is
		// null, and SetActive throws.
		switch(nameMenu) {
			case AIDE_MENU:
				currentMenu = aideMenu;
				break;
			case MAIN_MENU:
				currentMenu = mainMenu;
				// Entering the single-player main menu clears multiplayer mode, and screens
				// reached from here keep that value.
				Player.modeMulti = false;
				displayMenubar = true;
				break;
			case DECOMPTE_MENU:
				currentMenu = decompteMenu;
				break;
			case JEU_MENU:
				currentMenu = jeuMenu;
				break;
			case SCORE_MENU:
				currentMenu = scoreMenu;
				break;
			case CLASSEMENT_MENU:
				currentMenu = classementMenu;
				break;
			case CONNECT_FB_CLASSEMENT_MENU:
				currentMenu = connectFBClassementMenu;
				break;
			case CLASSEMENT_AMIS_MENU:
				currentMenu = classementAmisMenu;
				break;
			case CLASSEMENT_GENERAL_MENU:
				currentMenu = classementGeneralMenu;
				break;
			case RECORD_MENU:
				currentMenu = recordMenu;
				break;
			case MES_STATS_MENU:
				currentMenu = mesStatsMenu;
				break;
			case REGLES_MENU:
				currentMenu = reglesMenu;
				break;
            case RESEAUX_MENU:
				currentMenu = reseauxMenu;
				break;
			case SONS_MENU:
				currentMenu = sonsMenu;
				break;
			case OFFLINE_CLASSEMENT_MENU:
				currentMenu = offlineClassementMenu;
				break;
			case SPLASH_MENU:
				currentMenu = splashMenu;
				break;
			case LOAD_QUESTIONS_MENU:
				currentMenu = loadQuestionsMenu;
				break;
			case TRANSITION_MENU:
				currentMenu = transitionMenu;
				break;
			case LISTE_AMIS_DEFI_MENU:
				currentMenu = listeAmisDefiMenu;
				break;
			case MULTI_MAIN_MENU:
				currentMenu = multiMainMenu;
				// This is the counterpart of MAIN_MENU: entering the multiplayer hub sets the mode
				// flag, and the screens that follow keep it until a main menu is entered again.
				Player.modeMulti = true;
				displayMenubar = true;
				break;
			case VERSUS_DEFI_MENU:
				currentMenu = versusDefiMenu;
				break;
			case MULTI_SCORE_MENU:
				currentMenu = multiScoreMenu;
				break;
			case CONNECT_FB_DEFI_MENU:
				currentMenu = connectFBDefiMenu;
				break;
			case OFFLINE_DEFI_MENU:
				currentMenu = offlineDefiMenu;
				break;
		}

		// The bar is toggled before the screen appears, so going from MAIN_MENU to JEU_MENU, for
		// example, hides it.
		menuBar.SetActive(displayMenubar);
		// Activation comes before Open, so Open acts on a screen that is already active, just as
		// Close runs before deactivation above.
		currentMenu.SetActive(true);
        currentMenu.GetComponent<Menu>().Open();
	}
}
