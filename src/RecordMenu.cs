/*
 * New-record screen: Open plays a sound and shows Player.score, the next button goes to
 * SCORE_MENU, and the share button opens the shared PartageMenu panel with a French or English
 * record message. Close dismisses that panel.
 */
using UnityEngine;

public class RecordMenu : Menu
{
	public TextMesh headerTitle;
	public TextMesh headerBaseline;
	public TextMesh shareBtnTitle;
	
	public Transform scoreRecord;
	public Transform scoreDesc;
	
	public BoutonScript boutonPartager;
    public BoutonScript boutonSuivant;
    
    private PartageMenu partagerMenuScript;
    
	void Awake()
	{	
		// Found in Awake, before PartageMenu.Start deactivates that object, because
		// GameObject.Find skips inactive objects.
		partagerMenuScript = GameObject.Find("PartageMenu").GetComponent<PartageMenu>();
		
	    boutonSuivant.onClick = new BoutonScript.OnClickFunction( OnClickSuivant );
		boutonPartager.onClick = new BoutonScript.OnClickFunction( OnClickPartager );
		
		// Reading renderer.material gives each renderer its own material copy, so this red tint
		// (213/256 ≈ 0.83 red) leaves other users of the asset unchanged.
		scoreRecord.renderer.material.color = new Color(213f/256f, 30f/256f, 46f/256f, 1f);
		scoreDesc.renderer.material.color = new Color(213f/256f, 30f/256f, 46f/256f, 1f);
		
		headerTitle.text = "Score";
		headerBaseline.text = "Record !";

		shareBtnTitle.text = "Partager";
		scoreDesc.GetComponent<TextMesh>().text = "point(s) en 78 secondes";
	}
	
	public override void SetLocalisationEN ()
	{
		// Only the share button label and the description differ from the French texts.
		headerTitle.text = "Score";
		headerBaseline.text = "Record !";

		shareBtnTitle.text = "Share";
		scoreDesc.GetComponent<TextMesh>().text = "point(s) in 78 seconds";
	}

	public override void Open()
	{
		SoundManager.PlaySound(117);
		
		// Read on every opening, so the latest Player.score is shown.
		scoreRecord.GetComponent<TextMesh>().text = ""+Player.score;
	}
	
	public override void Close()
	{
		partagerMenuScript.OnClickCancel();
	}
	
	private void OnClickSuivant()
	{
		SoundManager.PlaySound(IdSons.BUTTON2);
		SoundManager.PlaySound(IdSons.FADE_MENU2);
		
		MenuManager.ChangeMenu("SCORE_MENU");
	}
	
	private void OnClickPartager()
	{
		SoundManager.PlaySound(IdSons.BUTTON2);
		
		if(Player.langue == "fr")
		{
			partagerMenuScript.SetMessages("Je viens de battre mon record sur 78 Laps ! "+Player.score+" point(s) !","Viens me défier et teste tes connaissances en Formule 1. Tu as 78 secondes pour répondre au maximum de questions sur un thème commençant par une lettre donnée.");
		}
		else
		{
			partagerMenuScript.SetMessages("I just improving my record on 78 Laps! "+Player.score+" point(s)!","Challenge me and test your knowledges in Formula One. You have 78 seconds to find as many right answers as possible from a category with a given letter!");
		}
	}
}
