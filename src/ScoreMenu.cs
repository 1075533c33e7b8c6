/*
 * Shows the score screen at the end of a game. Awake wires the two buttons, finds the share panel
 * and writes the French labels, and SetLocalisationEN swaps those labels for English. Each Open
 * copies the player's score, chain bonus and correct answers into the text fields. Partager hands
 * ready-made messages to the PartageMenu panel, Terminer goes back to the main menu, and Close
 * always cancels the share panel.
 */
using UnityEngine;

public class ScoreMenu : Menu
{
	public TextMesh headerTitle;
	public TextMesh partagerText;
	public TextMesh terminerText;
	
	private TextMesh scoreText;
	private TextMesh bonusText;
	private TextMesh reponsesText;
	
	private PartageMenu partagerMenuScript;
	
	void Awake()
	{
		// GameObject.Find only sees active objects, so PartageMenu must be active when this screen
		// awakes. Otherwise Find gives null and GetComponent throws here.
		partagerMenuScript = GameObject.Find("PartageMenu").GetComponent<PartageMenu>();
		
		transform.Find("BoutonPartager").GetComponent<BoutonScript>().onClick = new BoutonScript.OnClickFunction( OnClickPartager );
		transform.Find("BoutonTerminer").GetComponent<BoutonScript>().onClick = new BoutonScript.OnClickFunction( OnClickTerminer );
		
		scoreText = transform.Find("ScoreText").GetComponent<TextMesh>();
		bonusText = transform.Find("BonusText").GetComponent<TextMesh>();
		reponsesText = transform.Find("ReponsesText").GetComponent<TextMesh>();
		
		headerTitle.text = "Score";
		partagerText.text = "partager";
		terminerText.text = "terminer";
		// The 78-second game length is written out by hand here, in the English labels, in both
		// share messages and in TransitionMenu's average time, so all of them must agree.
		transform.Find("ScoreDesc").GetComponent<TextMesh>().text = "point(s) en 78 secondes";
		transform.Find("BonusDesc").GetComponent<TextMesh>().text = "bonus série";
		transform.Find("ReponsesDesc").GetComponent<TextMesh>().text = "bonnes réponses";
	}
	
	public override void SetLocalisationEN()
	{
		headerTitle.text = "Score";
		partagerText.text = "share";
		terminerText.text = "finish";
		transform.Find("ScoreDesc").GetComponent<TextMesh>().text = "point(s) in 78 seconds";
		transform.Find("BonusDesc").GetComponent<TextMesh>().text = "chain bonus";
		transform.Find("ReponsesDesc").GetComponent<TextMesh>().text = "good answers";
	}
	
	public override void Open()
	{
		// The values are read again on each Open, so the screen always shows the latest game. For
		// example, 7 correct out of 10 answered shows "7/10".
		scoreText.text = ""+Player.score;
		bonusText.text = ""+Player.bonusSeries;
		reponsesText.text = Player.nbReponsesCorrect+"/"+Player.nbQuestionsRepondues;
	}
	
	public override void Close()
	{
		// Closing the screen cancels the share panel whether or not Partager was pressed.
		partagerMenuScript.OnClickCancel();
	}
	
	private void OnClickTerminer()
	{
		SoundManager.PlaySound(IdSons.BUTTON2);
		SoundManager.PlaySound(IdSons.FADE_MENU2);
		
		MenuManager.ChangeMenu("MAIN_MENU");
	}
	
	private void OnClickPartager()
	{
		SoundManager.PlaySound(IdSons.BUTTON2);
		
		// Any language other than "fr" gets the English messages.
		if(Player.langue == "fr")
		{
			partagerMenuScript.SetMessages("Je viens de marquer "+Player.score+" point(s) en 78 secondes !","Viens me défier et teste tes connaissances en Formule 1. Tu as 78 secondes pour répondre au maximum de questions sur un thème commençant par une lettre donnée.");
		}
		else
		{
			partagerMenuScript.SetMessages("I just scored "+Player.score+" point(s) in 78 seconds!","Challenge me and test your knowledges in Formula One. You have 78 seconds to find as many right answers as possible from a category with a given letter!");
		}
	}
}
