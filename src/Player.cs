/*
 * Holds the player's profile and session state as static fields shared across the game, and
 * persists statistics, sent invites, challenge lists and pending stats through PlayerPrefs.
 * Initialize reloads saved statistics and the stats queues, and GetChallenges loads the challenge
 * lists separately. During a game, Reset clears the per-game counters and AddAnswer collects
 * answers. The Set and Increment methods update records, save them and report achievement
 * progress. AddStats and AddStatsChallenge serialize the current game into queues that are saved
 * as well.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;

public static class Player{
	//infos
	public static string id_fb = string.Empty;
	public static bool LAUNCH_FB_CONNECT = false;
	public static bool GET_FB_ACCESS_TOKEN = false;
	public static bool CONNECTED_TO_FB = false;
	public static string nom = string.Empty;
	public static string prenom = string.Empty;
	public static string email = string.Empty;
	public static string birthday = string.Empty;
	public static string ukey = string.Empty;
	/// <summary>
	/// A saved language without "fr" in it gives English; no saved value gives French. Initialize
	/// applies the same rule again.
	/// </summary>
	public static string langue = PlayerPrefs.HasKey("deviceLang") && !PlayerPrefs.GetString("deviceLang").Contains("fr") ? "en" : "fr"; // lu dès les Awake (MenuBar), avant Initialize
	public static Texture2D picture; 
	public static string urlPicture = string.Empty;
	public static ArrayList userAnswers = new ArrayList();
	public static string FB_ACCESS_TOKEN = string.Empty;
	public static string PUSH_TOKEN = string.Empty;
	
	public static bool modeMulti = true;
	public static string nomAdversaire;
	public static string prenomAdversaire;
	public static Texture2D pictureAdversaire;
	public static int scoreAdversaire;
	public static int bonusAdversaire;
	public static ArrayList reponsesAdversaire;
	public static string id_requestDefi;
	
	public static int score;
	public static int nbReponsesCorrect;
	public static int nbQuestionsRepondues;
	public static float tempsMoyen;
	public static int bonusSeries;
	public static int suiteReponses;
	//sendStats
	public static ArrayList statsToSend;
	public static ArrayList statsChallengeToSend;
	
	//scores
	public static ArrayList sentChallenges = new ArrayList();
	public static ArrayList waitingChallenges = new ArrayList();
	public static ArrayList endChallenges = new ArrayList();
	
	//statistiques
	public static int nbGames;
	public static int bestScore;
	public static int totalScore;
	public static int bestSerie;
	public static float bestTime;
	public static int nbDefisLances;
	public static Hashtable invitsEnvoyees;
	public static string udid;
	public static string os_version;
	public static string platform;
	public static string processor_type;
	
	public static bool newDefi = true;
	
	//divers
	public static ArrayList amisJoue = new ArrayList();
	public static ArrayList amisExt = new ArrayList();
	public static bool isPlaying = true;
	public static bool firstTime = true;
	
	public static bool inviteNewFriends = false;
	
	public static void Initialize(){
		if(PlayerPrefs.HasKey("firstTime"))
		{
			Debug.Log("firstTime = "+PlayerPrefs.GetInt("firstTime"));
			
			// A stored 1 makes firstTime false; any other stored value, or no key at all, leaves
			// it true.
			firstTime = !(PlayerPrefs.GetInt("firstTime") == 1);
		}
		
		udid = SystemInfo.deviceUniqueIdentifier;
		Debug.Log("udid = "+udid);
		os_version = SystemInfo.operatingSystem;
		Debug.Log("os_version = "+os_version);
		platform = SystemInfo.deviceModel;
		Debug.Log("platform = "+platform);
		processor_type = SystemInfo.processorType;
		Debug.Log("processor_type = "+processor_type);
		if(PlayerPrefs.HasKey("deviceLang"))
		{
			Debug.Log("Prefs::"+PlayerPrefs.GetString("deviceLang"));
		}else{
			Debug.Log("NOPREFS");
		}
		
		if(PlayerPrefs.HasKey("deviceLang") && !PlayerPrefs.GetString("deviceLang").Contains("fr"))
		{
			langue = "en";
		}else{
			langue = "fr";
		}
		
		//statistiques
		if(PlayerPrefs.HasKey("nbGames"))
		{
			nbGames = PlayerPrefs.GetInt("nbGames");
		}else{
			nbGames = 0;
		}
		
		
		if(PlayerPrefs.HasKey("bestScore"))
		{
			bestScore = PlayerPrefs.GetInt("bestScore");
		}else{
			bestScore = 0;
		}
		
		if(PlayerPrefs.HasKey("totalScore"))
		{
			totalScore = PlayerPrefs.GetInt("totalScore");
		}else{
			totalScore = 0;
		}
		
		if(PlayerPrefs.HasKey("bestSerie"))
		{
			bestSerie = PlayerPrefs.GetInt("bestSerie");
		}else{
			bestSerie = 0;
		}
		
		if(PlayerPrefs.HasKey("bestTime"))
		{
			bestTime = PlayerPrefs.GetFloat("bestTime");
		}else{
			bestTime = 0;
		}
		
		if(PlayerPrefs.HasKey("nbDefisLances"))
		{
			nbDefisLances = PlayerPrefs.GetInt("nbDefisLances");
		}else{
			nbDefisLances = 0;
		}
		
		if(PlayerPrefs.HasKey("invitsEnvoyees"))
		{
			// Sent invites are stored encrypted as a JSON object keyed by friend id; the text is
			// decrypted and decoded twice, once only for this log.
			Debug.Log("JSON invitsEnvoyees = "+RC4.Decrypt("RC4_KEY_PLACEHOLDER",PlayerPrefs.GetString("invitsEnvoyees")));
			invitsEnvoyees = (Hashtable)MiniJSON.JsonDecode(RC4.Decrypt("RC4_KEY_PLACEHOLDER",PlayerPrefs.GetString("invitsEnvoyees")));
		}else{
			invitsEnvoyees = new Hashtable();
		}
		
		
		//sendStats
		if(PlayerPrefs.HasKey("statsToSend"))
		{
			// Both queues are stored as plain JSON arrays whose items are themselves JSON strings
			// built by AddStats and AddStatsChallenge.
			statsToSend = (ArrayList)MiniJSON.JsonDecode(PlayerPrefs.GetString("statsToSend"));
		}else{
			statsToSend = new ArrayList();
		}
		
		
		if(PlayerPrefs.HasKey("statsChallengeToSend"))
		{
			statsChallengeToSend = (ArrayList)MiniJSON.JsonDecode(PlayerPrefs.GetString("statsChallengeToSend"));
		}else{
			statsChallengeToSend = new ArrayList();
		}
	}
	
	public static void GetChallenges()
	{
		if(PlayerPrefs.HasKey("challenges"))
		{
			// The three lists are saved together as one encrypted JSON object. A key missing from
			// it leaves the matching list null, since Hashtable returns null for absent keys.
			Hashtable challenges = (Hashtable)MiniJSON.JsonDecode(RC4.Decrypt("RC4_KEY_PLACEHOLDER",PlayerPrefs.GetString("challenges")));
			sentChallenges = (ArrayList)challenges["sentChallenges"];
			waitingChallenges = (ArrayList)challenges["waitingChallenges"];
			endChallenges = (ArrayList)challenges["endChallenges"];
		}
		else
		{
			sentChallenges = new ArrayList();
			waitingChallenges = new ArrayList();
			endChallenges = new ArrayList();
		}
	}
	
	
	public static void IncrementNbGameStarted()
	{
		nbGames++;
		PlayerPrefs.SetInt("nbGames",nbGames);
		
		// Each started game adds 1 to all three game-count achievements at once.
		GameCenter.ReportProgress(GameCenter.amateur,1);
		GameCenter.ReportProgress(GameCenter.accro,1);
		GameCenter.ReportProgress(GameCenter.fanatique,1);
	}
	
	/// <summary>
	/// No comparison is made here: whatever score holds becomes the saved best, so bestScore stays
	/// a maximum only if callers call this after a higher score.
	/// </summary>
	public static void SetBestScore()
	{
		bestScore = score;
		PlayerPrefs.SetInt("bestScore",bestScore);
		GameCenter.ReportProgress(GameCenter.podium,bestScore);
		GameCenter.ReportProgress(GameCenter.vainqueur,bestScore);
		GameCenter.ReportProgress(GameCenter.champion,bestScore);
	}
	
	public static void SetTotalScore()
	{
		// Adds the finished game's score, so GetAvgScore divides a running total.
		totalScore = totalScore + score;
		PlayerPrefs.SetInt("totalScore",totalScore);
	}
	
	public static void SetBestSerie()
	{
		// Only a longer streak is saved; equal or shorter ones leave the record as it is.
		if(suiteReponses>bestSerie)
		{
			bestSerie = suiteReponses;
			PlayerPrefs.SetInt("bestSerie",bestSerie);
		}
	}
	
	public static void SetBestTime(float timeValue)
	{
		// Zero means no time has been saved yet, so the first value always sets it. After that
		// only a smaller time replaces it: with a best of 12.5, a new 10.2 is saved.
		if(timeValue<bestTime || bestTime==0)
		{
			bestTime = timeValue;
			PlayerPrefs.SetFloat("bestTime",bestTime);
		}
	}
	
	public static float GetAvgScore()
	{
		// Average over started games: 900 points over 4 games gives 225. With zero games it
		// returns 0 instead of dividing.
		if(nbGames>0)
		{
			return (float)totalScore/(float)nbGames;
		}else{
			return 0;
		}
	}
	
	public static void IncrementNbDefisLances()
	{
		nbDefisLances++;
		PlayerPrefs.SetInt("nbDefisLances",nbDefisLances);
		// Each challenge sent adds 1 to all three challenge-count achievements.
		GameCenter.ReportProgress(GameCenter.rookie,1);
		GameCenter.ReportProgress(GameCenter.competiteur,1);
		GameCenter.ReportProgress(GameCenter.challenger,1);
	}
	
	public static void SendInvite(string id)
	{
		// Each friend id counts once: a repeated invite changes neither the table, the saved data
		// nor the achievements.
		if(!invitsEnvoyees.ContainsKey(id))
		{
			invitsEnvoyees[id] = "1";
			// The whole table is re-encoded and encrypted again for each new id.
			PlayerPrefs.SetString("invitsEnvoyees",RC4.Encrypt("RC4_KEY_PLACEHOLDER",MiniJSON.JsonEncode(invitsEnvoyees)));
			Debug.Log("invitsEnvoyees = "+invitsEnvoyees.Count);
			GameCenter.ReportProgress(GameCenter.equipier,1);
			GameCenter.ReportProgress(GameCenter.manager,1);
			GameCenter.ReportProgress(GameCenter.patron,1);
			
		}else{
			Debug.Log ("invit deja envoyee::"+id);
		}
	}
	
	public static void AddAnswer(Hashtable answer){
		userAnswers.Add(answer);
	}
	
	public static Hashtable GetAnswer(int i){
		return (Hashtable)userAnswers[i];
	}
	
	public static int GetAnswersCount(){
		return userAnswers.Count;
	}
	
	/// <summary>
	/// Clears only per-game values. Saved statistics, the challenge lists and the stats queues are
	/// left as they are.
	/// </summary>
	public static void Reset()
	{
		score = 0;
		nbReponsesCorrect = 0;
		nbQuestionsRepondues = 0;
		tempsMoyen = 0;
		bonusSeries = 0;
		suiteReponses = 0;
		
		userAnswers.Clear();
	}
	
	
	public static void AddStats()
	{
		// Every value is a string, and the answers are nested as a JSON string inside this JSON
		// object.
		Hashtable ht = new Hashtable(){
			{"nb_reponses_total",Player.GetAnswersCount().ToString()},
			{"nb_reponses_correct",nbReponsesCorrect.ToString()},
			{"series_reponses",bonusSeries.ToString()},
			{"temps_moyen",tempsMoyen.ToString()},
			{"nombre_partie_commencees",nbGames.ToString()},
			{"ukey",Player.ukey},
			{"udid",Player.udid},
			{"id_fb",Player.id_fb},
			{"score", Player.score.ToString()},
			{"reponses", MiniJSON.JsonEncode(Player.userAnswers)}
		};
		
		string jsonHt = MiniJSON.JsonEncode(ht);
		
		statsToSend.Add(jsonHt);
		
		// The whole queue is rewritten on each call, so pending entries survive a restart and are
		// reloaded by Initialize.
		PlayerPrefs.SetString("statsToSend",MiniJSON.JsonEncode(statsToSend));
	}
	
	public static void AddStatsChallenge()
	{
		// Same fields as AddStats, except that the Facebook id key is fb_id rather than id_fb and
		// the challenge request id is added.
		Hashtable ht = new Hashtable(){
			{"nb_reponses_total",Player.GetAnswersCount().ToString()},
			{"nb_reponses_correct",nbReponsesCorrect.ToString()},
			{"series_reponses",bonusSeries.ToString()},
			{"temps_moyen",tempsMoyen.ToString()},
			{"nombre_partie_commencees",nbGames.ToString()},
			{"ukey",Player.ukey},
			{"udid",Player.udid},
			{"fb_id",Player.id_fb},
			{"score", Player.score.ToString()},
			{"challenge_request", Player.id_requestDefi},
			{"reponses", MiniJSON.JsonEncode(Player.userAnswers)}
		};
		
		string jsonHt = MiniJSON.JsonEncode(ht);
		
		statsChallengeToSend.Add(jsonHt);
		
		PlayerPrefs.SetString("statsChallengeToSend",MiniJSON.JsonEncode(statsChallengeToSend));
		
		
	}
}
