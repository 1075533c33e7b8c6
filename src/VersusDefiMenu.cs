/*
 * Shows the player and the opponent side by side before a challenge, filled from Player fields
 * each time Open runs. Start leads to the rules menu on the first game and to the countdown
 * otherwise, while Back goes to whatever menu MODE_RETOUR names.
 */
using UnityEngine;
using System.Collections;

public class VersusDefiMenu : Menu
{
	public TextMesh headerTitle;
	public TextMesh departText;
	
	private TextMesh nomJoueurText;
	private TextMesh prenomJoueurText;
	private Transform photoJoueur;
	private TextMesh nomAdversaireText;
	private TextMesh prenomAdversaireText;
	private Transform photoAdversaire;
	
	private Transform boutonDepart;
	
	/// <summary>
	/// Menu name used by Back; nothing here gives it a default, so it has to be set before this
	/// menu is left.
	/// </summary>
	public static string MODE_RETOUR;
	
	void Awake()
	{
		headerTitle.text = "mode défi";
		departText.text = "départ";
		transform.Find("BoutonRetour").GetComponent<BoutonScript>().onClick = OnClickRetour;
		boutonDepart = transform.Find("BoutonDepart");
		boutonDepart.GetComponent<BoutonScript>().onClick = OnClickDepart;
		nomJoueurText = transform.Find("NomJoueurText").GetComponent<TextMesh>();
		prenomJoueurText = transform.Find("PrenomJoueurText").GetComponent<TextMesh>();
		photoJoueur = transform.Find("PhotoJoueur");
		nomAdversaireText = transform.Find("NomAdversaireText").GetComponent<TextMesh>();
		prenomAdversaireText = transform.Find("PrenomAdversaireText").GetComponent<TextMesh>();
		photoAdversaire = transform.Find("PhotoAdversaire");
	}
	
	public override void SetLocalisationEN()
	{
		headerTitle.text = "challenges";
		departText.text = "Start";
	}
	
	public override void Open()
	{
		nomJoueurText.text = Player.nom;
		prenomJoueurText.text = Player.prenom;
		// Each photo object is shown only when its Player texture is set.
		photoJoueur.gameObject.SetActive(Player.picture != null);
		photoJoueur.renderer.material.mainTexture = Player.picture;
		nomAdversaireText.text = Player.nomAdversaire;
		prenomAdversaireText.text = Player.prenomAdversaire;
		photoAdversaire.gameObject.SetActive(Player.pictureAdversaire != null);
		photoAdversaire.renderer.material.mainTexture = Player.pictureAdversaire;
		
		// Start appears only when Player.newDefi is true.
		boutonDepart.gameObject.SetActive(Player.newDefi);
	}
	
	public override void Close()
	{

	}
	
	private void OnClickRetour()
	{
		SoundManager.PlaySound(112);
		MenuManager.ChangeMenu(MODE_RETOUR);
	}
	
	private void OnClickDepart()
	{
		SoundManager.PlaySound(IdSons.BUTTON2);
		SoundManager.PlaySound(IdSons.FADE_MENU2);
		// Gives the opponent's answers a new empty list before the game.
		Player.reponsesAdversaire = new ArrayList();
		if (Player.firstTime)
		{
			MenuManager.ChangeMenu("REGLES_MENU");	
			ReglesMenu.SetCalledFromGame();
			Player.firstTime = false;
			// Stores firstTime as 1 in PlayerPrefs so the change outlives the session.
			PlayerPrefs.SetInt("firstTime", 1);
		}
		else
		{
			MenuManager.ChangeMenu("DECOMPTE_MENU");
		}
	}
}
