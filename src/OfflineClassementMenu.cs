/*
 * Rankings screen shown without a connection: Awake sets a French header and message and binds the
 * back button to MAIN_MENU, and SetLocalisationEN replaces both texts in English.
 */
using UnityEngine;

public class OfflineClassementMenu : Menu
{
	public TextMesh headerTitle;
	
	void Awake()
	{	
		headerTitle.text = "classements";
		
	    transform.Find("BoutonRetour").GetComponent<BoutonScript>().onClick = new BoutonScript.OnClickFunction( OnClickRetour );
		
		// The message sits on a child named ConnectText, which SetLocalisationEN looks up again.
		transform.Find("ConnectText").GetComponent<TextMesh>().text = "Vous devez avoir une connexion internet\npour consulter les classements.\nVeuillez réessayer ulterieurement,\ns'il vous plait.";
	}
	
	public override void SetLocalisationEN ()
	{
		headerTitle.text = "rankings";
		
	    transform.Find("ConnectText").GetComponent<TextMesh>().text = "You must be connected to see rankings.\nPlease try again later.";
	}

	public override void Open()
	{
	}
	
	public override void Close()
	{
	}
	
	private void OnClickRetour()
	{
		SoundManager.PlaySound(112);
		
		MenuManager.ChangeMenu("MAIN_MENU");
	}
}
