/*
 * Help hub: Awake sets the French labels and wires four buttons to static handlers, and
 * SetLocalisationEN swaps the labels to English. Each handler plays two sounds and switches
 * screens through MenuManager; the back button picks the multiplayer or solo main menu from
 * Player.modeMulti.
 */
using UnityEngine;

public class AideMenu : Menu {

	public TextMesh headerTitle;
	public TextMesh reglesText;
	public TextMesh sonsText;
	public TextMesh reseauxText;
	public TextMesh sociauxText;

	// Use this for initialization
	void Awake () {
		
		this.headerTitle.text = "aide";
		this.reglesText.text = "règles";
		this.sonsText.text = "sons";
		this.reseauxText.text = "réseaux";
		this.sociauxText.text = "sociaux";
		
		// Children are looked up by exact name; if one is missing, Find returns null and Awake
		// throws, leaving the later buttons unwired.
		this.transform.Find("BoutonRegles").GetComponent<BoutonScript>().onClick = OnClickRegles;
		this.transform.Find("BoutonSons").GetComponent<BoutonScript>().onClick = OnClickSons;
		this.transform.Find("BoutonReseauxSociaux").GetComponent<BoutonScript>().onClick = OnClickReseauxSociaux;
		this.transform.Find("BoutonRetour").GetComponent<BoutonScript>().onClick = OnClickRetour;
	}

	/// <summary>
	/// Only the labels change; the button wiring done in Awake stays as it is.
	/// </summary>
	public override void SetLocalisationEN() {
		this.headerTitle.text = "help";
		this.reglesText.text = "rules";
		this.sonsText.text = "sounds";
		this.reseauxText.text = "social";
		this.sociauxText.text = "medias";
	}
	
	public override void Open () {
		
	}
	
	public override void Close () {
		
	}
	
	
	private static void OnClickRegles() {
		SoundManager.PlaySound(IdSons.BUTTON2);
		SoundManager.PlaySound(IdSons.FADE_MENU2);
		MenuManager.ChangeMenu ("REGLES_MENU");
	}
	
	private static void OnClickSons() {
		SoundManager.PlaySound(IdSons.BUTTON2);
		SoundManager.PlaySound(IdSons.FADE_MENU2);
		MenuManager.ChangeMenu ("SONS_MENU");
	}
	
	private static void OnClickReseauxSociaux() {
		SoundManager.PlaySound(IdSons.BUTTON2);
		SoundManager.PlaySound(IdSons.FADE_MENU2);
		MenuManager.ChangeMenu ("RESEAUX_MENU");
	}
	
	private static void OnClickRetour() {
		SoundManager.PlaySound(IdSons.BUTTON2);
		SoundManager.PlaySound(IdSons.FADE_MENU2);
		if (Player.modeMulti)
			MenuManager.ChangeMenu ("MULTI_MAIN_MENU");
		else
			MenuManager.ChangeMenu ("MAIN_MENU");
	}
}
