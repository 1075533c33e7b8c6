/*
 * Shows one head-to-head quiz challenge against another player in a list, with labels and buttons
 * that depend on its state. Awake caches the child objects and connects the three buttons' onClick
 * callbacks. Initialize must then be called to store both players' answers, scores and bonuses and
 * to set the labels, and SetDefiActive later chooses the result bar and enables the buttons. Each
 * click handler copies this challenge's data into static Player fields before switching menus, so
 * the next menu reads Player rather than this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Prime31;

public class ChallengeAttenteScript : MonoBehaviour {

    private bool sent;
	private bool end;

	/// <summary>
	/// Dividing by 256 rather than 255 makes the active channels about 0.996, not exactly 1; the
	/// inactive colour is also 70% opaque.
	/// </summary>
	public static Color activeColor = new Color(255f / 256f, 255f / 256f, 255f / 256f);
	public static Color inactiveColor = new Color(90f / 256f, 90f / 256f, 90f / 256f,0.7f);
	
	public Material barWinMaterial;
	public Material barEquMaterial;
	public Material barLoseMaterial;
	
	private string id_request;
	private string id_fbAdversaire;
	private string nomAdversaire;
	private Texture2D pictureAdversaire;
	private ArrayList reponsesPlayer1;
	private int scorePlayer1;
	private int bonusPlayer1;
	private ArrayList reponsesPlayer2;
	private int scorePlayer2;
	private int bonusPlayer2;
	/// <summary>
	/// True when the local player is player 1; only OnClickBackDefi uses it to decide which stored
	/// side is "me".
	/// </summary>
	private bool player1Me;

    private Transform boutonSupprimer;
    private Transform boutonBackDefi;
    private BoutonScript boutonBackDefiScript;
    private Transform boutonDefi;
    private BoutonScript boutonDefiScript;
    private TextMesh nomJoueurText;
    private TextMesh prenomJoueurText;
    private Transform photoJoueur;
    private TextMesh defiText;
	private GameObject barVictory;
	
	private string prenomAdversaire;

    /// <summary>
    /// Awake runs before Initialize and SetDefiActive, which rely on these cached children.
    /// </summary>
    private void Awake(){
        boutonSupprimer = transform.Find("BoutonSupprimer");
        ( (BoutonScript)boutonSupprimer.GetComponent(typeof(BoutonScript))).onClick = OnClickSupprimer;

        boutonDefi = transform.Find("BoutonDefi");
        boutonDefiScript = (BoutonScript)boutonDefi.GetComponent(typeof(BoutonScript));
        boutonDefiScript.onClick = OnClickDefi;

        boutonBackDefi = transform.Find("BackDefi");
        boutonBackDefiScript = (BoutonScript)boutonBackDefi.GetComponent(typeof(BoutonScript));
        boutonBackDefiScript.onClick = OnClickBackDefi;

        nomJoueurText = ((TextMesh)transform.Find("NomText").GetComponent(typeof(TextMesh)));
		prenomJoueurText = ((TextMesh)transform.Find("PrenomText").GetComponent(typeof(TextMesh)));
        photoJoueur = transform.Find("PhotoJoueur");
        defiText = ((TextMesh)transform.Find("DefiText").GetComponent(typeof(TextMesh)));
		barVictory = transform.Find("BarWin").gameObject;
	}

    /// <summary>
    /// The optional parameters default to an unfinished challenge with zero scores and bonuses and
    /// no player 2 answers.
    /// </summary>
    public void Initialize(string id_requestValue, string id_fbValue, string prenomValue, string nomValue, bool sentValue, ArrayList reponsesPlayer1Value, int scorePlayer1Value = 0, int bonusPlayer1Value = 0, bool endValue = false, int scorePlayer2Value = 0, int bonusPlayer2Value = 0, ArrayList reponsesPlayer2Value = null, bool player1MeValue = false){
		this.id_request = id_requestValue;
        this.id_fbAdversaire = id_fbValue;
		this.nomAdversaire = nomValue;
		this.prenomAdversaire = prenomValue;
        this.reponsesPlayer1 = reponsesPlayer1Value;
        this.scorePlayer1 = scorePlayer1Value;
        this.bonusPlayer1 = bonusPlayer1Value;
        this.reponsesPlayer2 = reponsesPlayer2Value;
        this.scorePlayer2 = scorePlayer2Value;
        this.bonusPlayer2 = bonusPlayer2Value;
        this.player1Me = player1MeValue;

		nomJoueurText.text = Utils.ResizeNomPrenom(prenomAdversaire, nomAdversaire);

        sent = sentValue;
		end = endValue;
        // There are three states. A sent and finished challenge offers a new challenge and leaves
        // its status line for SetDefiActive to fill. A sent but unfinished one shows "waiting" and
        // can be relaunched or deleted. A received one is the local player's turn and cannot be
        // deleted here.
        if (sent){
			if(end)
			{
				// Any language other than "fr" gets the English text.
				if(Player.langue != "fr")
					defiText.text = "challenge";
				else
					defiText.text = "défier";
					
				boutonSupprimer.gameObject.SetActive(false);
			}
			else
			{
				if(Player.langue != "fr"){
					prenomJoueurText.text = "Waiting for answer...";
					defiText.text = "relaunch";
				}
				else{
					prenomJoueurText.text = "En attente de réponse...";
					defiText.text = "relancer";
	            }      
				boutonSupprimer.gameObject.SetActive(true);
			}
        }
        else{
			if(Player.langue != "fr"){
				prenomJoueurText.text = "It's your turn";
				defiText.text = "It's your\n turn ";
			}
			else
			{
				prenomJoueurText.text = "À toi de jouer";
				defiText.text = "relever\n le défi";
			}
    		boutonSupprimer.gameObject.SetActive(false);
        }
    }

    public void SetPicture(Texture2D picture)
    {
        this.pictureAdversaire = picture;
        // A null picture hides the photo object instead of showing an empty texture.
        photoJoueur.gameObject.SetActive(picture != null);
        photoJoueur.renderer.material.mainTexture = picture;
    }

    void OnClickSupprimer(){
        SoundManager.PlaySound(IdSons.BUTTON2);
        OnlineManager.CancelChallenge(id_request);
    }

    void OnClickDefi(){
		Player.inviteNewFriends = false;
        SoundManager.PlaySound(IdSons.BUTTON2);
        SoundManager.PlaySound(IdSons.FADE_MENU2);
        Player.id_requestDefi = id_request;
        Player.nomAdversaire = nomAdversaire;
        Player.prenomAdversaire = prenomAdversaire;
        Player.pictureAdversaire = pictureAdversaire;
        // Player 1's score and bonus become the opponent's whatever the value of player1Me; in the
        // received case player 1 is the challenger.
        Player.scoreAdversaire = scorePlayer1;
        Player.bonusAdversaire = bonusPlayer1;
        if (sent){
            // When sent, the only action is to resend a Facebook app request to the opponent, and
            // only if the session is valid; otherwise the click just plays sounds and fills the
            // Player fields.
            if(FacebookAndroid.isSessionValid()){
				Player.isPlaying = true;
				string title = "Viens me défier sur 78 Laps !";
				string message = "Teste tes connaissances en Formule 1 ! Tu as 78 secondes pour répondre au maximum de questions sur un thème commençant par une lettre donnée.";
				if(Player.langue != "fr")
				{
					title = "Challenge me on 78 Laps!";
					message = "Test your knowledges in Formula One! You have 78 seconds to find as many right answers as possible from a category with a given letter!";
				}
                Dictionary<string, string> data = new Dictionary<string, string>(){
					{"title", title},
					{"message", message},
					{"picture", Config.URL_SERVER+"img/picto75.jpg"},
                    {"to", id_fbAdversaire }
                };
                FacebookAndroid.showDialog("apprequests", data);
            }
        }
        else
		{		
            // A copy is made, so later changes to Player.reponsesAdversaire do not alter this
            // entry's list.
            Player.reponsesAdversaire = new ArrayList(reponsesPlayer1);
			// On the very first challenge the rules menu is shown, and the flag is saved to
			// PlayerPrefs so later launches go straight to the countdown.
			if(Player.firstTime)
			{
				MenuManager.ChangeMenu("REGLES_MENU");
				ReglesMenu.SetCalledFromGame();	
				Player.firstTime = false;
				PlayerPrefs.SetInt("firstTime",1);
			}
			else
				MenuManager.ChangeMenu("DECOMPTE_MENU");
        }
    }

	public void SetDefiActive(bool active, bool victory = false)
	{
		// The result bar is visible only for finished challenges.
		barVictory.SetActive(end);
		if(end)
		{
			//determine if Victory or a Defeat
			if(victory)
			{
				prenomJoueurText.text = Player.langue != "fr" ? "Victory! " : "Victoire ! ";
				barVictory.renderer.material = barWinMaterial;
			}
			else if(scorePlayer1 == scorePlayer2)
			{
				prenomJoueurText.text = Player.langue != "fr" ? "Draw! " : "Égalité ! ";
				barVictory.renderer.material = barEquMaterial;
			}
			else
			{
				prenomJoueurText.text = Player.langue != "fr" ? "Defeat! " : "Défaite ! ";
				barVictory.renderer.material = barLoseMaterial;
			}
			// Scores are always shown in player 1/player 2 order, whichever side is local.
			prenomJoueurText.text += "    " + scorePlayer1 + "/" + scorePlayer2;
		}
		
		
		if (active){
			defiText.renderer.material.color = activeColor;
        }
        else
        {
            defiText.renderer.material.color = inactiveColor;
        }
        boutonDefiScript.SetActive(active);
		// The button that opens the score page is enabled only for finished challenges.
		boutonBackDefiScript.SetActive(end);
    }
	
	void OnClickBackDefi()
	{
		//change the Afficher Score page with the informations from the players
        SoundManager.PlaySound(IdSons.BUTTON2);
		SoundManager.PlaySound(IdSons.FADE_MENU2);
        Player.id_requestDefi = id_request;
        Player.nomAdversaire = nomAdversaire;
        Player.prenomAdversaire = prenomAdversaire;
        Player.pictureAdversaire = pictureAdversaire;
		
		// Each side is mapped to the local player or the opponent. For example, with player1Me
		// true and scores 15 and 10, Player.score becomes 15 and Player.scoreAdversaire becomes
		// 10. The answer lists are copied, so the score menu works on its own lists.
		if(player1Me)
		{
	        Player.scoreAdversaire = scorePlayer2;
	        Player.bonusAdversaire = bonusPlayer2;
			
			Player.reponsesAdversaire = new ArrayList(reponsesPlayer2);
			Player.score = scorePlayer1;
			Player.bonusSeries = bonusPlayer1;
			Player.userAnswers = new ArrayList(reponsesPlayer1);
		}
		else
		{
	        Player.scoreAdversaire = scorePlayer1;
	        Player.bonusAdversaire = bonusPlayer1;
			
			Player.reponsesAdversaire = new ArrayList(reponsesPlayer1);
			Player.score = scorePlayer2;
			Player.bonusSeries = bonusPlayer2;
			Player.userAnswers = new ArrayList(reponsesPlayer2);
		}
		MultiScoreMenu.inGame = false;
		MenuManager.ChangeMenu("MULTI_SCORE_MENU");
	}
}
