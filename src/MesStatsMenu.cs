/*
 * Statistics screen listing six player stats, each on a bar with a share button. Awake
 * instantiates the bars from prefabStatBar under ScrollPane in a fixed order. SetLocalisationEN
 * and Open index the bars by position 0 to 5, so adding or reordering a bar means changing all
 * three methods. Open copies the current values from Player into the bars, and OnUpdateScroll
 * repositions them from a scroll fraction. Each share button fills the shared PartageMenu panel
 * with a French or English message, and Close dismisses that panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class MesStatsMenu : Menu
{
	public TextMesh headerTitle;

	private GameObject scrollPane;
	private GameObject scrollBar;
	/// <summary>
	/// Each instance needs children named Background, StatsText, BoutonPartager and ScoreText;
	/// Transform.Find returns null otherwise and the chained GetComponent call throws.
	/// </summary>
	public GameObject prefabStatBar;
	public Material backSlotMaterial;
    
	/// <summary>
	/// Bars in creation order: average score, best score, games played, best streak, best answer
	/// time, total score.
	/// </summary>
	private List<GameObject> arrayElemStats;
	
	private PartageMenu partagerMenuScript;
	
	void Awake()
	{	
		// The lookup is done by name in Awake, which relies on it running before PartageMenu.Start
		// deactivates that object, because GameObject.Find skips inactive objects.
		partagerMenuScript = GameObject.Find("PartageMenu").GetComponent<PartageMenu>();
		
		arrayElemStats = new List<GameObject>();
		
		headerTitle.text = "statistiques";
		
		transform.Find("BoutonRetour").GetComponent<BoutonScript>().onClick = new BoutonScript.OnClickFunction( OnClickRetour );
		
		scrollPane = transform.Find("ScrollPane").gameObject;
			
		//SCOREMOYEN
		GameObject elem = Instantiate(prefabStatBar.gameObject, scrollPane.transform.position + new Vector3(0,0,0), Quaternion.identity) as GameObject;
		// sharedMaterial gives every bar the same material asset instead of a copy per bar.
		elem.transform.Find("Background").renderer.sharedMaterial = backSlotMaterial;
		elem.transform.Find("StatsText").GetComponent<TextMesh>().text = "score moyen";
		elem.transform.Find("BoutonPartager").GetComponent<BoutonScript>().onClick = new BoutonScript.OnClickFunction( OnClickPartagerScoreMoyen );
		// Parenting after placement keeps each bar at its world position and makes it move with
		// the pane.
		elem.transform.parent = scrollPane.transform;
		arrayElemStats.Add(elem);
		
		//MEILLEURSCORE
		elem = Instantiate(prefabStatBar.gameObject, scrollPane.transform.position + new Vector3(0,-110,0), Quaternion.identity) as GameObject;
		elem.transform.Find("Background").renderer.sharedMaterial = backSlotMaterial;
		elem.transform.Find("StatsText").GetComponent<TextMesh>().text = "meilleur score";
		elem.transform.Find("BoutonPartager").GetComponent<BoutonScript>().onClick = new BoutonScript.OnClickFunction( OnClickPartagerBestScore );
		elem.transform.parent = scrollPane.transform;
		arrayElemStats.Add(elem);
		
		//NBPARTIESJOUEES
		elem = Instantiate(prefabStatBar.gameObject, scrollPane.transform.position + new Vector3(0,-220,0), Quaternion.identity) as GameObject;
		elem.transform.Find("Background").renderer.sharedMaterial = backSlotMaterial;
		elem.transform.Find("StatsText").GetComponent<TextMesh>().text = "nombre de parties\njouées";
		elem.transform.Find("BoutonPartager").GetComponent<BoutonScript>().onClick = new BoutonScript.OnClickFunction( OnClickPartagerNbPartiesJouees );
		elem.transform.parent = scrollPane.transform;
		arrayElemStats.Add(elem);
		
		//MEILLEURES REP CONSECUTIVES
		elem = Instantiate(prefabStatBar.gameObject, scrollPane.transform.position + new Vector3(0,-330,0), Quaternion.identity) as GameObject;
		elem.transform.Find("Background").renderer.sharedMaterial = backSlotMaterial;
		elem.transform.Find("StatsText").GetComponent<TextMesh>().text = "meilleure accumulation\nde bonnes réponses";
		elem.transform.Find("BoutonPartager").GetComponent<BoutonScript>().onClick = new BoutonScript.OnClickFunction( OnClickPartagerBonnesReponses );
		elem.transform.parent = scrollPane.transform;
		arrayElemStats.Add(elem);
		
		//MEILLEUR TEMPS REP
		elem = Instantiate(prefabStatBar.gameObject, scrollPane.transform.position + new Vector3(0,-440,0), Quaternion.identity) as GameObject;
		elem.transform.Find("Background").renderer.sharedMaterial = backSlotMaterial;
		elem.transform.Find("StatsText").GetComponent<TextMesh>().text = "meilleur temps\nde réponse";
		elem.transform.Find("BoutonPartager").GetComponent<BoutonScript>().onClick = new BoutonScript.OnClickFunction( OnClickPartagerMeilleureReponse );
		elem.transform.parent = scrollPane.transform;
		arrayElemStats.Add(elem);
		
		//SCORE TOTAL
		elem = Instantiate(prefabStatBar.gameObject, scrollPane.transform.position + new Vector3(0,-550,0), Quaternion.identity) as GameObject;
		elem.transform.Find("Background").renderer.sharedMaterial = backSlotMaterial;
		elem.transform.Find("StatsText").GetComponent<TextMesh>().text = "score total";
		elem.transform.Find("BoutonPartager").GetComponent<BoutonScript>().onClick = new BoutonScript.OnClickFunction( OnClickPartagerScoreTotal );
		elem.transform.parent = scrollPane.transform;
		arrayElemStats.Add(elem);
	}
	
	/// <summary>
	/// Overwrites the French labels set in Awake, so it must run after Awake has filled
	/// arrayElemStats.
	/// </summary>
	public override void SetLocalisationEN ()
	{
		headerTitle.text = "statistics";
		
		arrayElemStats[0].transform.Find("StatsText").GetComponent<TextMesh>().text = "average score";
		arrayElemStats[1].transform.Find("StatsText").GetComponent<TextMesh>().text = "best score";
		arrayElemStats[2].transform.Find("StatsText").GetComponent<TextMesh>().text = "number of games played";
		arrayElemStats[3].transform.Find("StatsText").GetComponent<TextMesh>().text = "best consecutive\ngood answers";
		arrayElemStats[4].transform.Find("StatsText").GetComponent<TextMesh>().text = "best answer";
		arrayElemStats[5].transform.Find("StatsText").GetComponent<TextMesh>().text = "total score";
	}

	public override void Open()
	{
		//SCOREMOYEN
		arrayElemStats[0].transform.Find("ScoreText").GetComponent<TextMesh>().text = Player.GetAvgScore().ToString("0.0");
		
		//MEILLEURSCORE
		arrayElemStats[1].transform.Find("ScoreText").GetComponent<TextMesh>().text = ""+Player.bestScore;
	
		//NBPARTIESJOUEES
		arrayElemStats[2].transform.Find("ScoreText").GetComponent<TextMesh>().text = ""+Player.nbGames;
	
		//MEILLEURES REP CONSECUTIVES
		arrayElemStats[3].transform.Find("ScoreText").GetComponent<TextMesh>().text = ""+Player.bestSerie;
	
		//MEILLEUR TEMPS REP
		arrayElemStats[4].transform.Find("ScoreText").GetComponent<TextMesh>().text = Player.bestTime.ToString("0.0");
		
		
		//SCORE TOTAL
		arrayElemStats[5].transform.Find("ScoreText").GetComponent<TextMesh>().text = ""+Player.totalScore;
	}
	
	public override void Close()
	{
		// Leaving this screen closes the share panel; OnClickCancel slides it away and hides it
		// when the move ends.
		partagerMenuScript.OnClickCancel();
	}
	
	private void OnClickRetour()
	{
		SoundManager.PlaySound(112);
		
		MenuManager.ChangeMenu("MAIN_MENU");
	}
	
	private void OnUpdateScroll(float percentPosition)
	{
		int i = 0;
		foreach (GameObject elem in arrayElemStats)
		{
			//On interpole pour obtenir les positions scroll
			elem.transform.position = new Vector3(elem.transform.position.x, scrollPane.transform.position.y - ((percentPosition-1)*(arrayElemStats.Count-4)*80) - i*80, elem.transform.position.z);
			i++;
		}
	}
	
	/// <summary>
	/// Each share handler builds a title that contains the stat, in French when Player.langue is
	/// "fr" and English otherwise, plus a fixed game description; SMS and Twitter share only the
	/// title.
	/// </summary>
	private void OnClickPartagerScoreMoyen()
	{
		SoundManager.PlaySound(IdSons.BUTTON2);
		
		if(Player.langue == "fr")
		{
			// Uses the same "0.0" format as bar 0, so the shared figure matches the screen.
			partagerMenuScript.SetMessages("Mon score moyen sur 78 Laps est de "+Player.GetAvgScore().ToString("0.0")+" point(s). Es-tu prêt à me défier ?", "Teste tes connaissances en Formule 1 ! Tu as 78 secondes pour répondre au maximum de questions sur un thème commençant par une lettre donnée.");
		}
		else
		{
			partagerMenuScript.SetMessages("My average score on 78 Laps is "+Player.GetAvgScore().ToString("0.0")+" point(s). Are you ready to challenge me?", "Test your knowledges in Formula One! You have 78 seconds to find as many right answers as possible from a category with a given letter!");
		}
	}
	
	private void OnClickPartagerBestScore()
	{
		SoundManager.PlaySound(IdSons.BUTTON2);
		
		if(Player.langue == "fr")
		{
			// bestScore is appended in its default string form, as in bar 1.
			partagerMenuScript.SetMessages("Mon meilleur score sur 78 Laps est de "+Player.bestScore+" point(s). Es-tu prêt à me défier ?", "Teste tes connaissances en Formule 1 ! Tu as 78 secondes pour répondre au maximum de questions sur un thème commençant par une lettre donnée.");
		}
		else
		{
			partagerMenuScript.SetMessages("My best score on 78 Laps is "+Player.bestScore+" point(s). Are you ready to challenge me?", "Test your knowledges in Formula One! You have 78 seconds to find as many right answers as possible from a category with a given letter!");
		}
	}
	
	private void OnClickPartagerNbPartiesJouees()
	{
		SoundManager.PlaySound(IdSons.BUTTON2);
		
		if(Player.langue == "fr")
		{
			// Shares Player.nbGames, the value shown in bar 2.
			partagerMenuScript.SetMessages("J'ai joué "+Player.nbGames+" partie(s) sur 78 Laps. Es-tu prêt à me défier ?", "Teste tes connaissances en Formule 1 ! Tu as 78 secondes pour répondre au maximum de questions sur un thème commençant par une lettre donnée.");
		}
		else
		{
			partagerMenuScript.SetMessages("I played "+Player.nbGames+" game(s) on 78 Laps. Are you ready to challenge me?", "Test your knowledges in Formula One! You have 78 seconds to find as many right answers as possible from a category with a given letter!");
		}
	}
	
	private void OnClickPartagerBonnesReponses()
	{
		SoundManager.PlaySound(IdSons.BUTTON2);
		
		if(Player.langue == "fr")
		{
			// Shares Player.bestSerie, the value shown in bar 3.
			partagerMenuScript.SetMessages("J'ai accumulé "+Player.bestSerie+" bonne(s) réponse(s) sur 78 Laps. Es-tu prêt à me défier ?", "Teste tes connaissances en Formule 1 ! Tu as 78 secondes pour répondre au maximum de questions sur un thème commençant par une lettre donnée.");
		}
		else
		{
			partagerMenuScript.SetMessages("I chained "+Player.bestSerie+" good answer(s) on 78 Laps. Are you ready to challenge me?", "Test your knowledges in Formula One! You have 78 seconds to find as many right answers as possible from a category with a given letter!");
		}
	}

	private void OnClickPartagerMeilleureReponse()
	{
		SoundManager.PlaySound(IdSons.BUTTON2);
		
		if(Player.langue == "fr")
		{
			// bestTime is formatted to one decimal and followed by "s", matching bar 4.
			partagerMenuScript.SetMessages("Mon meilleur temps de réponse sur 78 Laps est de "+Player.bestTime.ToString("0.0")+" s. Peux-tu faire mieux ?", "Teste tes connaissances en Formule 1 ! Tu as 78 secondes pour répondre au maximum de questions sur un thème commençant par une lettre donnée.");
		}
		else
		{
			partagerMenuScript.SetMessages("My best answer time on 78 Laps is "+Player.bestTime.ToString("0.0")+" s. Can you beat me?", "Test your knowledges in Formula One! You have 78 seconds to find as many right answers as possible from a category with a given letter!");
		}
	}
	
	private void OnClickPartagerScoreTotal()
	{
		SoundManager.PlaySound(IdSons.BUTTON2);
		
		if(Player.langue == "fr")
		{
			// Shares Player.totalScore, the value shown in bar 5.
			partagerMenuScript.SetMessages("Mon score total sur 78 Laps est de "+Player.totalScore+" point(s). Es-tu prêt à me défier ?", "Teste tes connaissances en Formule 1 ! Tu as 78 secondes pour répondre au maximum de questions sur un thème commençant par une lettre donnée.");
		}
		else
		{
			partagerMenuScript.SetMessages("My total score on 78 Laps is "+Player.totalScore+" point(s). Are you ready to challenge me?", "Test your knowledges in Formula One! You have 78 seconds to find as many right answers as possible from a category with a given letter!");
		}	
	}
}
