/*
 * Tells the player that challenging friends needs an internet connection. Awake sets the message
 * in French, SetLocalisationEN swaps it for English, and Back returns to the multiplayer main
 * menu.
 */
using UnityEngine;

public class OfflineDefiMenu : Menu
{
	public TextMesh headerTitle;
	
	void Awake()
	{ 
		headerTitle.text = "mode défis";
		transform.Find("BoutonRetour").GetComponent<BoutonScript>().onClick = OnClickRetour;
		transform.Find("ConnectText").GetComponent<TextMesh>().text = "Vous devez avoir une connexion internet\npour défier vos amis.\nVeuillez réessayer ulterieurement,\ns'il vous plait.";
	}
	
	public override void SetLocalisationEN()
	{
		headerTitle.text = "challenges";
		transform.Find("ConnectText").GetComponent<TextMesh>().text = "You must be connected to challenge your friends.\nPlease try again later.";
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
		MenuManager.ChangeMenu("MULTI_MAIN_MENU");
	}
}
