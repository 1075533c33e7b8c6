/*
 * Rules screen: Awake writes the French texts and caches the scroll pane, cursor, buttons and the
 * label of each scoring row, and SetLocalisationEN overwrites them in English. The cursor's
 * ScrollScript reports positions through OnUpdateScroll, which moves the pane vertically.
 * SetCalledFromGame switches to a game mode where a play button replaces the back button and
 * leaving goes to the countdown; Close undoes that mode.
 */
using UnityEngine;

public class ReglesMenu : Menu {

	public TextMesh headerTitle;
	public TextMesh titleAideText;
	public TextMesh aideText;
	public TextMesh titleBonusText;
	public TextMesh bonusText;

	/// <summary>
	/// Row labels are filled in Awake; SetLocalisationEN writes to them, so it must run after Awake
	/// or it meets null.
	/// </summary>
	private static TextMesh aideBar0TextMesh = null;
	private static TextMesh aideBar1TextMesh = null;
	private static TextMesh aideBar2TextMesh = null;
	private static TextMesh aideBar4TextMesh = null;
	private static TextMesh aideBar5TextMesh = null;
	private static TextMesh serieBar3TextMesh = null;
	private static TextMesh serieBar5TextMesh = null;
	private static TextMesh serieBar10TextMesh = null;
	private static TextMesh serieBar15TextMesh = null;
	private static TextMesh serieBar20TextMesh = null;
	private static TextMesh serieBar30TextMesh = null;
	private static TextMesh serieBar40TextMesh = null;
	private static TextMesh serieBar50TextMesh = null;
	private static TextMesh serieBar60TextMesh = null;
	private static TextMesh serieBar70TextMesh = null;
	private static TextMesh serieBar80TextMesh = null;

	private static Transform scrollPane;
	private static GameObject scrollBar;

	private static GameObject boutonPlay;
	private static GameObject boutonRetour;
	/// <summary>
	/// Set only by SetCalledFromGame and cleared by Close; it decides where OnClickRetour goes.
	/// </summary>
	private static bool fromGame = false;

	// Use this for initialization
	void Awake () {
		
		headerTitle.text = "règles";
		titleAideText.text = "but du jeu";
		aideText.text = "Vous avez 78 secondes pour répondre\n\nau maxium de questions sur un thème\n\nF1 commençant par une lettre donnée !";
		titleBonusText.text = "bonus série :";
		bonusText.text = "bonnes réponses consécutives.";
		
		scrollPane = this.transform.Find("ScrollPane");
		
		scrollBar = this.transform.Find("ScrollBarCursor").gameObject;
		// The cursor moves between 0 and 1450; Open puts it back at 1450 each time the screen
		// opens.
		scrollBar.GetComponent<ScrollScript>().SetPostionMin(0);
		scrollBar.GetComponent<ScrollScript>().SetPostionMax(1450);
		// Whatever value ScrollScript passes becomes the pane's world y directly, with no offset
		// or scaling.
		scrollBar.GetComponent<ScrollScript>().updateScroll = OnUpdateScroll;

		boutonRetour = this.transform.Find("BoutonRetour").gameObject;
		boutonRetour.GetComponent<BoutonScript>().onClick = OnClickRetour;
		
		boutonPlay = this.transform.Find("BoutonPlay").gameObject;
		// Play shares the back handler: fromGame, not the button pressed, chooses the destination.
		boutonPlay.GetComponent<BoutonScript>().onClick = OnClickRetour;
		// Hidden by default so the screen opens in help mode until SetCalledFromGame shows it.
		boutonPlay.SetActive (false);

		// Each row must sit under ScrollPane with an AideText child; a missing one makes Awake
		// throw here and leaves the remaining fields null.
		aideBar0TextMesh = scrollPane.Find ("AideBar0").Find ("AideText").GetComponent<TextMesh> ();
		aideBar1TextMesh = scrollPane.Find ("AideBar1").Find ("AideText").GetComponent<TextMesh> ();
		aideBar2TextMesh = scrollPane.Find ("AideBar2").Find ("AideText").GetComponent<TextMesh> ();
		aideBar4TextMesh = scrollPane.Find ("AideBar4").Find ("AideText").GetComponent<TextMesh> ();
		aideBar5TextMesh = scrollPane.Find ("AideBar5").Find ("AideText").GetComponent<TextMesh> ();
		serieBar3TextMesh = scrollPane.Find ("SerieBar3").Find ("AideText").GetComponent<TextMesh> ();
		serieBar5TextMesh = scrollPane.Find ("SerieBar5").Find ("AideText").GetComponent<TextMesh> ();
		serieBar10TextMesh = scrollPane.Find ("SerieBar10").Find ("AideText").GetComponent<TextMesh> ();
		serieBar15TextMesh = scrollPane.Find ("SerieBar15").Find ("AideText").GetComponent<TextMesh> ();
		serieBar20TextMesh = scrollPane.Find ("SerieBar20").Find ("AideText").GetComponent<TextMesh> ();
		serieBar30TextMesh = scrollPane.Find ("SerieBar30").Find ("AideText").GetComponent<TextMesh> ();
		serieBar40TextMesh = scrollPane.Find ("SerieBar40").Find ("AideText").GetComponent<TextMesh> ();
		serieBar50TextMesh = scrollPane.Find ("SerieBar50").Find ("AideText").GetComponent<TextMesh> ();
		serieBar60TextMesh = scrollPane.Find ("SerieBar60").Find ("AideText").GetComponent<TextMesh> ();
		serieBar70TextMesh = scrollPane.Find ("SerieBar70").Find ("AideText").GetComponent<TextMesh> ();
		serieBar80TextMesh = scrollPane.Find ("SerieBar80").Find ("AideText").GetComponent<TextMesh> ();
	}

	public override void SetLocalisationEN() {

		this.headerTitle.text = "rules";
		this.titleAideText.text = "instructions";
		this.aideText.text = "You have 78 seconds to find as many\n\nright answers as possible from a F1\n\ncategory with a given letter!";
		this.titleBonusText.text = "chain bonus :";
		this.bonusText.text = "Correct answers in a row";

		aideBar0TextMesh.text = "no answer or wrong answer:";
		aideBar1TextMesh.text = "easy question / easy answer:";
		aideBar2TextMesh.text = "easy question / hard answer:";
		aideBar4TextMesh.text = "hard question / easy answer:";
		aideBar5TextMesh.text = "hard question / unusual answer:";

		serieBar3TextMesh.text = "3 in a row:";
		serieBar5TextMesh.text = "5 in a row:";
		serieBar10TextMesh.text = "10 in a row:";
		serieBar15TextMesh.text = "15 in a row:";
		serieBar20TextMesh.text = "20 in a row:";
		serieBar30TextMesh.text = "30 in a row:";
		serieBar40TextMesh.text = "40 in a row:";
		serieBar50TextMesh.text = "50 in a row:";
		serieBar60TextMesh.text = "60 in a row:";
		serieBar70TextMesh.text = "70 in a row:";
		serieBar80TextMesh.text = "80 in a row:";
	}

	/// <summary>
	/// Static and uses boutonPlay, so it only works once this menu's Awake has run; the mode lasts
	/// until Close.
	/// </summary>
	public static void SetCalledFromGame() {
		fromGame = true;
		boutonPlay.SetActive (true);
		boutonRetour.SetActive (false);
	}
	
	public override void Open () {
		// Only the cursor is moved, keeping its x and z; the pane follows only through
		// OnUpdateScroll.
		scrollBar.transform.position = new Vector3 (scrollBar.transform.position.x, scrollBar.GetComponent<ScrollScript> ().GetPostionMax (), scrollBar.transform.position.z);
	}
	
	public override void Close () {
		// Resetting here means a later visit from the help menu shows the back button and returns
		// to help.
		fromGame = false;
		boutonPlay.SetActive (false);
		boutonRetour.SetActive (true);
	}
	
	private static void OnClickRetour() {
		SoundManager.PlaySound (112);
		if (fromGame) {
			// When the screen was opened from a game, leaving goes to the countdown menu instead
			// of back to help.
			MenuManager.ChangeMenu ("DECOMPTE_MENU");
		} else {
			MenuManager.ChangeMenu ("AIDE_MENU");
		}
	}

	private static void OnUpdateScroll(float position) {
		scrollPane.transform.position = new Vector3 (scrollPane.transform.position.x, position, scrollPane.transform.position.z);
	}

}
