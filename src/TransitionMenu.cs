/*
 * Shows "time's up" for two seconds and then ends the game. In multiplayer it goes to the multi
 * score screen. In solo play it works out the average time per answer, saves totals and stats,
 * sends the stats, and opens the record screen for a new best score or the plain score screen
 * otherwise.
 */
using UnityEngine;

public class TransitionMenu : Menu
{
	private float temps;
	
	void Awake()
	{
		transform.Find("TransitionText").GetComponent<TextMesh>().text = "Temps écoulé !";
	}
	
	public override void SetLocalisationEN()
	{
		transform.Find("TransitionText").GetComponent<TextMesh>().text = "Time's up!";
	}
	
	public override void Open()
	{
		SoundManager.PlaySound(211);
		temps = Time.time;
	}
	
	public override void Close()
	{
	}
	
	void Update()
	{
		if((Time.time - temps) >= 2f)
		{
			if(Player.modeMulti)
			{
				MultiScoreMenu.inGame = true;
				MenuManager.ChangeMenu("MULTI_SCORE_MENU");
			}
			else
			{
				FinPartie();
			}
		}
	}
	
	private void FinPartie()
	{
		if(Player.nbQuestionsRepondues > 0)
		{
			// For example, 13 answers give 78/13 = 6 seconds each, and with no answers the whole
			// 78 seconds is used.
			Player.tempsMoyen = 78f/Player.nbQuestionsRepondues;
		}
		else
		{
			Player.tempsMoyen = 78f;
		}
		Player.SetTotalScore();
		Player.SetBestSerie();
		Player.AddStats();
		OnlineManager.SendStats();
		
		// The score is compared with the old best before SetBestScore stores it.
		if(Player.score > Player.bestScore)
		{
			Player.SetBestScore();
			MenuManager.ChangeMenu("RECORD_MENU");
		}
		else
		{
			MenuManager.ChangeMenu("SCORE_MENU");
		}
	}
}
