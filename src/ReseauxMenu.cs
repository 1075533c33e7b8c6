/*
 * Social networks page: Awake sets the header and wires five buttons, and SetLocalisationEN
 * translates the labels. Share handlers choose French or English text from Player.langue and hand
 * it to Utils.ShareFB or Utils.ShareTwitter; follow opens the matching Twitter account URL from
 * Config, and like opens the game's Facebook page.
 */
using UnityEngine;

public class ReseauxMenu : Menu {
	

	public TextMesh headerTitle;
	public TextMesh titleText;
	public TextMesh likeText;
	public TextMesh partagerFBText;
	public TextMesh partagerTwitterText;
	public TextMesh suivreText;
	
	// Use this for initialization
	void Awake () {
		// Only the header is set in French here; the other labels keep the text they were given in
		// the scene unless English is applied.
		this.headerTitle.text = "réseaux sociaux";
		
		this.transform.Find("BoutonRetour").GetComponent<BoutonScript>().onClick = OnClickRetour;
		this.transform.Find("BoutonPartageFB").GetComponent<BoutonScript>().onClick = OnClickPartageFB;
		this.transform.Find("BoutonPartageTwitter").GetComponent<BoutonScript>().onClick = OnClickPartageTwitter;
		this.transform.Find("BoutonSuivreTwitter").GetComponent<BoutonScript>().onClick = OnClickSuivreTwitter;
		this.transform.Find("BoutonLikeFB").GetComponent<BoutonScript>().onClick = OnClickLikeFB;
	}

	public override void SetLocalisationEN() {
		this.headerTitle.text = "social medias";
		this.titleText.text = "do you like 78 laps?";
		this.likeText.text = "like";
		this.partagerFBText.text = "share";
		this.partagerTwitterText.text = "share";
		this.suivreText.text = "follow";
	}
	
	public override void Open () {
		
	}
	
	public override void Close () {
		
	}
	
	private static void OnClickRetour() {
		SoundManager.PlaySound (112);
		MenuManager.ChangeMenu ("AIDE_MENU");
	}
	
	private static void OnClickPartageFB() {
		Debug.Log ("OnClickPartageFB");
		SoundManager.PlaySound (IdSons.BUTTON2);
		
		// Both texts are built on each click; only the one matching the language is sent.
		string texteFR = "Tu veux tester tes connaissances en Formule 1 ? Joue à 78 Laps ! Tu as 78 secondes pour répondre au maximum de questions sur un thème #F1 commençant par une lettre donnée.";
		string texteEN = "Want to test your knowledges in Formula One? Play to 78 Laps! You have 78 seconds to find as many right answers as possible from a category with a given letter!";
		
		string pictureURLFR = "";
		string pictureURLEN = "";
		
		// Exact match with LOC_FR: every other code, unknown ones included, gets the English
		// message.
		if (Player.langue == Config.LOC_FR) {
			Utils.ShareFB(texteFR, pictureURLFR);
		} else {
			Utils.ShareFB(texteEN, pictureURLEN);
		}
	}
	
	private static void OnClickPartageTwitter() {
		Debug.Log ("OnClickPartageTwitter");
		SoundManager.PlaySound (IdSons.BUTTON2);
		
		string texteFR = "Es-tu incollable en #F1 ? Répond au maximum de questions commençant par une lettre donnée sur le jeu #78Laps";
		string texteEN = "Unbeatable in F1? Find as many right answers as possible from a category with a given letter in #78Laps game";
		
		if (Player.langue == Config.LOC_FR) {
			Utils.ShareTwitter(texteFR, null);
		} else {
			Utils.ShareTwitter(texteEN, null);
		}
	}
	
	private static void OnClickSuivreTwitter() {
		SoundManager.PlaySound (IdSons.BUTTON2);
		
		if (Player.langue == Config.LOC_FR) {
			Application.OpenURL(Config.URL_ACCOUNT_TWITTER_FR);
		} else {
			Application.OpenURL(Config.URL_ACCOUNT_TWITTER_EN);
		}
		
	}
	
	private static void OnClickLikeFB() {
		SoundManager.PlaySound (IdSons.BUTTON2);
		Application.OpenURL(Config.URL_PAGE_FACEBOOK);
	}
}
